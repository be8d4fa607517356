/*
 * Runs end-to-end xUnit tests of the game's economy: the shop and its item-of-the-day refresh, the
 * items pack, achievements, swapping armies, and battles with prestige. Each test starts a game
 * through the GameTest base, then plays it as a player would: Host.Press calls a handler on a
 * named object, and Host.Wait lets time pass. The results are read back from the managers on Game
 * and from the UI texts. Gold and gems are granted directly, so a purchase can leave the balance
 * at exactly zero. Several tests write save keys straight to the save manager to reach a state
 * quickly, and every test ends by checking that nothing went through Debug.LogError or
 * LogException.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class EconomyTests : GameTest
{
	static ItemManager Items { get { return Game.itemManager; } }
	static NotificationUI Note { get { return Game.uiManager.notificationUI; } }
	static CoreUI Core { get { return Game.uiManager.coreUI; } }

	/// <summary>
	/// The notification counts as shown only while it is the UI manager's active UI, so closing it
	/// or opening another UI makes this false.
	/// </summary>
	static bool NoteShown { get { return Game.uiManager.activeUI == Note; } }

	/// <summary>
	/// Looks the id up in the evil or the good army's full list; First throws if that list has no
	/// item with the id.
	/// </summary>
	static Item ItemById(ItemID id, bool evil) { return (evil ? Items.evilAllItems : Items.goodAllItems).First(i => i.itemID == id); }

	static void UnlockAndTravelTo(LocationID id)
	{
		// Unlocks the location before travelling there, since the tests start with these places
		// locked.
		Game.levelManager.FindLocationById(id).UnlockLocation();
		TravelTo(id);
	}

	/// <summary>Opens the Items tab with the core's item button, which shows from 200 steps on.</summary>
	static void OpenItems()
	{
		// Sets the distance and waits a moment so the core UI can update and show the items button
		// before it is pressed; calling it again rebuilds the list after the pack has changed.
		Game.SetDistance(200);
		Host.Wait(0.2f);
		Host.Press("CoreUI", "PressItemTab");
	}

	/// <summary>Pays whatever the slot's item costs, in its own currency.</summary>
	static void Afford(Item item)
	{
		// AddGems takes an int, so a gem cost is cast, while gold takes the cost as it is; either
		// way exactly the cost is added, so a purchase from an empty purse brings the balance back
		// to zero.
		if (item.costType == CostsType.Gems) Game.AddGems((int)item.GetCost());
		else Game.AddGold(item.GetCost());
	}

	// ------------------------------------------------------------------ 14. Shop

	[Fact]
	public void ShopSellsTheDaysItemAndPotionRefreshesForTenGemsAndByItsTimer()
	{
		StartGame();
		UnlockAndTravelTo(LocationID.GoodShop);
		ShopUI shop = Get<ShopUI>();
		// Arriving at the shop makes the shop tab the core UI's active tab.
		Assert.Equal(shop, Core.activeTab);

		// The false pick fills the first slot and the true pick, a potion, the second.
		Item item = Items.GetItemOfTheDay(false), potion = Items.GetItemOfTheDay(true);
		Assert.Equal(ItemClass.Potion, potion.itemClass);
		Assert.Equal(item.itemName, shop.shopButton1.itemName.text);
		Assert.Equal(potion.itemName, shop.shopButton2.itemName.text);
		// Gold prices are the day's price, from the distance when the day's pick was drawn.
		Assert.Equal(Game.CalculateItemOfTheDayPrice(false), potion.GetCost());
		Assert.Equal(potion.ConvertNumberToNiceNumber(potion.GetCost()) + " <size=25>gold</size>", shop.shopButton2.itemPrice.text);

		// A purchase is two presses: the slot opens a "Buy?" confirmation and its yes button
		// completes it.
		Afford(item);
		Host.Press("shopButton1", "PressButton");
		Assert.True(NoteShown);
		Assert.StartsWith("Buy? (", Note.confirmText.text);
		Host.Press("NotificationUI", "PressYesButton");
		Assert.True(item.IsOwned(false));
		// The game starts with no gold or gems and Afford paid only this item's currency, so a sum
		// of zero shows exactly the cost was taken.
		Assert.Equal(0, Game.GetGold() + Game.GetGems());
		Assert.Equal("Bought", shop.shopButton1.itemPrice.text);
		Assert.False(shop.shopButton1.shopButton.interactable);

		Afford(potion);
		Host.Press("shopButton2", "PressButton");
		Host.Press("NotificationUI", "PressYesButton");
		Assert.Equal(1, potion.GetItemQuantity(false));
		Assert.Equal("Bought", shop.shopButton2.itemPrice.text);
		// A bought slot sells nothing more today.
		Host.Press("shopButton2", "PressButton");
		Assert.False(NoteShown);

		// A refresh for 10 gems draws the day again and both slots are for sale.
		Game.AddGems(10);
		// The refresh asks for confirmation first, showing its cost of 10 gems as "-10".
		Host.Press("ItemManager", "StartRefreshItemOfTheDay");
		Assert.Equal("Refresh", Note.confirmText.text);
		Assert.Equal("-10", Note.gemPanelCost.text);
		Host.Press("NotificationUI", "PressYesButton");
		Assert.False(NoteShown);
		Assert.Equal(0, Game.GetGems());
		Assert.False(Items.ItemOfTheDayBought(false));
		Assert.False(Items.ItemOfTheDayBought(true));
		Assert.NotEqual("Bought", shop.shopButton2.itemPrice.text);

		// The timer counts down every second, shows on the tab, and at zero refreshes by itself.
		int left = Game.GetTimeToNextRefresh();
		Host.Wait(2);
		Assert.Equal(left - 2, Game.GetTimeToNextRefresh());
		Afford(potion);
		Host.Press("shopButton2", "PressButton");
		Host.Press("NotificationUI", "PressYesButton");
		Assert.True(Items.ItemOfTheDayBought(true));
		// Writing 3 to the save key puts the refresh 3 seconds away; after 1.05 s the tab shows 2
		// s, and 2 s later the countdown reaches zero.
		Game.saveManager.SaveData("ItemRefreshTime", 3);
		Host.Wait(1.05f);
		Assert.Equal("2<size=30>s</size>", shop.timeToNextRefresh.text);
		Host.Wait(2);
		Assert.False(Items.ItemOfTheDayBought(true));
		// After the timed refresh the bought flag is cleared and the countdown restarts at a full
		// day: 24 × 60 × 60 = 86,400 seconds.
		Assert.Equal(24 * 60 * 60, Game.GetTimeToNextRefresh());
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void ShopPurchaseWithoutTheMoneyAndRefreshWithoutGemsShowTheirNotificationsAndChangeNothing()
	{
		StartGame();
		UnlockAndTravelTo(LocationID.GoodShop);
		ShopUI shop = Get<ShopUI>();
		Item potion = Items.GetItemOfTheDay(true);

		// One gold short of the potion's price, so the confirmation fails and neither the gold nor
		// the pack may change.
		Game.AddGold(potion.GetCost() - 1);
		Host.Press("shopButton2", "PressButton");
		Host.Press("NotificationUI", "PressYesButton");
		Assert.True(NoteShown);
		Assert.Equal("You don't have enough gold.", Note.generalText.text);
		Assert.Equal(potion.GetCost() - 1, Game.GetGold());
		Assert.Equal(0, potion.GetItemQuantity(false));
		Assert.False(Items.ItemOfTheDayBought(true));
		// The second yes only closes the not-enough-gold notice.
		Host.Press("NotificationUI", "PressYesButton");

		// 9 gems cannot pay the refresh: the not-enough-gems notice, the day's pick unchanged.
		Game.AddGems(9);
		// These overloads take the pick's key and return its stored number, which lets the test
		// show that a failed refresh leaves both picks as they were.
		int itemBefore = Items.GetItemOfTheDay("GoodItem"), potionBefore = Items.GetItemOfTheDay("GoodPotion");
		Host.Press("ItemManager", "StartRefreshItemOfTheDay");
		Host.Press("NotificationUI", "PressYesButton");
		Assert.True(NoteShown);
		Assert.Equal("You don't have enough gems, wanna get some more?", Note.generalText.text);
		Assert.Equal(9, Game.GetGems());
		Assert.Equal(itemBefore, Items.GetItemOfTheDay("GoodItem"));
		Assert.Equal(potionBefore, Items.GetItemOfTheDay("GoodPotion"));

		// The evil army has its own day's pick, from its own list, at its own price.
		Game.saveManager.SaveData("VillainMode", 1);
		Item evilItem = Items.GetItemOfTheDay(false);
		Assert.Contains(evilItem, Items.evilItemsOfTheDay);
		Assert.False(Items.ItemOfTheDayBought(false));
		Assert.Empty(Debug.Errors);
	}

	// ------------------------------------------------------------------ 15. Items

	[Fact]
	public void ItemsTabListsOwnedItemsFourAPageAndAConsumedPotionAddsItsBonus()
	{
		StartGame();
		ItemUI tab = Get<ItemUI>();
		OpenItems();
		// With nothing owned, the empty text shows and even the first button is hidden.
		Assert.True(tab.emptyText.gameObject.activeInHierarchy);
		Assert.False(tab.itemButton1.gameObject.activeSelf);

		Item gold = ItemById(ItemID.GoldPotion, false);
		// The two gold potions and the four unlocked items make five entries; with four buttons a
		// page, the fifth, Girl Power, sits alone on page two.
		gold.AddItemQuantity(2, false);
		foreach (ItemID id in new[] { ItemID.TapDamageCommon, ItemID.OfflineGoldCommon, ItemID.HeartTotem, ItemID.GirlPower })
			ItemById(id, false).Unlock(false);
		OpenItems();
		Assert.False(tab.emptyText.gameObject.activeInHierarchy);
		Assert.Equal("Gold Potion", tab.itemButton1.itemName.text);
		Assert.Equal("<size=30>x</size>2", tab.itemButton1.itemQuantity.text);
		Assert.Equal("Good", tab.itemButton1.itemActiveText.text);
		Assert.True(tab.itemButton4.gameObject.activeSelf);
		// The argument is a page step: "1" moves forward one page and "-1" back to the first.
		Host.Press("CoreUI", "ChangePageNumber", "1");
		Assert.Equal("Girl Power", tab.itemButton1.itemName.text);
		Assert.False(tab.itemButton2.gameObject.activeSelf);
		Host.Press("CoreUI", "ChangePageNumber", "-1");

		// Consuming one potion moves it from the pack into its bonus: +10 % gold.
		double enemyGold = Game.CalculateBaseGoldPerEnemy();
		Host.Press("itemButton1", "PressButton");
		Assert.Equal("Consume Item?", Note.confirmText.text);
		Host.Press("NotificationUI", "PressYesButton");
		Assert.False(NoteShown);
		Assert.Equal(1, gold.GetItemQuantity(false));
		Assert.Equal(10, Game.levelManager.GetGoodBonus(BonusID.BonusGold));
		// One potion adds 10 to the gold bonus, so the gold per enemy becomes the earlier value ×
		// 1.1, compared to 6 decimal places.
		Assert.Equal(enemyGold * 1.1, Game.CalculateBaseGoldPerEnemy(), 6);
		Assert.Equal("<size=30>x</size>1", tab.itemButton1.itemQuantity.text);
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void OwningOnlyTheLastItemOfTheListStillListsIt()
	{
		StartGame();
		// Owns only the list's final entry, so the item list has to reach the very end of the full
		// list to find anything to show.
		Item last = Game.itemManager.goodAllItems[Game.itemManager.goodAllItems.Length - 1];
		last.Unlock(false);
		OpenItems();
		ItemUI tab = Get<ItemUI>();
		Assert.False(tab.emptyText.gameObject.activeInHierarchy);
		Assert.Equal(last.itemName, tab.itemButton1.itemName.text);
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void ItemBonusesCountForTheirOwnSideUnlessTheyAffectBoth()
	{
		StartGame();
		// The Heart Totem adds 1 static boss point and one used Damage Potion adds 10 DPS, both
		// for the good army only.
		ItemById(ItemID.HeartTotem, false).Unlock(false);
		ItemById(ItemID.DamagePotion, false).AddItemQuantity(1, false);
		ItemById(ItemID.DamagePotion, false).UseItem();
		Assert.Equal(1, Game.levelManager.GetGoodBonus(BonusID.BonusStaticBossPoints));
		Assert.Equal(0, Game.levelManager.GetEvilBonus(BonusID.BonusStaticBossPoints));
		Assert.Equal(10, Game.levelManager.GetGoodBonus(BonusID.BonusDPS));
		Assert.Equal(0, Game.levelManager.GetEvilBonus(BonusID.BonusDPS));

		// The War Mask is the evil army's, and counts for both.
		Item mask = ItemById(ItemID.WarMask, true);
		mask.Unlock(true);
		Assert.Equal(10, Game.levelManager.GetEvilBonus(BonusID.BonusDPS));
		// The good DPS bonus is 20: 10 from the potion plus 10 from the evil army's War Mask,
		// which counts for both sides.
		Assert.Equal(20, Game.levelManager.GetGoodBonus(BonusID.BonusDPS));

		// A shared trinket owned by the good army only helps the good army, and the evil army may
		// buy its own.
		Item gloves = ItemById(ItemID.TapDamageCommon, false);
		gloves.Unlock(false);
		// The Gloves add 25 tap damage to the good army and nothing to the evil one.
		Assert.Equal(25, Game.levelManager.GetGoodBonus(BonusID.BonusTapDamage));
		Assert.Equal(0, Game.levelManager.GetEvilBonus(BonusID.BonusTapDamage));

		// Fifty gems pay the cheat swap, which puts the game in villain mode; the evil items tab
		// then lists only the War Mask, marked "Both", and not the good army's Gloves.
		Game.AddGems(50);
		Host.Press("UIManager", "ShowNotification", "3");
		Host.Press("NotificationUI", "PressCheatbutton");
		Assert.True(Game.IsInVillainMode());
		OpenItems();
		ItemUI tab = Get<ItemUI>();
		Assert.Equal("War Mask", tab.itemButton1.itemName.text);
		Assert.Equal("Both", tab.itemButton1.itemActiveText.text);
		Assert.False(tab.itemButton2.gameObject.activeSelf);
		Assert.Empty(Debug.Errors);
	}

	// ------------------------------------------------------------------ 16. Achievements

	[Fact]
	public void ReachingTheGoldGoalCompletesTheAchievementItPulsesAndClaimingPaysGemsAndOpensTheNextTier()
	{
		StartGame();
		AchievementManager am = Game.achievementManager;
		Achievement gold = am.FindAchievementByID(AchievementID.AchievementGold);
		// The gold achievement is on page two of the achievements tab.
		Host.Press("CoreUI", "PressAchievementsTab");
		Host.Press("CoreUI", "ChangePageNumber", "2");
		AchievementButton button = Get<AchievementsUI>().achievementButton1;
		Assert.Equal(gold, button.activeAchievement);
		Assert.Equal("Earn 1,000 gold.", button.achievementDesc.text);
		Assert.False(button.upgradeButton.interactable);
		// The button is not yet interactable, so the test expects Host.Press to report with text
		// starting "not pressed" and the gem count to stay at zero.
		Assert.StartsWith("not pressed", (string)Host.Press("achievementButton1", "PressButton"));
		Assert.Equal(0, Game.GetGems());
		int unclaimed = am.GetNumberOfUnclaimedAchievements();

		// 1,000 gold meets the goal; the 1.1 s wait lets the achievements be checked, and
		// reopening the tab refreshes the buttons.
		Game.AddGold(1000);
		Host.Wait(1.1f);
		Host.Press("CoreUI", "PressAchievementsTab");
		Assert.True(gold.IsAchievementCompleted());
		Assert.Equal(unclaimed + 1, am.GetNumberOfUnclaimedAchievements());
		Assert.True(Core.achieveButtonExpand.gameObject.activeSelf);
		Assert.True(Core.achieveButtonExpand.constantlyExpandingPrivate);
		Assert.True(button.upgradeButton.interactable);
		Assert.Equal("+5", button.achievementRewardAmount.text);

		// Claiming pays 5 gems and moves the achievement to its next tier, a goal of 1.0 million
		// gold with a reward of 10, which is not yet met.
		Host.Press("achievementButton1", "PressButton");
		Assert.Equal(5, Game.GetGems());
		Assert.Equal(unclaimed, am.GetNumberOfUnclaimedAchievements());
		Assert.Equal("Earn 1.0 Mill gold.", button.achievementDesc.text);
		Assert.Equal("+10", button.achievementRewardAmount.text);
		Assert.False(gold.IsAchievementCompleted());
		Assert.False(button.upgradeButton.interactable);

		// The castle, open from the start, is the other one to claim; then the button stops pulsing.
		Assert.Equal(1, am.GetNumberOfUnclaimedAchievements());
		// A step of 100 pages goes well past the end; the test expects the castle's achievement on
		// one of the three buttons then shown, and Single fails unless exactly one shows it.
		Host.Press("CoreUI", "ChangePageNumber", "100");
		AchievementsUI tab = Get<AchievementsUI>();
		AchievementButton castle = new[] { tab.achievementButton1, tab.achievementButton2, tab.achievementButton3 }.Single(b => b.achievementDesc.text == "Unlock Castle.");
		Assert.True(Core.achieveButtonExpand.constantlyExpandingPrivate);
		Host.Press(castle.gameObject.name, "PressButton");
		// The castle pays 5 more gems: 5 + 5 = 10.
		Assert.Equal(10, Game.GetGems());
		Assert.Equal(0, am.GetNumberOfUnclaimedAchievements());
		Assert.False(Core.achieveButtonExpand.constantlyExpandingPrivate);
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void EveryKindOfGoalCompletesItsAchievementAndTheLastTierStaysClaimed()
	{
		StartGame();
		AchievementManager am = Game.achievementManager;
		Func<AchievementID, bool> done = id => am.FindAchievementByID(id).IsAchievementCompleted();

		// 49 kills fall one short of the goal; the 50th completes it.
		for (int i = 0; i < 49; i++) Game.levelManager.TrackEnemyKill();
		Assert.False(done(AchievementID.AchievementEnemiesKilled));
		Game.levelManager.TrackEnemyKill();
		// Each line meets one more goal: a boss kill, 100 steps, level 9 for the main hero, the
		// barracks unlocked, and the great hall at its last level, the cost array's last index.
		Game.levelManager.TrackBossKill();
		Game.SetDistance(100);
		Game.entityManager.GetPrimaryPlayer().SetLevel(9);
		Game.levelManager.FindLocationById(LocationID.GoodBarracks).UnlockLocation();
		Research hall = Game.researchManager.FindResearchByID(ResearchID.GoodHomeGreatHall);
		hall.SetLevel(hall.cost.Length - 1);
		hall.CheckResearchForAchievement();
		// The 1.1 s wait lets the achievements be checked before they are read.
		Host.Wait(1.1f);

		Assert.True(done(AchievementID.AchievementEnemiesKilled));
		Assert.True(done(AchievementID.AchievementBossesKilled));
		Assert.True(done(AchievementID.AchievementDistance));
		Assert.True(done(AchievementID.LevelGoodMain));
		Assert.True(done(AchievementID.UnlockGoodBarracks));
		Assert.True(done(AchievementID.MaxGoodHomeGreatHall));
		// No battle has been fought and the lab is still locked, so these two stay incomplete.
		Assert.False(done(AchievementID.AchievementBattles));
		Assert.False(done(AchievementID.UnlockGoodLab));

		// A one-tier achievement, once claimed, pays nothing more.
		Achievement barracks = am.FindAchievementByID(AchievementID.UnlockGoodBarracks);
		barracks.ClaimAchievement();
		Assert.Equal(5, Game.GetGems());
		Assert.True(barracks.IsAchievementClaimed());
		// A second claim of this one-tier achievement pays nothing more and leaves its description
		// as it was.
		barracks.ClaimAchievement();
		Assert.Equal(5, Game.GetGems());
		Assert.Equal("Unlock Barracks.", barracks.GetDesc());

		// Battles count prestige levels.
		Game.Reset();
		Host.Wait(1.1f);
		Assert.True(done(AchievementID.AchievementBattles));
		Assert.Empty(Debug.Errors);
	}

	// ------------------------------------------------------------------ 17. Swap armies

	[Fact]
	public void SwapIsLockedUntilTheKillTargetTheCheatSwapsForFiftyGemsAndBothArmiesGainTwentyPercent()
	{
		StartGame();
		// The second good hero is bought with its exact cost through the second upgrade button, so
		// that its damage can be compared after the swap.
		PlayerEntity ada = Game.entityManager.goodPlayers[1];
		Game.AddGold(ada.GetCost());
		Host.Press("upgradeButton2", "PressButton");
		Host.Press("NotificationUI", "PressYesButton");
		Assert.True(ada.IsUnlocked());
		double goodDamage = ada.GetDamage(), evilDamage = Game.entityManager.evilPlayers[1].GetDamage();

		// Before 50 kills the plain swap is disabled, the cheat button shows, and pressing yes
		// leaves the game on the good side.
		Host.Press("UIManager", "ShowNotification", "3");
		Assert.Equal("Kill 50 enemies first", Note.swapArmiesBonus.text);
		Assert.False(Note.yesButton.interactable);
		Assert.True(Note.cheatButton.gameObject.activeSelf);
		Host.Press("NotificationUI", "PressYesButton");
		Assert.False(Game.IsInVillainMode());

		// Without 50 gems the cheat asks for gems.
		Game.AddGems(49);
		Host.Press("UIManager", "ShowNotification", "3");
		Host.Press("NotificationUI", "PressCheatbutton");
		Assert.False(Game.IsInVillainMode());
		Assert.Equal("Get more gems?", Note.confirmText.text);

		Game.AddGems(1);
		Host.Press("UIManager", "ShowNotification", "3");
		Host.Press("NotificationUI", "PressCheatbutton");
		Assert.True(Game.IsInVillainMode());
		Assert.Equal(0, Game.GetGems());
		Assert.Equal(LocationID.EvilMain, Game.levelManager.activeLocation.locationID);
		Assert.Equal(Core.heroUI, Core.activeTab);
		// After one swap the modifier is 0.2, so both armies' damage is the earlier value × 1.2.
		Assert.Equal(0.2f, Game.GetSwapModifier(), 5);
		Assert.Equal(goodDamage * 1.2, ada.GetDamage(), 6);
		Assert.Equal(evilDamage * 1.2, Game.entityManager.evilPlayers[1].GetDamage(), 6);
		// The swap resets the kill count, and the counter shows it against the target.
		Assert.Equal(0, Game.GetKillCount());
		Assert.Equal("0/" + Game.GetKillCountTarget(), Core.killCountTarget.text);

		// Reaching the kill target unlocks the plain swap back, and the good army is paid for the
		// minute it spent waiting.
		Host.Wait(61);
		// Meeting the kill target makes the swap button pulse and enables the plain swap, now
		// worth 40 % for both armies: the modifier goes from 0.2 to 0.4.
		Game.SetKillCount(Game.GetKillCountTarget());
		Host.Wait(0.2f);
		Assert.True(Core.swapButtonExpand.constantlyExpandingPrivate);
		Host.Press("UIManager", "ShowNotification", "3");
		Assert.True(Note.yesButton.interactable);
		Assert.Equal("+40% <size=25>dps</size> for both armies", Note.swapArmiesBonus.text);
		Host.Press("NotificationUI", "PressYesButton");
		Assert.False(Game.IsInVillainMode());
		Assert.Equal(LocationID.GoodMain, Game.levelManager.activeLocation.locationID);
		Assert.Equal(0.4f, Game.GetSwapModifier(), 5);
		// The swap back shows the gold the good army earned while away; closing it returns to the
		// core UI.
		Assert.True(NoteShown);
		Assert.Equal("While with your other army you earned...", Note.offlineGold.text);
		Assert.True(Game.GetGold() > 0);
		Assert.Equal(Note.ConvertNumberToNiceNumber(Game.GetGold()), Note.offlineGoldAmountText.text);
		Host.Press("NotificationUI", "PressYesButton");
		Assert.Equal(Game.uiManager.coreUI, Game.uiManager.activeUI);
		Assert.Empty(Debug.Errors);
	}

	// ------------------------------------------------------------------ 18. Battle and prestige

	[Fact]
	public void BattleChargesFightsToOneSideAndResetsIntoTheNextPrestigeLevel()
	{
		StartGame();
		PlayerEntity ada = Game.entityManager.goodPlayers[1];
		Game.AddGold(ada.GetCost());
		Host.Press("upgradeButton2", "PressButton");
		Host.Press("NotificationUI", "PressYesButton");
		// Unearned boss points are kept per side: 10 for the good army and 4 for the evil one.
		Game.AddUnearnedBossPoints(10, false);
		Game.AddUnearnedBossPoints(4, true);
		Game.SetDistance(Game.GetBattleDistance());
		UnlockAndTravelTo(LocationID.GoodBattle);

		BattleUI battle = Get<BattleUI>();
		Assert.Equal(battle, Core.activeTab);
		Assert.False(Game.levelManager.EvilVictory());
		Assert.Equal("Victory", battle.goodOutcomeText.text);
		Assert.Equal("+10% win bonus", battle.goodBonus.text);
		// The good army wins, so its 10 unearned points get the 10 % win bonus: 10 × 1.1 = 11.
		Assert.Equal("+11", Core.amountText.text);

		// After the confirmation the armies charge for about 4 seconds: at 3.9 s there is no
		// battle yet, and 0.2 s later there is.
		Host.Press("LevelManager", "ShowBattleConfirm");
		Assert.Equal("Battle?", Note.confirmText.text);
		Host.Press("NotificationUI", "PressYesButton");
		Assert.True(Game.levelManager.IsCharging());
		Assert.False(Core.main.gameObject.activeSelf);
		Host.Wait(3.9f);
		Assert.False(Game.levelManager.Battling());
		Host.Wait(0.2f);
		Assert.True(Game.levelManager.Battling());
		EntityManager em = Game.entityManager;
		// Waits up to 100 steps of half a second, 50 s in all, for the battle to end.
		for (int i = 0; i < 100 && !Game.levelManager.IsBattleOver(); i++) Host.Wait(0.5f);
		Assert.True(Game.levelManager.IsBattleOver());
		Assert.Empty(em.battleEvilPlayers);
		Assert.NotEmpty(em.battleGoodPlayers);
		Assert.Contains("But Evil was held at bay...", Game.messageManager.messages);

		// Ten more seconds allow the reset into the next prestige level.
		Host.Wait(10);
		Assert.Equal(1, Game.GetPrestigelevel());
		Assert.Equal(1, Game.GetVictoryCount(false));
		Assert.Equal(0, Game.GetVictoryCount(true));
		// The good army earned its 11 points with the win bonus, while the losing evil army keeps
		// its 4 without one, read by switching the VillainMode key and back.
		Assert.Equal(11, Game.GetEarnedBossPoints());
		Assert.Equal(0, Game.GetUnearnedBossPoints());
		Game.saveManager.SaveData("VillainMode", 1);
		Assert.Equal(4, Game.GetEarnedBossPoints());
		Game.saveManager.SaveData("VillainMode", 0);
		Assert.Equal(0, Game.GetGold());
		Assert.Equal(0, Game.GetDistance());
		Assert.False(ada.IsUnlocked());
		Assert.False(Game.levelManager.IsInBattleMode());
		Assert.Equal(LocationID.GoodHome, Game.levelManager.activeLocation.locationID);
		Assert.Equal(Get<PrestigeUI>(), Core.activeTab);
		// The gold bonus is a multiplier, 1.25, and the DPS bonus a fraction added, 0.25; both
		// show as "+25%".
		Assert.Equal(1.25, Game.GetPrestigeGoldBonus());
		Assert.Equal(0.25, Game.GetPrestigeDPSBonus());
		Assert.Equal("+25%", Get<PrestigeUI>().goldBonus.text);
		Assert.Equal("+25%", Get<PrestigeUI>().dpsBonus.text);
		Assert.True(Game.GetBattleDistance() > 300);
		Assert.Equal(Game.GetBattleDistance() + " <size=30>steps</size>", Get<PrestigeUI>().battleDistance.text);
		Assert.False(Game.levelManager.FindLocationById(LocationID.GoodBattle).IsLocationUnlocked());
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void VictoryItemsCostWinsAndTheBattleGroundComesBackToThreeHundredForTwoHundredFiftyGems()
	{
		StartGame();
		// Resetting without fighting counts as a win for the evil army.
		Game.Reset();
		Assert.True(Game.levelManager.EvilVictory());
		PrestigeUI prestige = Get<PrestigeUI>();
		Assert.Equal(Core.prestigeUI, Core.activeTab);

		// The good army has no win: the first victory item stays out of reach.
		Assert.Equal("0/1", prestige.victoryCount.text);
		Assert.False(prestige.itemButton.interactable);
		Assert.StartsWith("not pressed", (string)Host.Press("ItemManager", "PurchaseNextPrestigeItem"));
		Assert.False(NoteShown);
		Assert.False(ItemById(ItemID.WinsFireball, false).IsOwned(false));

		// The evil army won: its first victory item is bought with the win, which it keeps.
		Game.AddGems(50);
		Host.Press("UIManager", "ShowNotification", "3");
		Host.Press("NotificationUI", "PressCheatbutton");
		Host.Press("CoreUI", "PressPrestigeTab");
		Assert.Equal("Soul Split", prestige.itemName.text);
		Assert.True(prestige.itemButton.interactable);
		// The evil army's Soul Split is bought with its one win, which stays counted; the next
		// item, Farmer Bane, needs 2.
		Host.Press("ItemManager", "PurchaseNextPrestigeItem");
		Assert.True(ItemById(ItemID.WinsSoulSplit, true).IsOwned(true));
		Assert.Equal(1, Game.GetVictoryCount(true));
		Assert.Equal(50, Game.levelManager.GetEvilBonus(BonusID.BonusSoulSplit));
		Assert.Equal("Farmer Bane", prestige.itemName.text);
		Assert.Equal("1/2", prestige.victoryCount.text);
		Assert.False(prestige.itemButton.interactable);

		// Resetting the battle distance: 250 gems, else the gems notice.
		int distance = Game.GetBattleDistance();
		Assert.True(prestige.resetButton.interactable);
		// Notification 16 offers to reset the battle distance to 300.
		Host.Press("UIManager", "ShowNotification", "16");
		Assert.Equal("Reset your battle distance back to 300", Note.gemPanelText.text);
		// Without 250 gems, yes only asks for more gems and leaves the distance alone; no closes
		// that prompt.
		Host.Press("NotificationUI", "PressYesButton");
		Assert.Equal("Get more gems?", Note.confirmText.text);
		Assert.Equal(distance, Game.GetBattleDistance());
		Host.Press("NotificationUI", "PressNoButton");
		// With exactly 250 gems the reset goes through, leaving the distance at 300, no gems, and
		// the reset button disabled.
		Game.AddGems(250);
		Host.Press("UIManager", "ShowNotification", "16");
		Host.Press("NotificationUI", "PressYesButton");
		Assert.False(NoteShown);
		Assert.Equal(300, Game.GetBattleDistance());
		Assert.Equal(0, Game.GetGems());
		Assert.False(prestige.resetButton.interactable);
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void AfterAPrestigeTheFurtherBattleGroundStaysLockedOnTheNextStartAndItsBossOpensIt()
	{
		StartGame();
		Game.Reset();
		int distance = Game.GetBattleDistance();
		Assert.True(distance > 300);
		// Leaves the prestige tab, then quits; the prefs are written at quit, so the second
		// StartGame loads the prestige level saved here.
		Host.Press("UIManager", "ShowCoreUI");
		Engine.Quit();

		StartGame();
		Assert.Equal(1, Game.GetPrestigelevel());
		Assert.False(Game.levelManager.FindLocationById(LocationID.GoodBattle).IsLocationUnlocked());
		Assert.False(Game.levelManager.FindLocationById(LocationID.EvilBattle).IsLocationUnlocked());
		// The boss at the battle distance is linked to the battle ground, not to another place.
		Assert.Equal(LocationID.GoodBattle, Game.levelManager.GetLocationByDistance(distance, false).locationID);
		Assert.Equal(LocationID.EvilBattle, Game.levelManager.GetLocationByDistance(distance, true).locationID);
		Assert.Empty(Debug.Errors);
	}
}
