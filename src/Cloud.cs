/*
 * Background cloud that drifts on its own and faster while the level moves, and destroys itself
 * once off screen or when the game refreshes.
 */
using UnityEngine;

public class Cloud : GameClass {

	public SpriteRenderer cloudSprite;
	private float speed;

	private void Start() {

		// Speed is 0.1 to 0.6 and uniform scale 0.8 to 1. One cloud in four (integer range 0 to 3)
		// is drawn at sorting order -15 instead of -30.
		speed = Random.Range(0.1f, 0.6f);
		float randScale = Random.Range(0.8f, 1f);
		transform.localScale = new Vector3(randScale, randScale, randScale);

		cloudSprite.sortingOrder = -30;

		if (UnityEngine.Random.Range(0, 4) == 0)
		{
			cloudSprite.sortingOrder = -15;
		}

		GameManager.gameManager.refreshGame += new GameManager.RefreshGameNow(DestroyCloud);
	}

	void DestroyCloud() {

		UnityEngine.Object.Destroy(gameObject);
	}

	private void OnDestroy() {

		GameManager.gameManager.refreshGame -= new GameManager.RefreshGameNow(DestroyCloud);
	}

	private void OnEnable() {
		
		GameManager.gameManager.refreshGame += new GameManager.RefreshGameNow(DestroyCloud);
	}
	
	private void OnDisable() {
		
		GameManager.gameManager.refreshGame -= new GameManager.RefreshGameNow(DestroyCloud);
	}

	private void LateUpdate() {

		float levelSpeed = 0f;

		if (GetLevelManager().IsMoving())
		{
			levelSpeed = GetLevelManager().GetMoveSpeed();
		}

		// Clouds drift right in villain mode and leave past x 15; otherwise they drift left and
		// leave past x -25. Level speed is added only while the level moves.
		if (InVillainMode())
		{
			if (transform.position.x > 15f)
			{
				UnityEngine.Object.Destroy(gameObject);
			}

			transform.Translate(Vector3.right * Time.deltaTime * (speed + levelSpeed));
		}
		else
		{
			if (transform.position.x < -25f)
			{
				UnityEngine.Object.Destroy(gameObject);
			}

			transform.Translate(Vector3.left * Time.deltaTime * (speed + levelSpeed));
		}
	}

}
