/*
 * One row of the hero upgrade list, bound to the player entity at a given order. Initialize picks
 * the entity and decides whether the row is visible. UpdateButton writes the level, cost, damage
 * text, icon and lock sprite. PressButton either upgrades, reports missing gold or asks to unlock.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeButton : GameClass {

    public PlayerEntity activeEntity;
    public UICharacterIcon characterIcon;
    public Text entityName;
    public Text entityLevel;
    public Text entityCost;
    public Text entityDPS;
    public Button upgradeButton;
    

    public void PressButton () {
        // Gold is checked first, so a locked hero the player cannot afford gets the
        // not-enough-gold notice instead of the unlock prompt.
        if (GetGameManager().GetGold() < activeEntity.GetCost()) {
            this.GetUIManager().ShowNotification(NotificationType.NotGold, 0d, false);
        } else if (activeEntity.IsUnlocked()) {
            activeEntity.Upgrade();
            // Panels are refreshed only after a successful upgrade; the two notification paths
            // leave the row untouched.
            this.GetUIManager().UpdatePanels();
        } else {
            this.GetUIManager().ShowUnlockHeroNotification(4, activeEntity);

        }
    }

    public void UpdateButton () {
        if (activeEntity != null) {
            
            // Level is shown one higher than GetLevel, so level 0 reads "lvl 1".
            entityLevel.text = "<size=25>lvl </size>" + (activeEntity.GetLevel() + 1);
            entityCost.text = "-" + ConvertNumberToNiceNumber(activeEntity.GetCost());
            if (activeEntity.IsMain()) {
                entityDPS.text = "<size=25>DMG </size>" + ConvertNumberToNiceNumber(activeEntity.GetDamage ());
            } else {
                // A non-main entity not yet purchased advertises a bonus of 50 plus its level
                // percent; at level 3 this reads "+53%".
                if (!activeEntity.purchased) {
                    entityDPS.text = "<size=25>All DPS </size>+" + (50 + activeEntity.GetLevel()).ToString ("N0") + "%";
                } else {
                	
                    entityDPS.text = "<size=25>DPS </size>" + ConvertNumberToNiceNumber (activeEntity.GetDPS ());
                }
            }
            characterIcon.SetImage(activeEntity.GetSkeleton());
            entityName.text = activeEntity.entityName;
            if (activeEntity.IsUnlocked()) {
                upgradeButton.image.sprite = this.GetUIManager().upgradeSprite;
            } else {
                upgradeButton.image.sprite = this.GetUIManager().lockSprite;
            }
        }
    }

    public void Initialize (int number) {
        activeEntity = GetEntityManager().GetPlayerEntityByOrder(number);
        
		// If the previous entity exists but is locked, the row hides and returns before
		// UpdateButton, leaving activeEntity set but its texts stale.
		PlayerEntity prevEntity = GetEntityManager().GetPlayerEntityByOrder(number - 1);
		if (prevEntity != null) {
			if (!prevEntity.IsUnlocked()) {
				this.gameObject.SetActive(false);
				return;
			}
		}



        if (activeEntity != null) {
            UpdateButton();
            // Order 0 has no predecessor and is shown whenever it has an entity.
            if (number > 0) {
                if (GetEntityManager().GetPlayerEntityByOrder(number - 1).IsUnlocked()) {
                    
                    this.gameObject.SetActive(true);
                }
                else if (!GetEntityManager().GetPlayerEntityByOrder(number - 1).IsPlayerPurchased()) {
                    
                    this.gameObject.SetActive(false);
                } else {
                    this.gameObject.SetActive(true);
                }
            } else {
                
                this.gameObject.SetActive(true);
            }
        } else {
            
            // No entity at this order hides the row.
            this.gameObject.SetActive(false);
        }

    }

}
