/*
 * Models one upgradeable research, spell or hire entry whose progress is kept in the save manager
 * under keys built from the researchID name plus a suffix ("Level", "Unlocked", "CountDown",
 * "CoolDown"), so each call reads the saved state afresh. A purchase first passes
 * ResearchCostChecks, which charges gold, gems or boss points. Instant entries then unlock or
 * level up at once. Timed entries instead start a countdown, which ReduceResearchTimer lowers
 * until ResearchCompleted applies the unlock or level. Per-level arrays indexed by the saved level
 * supply costs, times and effect values, and those values fill the description and "Next" texts.
 */
using UnityEngine;

public class Research : GameClass
{
	/// <summary>
	/// Character art for the entry; when set, ResearchButton shows it instead of researchIcon.
	/// </summary>
	public Skeleton skeleton;
	public ResearchID researchID;
	public string researchName;
	public Sprite researchIcon;
	/// <summary>
	/// When true the entry counts as unlocked without a purchase, so GetCost never returns
	/// unlockCost and GetNext offers "Hire" at level 0.
	/// </summary>
	public bool alwaysUnlocked;
	/// <summary>
	/// Configured cooldown that buttons display for instant entries; the running cooldown is the
	/// separate saved "CoolDown" value handled by ReduceCooldown.
	/// </summary>
	public int coolDown;
	/// <summary>
	/// The bonus this entry supplies; bonusType below limits which army side receives it in
	/// GetBonusAmount.
	/// </summary>
	public BonusID bonusID;
	public BonusType bonusType;

	/// <summary>
	/// Currency precedence in ResearchCostChecks: gems when costsGems is set, else boss points when
	/// costBossPoints is set, else gold.
	/// </summary>
	public bool costsGems;
	public bool costBossPoints;

	//levels
	public double[] effectValue;

	/// <summary>
	/// Price of unlocking a locked entry; after unlocking, the price is cost indexed by the saved
	/// level, and IsMaxLevel treats the last index of cost as the cap.
	/// </summary>
	public double unlockCost;
	public double[] cost;
	
	/// <summary>
	/// Instant entries apply unlocks and levels immediately and never use the countdown; their
	/// timer slot shows coolDown instead.
	/// </summary>
	public bool researchInstantly;
	/// <summary>
	/// Duration per level, indexed by the current saved level; unlockResearchTime is used instead
	/// while the entry is locked.
	/// </summary>
	public int[] researchTime;
	public int unlockResearchTime;
	
    public AchievementID achievementID;

	/// <summary>
	/// Entries that share one research slot with this one: while any of them has a running
	/// countdown, timed purchases here are refused.
	/// </summary>
	public Research[] linkedResearch;
    /// <summary>
    /// Text size handed to ConvertIntToTime when durations are written into descriptions.
    /// </summary>
    private int fontSize = 25;

	/// <summary>
	/// Running means the saved countdown is positive; at zero or below the entry counts as idle.
	/// </summary>
	public bool IsResearching()
	{
		if (GetCurrentResearchTime() > 0)
		{
			return true;
		}
		return false;
	}

	public bool DoesResearchInstantly()
	{
		return researchInstantly;
	}
	
	public bool IsOtherResearching()
	{
		// Each element is dereferenced, so the array must hold no nulls; an empty array gives
		// false.
		for (int i = 0; i < linkedResearch.Length; i++)
		{
			if (linkedResearch[i].IsResearching())
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Instant and idle entries ignore the tick. Completion fires only on the tick that takes the
	/// countdown to zero or below, since the next tick sees a non-positive value and skips:
	/// countdown 3 reduced by 5 saves -2 and calls ResearchCompleted once.
	/// </summary>
	public void ReduceResearchTimer(int amount)
	{
		if (!DoesResearchInstantly())
		{
			if (GetCurrentResearchTime() > 0)
			{
				SetCurrentResearchTime(GetCurrentResearchTime() - amount);
				if (GetCurrentResearchTime() <= 0)
				{
					ResearchCompleted();
				}
			}
		}
	}

	public int GetCurrentResearchTime()
	{
		return GetSaveManager().GetSaveData(researchID.ToString() + "CountDown");
	}

	public void SetCurrentResearchTime(int amount)
	{
		GetSaveManager().SaveData(researchID.ToString() + "CountDown", amount);
	}
	
	/// <summary>
	/// Halving is read at call time and the result truncated: researchTime[2] = 300 at level 2 with
	/// the halve bonus gives 150; unlockResearchTime 45 halved gives 22.5, truncated to 22.
	/// StartResearch stores this once, so a bonus gained later does not shorten a running
	/// countdown.
	/// </summary>
	public int GetResearchTotalTime()
	{
		if (DoesResearchInstantly())
		{
			return 0;
		}
		else
		{
			float multiplier = 1f;
            if (GetLevelManager().GetBonus(BonusID.BonusResearchHalve) > 0)
            {
                multiplier = 0.5f;
            }
			
            if (!IsUnlocked())
			{
				return (int)(unlockResearchTime * multiplier);
			}
			else
			{
				return (int)(researchTime[GetLevel()] * multiplier);
			}
		}
	}

	//level stuff

	public int GetMaxLevel()
	{
		// Counts levels as effectValue entries; ResearchButton shows this as the level cap.
		return effectValue.Length;
	}
	
	/// <summary>
	/// The side filter runs first: evil callers only get BothArmies or EvilArmy entries, good
	/// callers only BothArmies or GoodArmy. A matching bonusID then returns the non-display effect
	/// value, so a locked entry contributes 0.
	/// </summary>
	public double GetBonusAmount(BonusID newBonusID, bool evil)
	{		
		if (evil)
		{
			if (bonusType != BonusType.BothArmies && bonusType != BonusType.EvilArmy)
			{
				return 0;	
			}
		}
		else
		{
			if (bonusType != BonusType.BothArmies && bonusType != BonusType.GoodArmy)
			{
				return 0;	
			}
		}
		
		if (bonusID == newBonusID)
		{
			return GetEffectValue(false);
		}
		return 0;
	}

	/// <summary>
	/// Clears the saved level and unlock flag; the countdown and cooldown keys are left as they
	/// are.
	/// </summary>
	public void Reset()
	{
		SetLevel(0);
		GetSaveManager().SaveData(researchID.ToString() + "Unlocked", 0);
	}
	
	public Sprite GetIcon()
	{
		return researchIcon;
	}
	
	public string GetName()
	{
		return researchName;
	}
	
	/// <summary>
	/// Text is picked by researchID, and any ID without a branch gets an empty string. Display mode
	/// is used so a locked entry still shows its level-0 value.
	/// </summary>
	public virtual string GetDesc()
	{
		if (researchID == ResearchID.GoodSpellFireBall)
		{
			return "Fire a huge ball of fire to damage a single enemy for " + GetEffectValue(true).ToString("N0") + "% of total DPS.";
		}
        if (researchID == ResearchID.GoodSpellFrost)
        {
            // ConvertIntToTime receives the effect value truncated to int.
            return "Turn the world to ice and Freeze all enemies for " + GetGameManager().ConvertIntToTime((int)GetEffectValue(true),fontSize) + ". Frozen enemies take x2 damage.";
        }
        if (researchID == ResearchID.GoodSpellThunder)
        {
            return "Summon a storm and cast " + GetEffectValue(true).ToString("N0") + " thunder bolts. Thunder bolts do 200% of total DPS.";
        }
		if (researchID == ResearchID.GoodArmyArchers)
		{
			return "He fires arrows every " + GetEffectValue(true) + " seconds. An arrow does 25% of total DPS.";
		}		
		if (researchID == ResearchID.GoodArmyPotioneers)
		{
			return "She throws potions every " + GetEffectValue(true) + " seconds. A potion does 150% of total DPS.";
		}     
		if (researchID == ResearchID.GoodArmyCatapulteers)
		{
			return "He fires rocks every " + GetEffectValue(true) + " seconds. A rock does 1,000% of total DPS.";
		}  
		if (researchID == ResearchID.GoodLabResearch)
		{
			return "Get more researchers. All research and hire times are halved.";
		}
		if (researchID == ResearchID.GoodLabSpellCooldown)
		{
			return "Mess with time and space to reduce spell cooldowns by -" + GetEffectValue(true) + "%.";
		}
        if (researchID == ResearchID.GoodLabBossTime)
        {
            return "Develop slowness technology. Boss battles last " + GetGameManager().ConvertIntToTime((int)GetEffectValue(true), fontSize) + " longer.";
        }
		if (researchID == ResearchID.GoodHomeGreatHall)
		{
			return "+" + GetEffectValue(true) + "% gold from bosses. Kill the brutes!";
		}
		if (researchID == ResearchID.GoodHomeKitchens)
		{
			return "+" + GetEffectValue(true) + "% damage from your barracks units.";
		}
		if (researchID == ResearchID.GoodHomeTreasury)
		{
			return "+" + GetEffectValue(true) + "% gold from all sources. Yipee!";
		}   
		if (researchID == ResearchID.GoodHomeThroneRoom)
		{
			return "A battle's win bonus becomes " + GetEffectValue(true) + "% hearts.";
		}
        if (researchID == ResearchID.GoodHomeCourtyard)
        {
            return "+" + GetEffectValue(true) + "% to total DPS.";
        }
		if (researchID == ResearchID.GoodHomePortal)
		{
			return "Restart the game at " + GetEffectValue(true) + " steps.";
		}
		if (researchID == ResearchID.EvilSpellAutoTap)
		{
			return "Max taps into his inner rage and auto attacks "+ GetEffectValue(true) + " times per second for 10<size=25>s</size>.";
		}	
		if (researchID == ResearchID.EvilSpellSoulBlast)
		{
			return "Fire a soul for each member of your army. Each soul does " + GetEffectValue(true) + "% of total DPS.";
		}	
		if (researchID == ResearchID.EvilSpellGiant)
		{
			return "Turn Max into a giant. Add total DPS to tap DMG. Lasts " + GetGameManager().ConvertIntToTime((int)GetEffectValue(true), fontSize) + ".";
		}	
		if (researchID == ResearchID.EvilCursesPoison)
		{
			return GetEffectValue(true) + "% chance to poison on tap. Poison does 200% of total DPS as DMG per sec.";
		}	
		if (researchID == ResearchID.EvilCursesSheep)
		{
			return GetEffectValue(true) + "% chance to 'sheepify' on tap, reducing a normal enemy's health by 25%.";
		}	
		if (researchID == ResearchID.EvilCursesFreeze)
		{
			return GetEffectValue(true) + "% chance to freeze on tap. Frozen enemies take double damage.";
		}	
		if (researchID == ResearchID.EvilHomeDungeons)
          {
            return "+" + GetEffectValue(true).ToString("N0") + "% chance of performing a critical strike.";
        }
		if (researchID == ResearchID.EvilHomeCrypts)
		{
            return "+" + GetEffectValue(true) + "% gold from all sources. Cha-ching!";
        }
		if (researchID == ResearchID.EvilHomeAltar)
		{
			return "+" + GetEffectValue(true) + "% chance of performing any curse.";
		}	
		if (researchID == ResearchID.EvilHomeSecretChamber)
		{
			return "A battle's win bonus becomes " + GetEffectValue(true) + "% skulls.";
		}  
		if (researchID == ResearchID.EvilHomeSpikeTrap)
		{
			return "+" + GetEffectValue(true) + "% more damage from tapping. Tap. Tap."; 
		} 
		if (researchID == ResearchID.EvilHomeBattleArena)
		{
			return "Heroes start at level " + GetEffectValue(true) + "."; 
		} 
        if (researchID == ResearchID.EvilPitsMineGold)
        {
            return "Prisoners mine... when encouraged. They increase gold from gold mines by +" + GetEffectValue(true) + "%.";
        }
        if (researchID == ResearchID.EvilPitsEnemyGold)
        {
            return "Gain " + GetEffectValue(true) + "% more gold from killing enemies.";
        }
        if (researchID == ResearchID.EvilPitsMineSpeed)
        {
            return "Turns out humans mine better with safety gear. Reduce both mine times by -50%.";
        }

		return string.Empty;
	}

	/// <summary>
	/// The checks run in order: "Maxed" first, then "Unlock" for a locked purchasable entry, then
	/// "Hire" (or "Capture" for the mine-gold entry) for an always-unlocked entry at level 0. Only
	/// past these is the next level's value appended, and an ID with no formatting branch returns
	/// "Next: " alone.
	/// </summary>
	public virtual string GetNext()
	{
		if (IsMaxLevel())
		{
			return "Maxed";
		}
		if (!alwaysUnlocked)
		{
			if (!IsUnlocked())
			{
				return "Unlock";
			}
		}
		else
		{
			if (GetLevel() == 0)
			{
                if (researchID == ResearchID.EvilPitsMineGold)
                {
                    return "Capture";
                }
                else
                {
                    return "Hire";
                }

            }
		}
		
		// The branches below are separate ifs, but each tests a different ID, so at most one
		// appends.
		string returnString = "Next: ";
		
		if (researchID == ResearchID.GoodSpellFireBall)
		{
			returnString += GetNextEffectValue().ToString("N0") + "%";
		}	
		if (researchID == ResearchID.GoodSpellFrost)
		{
			returnString += GetGameManager().ConvertIntToTime((int)GetNextEffectValue(),fontSize);
		}
        if (researchID == ResearchID.GoodSpellThunder)
        {
            returnString += GetNextEffectValue() + " bolts";
        }
        if (researchID == ResearchID.GoodArmyArchers)
        {
            returnString += GetGameManager().ConvertIntToTime((int)GetNextEffectValue(), fontSize);
        }   
        if (researchID == ResearchID.GoodArmyPotioneers)
        {
            returnString += GetGameManager().ConvertIntToTime((int)GetNextEffectValue(), fontSize);
        }   
        if (researchID == ResearchID.GoodArmyCatapulteers)
        {
            returnString += GetGameManager().ConvertIntToTime((int)GetNextEffectValue(), fontSize);
        }   
        if (researchID == ResearchID.EvilSpellAutoTap)
        {
            returnString += (int)GetNextEffectValue() + " a sec";
        }   
        if (researchID == ResearchID.EvilSpellSoulBlast)
        {
            returnString +=  (int)GetNextEffectValue() + "%";
        } 
        if (researchID == ResearchID.EvilSpellGiant)
        {
            returnString +=  GetGameManager().ConvertIntToTime((int)GetNextEffectValue(),fontSize);
        }   
        if (researchID == ResearchID.EvilCursesPoison)
        {
            returnString +=  GetNextEffectValue().ToString("N1") + "%";
        } 
        if (researchID == ResearchID.EvilCursesSheep)
        {
            returnString +=  GetNextEffectValue().ToString("N1") + "%";
        }   
        if (researchID == ResearchID.EvilCursesFreeze)
        {
            returnString +=  GetNextEffectValue().ToString("N1") + "%";
        }  
        if (researchID == ResearchID.EvilPitsMineGold)
        {
            returnString +=  "+" + (int)GetNextEffectValue() + "%";
        }   
        if (researchID == ResearchID.EvilPitsEnemyGold)
        {
            returnString +=  "+" + (int)GetNextEffectValue() + "%";
        }
        if (researchID == ResearchID.EvilHomeDungeons)
        {
            returnString += "+" + GetNextEffectValue().ToString("N0") + "%";
        }	   
		if (researchID == ResearchID.EvilHomeCrypts)
		{
            returnString += "+" + (int)GetNextEffectValue() + "%";
        }	
		if (researchID == ResearchID.EvilHomeAltar)
		{
			returnString += "+" + (int)GetNextEffectValue() + "%";
		}   
		if (researchID == ResearchID.EvilHomeSecretChamber)
		{
			returnString +=  (int)GetNextEffectValue() + "%"; 
		}
		if (researchID == ResearchID.EvilHomeSpikeTrap)
		{
			returnString +=  "+" + (int)GetNextEffectValue() + "%"; 
		}  
        if (researchID == ResearchID.EvilHomeBattleArena)
        {
            returnString += "lvl " + (int)GetNextEffectValue();
        }  
        if (researchID == ResearchID.GoodHomeGreatHall)
        {
            returnString += "+" + (int)GetNextEffectValue() + "%";
        }    
        if (researchID == ResearchID.GoodHomeKitchens)
        {
            returnString += "+" + (int)GetNextEffectValue() + "%";
        }   
        if (researchID == ResearchID.GoodHomeTreasury)
        {
            returnString += "+" + (int)GetNextEffectValue() + "%";
        }      
        if (researchID == ResearchID.GoodHomeThroneRoom)
        {
            returnString += (int)GetNextEffectValue() + "%";
        }      
        if (researchID == ResearchID.GoodHomeCourtyard)
        {
            returnString += "+" + (int)GetNextEffectValue() + "%";
        }   
        if (researchID == ResearchID.GoodHomePortal)
        {
            returnString += (int)GetNextEffectValue() + " steps";
        } 
        if (researchID == ResearchID.GoodLabSpellCooldown)
        {
            returnString += "-" + (int)GetNextEffectValue() + "%";
        } 
        if (researchID == ResearchID.GoodLabBossTime)
        {
            returnString += GetGameManager().ConvertIntToTime((int)GetNextEffectValue(), fontSize);
        }  
		return returnString;
	}
	
	/// <summary>
	/// With display true the current level's value is returned even while locked, for previews;
	/// with display false, as bonus lookups use, a locked entry yields 0. Example: locked with
	/// effectValue[0] = 10 gives 10 for display and 0 for bonuses.
	/// </summary>
	public double GetEffectValue(bool display)
	{
		if (!display)
		{
			if (!IsUnlocked())
			{
				return 0;
			}
		}
		return effectValue[GetLevel()];
	}

	/// <summary>
	/// Gives 0 while locked or at max; otherwise the effectValue entry one index above the saved
	/// level.
	/// </summary>
	public double GetNextEffectValue()
	{
		if (!IsUnlocked())
		{
			return 0;
		}
		
		if (!IsMaxLevel())
		{
			if (GetLevel() < effectValue.Length+1)
			{
				return effectValue[GetLevel()+1];
			}
		}
		return 0;
	}

	/// <summary>
	/// The saved flag has to equal exactly 1 to count.
	/// </summary>
	public bool IsUnlocked()
	{
		if (alwaysUnlocked == true)
		{
			return true;
		}
		if (GetSaveManager().GetSaveData(researchID.ToString() + "Unlocked") == 1)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// ResearchCostChecks charges the price first. Instant entries then set the flag and raise the
	/// research manager's upgrade notification; timed entries start a countdown that
	/// ResearchCompleted finishes later.
	/// </summary>
	public void Unlock()
	{
		if (ResearchCostChecks())
		{
			if (DoesResearchInstantly())
			{
				GetSaveManager().SaveData(researchID.ToString() + "Unlocked", 1);
				GetResearchManager().UpgradeResearchOrSpell();
			}
			else
			{
				if (!IsOtherResearching())
				{
					StartResearch();
				}
			}
		}
	}

   /// <summary>
   /// Reports the current level to the achievement manager under this entry's achievementID.
   /// </summary>
   public void CheckResearchForAchievement()
   {
       GetAchievementManager().CompleteAchievement(achievementID, GetLevel());
   }
   
   /// <summary>
   /// Charging is a side effect, so callers run this once per action and go on only when it returns
   /// true. Each refusal shows a notification and returns false before anything is deducted.
   /// </summary>
   public bool ResearchCostChecks()
   {
       //check if it's researching
       if (!DoesResearchInstantly())
       {
           if (IsOtherResearching())
           {
               GetUIManager().ShowResearchNotification(6, GetLocation());
               return false;
           }
       }

       //check if can afford
       if (costsGems)
       {
           // Gems are compared and deducted as the cost truncated to int.
           if (GetGameManager().GetGems() >= (int)GetCost())
           {
               GetGameManager().AddGems((int)GetCost() * -1);
               GetFlurryManager().LogGem("Research" + researchID);

           }
           else
           {

               GetUIManager().ShowNotification(NotificationType.NotGems, 0, false);
               return false;
           }
       }
       else if (costBossPoints)
       {
           // The balance is compared against the full cost, but the deduction uses the cost
           // truncated to int.
           if (GetGameManager().GetEarnedBossPoints() >= GetCost())
           {
               GetGameManager().AddEarnedBossPoints((int)GetCost() * -1);
           }
           else
           {
               GetUIManager().ShowNotification(NotificationType.NotBossPoints, 0, false);
               return false;
           }
       }
       else
       {
           if (GetGameManager().GetGold() >= GetCost())
           {
               GetGameManager().AddGold(GetCost() * -1);
           }
           else
           {
               GetUIManager().ShowNotification(NotificationType.NotGold, 0, false);
               return false;
           }
       }
       return true;
   }

	public void Upgrade()
	{
	   // At max level nothing is checked or charged.
	   if (!IsMaxLevel())
	   {
           if (ResearchCostChecks())
           {
               if (DoesResearchInstantly())
               {
                   SetLevel(GetLevel() + 1);
                   GetResearchManager().UpgradeResearchOrSpell();
                   CheckResearchForAchievement();
               }
               else
               {
                   if (!IsOtherResearching())
                   {
                       StartResearch();
                   }
               }
           }

	   }
	}

	/// <summary>
	/// A locked entry is unlocked without changing its level; an unlocked one gains a level and
	/// reports for achievements. Both paths notify the research manager, post a completion message
	/// and refresh the research panel.
	/// </summary>
	public void ResearchCompleted()
	{
		if (!IsUnlocked())
		{
			GetSaveManager().SaveData(researchID.ToString() + "Unlocked", 1);
			GetResearchManager().UpgradeResearchOrSpell();
		}
		else
		{
			SetLevel(GetLevel() + 1);
			GetResearchManager().UpgradeResearchOrSpell();
           
           CheckResearchForAchievement();
       }
       GetMessageManager().RequestNewMessage(researchName + " Complete");
       GetUIManager().coreUI.researchUI.UpdatePanel();
   }

   public void StartResearch()
	{
		// Loads the full duration into the saved countdown; from here IsResearching is true until
		// ReduceResearchTimer runs it out.
		int allResearchTime = GetResearchTotalTime();
		SetCurrentResearchTime(allResearchTime);
	}

	public int GetLevel()
	{
		return GetSaveManager().GetSaveData(researchID.ToString() + "Level");
	}
	
	public void SetLevel(int amount)
	{
		GetSaveManager().SaveData(researchID.ToString() + "Level", amount);
	}

	public bool IsMaxLevel()
	{
		// A locked entry is never max, so it always offers an unlock.
		if (!IsUnlocked())
		{
			return false;
		}
		
		// With five cost entries, levels run 0 to 4 and the entry is max from level 4.
		if (GetLevel() >= cost.Length-1)
		{
			return true;
		}
		return false;
	}

	public double GetCost()
	{
		// Locked purchasable entries cost unlockCost; otherwise the current level's cost, or 0
		// once at max.
		if (alwaysUnlocked == false && IsUnlocked() == false)
		{
			return unlockCost;
		}
		
		if (!IsMaxLevel())
		{
			return cost[GetLevel()];
		}
		
		return 0;
	}
	
	public void ReduceCooldown(int amount)
	{
		// Only a positive cooldown is lowered, and it is clamped at 0: cooldown 3 reduced by 5
		// saves 0.
		if (GetCoolDown() > 0)
		{
			SetCoolDown(GetCoolDown() - amount);			
			if (GetCoolDown() < 0)
			{
				SetCoolDown(0);
			}
		}
	}

	public void SetCoolDown(int amount)
	{
		GetSaveManager().SaveData(researchID.ToString() + "CoolDown", amount);
	}

	public int GetCoolDown()
	{
		return GetSaveManager().GetSaveData(researchID.ToString() + "CoolDown");
	}
}
