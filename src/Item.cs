/*
 * Describes one shop item and keeps its per-side state (unlock flag, consumable quantity,
 * consumable power) in save data under keys built from the item ID, a field name and Good or Evil.
 * Purchase checks the unlock flag, pays through ItemCostChecks, which asks CanAfford before
 * deducting, then adds one to quantity for consumables or unlocks other items. UseItem turns one
 * unit of quantity into one point of power, and GetBonusAmount reports effect times power for
 * consumables or the flat effect for unlocked items.
 */
using UnityEngine;

public class Item : GameClass {

	public ItemID itemID;
	public ItemType itemType;
	public ItemRarity itemRarity;
	public ItemClass itemClass;

	public bool affectsBoth;

	public string itemName;
	public string itemDesc;

	public Sprite itemIcon;

	public double itemCost;
	public CostsType costType;

	public BonusID bonusID;
	public double effectValue;

	public ItemRarity GetItemRarity(){
		return itemRarity;
	}

	public string GetRarityText(){
		
		if (itemRarity == ItemRarity.Common) {
			return "<color=#10CDFFFF>Common</color>";
		}
		
		if (itemRarity == ItemRarity.Rare) {
			return "<color=#FF0000FF>Rare</color>";
		}
		
		if (itemRarity == ItemRarity.Epic) {
			return "<color=#DD00F5FF>Epic</color>";
		}
		
		return string.Empty;
	}

	//Get active text
	public string GetActiveText(){
		if (itemType == ItemType.Active) {
			return "Activate";
		}
		
		if (itemType == ItemType.Consumable) {
			return "Consume";
		}
		
		if (itemType == ItemType.Passive) {
			return "Passive";
		}
		
		return string.Empty;
	}


	//Buy me
	public void Purchase(bool purchaseItemOfTheDay){

		// Buying never sets the unlock flag for consumables, so they can be bought again and
		// again; other items can be bought once per side.
		if(!IsUnlocked(InVillainMode())){
			if(ItemCostChecks()){
				
				//If consumable, add one, else, unlock normally
				if(itemType == ItemType.Consumable){
					AddItemQuantity(1, InVillainMode());
				}else{
					Unlock(InVillainMode());
				}
				
				// Buying the item of the day also tells the item manager whether the item is a
				// potion.
				if(purchaseItemOfTheDay){
					if(itemClass == ItemClass.Potion){
						Debug.Log(name);
						GetItemManager().ButItemOfTheDay(true);
					}else{
						GetItemManager().ButItemOfTheDay(false);
					}
				}

				GetUIManager().UpdatePanels();
				GetUIManager().coreUI.SetButtons();
			}
		}
	}

	public double GetCost(){

		if (costType == CostsType.Gold) {
			// Gold items take their price from the item manager for the current side; itemCost is
			// used for every other cost type.
			return GetItemManager().GetItemOfTheDayGoldCost(InVillainMode());
		}

		return itemCost;
	}

	public bool CanAfford(){

		if (costType == CostsType.Gems) {
			// Gems and wins are compared against the cost cast to int, which drops any fraction.
			if(GetGameManager().GetGems() < (int)GetCost()){
				return false;
			}
		}else if(costType == CostsType.BossPoints){

			if(GetGameManager().GetEarnedBossPoints() < GetCost()){
				return false;
			}
		}else if(costType == CostsType.Wins){
			if(GetGameManager().GetVictoryCount(InVillainMode()) < (int)GetCost()){
				return false;
			}
		}else{
			if(GetGameManager().GetGold() < GetCost()){
				return false;
			}
		}

		return true;
	}

	//Pay the cost
	public bool ItemCostChecks(){

		if (costType == CostsType.Gems) {
			if(CanAfford()){
				GetGameManager().AddGems((int)GetCost()*-1);
				GetFlurryManager().LogGem("Item" + itemID);
			}else{
				GetUIManager().ShowNotification(NotificationType.NotGems, 0, false);
				return false;
			}
		}else if (costType == CostsType.BossPoints) {
			if(CanAfford()){
				GetGameManager().AddEarnedBossPoints((int)GetCost()*-1);
			}else{
				GetUIManager().ShowNotification(NotificationType.NotBossPoints, 0, false);
				return false;
			}
		}else if (costType == CostsType.Wins) {
			// Wins are only checked, never deducted, so buying leaves the victory count unchanged.
			if(!CanAfford()){
				GetUIManager().ShowNotification(NotificationType.NotBossPoints, 0, false);
				return false;
			}
		}else{
			if(CanAfford()){
				GetGameManager().AddGold(GetCost()*-1);
			}else{
				GetUIManager().ShowNotification(NotificationType.NotGold, 0, false);
				return false;
			}
		}

		return true;

	}

	public string GetDesc(){
		return itemDesc;
	}

	public double GetEffectValue(){
		return effectValue;
	}

	//Get the bonus amount
	public double GetBonusAmount(BonusID newBonusID, bool isSideEvil, bool isItemEvil){

		//No match then return zero
		if (isItemEvil != isSideEvil) {
			if(!affectsBoth){
				return 0;
			}
		}

		if (bonusID == newBonusID) {

			// Consumables scale with power on the player's side, so effect 0.1 used three times
			// gives 0.3; other items count only when unlocked on the item's side.
			if(itemType == ItemType.Consumable){
				return GetItemPowerBonus(isSideEvil);
			}else if(IsUnlocked(isItemEvil)){

				return GetEffectValue();
			}
		}

		return 0;
	}

	//Add amount to item
	public void AddItemQuantity(int amount, bool evil){
		SetItemQuantity(GetItemQuantity(evil)+amount, evil);
	}

	//same thing but set
	public void SetItemQuantity(int amount, bool evil){

		// Keys are the item ID followed by Quantity and Good or Evil, so each side keeps its own
		// stock.
		string insert = "Good";
		
		if (evil) {
			insert = "Evil";
		}
		
		GetSaveManager().SaveData(itemID + "Quantity" + insert, amount);
	}

	//gets it
	public int GetItemQuantity(bool evil){

		if (itemType != ItemType.Consumable) {
			return 0;
		}

		string insert = "Good";
		
		if (evil) {
			insert = "Evil";
		}
		
		return GetSaveManager().GetSaveData(itemID + "Quantity" + insert);
	}

	//See if it's unlocked
	public bool IsUnlocked(bool evil){

		string insert = "Good";
		
		if (evil) {
			insert = "Evil";
		}
		
		// Only a stored value of exactly 1 counts as unlocked.
		if (GetSaveManager().GetSaveData(itemID + "Unlocked" + insert) == 1) {
			
			return true;
		}
		
		return false;
	}

	//Unloc it
	public void Unlock(bool evil){
		string insert = "Good";
		
		if (evil) {
			insert = "Evil";
		}
		
		GetSaveManager().SaveData(itemID + "Unlocked" + insert, 1);
	}

	//Do you own this?
	public bool IsOwned(bool evil){
		
		// Consumables are owned while stock is above zero; the unlock flag is ignored for them.
		if (itemType == ItemType.Consumable){
			if(GetItemQuantity(evil) > 0){
				return true;
			}
			return false;
		}
		
		if(IsUnlocked(evil)){
			return true;
		}
		
		return false;
	}

	//Use the item
	public void UseItem(){
		
		bool evil = InVillainMode();
		
		// Does nothing for non-consumables or at zero stock, so quantity never drops below zero
		// here.
		if(itemType == ItemType.Consumable && GetItemQuantity(evil) > 0){
			
			AddItemPower(1, evil);
			AddItemQuantity(-1, InVillainMode());
			GetUIManager().coreUI.SetButtons();
		}

	}

	//Item bonus
	public double GetItemPowerBonus(bool evil){
		// E.g. effect 0.05 at power 4 gives 0.2; non-consumables give 0 because their power reads
		// as 0.
		return effectValue*GetItemPower(evil);
	}

	//Adds power to item
	public void AddItemPower(int amount, bool evil){
		SetItemPower(GetItemPower(evil)+amount, evil);
	}

	//Sets the power of item
	public void SetItemPower(int amount, bool evil){

		string insert = "Good";

		if (evil) {
			insert = "Evil";
		}
		
		GetSaveManager().SaveData(itemID + "Power" + insert, amount);
	}

	//Gets the power level of item
	public int GetItemPower(bool evil){

		if (itemType != ItemType.Consumable) {
			return 0;
		}
		
		string insert = "Good";
		
		if (evil) {
			insert = "Evil";
		}
		
		return GetSaveManager().GetSaveData(itemID + "Power" + insert);
	}

	//Reset item power
	public void Reset(bool evil){
		// Clears only the accumulated power; quantity and unlock flags stay.
		SetItemPower(0, evil);
	}

}
