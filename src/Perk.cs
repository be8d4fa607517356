/*
 * Holds one perk's data and its unlocked state, saved under the perk ID's name followed by
 * "Unlocked" with value 1. Unlocking also returns to the core UI, restarts movement and kills the
 * first active enemy.
 */
using UnityEngine;

public class Perk : GameClass {

	public PerkID perkID;

	public string perkName;
	public string perkDesc;

	public double effectValue;

	public double GetEffectValue()
	{
		return effectValue;
	}

	public bool IsUnlocked()
	{
		// Any saved value other than 1 counts as locked.
		if (GetSaveManager().GetSaveData(perkID.ToString() + "Unlocked") == 1)
		{
			return true;
		}
		return false;
	}

	public void Unlock()
	{
		GetSaveManager().SaveData(perkID.ToString() + "Unlocked", 1);
		GetUIManager().ShowCoreUI();
		GetLevelManager().StartMoving();
		GetEntityManager().GetFirstActiveEnemy().SetDead();
		
	}

	public string GetDesc()
	{
		return perkDesc;
	}


}
