/*
 * Holds achievements in three arrays: good-mode ones, evil-mode ones and shared ones in
 * allAchievements. It also builds the list that the achievements screen pages through.
 * CheckAchievements asks the entity, level, game and spell managers to check progress, then
 * recounts completed and unclaimed achievements. CompleteAchievement marks a tier done when a
 * given amount meets its goal. Counts are kept for both modes, and the getters return the pair for
 * the current mode.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementManager : GameClass
{
	public Achievement[] goodAchievements;
	public Achievement[] evilAchievements;
	public Achievement[] allAchievements;

	/// <summary>
	/// Rebuilt by SortList: shared achievements come first, then those of the current mode.
	/// </summary>
	public List<Achievement> sortedAchievements = new List<Achievement>();

	/// <summary>
	/// Cached by CalculateNumberOfAchievements, and each count includes the shared achievements.
	/// </summary>
	public int numberOfCompletedGoodAchievements;
	public int numberOfCompletedEvilAchievements;
	public int numberOfUnclaimedGoodAchievements;
	public int numberOfUnclaimedEvilAchievements;

	public void Initialize()
	{

	}

	public void CalculateNumberOfAchievements()
	{
		numberOfCompletedEvilAchievements = NumberOfCompletedAchievements(true);
		numberOfCompletedGoodAchievements = NumberOfCompletedAchievements(false);
		numberOfUnclaimedEvilAchievements = NumberOfUnClaimedAchievements(true);
		numberOfUnclaimedGoodAchievements = NumberOfUnClaimedAchievements(false);
	}

	public int GetNumberOfCompletedAchievements()
	{
		if(InVillainMode())
			return numberOfCompletedEvilAchievements;
		return numberOfCompletedGoodAchievements;
	}

	public int GetNumberOfUnclaimedAchievements()
	{
		if(InVillainMode())
			return numberOfUnclaimedEvilAchievements;

		return numberOfUnclaimedGoodAchievements;
	}

	public void SortList()
	{
		sortedAchievements.Clear();

		for(int i = 0; i < allAchievements.Length; i++)
			sortedAchievements.Add(allAchievements[i]);

		if(InVillainMode())
		{
			for(int i = 0; i < evilAchievements.Length; i++)
				sortedAchievements.Add(evilAchievements[i]);
		}
		else
		{
			for(int i = 0; i < goodAchievements.Length; i++)
				sortedAchievements.Add(goodAchievements[i]);
		}

		// Progress is rechecked after the rebuild so the cached counts match the state.
		CheckAchievements();
	}


	public void CheckAchievements()
	{
		GetEntityManager().CheckAllPlayersForAchievements();
		GetLevelManager().CheckAllAchievements();
		GetGameManager().CheckAllAchievements();
		GetSpellManager().CheckAchievementSpells();

		// Counts are recomputed last so they include any tiers completed by the checks above.
		CalculateNumberOfAchievements();
	}
	
	public void CompleteAchievement(AchievementID achievementID, double amount)
	{
		Achievement thisAchievement = FindAchievementByID(achievementID);
		if(thisAchievement != null)
		{
			// Unknown IDs and amounts below the current goal are ignored. An already completed
			// tier is not written again and does not trigger a recount.
			if(thisAchievement.CheckAchievementGoal(amount))
			{
				if(!thisAchievement.IsAchievementCompleted())
				{
					thisAchievement.CompleteAchievement();
					CalculateNumberOfAchievements();
				}
			}
		}
	}
	
	public Achievement FindAchievementByID(AchievementID achievementID)
	{
		// Searches the good array, then the evil array, then the shared array, and returns the
		// first match, so an ID in several arrays resolves to the earliest one. Returns null when
		// nothing matches.
		for (int i = 0; i < goodAchievements.Length;i++)
		{
			if(goodAchievements[i].achievementID == achievementID)
				return goodAchievements[i];
		}	
		for (int i = 0; i < evilAchievements.Length;i++)
		{
			if(evilAchievements[i].achievementID == achievementID)
				return evilAchievements[i];
		}	
		for (int i = 0; i < allAchievements.Length;i++)
		{
			if(allAchievements[i].achievementID == achievementID)
				return allAchievements[i];
		}	

		
		
		return null;
	}

	public int NumberOfUnClaimedAchievements(bool evil)
	{
		int numberOfUnclaimed = 0;

		if(!evil)
		{
			for (int i = 0; i < goodAchievements.Length;i++)
			{
				// Unclaimed means the current tier is completed but its reward has not been taken.
				if(goodAchievements[i].IsAchievementCompleted() && !goodAchievements[i].IsAchievementClaimed())
				{
					numberOfUnclaimed++;
				}
			}
		}
		else
		{
			for (int i = 0; i < evilAchievements.Length;i++)
			{
				if(evilAchievements[i].IsAchievementCompleted() && !evilAchievements[i].IsAchievementClaimed())
				{
					numberOfUnclaimed++;
				}
			}
		}

		

		// Shared achievements add to the count of whichever side is asked for.
		for (int i = 0; i < allAchievements.Length;i++)
		{
			if(allAchievements[i].IsAchievementCompleted() && !allAchievements[i].IsAchievementClaimed())
			{
				numberOfUnclaimed++;
			}
		}

		return numberOfUnclaimed;
	}

	public int NumberOfCompletedAchievements(bool evil)
	{
		int numberOfCompleted = 0;
		
		if(!evil)
		{
			for (int i = 0; i < goodAchievements.Length;i++)
			{
				if(goodAchievements[i].IsAchievementCompleted())
				{
					numberOfCompleted++;
				}
			}
		}
		else
		{
			for (int i = 0; i < evilAchievements.Length;i++)
			{
				if(evilAchievements[i].IsAchievementCompleted())
				{
					numberOfCompleted++;
				}
			}
		}
		
		for (int i = 0; i < allAchievements.Length;i++)
		{
			if(allAchievements[i].IsAchievementCompleted())
			{
				numberOfCompleted++;
			}
		}
		
		return numberOfCompleted;
	}

	public Achievement GetAchievementByOrder(int number)
	{
		// Indexes at or past the end give null, which makes the asking button hide itself.
		if(number < sortedAchievements.Count)
		{
			if(sortedAchievements[number] != null)
				return sortedAchievements[number];
		}

		return null;

	}



}
