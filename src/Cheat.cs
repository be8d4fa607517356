/*
 * One purchasable cheat. Its purchase and on/off states live in save data under the cheat ID plus
 * "Unlocked" or "Active", with 1 meaning set.
 */
using UnityEngine;

public class Cheat : GameClass {

	public CheatID cheatID;
	public string itemName;
	public Skeleton skeleton;
	public int itemCost;
	public string desc;
	public double[] effectValue;

	public string GetDesc() {

		return desc;
	}

	public string GetName() {
		
		return itemName;
	}

	public int GetCost() {

		return itemCost;
	}

	public Skeleton GetSkeleton() {

		return skeleton;
	}

	public bool IsUnlocked() {

		if (GetSaveManager().GetSaveData(cheatID + "Unlocked") == 1)
		{
			return true;
		}

		return false;
	}

	public void Unlock() {

		// Gems are spent only when the balance covers the full cost; otherwise a not-enough-gems
		// notice shows and nothing is saved.
		if (GetGameManager().GetGems() >= itemCost)
		{
			GetGameManager().AddGems(itemCost * -1);
			GetFlurryManager().LogGem("Cheat" + cheatID.ToString());
			GetSaveManager().SaveData(cheatID + "Unlocked", 1);
		}
		else
		{
			GetUIManager().ShowNotification(NotificationType.NotGems, 0d, false);
		}
	}

	public bool IsCheatActive() {

		if (GetSaveManager().GetSaveData(cheatID + "Active") == 1)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Flips the active flag without checking the purchase, then refreshes the camera and reapplies
	/// cheats to entities so the change shows at once.
	/// </summary>
	public void Toggle() {
		
		if (IsCheatActive())
		{
			GetSaveManager().SaveData(cheatID + "Active", 0);
		}
		else
		{
			GetSaveManager().SaveData(cheatID + "Active", 1);
		}
		
		GetCameraManager().UpdateCamera();
		GetEntityManager().ApplyCheats();
	}

}
