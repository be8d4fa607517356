/*
 * A dropped pickup worth gold, gems or boss points. Initialize stores its value and side, tosses
 * it upward and starts a timer: after two seconds it flies toward the primary player, and a second
 * later it collects itself if nothing else has. Touching any trigger collects it sooner, and once
 * on the ground it scrolls with the moving level. Collection credits the game once, plays sound
 * and particles, and destroys the object a second later.
 */
using UnityEngine;
using System.Collections;

public class Coin : GameClass {

	public Transform image;
	public ParticleSystem particles;

	private double value;

	private bool floored;
	private bool attracted;
	private bool destroyed;
	private bool isEvil;

	public bool isBossCurrency;
	public bool isGem;

	private void Start() {

		GameManager.gameManager.refreshGame += new GameManager.RefreshGameNow(DestroyNow);
	}

	private void OnDestroy() {

		GameManager.gameManager.refreshGame -= new GameManager.RefreshGameNow(DestroyNow);
	}
	
	private void OnEnable() {
		
		GameManager.gameManager.refreshGame += new GameManager.RefreshGameNow(DestroyNow);
	}
	
	private void OnDisable() {
		
		GameManager.gameManager.refreshGame -= new GameManager.RefreshGameNow(DestroyNow);
	}

	/// <summary>
	/// A refresh still collects an uncollected pickup, as its own kind and side, but only once
	/// thanks to the destroyed flag.
	/// </summary>
	void DestroyNow() {

		DestroyCoin();

		StopAllCoroutines();
		Destroy(gameObject);
	}

	public void Initialize(double newValue, bool evil) {

		value = newValue;
		isEvil = evil;

		Rigidbody2D coinRigidbody = gameObject.GetComponent<Rigidbody2D>();
		// The impulse is -50 to 50 sideways and 50 to 200 upward.
		coinRigidbody.AddForce(new Vector2(Random.Range(-0.5f, 0.5f), Random.Range(0.5f, 2f)) * 100f);

		StartCoroutine("DestroyIEnumerator");
	}

	public void DestroyCoin() {
	
		if (!destroyed)
		{
			destroyed = true;
			image.gameObject.SetActive(false);

			// Boss points and gems are credited as whole numbers, so a value of 3.7 adds 3; gold
			// keeps the fractional amount.
			if (isBossCurrency)
			{
				GetGameManager().AddUnearnedBossPoints((int)value, isEvil);
			}
			else
			if (isGem)
			{
				GetGameManager().AddGems((int)value);
			}
			else
			{
				GetGameManager().AddGold(value, isEvil);
			}

			GetSoundManager().ColletCoinSound();
			particles.Play();
			StartCoroutine("DestroyedIEnumerator");
		}
	}

	IEnumerator DestroyedIEnumerator() {
		
		yield return new WaitForSeconds(1f);
		Destroy(gameObject);
	}

	IEnumerator DestroyIEnumerator() {
		
		yield return new WaitForSeconds(2f);
		attracted = true;
		yield return new WaitForSeconds(1f);
		DestroyCoin();
	}

	void OnCollisionEnter2D(Collision2D other)
	{
		floored = true;
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		// Any trigger overlap collects the coin, whatever the other collider is.
		DestroyCoin();
	}

	private void LateUpdate() {

		if (attracted)
		{
			// Eases toward a point half a unit above the primary player, covering a deltaTime * 10
			// share of the gap each frame.
			transform.position = Vector3.Lerp ( transform.position, GetEntityManager().GetPrimaryPlayer().transform.position + new Vector3(0,0.5f,0), (Time.deltaTime * 10f));
		}
		else
			if (floored)
			{
				if (GetLevelManager().IsMoving())
				{
					if (InVillainMode())
					{
						transform.Translate(Vector3.right * Time.deltaTime * GetLevelManager().GetMoveSpeed());
					}
					else
					{
						transform.Translate(Vector3.left * Time.deltaTime * GetLevelManager().GetMoveSpeed());
					}
				}
			}
	}

}
