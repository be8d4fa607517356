/*
 * Tracks one tiered achievement whose progress is kept in save data under three keys built from
 * its ID: Level, Completed and Claimed. The current tier is the saved Level plus one.
 * CompleteAchievement records that tier as done. ClaimAchievement pays the tier's gems and raises
 * the saved Level, which starts the next tier. goals and rewardAmount are indexed by tier minus
 * one.
 */
using UnityEngine;

public class Achievement : GameClass 
{
	public AchievementID achievementID;
	public int[] rewardAmount;
	public double[] goals;
	public AchievementType achievementType;
	public EntityID entityID;
	public ResearchID researchID;
	public LocationID locationID;

	public string GetDesc()
	{
		double goal = 0;
		// A claimed achievement shows its last goal; this also keeps the index in range once the
		// tier has gone past the number of rewards.
		if(IsAchievementClaimed())
		{
			goal = goals[goals.Length-1];
		}
		else
		{
			goal = goals[GetAchievementLevel()-1];
		}

		if(achievementType == AchievementType.AchievementBattles)
			return "Fight " +  ConvertNumberToNiceNumber(goal) + " battles.";
		if(achievementType == AchievementType.AchievementEvilTotal)
			return "Gain " +  ConvertNumberToNiceNumber(goal) + " levels across your evil army.";
		if(achievementType == AchievementType.AchievementGoodTotal)
			return "Gain " +  ConvertNumberToNiceNumber(goal) + " levels across your good army.";
		if(achievementType == AchievementType.AchievementCharacterLevels)
			return "Get " + GetEntityManager().FindPlayerByEntity(entityID).entityName + " to lvl " +  ConvertNumberToNiceNumber(goal) + ".";
		if(achievementType == AchievementType.AchievementBossesKilled)
			return "Kill " +  ConvertNumberToNiceNumber(goal) + " bosses.";
		if(achievementType == AchievementType.AchievementEnemiesKilled)
			return "Kill " +  ConvertNumberToNiceNumber(goal) + " enemies.";
		if(achievementType == AchievementType.AchievementDistance)
			return "Reach " +  ConvertNumberToNiceNumber(goal) + " steps.";
		if(achievementType == AchievementType.AchievementGold)
			return "Earn " +  ConvertNumberToNiceNumber(goal) + " gold.";
		if(achievementType == AchievementType.AchievementResearch)
			return "Max out " + GetResearchManager().FindResearchByID(researchID).researchName + ".";
		if(achievementType == AchievementType.AchievementSpell)
			return "Max out " + GetSpellManager().GetSpellByID(researchID).researchName + ".";
		if(achievementType == AchievementType.AchievementLocation)
			return "Unlock " + GetLevelManager().FindLocationById(locationID).locationName + ".";



		// Types not listed above get an empty description.
		return string.Empty;

	}

	
	
	
	
	public int GetRewardAmount()
	{
		if(IsAchievementClaimed())
			return 0;

		// Tier 1 reads rewardAmount[0], tier 2 reads rewardAmount[1], and so on.
		int achievementLevelForArray = GetAchievementLevel()-1;
		return rewardAmount[achievementLevelForArray];
	}
	
	public int GetAchievementLevel()
	{
		// A saved 0 gives tier 1, and each claim raises the saved value by one.
		return GetSaveManager().GetSaveData(achievementID + "Level") +1;
	}
	
	public void SetAchievementLevel(int amount)
	{
		GetSaveManager().SaveData(achievementID + "Level", amount);
	}
	
	public bool CheckAchievementGoal(double amount)
	{
		// Past the last goal nothing more can be reached. Example: with goals {10, 100}, tier 2
		// and amount 150 give true, while tier 3 gives false.
		if (GetAchievementLevel() > goals.Length)
			return false;
		
		if(amount >= goals[GetAchievementLevel()-1])
			return true;
		
		
		return false;
	}
	
	
	public bool IsAchievementCompleted()
	{
		// True only while the Completed key holds exactly the current tier, so claiming, which
		// advances the tier, makes it false again.
		if(GetSaveManager().GetSaveData(achievementID + "Completed") == GetAchievementLevel())
				return true;
		
		return false;
	}
	
	public bool IsAchievementClaimed()
	{
		// Once the tier passes the number of rewards, every tier counts as claimed.
		if (GetAchievementLevel() > rewardAmount.Length)
			return true;	
		
		if(GetSaveManager().GetSaveData(achievementID + "Claimed") == GetAchievementLevel())
				return true;
		
		return false;
	}
	
	public void CompleteAchievement()
	{
		if (!IsAchievementCompleted())
		{
			GetSaveManager().SaveData(achievementID + "Completed", GetAchievementLevel());

		}
	}
	
	
	public void ClaimAchievement()
	{
		if (!IsAchievementClaimed())
		{
			// Order matters: the reward and the Claimed key use the current tier, then
			// SetAchievementLevel saves that tier number so the tier moves up by one. Example:
			// saved Level 0 means tier 1; after the claim, Claimed is 1, saved Level is 1, and the
			// tier is 2.
			GetGameManager().AddGems(GetRewardAmount());
			
			GetSaveManager().SaveData(achievementID + "Claimed", GetAchievementLevel());
			
			SetAchievementLevel(GetAchievementLevel());
		}
	}
}
