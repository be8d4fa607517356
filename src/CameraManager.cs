/*
 * Picks a target camera size and position from the current location, hero count and cheat state,
 * and eases the camera holder and orthographic size toward them every frame.
 */
using UnityEngine;

public class CameraManager : GameClass {

	public Camera mainCamera;
	public Transform cameraHolder;

	public float targetSize;
	public Vector3 targetDestination = new Vector3 (0f, 0f, 0f);

	public void MoveMainCamera(Vector3 newPosition) {

		targetDestination = newPosition;
	}

	public void UpdateCamera() {
		
		// The upside-down cheat rolls the camera 180 degrees and raises it by 5 inside the holder,
		// which still moves on its own.
		if (GetCheatManager().GetCheatByID(CheatID.CheatUpsideDown).IsCheatActive())
		{
			mainCamera.transform.eulerAngles = new Vector3(0, 0, 180);
			mainCamera.transform.localPosition = new Vector3(0, 5f, 0);
		}
		else
		{
			mainCamera.transform.eulerAngles = new Vector3(0, 0, 0);
			mainCamera.transform.localPosition = new Vector3(0, 0, 0);
		}

		if (IsMainLocation())
		{
			int activeHeroCount = GetEntityManager().GetAcitveHeroNumber();

			// Example: three active heroes give size 4.95 and position (0, -1.8, -15) in either
			// mode. Each hero shifts x by 0.2, leftward for heroes and rightward for villains.
			targetSize = 4.2f + activeHeroCount * 0.25f;

			if (InVillainMode())
			{
				MoveMainCamera( new Vector3(-0.6f + activeHeroCount * 0.2f , -1.5f + -0.1f * activeHeroCount, -15f));
			}
			else
			{
				MoveMainCamera( new Vector3(0.6f + activeHeroCount * -0.2f , -1.5f + -0.1f * activeHeroCount, -15f));
			}
		}
		else
			if (IsBattleLocation())
		{
			targetSize = 7f;
			MoveMainCamera( new Vector3(2.1f ,-2.5f, -15f));
		}
		else
		{
			targetSize = 5.7f;
			MoveMainCamera( new Vector3(-1.2f,-1.75f, -15f));
		}
	}

	void Update() {

		// Each frame covers a deltaTime * 4 share of the remaining gap, about 7 percent at 60
		// frames per second; Lerp clamps that share at 1.
		cameraHolder.position = Vector3.Lerp(cameraHolder.position, targetDestination, (Time.deltaTime * 4f));
		mainCamera.orthographicSize = Mathf.Lerp(mainCamera.orthographicSize, targetSize, (Time.deltaTime * 4f));
	}

}
