/*
 * Drifts a tappable cloud leftward and turns it into gold when touched. Each LateUpdate moves it,
 * removes it once it leaves the x range, and tests the first touch against its collider. Explode
 * spawns a particle copy and a coin worth the base gold per enemy before destroying the cloud. A
 * game refresh also destroys it.
 */
using UnityEngine;

public class FlyingCoin : GameClass 
{
	public Collider2D colliderToCheck;
	public ParticleSystem particleSystem;
	public SpriteRenderer cloudSprite;

	private float speed = 1f;

	public void Explode()
	{
		Transform p = (Transform) Instantiate(particleSystem.transform,transform.position,Quaternion.identity);
		p.GetComponent<ParticleSystem>().Play ();

		GetLevelManager().InstantiateCoin(new Vector3(transform.position.x,transform.position.y,0f),GetGameManager().CalculateBaseGoldPerEnemy());
		Destroy(gameObject);
	}

	// Use this for initialization
	void Start () 
	{
		GameManager.gameManager.refreshGame += DestroyCloud;
	}

	void DestroyCloud()
	{
		Destroy(gameObject);
	}

	void OnDestroy()
	{
		GameManager.gameManager.refreshGame -= DestroyCloud;
	}

	void OnEnable()
	{
		GameManager.gameManager.refreshGame += DestroyCloud;
	}

	void OnDisable()
	{
		GameManager.gameManager.refreshGame -= DestroyCloud;
	}
	
	// Update is called once per frame
	void LateUpdate () 
	{
		float levelSpeed = 0f;

		if (GetLevelManager().IsMoving() )
		{
			levelSpeed = GetLevelManager().GetMoveSpeed();
		}

		if ( transform.position.x > 15f )
			Destroy(gameObject);

		// The level's move speed is added only while the level moves: 1 + 2 gives 3 units per
		// second.
		transform.Translate(Vector3.left * Time.deltaTime * (speed+levelSpeed) );

		if ( transform.position.x < -25 )
			Destroy(gameObject);

		if (Input.touchCount > 0)
		{
			Vector3 touchWorldPoint = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
			Vector2 touchPos = new Vector2(touchWorldPoint.x, touchWorldPoint.y);
			
			// Only the first touch is tested, and only when the collider found at that point is
			// this one.
			if (colliderToCheck == Physics2D.OverlapPoint(touchPos))
				Explode();
		}
	}
}
