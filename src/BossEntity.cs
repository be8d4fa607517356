/*
 * Boss enemy that ties combat milestones to the map. Coming into range makes it damageable and
 * switches the game into boss-fight mode, each hit refreshes the boss health bar, and its death
 * unlocks its linked location. Its max health grows with the distance to the next boss.
 */
using UnityEngine;

public class BossEntity : EnemyEntity {

	public PlayerEntity linkedPlayer;
	public Location linkedLocation;

	public override void OnDead() {

		if (linkedLocation != null)
		{
			// Unlocking and its messages happen only on the first kill; killing the boss of an
			// already unlocked location just refreshes the panel.
			if (!linkedLocation.IsLocationUnlocked()) 
			{
				GetMessageManager().RequestNewMessage("Unlocked " + linkedLocation.locationName);
				linkedLocation.UnlockLocation();

				// Defeating a hermit also opens that side's shop, with its own unlock message.
				if (linkedLocation.locationID == LocationID.EvilHermit) // store
				{
					Location extraLocation = GetLevelManager().FindLocationById(LocationID.EvilShop);
					extraLocation.UnlockLocation();
					GetMessageManager().RequestNewMessage("Unlocked " + extraLocation.locationName);
				}
				else
					if (linkedLocation.locationID == LocationID.GoodHermit) // store
					{
						Location extraLocation = GetLevelManager().FindLocationById(LocationID.GoodShop);
						extraLocation.UnlockLocation();
						GetMessageManager().RequestNewMessage("Unlocked " + extraLocation.locationName);
					}

				GetUIManager().coreUI.SetTravelButtonToFlash();
			}
		}


		GetUIManager().coreUI.UpdatePanel();
	}

	public override void OnDamage() {
	
		GetUIManager().coreUI.UpdateBossHealthBar(GetTempHealth(), GetMaxHealth());
	}

	public override void InRange() {

		indestructable = false;
		GetGameManager().SetBossFightMode();
		GetUIManager().coreUI.UpdateModeText();
		GetUIManager().coreUI.UpdatePanel();

		GetUIManager().coreUI.ShowBossPanel();

		Stopped();
	}

	public override void SetMaxHealth() {

		base.SetMaxHealth();
		double bossmultiplier = 1d;

		if (GetEntityManager().GetNextBossDistance() >= 1000)
		{
			bossmultiplier = 2.5d;
		}
		else
		if (GetEntityManager().GetNextBossDistance() >= 500)
		{
			bossmultiplier = 1.5d;
		}

		// Example: distance 600 and base health 10 give (5 + 6 * 10) * 1.5 = 97.5; from distance
		// 1000 up the factor is 2.5.
		maxHealth = (5d + ((GetEntityManager().GetNextBossDistance() / 100) * maxHealth)) * bossmultiplier;
	}
}
