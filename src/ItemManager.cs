/*
 * Keeps the shop's daily item and potion picks for the good and evil sides in save data under
 * string keys, and looks up items for whichever side InVillainMode reports. RefreshItemOfTheDay
 * rolls new picks: DecideNewItemOfTheDay draws rarity-weighted random items and saves their ids.
 * It then clears the bought flags, recomputes both gold costs and redraws the UI. GetItemOfTheDay
 * turns a saved id back into an Item by scanning the current side's full list, so a pick is found
 * only if it also appears there. Bonus totals add up items from both sides' lists whatever the
 * mode.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI; 

public class ItemManager : GameClass {

	public Item[] goodAllItems;
	public Item[] evilAllItems;
	public Item[] goodPrestigeItems;
	public Item[] evilPrestigeItems;
	public Item[] goodItemsOfTheDay;
	public Item[] goodPotionsOfTheDay;
	public Item[] evilItemsOfTheDay;
	public Item[] evilPotionsOfTheDay;

	/// <summary>
	/// Any nonzero stored value counts as bought; ButItemOfTheDay writes 1 and ResetItemOfTheDay
	/// writes 0.
	/// </summary>
	public bool ItemOfTheDayBought(bool potion){
		string key = GetItemOfTheDayName (potion);
		if(GetSaveManager().GetSaveData(key)!=0){
			return true;
		}else{
			return false;
		}
	}

	/// <summary>
	/// Each list passes its own side flag, so good items reset with false and evil items with true.
	/// </summary>
	public void Reset(){
		for(int i=0; i<goodAllItems.Length;i++){
			goodAllItems[i].Reset(false);
		}
		for(int i=0; i<evilAllItems.Length;i++){
			evilAllItems[i].Reset(true);
		}
	}

	public void ButItemOfTheDay(bool potion){
		GetSaveManager().SaveData(GetItemOfTheDayName(potion),1);
	}

	public void ResetItemOfTheDay(bool potion){
		GetSaveManager().SaveData(GetItemOfTheDayName(potion),0);
	}

	/// <summary>
	/// The key is built from the mode and then the type. For example, villain mode with potion true
	/// gives "ItemOfTheDayBoughtEvilPotion". The chosen id is kept apart under "ItemOfTheDay" plus
	/// the type.
	/// </summary>
	public string GetItemOfTheDayName(bool potion){
		string itemName = "ItemOfTheDayBought";
		if(InVillainMode()){
			itemName+="Evil";
		}else{
			itemName+="Good";
		}
		if(potion){
			itemName+="Potion";
		}else{
			itemName+="Item";
		}
		return itemName;
	}

	/// <summary>
	/// Unlike the bought flag, the side comes from the parameter rather than InVillainMode, so
	/// either side's cost can be read or set.
	/// </summary>
	public double GetItemOfTheDayGoldCost(bool evil){
		string side = "Good";
		if(evil){
			side = "Evil";
		}
		return GetSaveManager().GetSaveDataDouble("ItemOfTheDayGoldCost"+side);
	}

	public void SetItemOfTheDayGoldCost(bool evil){
		string side = "Good";
		if(evil){
			side = "Evil";
		}
		GetSaveManager().SaveDataDouble("ItemOfTheDayGoldCost"+side,GetGameManager().CalculateItemOfTheDayPrice(evil));
	}

	/// <summary>
	/// The saved int is cast back to ItemID and searched in the current side's full list, giving
	/// null when it is not there.
	/// </summary>
	public Item GetItemOfTheDay(bool potion){
		if(InVillainMode()){
			if(potion){
				return FindItemById((ItemID)GetItemOfTheDay("EvilPotion"));
			}else{
				return FindItemById((ItemID)GetItemOfTheDay("EvilItem"));
			}
		}else{
			if(potion){
				return FindItemById((ItemID)GetItemOfTheDay("GoodPotion"));
			}else{
				return FindItemById((ItemID)GetItemOfTheDay("GoodItem"));
			}
		}
	}

	public void StartRefreshItemOfTheDay(){
		GetUIManager().ShowNotification (15, 0d, false);
	}

	/// <summary>
	/// Ten gems are deducted before the refresh and logged after it; with fewer than ten, nothing
	/// changes except the notification.
	/// </summary>
	public void ConfirmRefreshItemOfTheDay(){
		if(GetGameManager().GetGems()>=10){
			GetGameManager().AddGems(-10);
			RefreshItemOfTheDay();
			GetFlurryManager().LogGem("RefreshShop");
		}else{
			GetUIManager().ShowNotification(NotificationType.NotGems, 0d, false);
		}
	}

	public void Refresh(){
		RefreshItemOfTheDay ();
		GetLevelManager().FindLocationById (LocationID.EvilShop).UnPressLocation ();
		GetLevelManager().FindLocationById (LocationID.GoodShop).UnPressLocation ();
	}

	/// <summary>
	/// New ids are saved first, then the bought flags of the side InVillainMode reports are
	/// cleared, then costs are set for both sides, and only then are panels and buttons updated so
	/// they read the new state.
	/// </summary>
	public void RefreshItemOfTheDay(){
		DecideNewItemOfTheDay();
		ResetItemOfTheDay(true);
		ResetItemOfTheDay(false);
		SetItemOfTheDayGoldCost(true);
		SetItemOfTheDayGoldCost(false);
		GetUIManager().UpdatePanels();
		GetUIManager().coreUI.SetButtons();
	}
	
	/// <summary>
	/// All four picks are rerolled whatever the mode; each array needs at least one item, since the
	/// result's itemID is read directly.
	/// </summary>
	public void DecideNewItemOfTheDay(){
		SaveSpecificItemOfTheDay("GoodItem",FindARandomItem(goodItemsOfTheDay).itemID);
		SaveSpecificItemOfTheDay("GoodPotion",FindARandomItem(goodPotionsOfTheDay).itemID);
		SaveSpecificItemOfTheDay("EvilItem",FindARandomItem(evilItemsOfTheDay).itemID);
		SaveSpecificItemOfTheDay("EvilPotion",FindARandomItem(evilPotionsOfTheDay).itemID);
	}
	
	public void Initialize(){
	}

	public int GetItemOfTheDay(string itemType){
		return GetSaveManager().GetSaveData("ItemOfTheDay"+itemType);
	}
	
	public void SaveSpecificItemOfTheDay(string itemType,ItemID itemID){	
		GetSaveManager().SaveData("ItemOfTheDay"+itemType,(int)itemID);
	}
	
	public Item FindItemById(ItemID itemID){
		Item[] allItems = goodAllItems;
		if(InVillainMode()){
			allItems = evilAllItems;
		}
		for (int i=0; i<allItems.Length; i++) {
			if(allItems[i].itemID==itemID){
				return allItems[i];
			}
		}	
		return null;
	}
	
	/// <summary>
	/// This is a weighted draw. For example, Rare, Epic and Common items give totalSum 9: rng 0 to
	/// 2 picks the first item, 3 picks the second, and 4 to 8 picks the third. An empty array falls
	/// through to null.
	/// </summary>
	public Item FindARandomItem(Item[] itemsToCheck){
		int totalSum = 0;
		int runningWeight = 0;
		int rng = 0;
		
		for (int k=0;k<itemsToCheck.Length;k++) {
			totalSum+=GetRarityValue(itemsToCheck[k].GetItemRarity());
		}
		
		// The int overload of Random.Range excludes the max, so rng runs from 0 to totalSum-1 and
		// the strict runningWeight>rng below always matches within the loop.
		rng = UnityEngine.Random.Range(0, totalSum);
		
		for (int l=0;l<itemsToCheck.Length;l++) {
			runningWeight+=GetRarityValue(itemsToCheck[l].GetItemRarity());
			
			if(runningWeight>rng){
				return itemsToCheck[l];
			}
		}

		return null;
	}

	/// <summary>
	/// A lower value means a smaller chance: Epic is drawn one fifth as often as any rarity other
	/// than Epic or Rare.
	/// </summary>
	public int GetRarityValue(ItemRarity itemRarity){
		if(itemRarity==ItemRarity.Epic){
			return 1;
		}else if(itemRarity==ItemRarity.Rare){
			return 3;
		}else{
			return 5;
		}
	}
	
	/// <summary>
	/// The number is a zero-based index into the current side's owned items in array order; an
	/// index past the end gives null.
	/// </summary>
	public Item GetItemByOrder(int number){	
		List<Item> ownedItems = new List<Item>();
		Item[] allItems = goodAllItems;
		if(InVillainMode()){
			allItems = evilAllItems;
		}
		for (int i=0; i<allItems.Length; i++) {
			if(allItems[i].IsOwned(InVillainMode())){
				ownedItems.Add(allItems[i]);
			}
		}
		if(number<ownedItems.Count && ownedItems[number] != null){
			return ownedItems[number];
		}else{
			return null;
		}
	}

	/// <summary>
	/// The result is the count of owned items on the current side; the second loop only counts the
	/// list.
	/// </summary>
	public int GetAcitveItemNumber(){	
		List<Item> ownedItems = new List<Item>();
		int number = 0;
		Item[] allItems = goodAllItems;
		if(InVillainMode()){
			allItems = evilAllItems;
		}
		for (int i=0; i<allItems.Length; i++) {
			if(allItems[i].IsOwned(InVillainMode())){
				ownedItems.Add(allItems[i]);
			}
		}
		for (int i=0; i<ownedItems.Count; i++) {
			number++;
		}
		return number;
	}

	/// <summary>
	/// Purchase is called with false whatever the mode.
	/// </summary>
	public void PurchaseNextPrestigeItem(){
		GetNextPrestigeItem().Purchase(false);
	}

	/// <summary>
	/// The first unowned item in array order is returned, so prestige items come in array order;
	/// null means every one is owned.
	/// </summary>
	public Item GetNextPrestigeItem(){
		Item[] allPrestigeItems = goodPrestigeItems;
		if(InVillainMode()){
			allPrestigeItems = evilPrestigeItems;
		}
		for (int i=0; i<allPrestigeItems.Length; i++) {
			if(allPrestigeItems[i].IsOwned(InVillainMode())==false){
				return allPrestigeItems[i];
			}
		}
		return null;
	}
	
	/// <summary>
	/// Both lists are summed, and each item gets both the side asked for and its own side, leaving
	/// Item.GetBonusAmount to decide what counts.
	/// </summary>
	public double GetBonus(BonusID newBonusID, bool evil){
		double totalBonus = 0;
		totalBonus+=GetBonusFromItemList(goodAllItems, newBonusID, evil, false);
		totalBonus+=GetBonusFromItemList(evilAllItems, newBonusID, evil, true);
		return totalBonus;
	}
	 
	private double GetBonusFromItemList(Item[] itemToCheck, BonusID newBonusID, bool sideEvil, bool itemEvil){
		double totalBonus = 0;
		for (int i=0; i<itemToCheck.Length; i++) {
			totalBonus+=itemToCheck[i].GetBonusAmount(newBonusID, sideEvil, itemEvil);
		}
		return totalBonus;
	}


}
