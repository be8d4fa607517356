/*
 * Sets a bar's width to the fraction of progress reached, capped at full length, keeping its
 * height.
 */
using UnityEngine;

public class ProgressBar : GameClass {

	public RectTransform progressBar;
	public float barlength;

	public void UpdateProgressBar (double currentProgress, double maxProgress) {
		progressBar.sizeDelta = new Vector2 (GetBarWidth (currentProgress, maxProgress), progressBar.sizeDelta.y);
	}

	private float GetBarWidth (double currentProgress, double maxProgress) {
		// For example, 30 of 120 with a bar length of 200 gives 50; anything at or past the
		// maximum gives the full 200.
		if ((currentProgress / maxProgress) >= 1.0f) {
			return barlength;
		}

		return (float)(currentProgress / maxProgress) * barlength;
	}
}
