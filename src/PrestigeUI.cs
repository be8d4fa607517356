/*
 * Fills the prestige tab with the battle distance, prestige level, gold and DPS bonuses and the
 * next victory item, rewriting every field whenever SetButtons or UpdatePanel is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class PrestigeUI : UITab {
	public UICharacterIcon characterIcon;
	public Text victoryCount;
	public Text goldBonus;
	public Text dpsBonus;
	public Text levelText;
	public Text battleDistance;
	public Image itemIcon;
	public Text itemName;
	public Text itemDesc;
	public Text itemRarity;
	public Text itemType;
	public Button itemButton;
	public Button resetButton;
	
	public override void SetButtons () {
		UpdatePanel ();
	}
	
	public override void UpdatePanel () {
		// A battle distance of 300 or less turns the reset button off.
		if (GetGameManager ().GetBattleDistance () <= 300) {
			resetButton.interactable = false;
		} else {
			resetButton.interactable = true;
		}

		battleDistance.text = GetGameManager().GetBattleDistance().ToString ("N0") + " <size=30>steps</size>";
		levelText.text = "<size=40>lvl</size> " + GetGameManager().GetPrestigelevel().ToString ("N0");
		
		// The gold bonus is a multiplier, so 1.25 shows "+25%", while the DPS bonus is a fraction
		// added to 1, so 0.25 shows "+25%".
		goldBonus.text = "+" + ((GetGameManager().GetPrestigeGoldBonus() * 100) - 100).ToString ("N0") + "%";
		dpsBonus.text = "+" + ((GetGameManager().GetPrestigeDPSBonus() * 100)).ToString ("N0") + "%";
		
		characterIcon.SetImage (GetEntityManager().GetFirstPlayerSkeleton(InVillainMode()));
		
		Item nextItem = GetItemManager().GetNextPrestigeItem ();
		// The item button starts disabled and is enabled only when a next item exists and can be
		// afforded.
		itemButton.interactable = false;
		
		if (nextItem != null) {
			// Shows victories against the next item's cost, e.g. "12/20".
			victoryCount.text = GetGameManager().GetVictoryCount(InVillainMode()).ToString ("N0") + "/" + nextItem.itemCost;
			
			itemIcon.sprite = nextItem.itemIcon;
			itemName.text = nextItem.itemName;
			itemDesc.text = nextItem.GetDesc ();

			itemButton.interactable = nextItem.CanAfford ();
			itemRarity.text = nextItem.GetRarityText ();
			itemType.text = nextItem.GetActiveText ();
		} else {
			itemIcon.sprite = GetUIManager().questionMark;
			itemName.text = "Coming Soon...";
			itemDesc.text = "You've unlocked all victory items for now...";
			
			victoryCount.text = GetGameManager().GetVictoryCount(InVillainMode()).ToString ("N0");
			itemRarity.text = "All unlocked";
			itemType.text = string.Empty;
		}
	}
}
