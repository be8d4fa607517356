/*
 * Fills the post-battle panel: which side won, the winner's bonus percentage, each side's first
 * character icon and the unearned boss points for each side. It then asks the game manager to show
 * the victory points.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleUI : UITab
{
	public Text evilOutcomeText;
	public Text goodOutcomeText;

	public Text evilReward;
	public Text goodReward;

	public Text evilBonus;
	public Text goodBonus;

	public UICharacterIcon evilIcon;
	public UICharacterIcon goodIcon;

	public override void UpdatePanel ()
	{
		// Any outcome that is not an evil victory is shown as a good victory, and only the
		// winner's bonus line gets text.
		if(GetLevelManager().EvilVictory())
		{
			evilBonus.text = "+" + GetGameManager().GetVictoryBonus(true) + "% win bonus";
			goodBonus.text = "";
			evilOutcomeText.text = "Victory";
			goodOutcomeText.text = "Defeat";
		}
		else
		{
			goodBonus.text = "+" + GetGameManager().GetVictoryBonus(false) + "% win bonus";
			evilBonus.text = "";
			evilOutcomeText.text = "Defeat";
			goodOutcomeText.text = "Victory";
		}

		evilIcon.SetImage(GetEntityManager().GetFirstPlayerSkeleton(true));
		goodIcon.SetImage(GetEntityManager().GetFirstPlayerSkeleton(false));

		evilReward.text = "+"+ConvertNumberToNiceNumber(GetGameManager().GetUnearnedEvilBossPoints());
		goodReward.text = "+"+ConvertNumberToNiceNumber(GetGameManager().GetUnearnedGoodBossPoints());



		GetGameManager().ShowVictoryPoints();
	}
}
