/*
 * Refreshes the gem panel: each ability button is disabled while its mode already runs, and both
 * texts are rebuilt from current values.
 */
using UnityEngine;
using UnityEngine.UI;

public class GemUI : UITab {

	public Button goldRainButton;
	public Button doomButton;

	public Text goldText;
	public Text doomText;

	public override void UpdatePanel () {


		if (GetLevelManager().GoldRainMode()) {
			goldRainButton.interactable = false;
		} else {
			goldRainButton.interactable = true;
		}

		if (GetLevelManager().DoomMode()) {
			doomButton.interactable = false;
		} else {
			doomButton.interactable = true;
		}

		goldText.text = "Rain " + ConvertNumberToNiceNumber(GetGameManager().GetGoldForGoldRain()) + " gold from the sky.";
		// Shown length is 15 plus the bonus, so a bonus of 5 reads 20 secs.
		doomText.text = "Rain fire and do x25 damage for " + (15 + GetLevelManager().GetBonus(BonusID.BonusDoomLength)) + " secs.";

	}

}
