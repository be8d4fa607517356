/*
 * Shows achievements three per page through three buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementsUI : UITab
{
	public AchievementButton achievementButton1;
	public AchievementButton achievementButton2;
	public AchievementButton achievementButton3;
	
	public override int GetMaxPageNumber ()
	{
		// Gives the last page index, counting from zero: 7 achievements give (7-1)/3 = 2, so the
		// pages are 0 to 2.
		return (GetAchievementManager().sortedAchievements.Count-1) / 3;
	}
	
	
	public override void SetButtons ()
	{	
		GetAchievementManager().SortList();
		
		// Page n fills slots 3n to 3n+2, and slots past the list get null and hide.
		achievementButton1.Initialize(pageNumber*3);		
		achievementButton2.Initialize(pageNumber*3+1);		
		achievementButton3.Initialize(pageNumber*3+2);		
	}


	
	public override void UpdatePanel ()
	{
		achievementButton1.UpdatePanel();		
		achievementButton2.UpdatePanel();		
		achievementButton3.UpdatePanel();	

		// SetButtons reinitializes and refreshes all three buttons once more after the updates
		// above.
		SetButtons();
	}

}
