/*
 * Starts an asynchronous load of the "Main" scene once, disabling the button and showing "Wait";
 * the loading flag blocks repeat calls.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class Loading : GameClass {

	private AsyncOperation async;
	private int progress;

	public Text loadingText;
	public Button loadingButton;

	private bool loading;

	public void LoadLevel()
	{
		if (!loading)
		{
			loadingButton.interactable = false;
			loadingText.text = "Wait";
			async = Application.LoadLevelAsync("Main");

			loading = true;
		}
	}

}
