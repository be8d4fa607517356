/*
 * Binds one on-screen slot to the achievement at a given position in the manager's sorted list,
 * showing its description, its gem reward and a claim button.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementButton :  GameClass 
{
	public Achievement activeAchievement;
	public Text achievementDesc;
	public Text achievementRewardAmount;
	public Transform gemIcon;
	public Button upgradeButton;

	public void PressButton()
	{
		// Pressing an already claimed achievement claims nothing, but the recheck and UI refresh
		// still run so counts and other panels follow the new tier.
		if(!activeAchievement.IsAchievementClaimed())
		{
			activeAchievement.ClaimAchievement();
		}
	
		GetAchievementManager().CheckAchievements();
		GetUIManager().coreUI.UpdatePanel();
	}

	public void UpdatePanel()
	{
		// A null achievement, as given for slots past the end of the list, hides the button.
		if(activeAchievement != null)
		{
			achievementRewardAmount.text = "+" + ConvertNumberToNiceNumber(activeAchievement.GetRewardAmount());

			gameObject.SetActive(true);
			achievementDesc.text = activeAchievement.GetDesc();




			if(activeAchievement.IsAchievementClaimed())
			{

				 upgradeButton.image.sprite = GetUIManager().tickSprite;	
			 	 upgradeButton.interactable = false;
				gemIcon.gameObject.SetActive(false);
			}
			else
			{
				upgradeButton.image.sprite = GetUIManager().blankSprite;	
				gemIcon.gameObject.SetActive(true);
				// The button accepts a press only when the current tier is completed and not yet
				// claimed.
				if(activeAchievement.IsAchievementCompleted())
				{
					upgradeButton.interactable = true;
				}
				else
				{
					upgradeButton.interactable = false;
				}
			}
		}
		else
		{
			gameObject.SetActive(false);
		}


	}

	public void Initialize(int number)
	{
		activeAchievement = GetAchievementManager().GetAchievementByOrder(number);
		UpdatePanel();
	}
}
