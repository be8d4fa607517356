/*
 * Checks the places off the road: travel on the map, research paid with boss points, gold or gems,
 * the mines, the prison and the hermit's cheats. Tests unlock a place with Unlock, go there with
 * TravelTo, press buttons by object name and page with CoreUI.ChangePageNumber, which moves by its
 * argument. Paid work is usually finished at once by ResearchNow, which starts a research and
 * completes it with gems. Several tests first switch to the evil army with SwapToEvil. The short
 * helpers Level, Lab, Find, Note, Hero and CheatOf fetch managers and entries on each use.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The places beyond the road: travel, research, mines, prison and hermit.</summary>
public class PlaceTests : GameTest
{

	static LevelManager Level { get { return Get<LevelManager>(); } }

	/// <summary>
	/// Searches the good buttons before the evil ones and returns the first with this location id;
	/// First throws when neither map has one.
	/// </summary>
	static TravelButton MapButton(LocationID id)
	{
		return Get<TravelUI>().goodTravelButtons.Concat(Get<TravelUI>().evilTravelButtons).First(b => b.locationID == id);
	}

	/// <summary>Opens the Travel tab and presses the place, then lets the transition finish.</summary>
	static void Unlock(LocationID id) { Level.FindLocationById(id).UnlockLocation(); }

	[Fact]
	public void TravelTabShowsTheMapAndTravelMovesToThePlace()
	{
		StartGame();
		// On the good army's road the good map shows, and the next place is Barracks at 100 steps.
		// The current place has the here icon and cannot be pressed, and neither can the locked
		// Barracks.
		Host.Press("CoreUI", "PressTravelTab");
		TravelUI travel = Get<TravelUI>();
		Assert.True(travel.goodMap.gameObject.activeSelf);
		Assert.False(travel.evilMap.gameObject.activeSelf);
		Assert.Equal("Next: Barracks", travel.nextLocation.text);
		Assert.StartsWith("100 ", travel.nextLocationDistance.text);
		Assert.True(MapButton(LocationID.GoodMain).hereIcon.gameObject.activeSelf);
		Assert.False(MapButton(LocationID.GoodMain).locationButton.interactable);
		Assert.True(MapButton(LocationID.GoodBarracks).lockIcon.gameObject.activeSelf);
		Assert.False(MapButton(LocationID.GoodBarracks).locationButton.interactable);
		Assert.True(MapButton(LocationID.GoodHome).locationButton.interactable);
		Assert.False(MapButton(LocationID.GoodHome).lockIcon.gameObject.activeSelf);
		// Pressing a button that is not interactable makes Host.Press return text starting with
		// not pressed, and no trip starts.
		Assert.StartsWith("not pressed", (string)Host.Press("GoodBarracks", "Travel"));
		Assert.False(Level.IsTravelling());

		Host.Press("GoodHome", "Travel");
		// Half a second in, a wipe or fade is still running and the location is still GoodMain; it
		// changes only after 1.7 s more.
		Host.Wait(0.5f);
		Transitioner transitioner = Get<Transitioner>();
		Assert.True(transitioner.WipeScreen.IsTransitioning || transitioner.FadeScreen.IsTransitioning);
		Assert.Equal(LocationID.GoodMain, Level.activeLocation.locationID);
		Host.Wait(1.7f);

		// At home the prestige tab and home menu replace the core ones, the camera targets size
		// 5.7, and music and background switch to the home ones.
		CoreUI core = Get<CoreUI>();
		Assert.Equal(LocationID.GoodHome, Level.activeLocation.locationID);
		Assert.True(Level.FindLocationById(LocationID.GoodHome).IsLocationPressed());
		Assert.Equal(core.prestigeUI, core.activeTab);
		Assert.True(core.homeMenuButtons.gameObject.activeSelf);
		Assert.False(core.coreMenuButtons.gameObject.activeSelf);
		Assert.Equal(5.7f, Get<CameraManager>().targetSize);
		Assert.Equal("GoodHomeMusic", Get<SoundManager>().GetComponent<AudioSource>().clip.name);
		Assert.StartsWith("GoodHomeBackground", Get<BackgroundManager>().activeBackgrounds.Single().name);

		// Going back restores the hero tab, the core menu and the main music.
		TravelTo(LocationID.GoodMain);
		Assert.Equal(LocationID.GoodMain, Level.activeLocation.locationID);
		Assert.Equal(core.heroUI, core.activeTab);
		Assert.True(core.coreMenuButtons.gameObject.activeSelf);
		Assert.Equal("GoodMainMusic", Get<SoundManager>().GetComponent<AudioSource>().clip.name);
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void NoTravelDuringABossAndTheEvilArmyHasItsOwnMap()
	{
		StartGame();
		Game.SetDistance(97);
		// Up to five rounds kill every active enemy outright and wait a second, until the boss at
		// 100 appears. The list is copied first, so the loop stays valid if a kill changes
		// activeEnemies.
		for (int i = 0; i < 5 && !Game.IsInBossMode(); i++)
		{
			foreach (EnemyEntity enemy in Get<EntityManager>().activeEnemies.ToList()) enemy.DamageEntity(1e12);
			Host.Wait(1f);
		}
		Assert.True(Game.IsInBossMode());
		// During the boss the trip is refused: the party stays at GoodMain and is not travelling.
		TravelTo(LocationID.GoodHome);
		Assert.Equal(LocationID.GoodMain, Level.activeLocation.locationID);
		Assert.False(Level.IsTravelling());

		// After boss mode ends, 50 gems and the cheat button of notification 3 swap to the evil
		// army, whose map replaces the good one.
		Game.FinishBossMode();
		Game.AddGems(50);
		Host.Press("UIManager", "ShowNotification", "3");
		Host.Press("NotificationUI", "PressCheatbutton");
		Host.Press("CoreUI", "PressTravelTab");
		Assert.True(Get<TravelUI>().evilMap.gameObject.activeSelf);
		Assert.False(Get<TravelUI>().goodMap.gameObject.activeSelf);
		Assert.True(MapButton(LocationID.EvilMain).hereIcon.gameObject.activeSelf);
		TravelTo(LocationID.EvilHome);
		Assert.Equal(LocationID.EvilHome, Level.activeLocation.locationID);
		Assert.Equal("EvilHomeMusic", Get<SoundManager>().GetComponent<AudioSource>().clip.name);
		Assert.Empty(Debug.Errors);
	}

	static ResearchManager Lab { get { return Get<ResearchManager>(); } }

	static Research Find(ResearchID id) { return Lab.FindResearchByID(id); }

	static NotificationUI Note { get { return Get<NotificationUI>(); } }

	static bool Showing(UIMaster panel) { return panel.mainPanel.gameObject.activeSelf; }

	[Fact]
	public void HomeResearchPaysInBossPointsAndItsBonusesChangeTheirNumbers()
	{
		StartGame();
		TravelTo(LocationID.GoodHome);
		Host.Press("CoreUI", "PressHomeTab");
		// The first home research costs hearts, so with none the notification says so.
		Assert.Equal("Great Hall", Get<HomeUI>().researchButton1.researchName.text);
		Host.Press("researchButton1", "PressButton");
		Assert.True(Showing(Note));
		Assert.StartsWith("Not enough hearts!", Note.generalText.text);
		Host.Press("NotificationUI", "PressYesButton");

		// With 4 boss points the first press unlocks Great Hall for 2 and sets the boss gold bonus
		// to 10. The second press raises it to level 1 for 2 more and the bonus to 20, leaving 0.
		Game.AddEarnedBossPoints(4);
		Host.Press("researchButton1", "PressButton");
		Assert.True(Find(ResearchID.GoodHomeGreatHall).IsUnlocked());
		Assert.Equal(2, Game.GetEarnedBossPoints());
		Assert.Equal(10, Level.GetGoodBonus(BonusID.BonusBossGold));
		Host.Press("researchButton1", "PressButton");
		Assert.Equal(1, Find(ResearchID.GoodHomeGreatHall).GetLevel());
		Assert.Equal(20, Level.GetGoodBonus(BonusID.BonusBossGold));
		Assert.Equal(0, Game.GetEarnedBossPoints());

		// Base gold per enemy and the DPS of goodPlayers[1] are read before the next two
		// researches. Treasury and Courtyard, one page apart, use up the 5 points together, and
		// each value ends 1.1 times higher; 100 gold, for example, would become 110.
		double gold = Game.CalculateBaseGoldPerEnemy();
		double dps = Get<EntityManager>().goodPlayers[1].GetDPS();
		Game.AddEarnedBossPoints(5);
		Host.Press("CoreUI", "ChangePageNumber", "1");
		Assert.Equal("Treasury", Get<HomeUI>().researchButton1.researchName.text);
		Host.Press("researchButton1", "PressButton");
		Host.Press("CoreUI", "ChangePageNumber", "1");
		Assert.Equal("Courtyard", Get<HomeUI>().researchButton1.researchName.text);
		Host.Press("researchButton1", "PressButton");
		Assert.Equal(gold * 1.1, Game.CalculateBaseGoldPerEnemy(), 6);
		Assert.Equal(dps * 1.1, Get<EntityManager>().goodPlayers[1].GetDPS(), 6);
		Assert.Equal(0, Game.GetEarnedBossPoints());
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void BarracksHiresOneAtATimeForGoldAndGemsSpeedItUp()
	{
		StartGame();
		Unlock(LocationID.GoodBarracks);
		TravelTo(LocationID.GoodBarracks);
		ResearchButton button = Get<ResearchUI>().researchButton;
		// Archers needs gold, so with none the notification says so.
		Assert.Equal("Archers", button.researchName.text);
		Host.Press("researchButton", "PressButton");
		Assert.Equal("You don't have enough gold.", Note.generalText.text);
		Host.Press("NotificationUI", "PressYesButton");

		// With 1000 gold the hire starts for 100. Its 60 s count down to 58 after two seconds,
		// shown as Hiring... and 58s.
		Game.AddGold(1000);
		Host.Press("researchButton", "PressButton");
		Research archers = Find(ResearchID.GoodArmyArchers);
		Assert.Equal(900, Game.GetGold());
		Assert.Equal(60, archers.GetCurrentResearchTime());
		Host.Wait(2f);
		Assert.Equal(58, archers.GetCurrentResearchTime());
		Assert.Equal("Hiring...", button.researchText.text);
		Assert.Equal("58<size=20>s</size>", button.researchTime.text);

		// The next page's hire is refused while one is running, and no gold is taken.
		Host.Press("CoreUI", "ChangePageNumber", "1");
		Host.Press("researchButton", "PressButton");
		Assert.Equal("You can only hire one soldier at a time at the barracks.", Note.generalText.text);
		Assert.Equal(900, Game.GetGold());
		Host.Press("NotificationUI", "PressYesButton");

		// Back on the running hire, the button offers to finish it for one gem; with no gems that
		// is refused too.
		Host.Press("CoreUI", "ChangePageNumber", "-1");
		Host.Press("researchButton", "PressButton");
		Assert.Equal("Complete Archers instantly.", Note.membershipMainText.text);
		Assert.Equal("-1", Note.membershipGemsText.text);
		Host.Press("NotificationUI", "PressYesButton");
		Assert.Equal("You don't have enough gems, wanna get some more?", Note.generalText.text);
		Host.Press("NotificationUI", "PressNoButton");

		// With one gem the hire finishes: level 1, the gem spent, and the label shows (1).
		Game.AddGems(1);
		Host.Press("researchButton", "PressButton");
		Host.Press("NotificationUI", "PressYesButton");
		Host.Wait(1.1f);
		Assert.Equal(1, archers.GetLevel());
		Assert.Equal(0, Game.GetGems());
		Assert.False(archers.IsResearching());
		Assert.Equal("(1)", button.researchLevel.text);
		Assert.Empty(Debug.Errors);
	}

	/// <summary>Starts the research on the shown page and completes it at once with gems.</summary>
	static void ResearchNow(string button)
	{
		// The first press starts the research; the second press, on the running research, opens
		// the offer to finish it with gems, and yes pays. After the 1.1 s wait the level has
		// risen. Both steps need enough gold or gems, otherwise a notification stops them.
		Host.Press(button, "PressButton");
		Host.Press(button, "PressButton");
		Host.Press("NotificationUI", "PressYesButton");
		Host.Wait(1.1f);
	}

	[Fact]
	public void BarracksUnitsFireAtTheFrontEnemyAndTheBarracksShowsThem()
	{
		StartGame();
		Unlock(LocationID.GoodBarracks);
		Game.AddGold(1e6);
		Game.AddGems(10);
		TravelTo(LocationID.GoodBarracks);
		// Archers twice, then the next two pages once each: archers reach level 2 and the
		// catapulteers level 1.
		ResearchNow("researchButton");
		ResearchNow("researchButton");
		Host.Press("CoreUI", "ChangePageNumber", "1");
		ResearchNow("researchButton");
		Host.Press("CoreUI", "ChangePageNumber", "1");
		ResearchNow("researchButton");
		Assert.Equal(2, Find(ResearchID.GoodArmyArchers).GetLevel());
		Assert.Equal(1, Find(ResearchID.GoodArmyCatapulteers).GetLevel());
		// The archer crew shows one of its five figures per level, so level 2 turns on the first
		// two.
		ResearchCharacterController archers = Engine.Objects.SelectMany(o => o.GetComponents<ResearchCharacterController>()).First(c => c.researchID == ResearchID.GoodArmyArchers && c.gameObject.activeInHierarchy);
		Assert.Equal(new[] { true, true, false, false, false }, archers.characters.Select(c => c.gameObject.activeSelf));

		TravelTo(LocationID.GoodMain);
		var seen = new System.Collections.Generic.HashSet<string>();
		// Up to 30 one-second waits on the road, collecting the names of active projectiles, until
		// three names and at least one kill have been seen.
		for (int i = 0; i < 30 && (seen.Count < 3 || Game.GetKillCount() == 0); i++)
		{
			Host.Wait(1f);
			seen.UnionWith(Engine.Objects.Where(o => o.GetComponent<Projectile>() != null && o.activeInHierarchy).Select(o => o.name));
		}
		Assert.Contains("Arrow(Clone)", seen);
		Assert.Contains("Potion(Clone)", seen);
		Assert.Contains("Rock(Clone)", seen);
		Assert.True(Game.GetKillCount() > 0);
		Assert.Empty(Debug.Errors);
	}

	/// <summary>Swaps to the evil army through the swap notification's 50 gem shortcut.</summary>
	static void SwapToEvil()
	{
		// The assert stops the calling test at once if the swap did not happen.
		Game.AddGems(50);
		Host.Press("UIManager", "ShowNotification", "3");
		Host.Press("NotificationUI", "PressCheatbutton");
		Assert.True(Game.IsInVillainMode());
	}

	[Fact]
	public void CursesFromTheTempleStrikeOnTapsInTheEvilArmy()
	{
		StartGame();
		SwapToEvil();
		Unlock(LocationID.EvilCurses);
		Game.AddGold(1e6);
		// The 4 gems pay for the four instant finishes below, one each, leaving 0.
		Game.AddGems(4);
		TravelTo(LocationID.EvilCurses);
		Assert.Equal("Temple", Get<CoreUI>().tabTitle.text);
		Temple temple = Engine.Objects.Select(o => o.GetComponent<Temple>()).First(t => t != null && t.gameObject.activeInHierarchy);
		Assert.False(temple.curse1.gameObject.activeSelf);
		// The first research shows curse1. The second raises Poison to level 1, showing the first
		// of its stack markers and lifting curse1 to y 0.5.
		ResearchNow("researchButton");
		Assert.True(temple.curse1.gameObject.activeSelf);
		Assert.False(temple.stack1[0].gameObject.activeSelf);
		ResearchNow("researchButton");
		Assert.Equal(1, Find(ResearchID.EvilCursesPoison).GetLevel());
		Assert.True(temple.stack1[0].gameObject.activeSelf);
		Assert.False(temple.stack1[1].gameObject.activeSelf);
		Assert.Equal(0.5f, temple.curse1.localPosition.y);
		Host.Press("CoreUI", "ChangePageNumber", "1");
		ResearchNow("researchButton");
		Host.Press("CoreUI", "ChangePageNumber", "1");
		ResearchNow("researchButton");
		Assert.True(temple.curse3.gameObject.activeSelf);
		Assert.Equal(0, Game.GetGems());

		// Up to 300 taps on the road, checking the front enemy after each for poison, a sheep head
		// and ice. When no enemy is active the tap still counts toward the 300.
		TravelTo(LocationID.EvilMain);
		bool poisoned = false, sheep = false, frozen = false;
		for (int i = 0; i < 300 && !(poisoned && sheep && frozen); i++)
		{
			Host.Tap();
			EnemyEntity enemy = Get<EntityManager>().GetFirstActiveEnemy();
			if (enemy == null) continue;
			poisoned |= enemy.poisonMasterHolder.transform.localScale.x > 0;
			sheep |= enemy.GetSkeleton().head.sprite.name == "SheepHead";
			frozen |= enemy.IsFrozen() && enemy.ice.gameObject.activeSelf;
		}
		Assert.True(poisoned);
		Assert.True(sheep);
		Assert.True(frozen);
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void LabResearchCostsGemsAndResearchersHalveTheTime()
	{
		StartGame();
		Unlock(LocationID.GoodLab);
		TravelTo(LocationID.GoodLab);
		Assert.Equal("Lab", Get<CoreUI>().tabTitle.text);
		Assert.Equal("Time Warp", Get<ResearchUI>().researchButton.researchName.text);
		// Lab research costs gems, so with none the gem notification shows.
		Host.Press("researchButton", "PressButton");
		Assert.Equal("You don't have enough gems, wanna get some more?", Note.generalText.text);
		Host.Press("NotificationUI", "PressNoButton");

		// With 16 gems, the research two pages on is started and finished at once; it unlocks the
		// researchers and leaves 5, so the two steps cost 11.
		Game.AddGems(16);
		Host.Press("CoreUI", "ChangePageNumber", "2");
		ResearchNow("researchButton");
		Assert.True(Find(ResearchID.GoodLabResearch).IsUnlocked());
		Assert.Equal(5, Game.GetGems());
		Host.Press("CoreUI", "ChangePageNumber", "-2");
		// Those 5 gems start Time Warp, whose time is now 30 s; after 30.5 s it is unlocked and
		// the button shows the next level's -10%.
		Host.Press("researchButton", "PressButton");
		Assert.Equal(0, Game.GetGems());
		Assert.Equal(30, Find(ResearchID.GoodLabSpellCooldown).GetCurrentResearchTime());
		Host.Wait(30.5f);
		Assert.True(Find(ResearchID.GoodLabSpellCooldown).IsUnlocked());
		Assert.Equal("Next: -10%", Get<ResearchUI>().researchButton.researchNext.text);

		Game.AddGold(100);
		// With Time Warp at level 1, the first spell is unlocked and cast on the road, and its
		// cooldown right after casting reads 57.
		Get<SpellManager>().GetSpellByOrder(0).Unlock();
		TravelTo(LocationID.GoodMain);
		Host.Press("SpellManager", "ActivateSpell", "0");
		Assert.Equal(57, Get<SpellManager>().GetSpellByOrder(0).GetCoolDown());
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void PitsMinesCollectWhenTheirTimersRunOutAndSafetyGearHalvesThem()
	{
		StartGame();
		SwapToEvil();
		Unlock(LocationID.EvilPit);
		TravelTo(LocationID.EvilPit);
		MineClaimUI mines = Get<MineClaimUI>();
		Assert.Equal(mines, Get<CoreUI>().activeTab);
		Assert.Equal("Collect", mines.goldMine.mineTime.text);
		Assert.Equal("Collect", mines.gemMine.mineTime.text);

		// Both mines start ready. The first collect pays one shipment and 10 gems and starts
		// timers of 43200 and 86400 s; pressing again pays nothing.
		double shipment = Game.GetGoldForMine();
		Host.Press("goldMine", "PressButton");
		Host.Press("gemMine", "PressButton");
		Assert.Equal(shipment, Game.GetGold());
		Assert.Equal(10, Game.GetGems());
		Assert.Equal(43200, Lab.GetGoldMineTime());
		Assert.Equal(86400, Lab.GetGemMineTime());
		Assert.False(mines.goldMine.mineButton.interactable);
		Host.Press("goldMine", "PressButton");
		Host.Press("gemMine", "PressButton");
		Assert.Equal(shipment, Game.GetGold());
		Assert.Equal(10, Game.GetGems());
		// After 2.05 s the gold timer is 43198 s, which is 11 h 59 min 58 s, shown without the
		// seconds as 11h 59m.
		Host.Wait(2.05f);
		Assert.Equal(43198, Lab.GetGoldMineTime());
		Assert.Equal("11<size=20>h</size> 59<size=20>m</size>", mines.goldMine.mineTime.text);

		// Setting the gold timer to 1 s makes the gold mine collectable a second later.
		Lab.SaveGoldMineTime(1);
		Host.Wait(1.05f);
		Assert.Equal("Collect", mines.goldMine.mineTime.text);
		Assert.True(mines.goldMine.mineButton.interactable);
		// 90000 s offline is more than the gem timer's 86400, so the gem mine is ready too.
		Lab.AdjustForOfflineTime(90000);
		Host.Wait(1.05f);
		Assert.Equal("Collect", mines.gemMine.mineTime.text);

		Game.AddGold(1e6);
		Host.Press("CoreUI", "PressResearchTab");
		Assert.Equal("Pits", Get<CoreUI>().tabTitle.text);
		// Mine gold, and two pages on mine speed, are finished at once. Their crews show one
		// figure for gold's level 1 and all figures for the unlocked speed research.
		ResearchNow("researchButton");
		Host.Press("CoreUI", "ChangePageNumber", "2");
		ResearchNow("researchButton");
		Assert.Equal(1, Find(ResearchID.EvilPitsMineGold).GetLevel());
		Assert.True(Find(ResearchID.EvilPitsMineSpeed).IsUnlocked());
		ResearchCharacterController[] crews = Engine.Objects.Select(o => o.GetComponent<ResearchCharacterController>()).Where(c => c != null && c.gameObject.activeInHierarchy).ToArray();
		Assert.Equal(1, crews.Single(c => c.researchID == ResearchID.EvilPitsMineGold).characters.Count(c => c.gameObject.activeSelf));
		Assert.True(crews.Single(c => c.researchID == ResearchID.EvilPitsMineSpeed).characters.All(c => c.gameObject.activeSelf));

		Host.Press("CoreUI", "PressMineClaimTab");
		// With both researches done, a shipment is 1.1 times the first and comes every 6 h, and
		// the new timers are 21600 and 43200 s, half the first ones.
		Assert.Equal("Gain a gold shipment every 6<size=25>h</size>.", mines.goldMine.mineDesc.text);
		double gold = Game.GetGold();
		Assert.Equal(shipment * 1.1, Game.GetGoldForMine(), 6);
		Host.Press("goldMine", "PressButton");
		Host.Press("gemMine", "PressButton");
		Assert.Equal(gold + shipment * 1.1, Game.GetGold(), 6);
		Assert.Equal(21600, Lab.GetGoldMineTime());
		Assert.Equal(43200, Lab.GetGemMineTime());
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void PrisonFreesTheNextHeroForGemsAndSellsThePremiumHero()
	{
		StartGame();
		Unlock(LocationID.GoodPrison);
		TravelTo(LocationID.GoodPrison);
		UnlockCharacterUI prison = Get<UnlockCharacterUI>();
		Assert.Equal(prison, Get<CoreUI>().activeTab);
		// The prison offers Ada next for 10 gems. One cage is purchasable and holds GoodNinja; the
		// other holds the next hero, GoodAdventurer.
		Assert.Equal("Ada", prison.nextCharacterName.text);
		Assert.Equal("-10", prison.nextCharacterCost.text);
		Cage[] cages = Engine.Objects.Select(o => o.GetComponent<Cage>()).Where(c => c != null && c.gameObject.activeInHierarchy).ToArray();
		Cage premium = cages.Single(c => c.purchasableCage);
		Assert.Equal(EntityID.GoodNinja, premium.currentPlayerEntity.entityID);
		Assert.Equal(EntityID.GoodAdventurer, cages.Single(c => !c.purchasableCage).currentPlayerEntity.entityID);

		// Without gems the unlock is refused. With 10 it unlocks goodPlayers[1], spends all 10,
		// and moves the offer and the cage on to Kay, GoodKnight.
		Host.Press("EntityManager", "UnlockNextPlayerCharacter");
		Assert.Equal("You don't have enough gems, wanna get some more?", Note.generalText.text);
		Host.Press("NotificationUI", "PressNoButton");
		Game.AddGems(10);
		Host.Press("EntityManager", "UnlockNextPlayerCharacter");
		Assert.True(Get<EntityManager>().goodPlayers[1].IsUnlocked());
		Assert.Equal(0, Game.GetGems());
		Assert.Equal("Kay", prison.nextCharacterName.text);
		Assert.Equal(EntityID.GoodKnight, cages.Single(c => !c.purchasableCage).currentPlayerEntity.entityID);

		// 499 gems are one short of the premium hero. With one more, it is bought for all 500 and
		// the prisoner leaves the cage within 0.1 s.
		Game.AddGems(499);
		Host.Press("EntityManager", "PurchaseEntity");
		Assert.Equal("You don't have enough gems, wanna get some more?", Note.generalText.text);
		Host.Press("NotificationUI", "PressNoButton");
		Assert.True(premium.prisoner.gameObject.activeSelf);
		Game.AddGems(1);
		Host.Press("EntityManager", "PurchaseEntity");
		Assert.Equal(0, Game.GetGems());
		Assert.Equal("Nin has been freed.", prison.characterDesc.text);
		Host.Wait(0.1f);
		Assert.False(premium.prisoner.gameObject.activeSelf);

		TravelTo(LocationID.GoodMain);
		// On the road Nin has DPS and starts an attack within at most 20 waits of 0.5 s.
		PlayerEntity nin = Get<EntityManager>().FindActivePlayerEntityByID(EntityID.GoodNinja);
		Assert.True(nin.GetDPS() > 0);
		for (int i = 0; i < 20 && !nin.animator.GetBool("TriggerAttack"); i++) Host.Wait(0.5f);
		Assert.True(nin.animator.GetBool("TriggerAttack"));
		Assert.Empty(Debug.Errors);
	}

	static Skeleton Hero { get { return Get<EntityManager>().GetPrimaryPlayer().GetSkeleton(); } }

	static Cheat CheatOf(CheatID id) { return Get<CheatManager>().GetCheatByID(id); }

	[Fact]
	public void HermitSellsCheatsThatAreOnAtOnceAndToggle()
	{
		StartGame();
		Unlock(LocationID.GoodHermit);
		TravelTo(LocationID.GoodHermit);
		Assert.Equal(Get<CheatUI>(), Get<CoreUI>().activeTab);
		// Upside Down costs gems; with none the purchase is refused and the cheat stays locked.
		Assert.Equal("Upside Down", Get<CheatUI>().cheatButton1.cheatName.text);
		Host.Press("cheatButton1", "PressButton");
		Assert.Equal("You don't have enough gems, wanna get some more?", Note.generalText.text);
		Host.Press("NotificationUI", "PressNoButton");
		Assert.False(CheatOf(CheatID.CheatUpsideDown).IsUnlocked());

		// From 900 gems it costs 25 and is on at once, turning the camera to 180 degrees. Pressing
		// again toggles it off and on without charging.
		Game.AddGems(900);
		Host.Press("cheatButton1", "PressButton");
		Assert.Equal(875, Game.GetGems());
		Assert.True(CheatOf(CheatID.CheatUpsideDown).IsCheatActive());
		Transform camera = Get<CameraManager>().mainCamera.transform;
		Assert.Equal(180f, camera.eulerAngles.z, 3);
		Host.Press("cheatButton1", "PressButton");
		Assert.False(CheatOf(CheatID.CheatUpsideDown).IsCheatActive());
		Assert.Equal(0f, camera.eulerAngles.z, 3);
		Assert.Equal(875, Game.GetGems());
		Host.Press("cheatButton1", "PressButton");
		Assert.Equal(180f, camera.eulerAngles.z, 3);

		// The remaining cheats on this and the next pages change the hero's sprites and sizes; a
		// second press on the sheep head turns it off. The eight purchases use up all 900 gems.
		Host.Press("cheatButton2", "PressButton");
		Assert.StartsWith("Lightsaber", Hero.mainItem.sprite.name);
		Host.Press("CoreUI", "ChangePageNumber", "1");
		Host.Press("cheatButton1", "PressButton");
		Assert.Equal("CheekyTop", Hero.body.sprite.name);
		Assert.Equal("CheekyBottom", Hero.legs.sprite.name);
		Host.Press("cheatButton2", "PressButton");
		Assert.Equal("SheepHead", Hero.head.sprite.name);
		Host.Press("cheatButton2", "PressButton");
		Assert.NotEqual("SheepHead", Hero.head.sprite.name);
		Host.Press("CoreUI", "ChangePageNumber", "1");
		Host.Press("cheatButton1", "PressButton");
		Assert.Equal("Crown", Hero.helm.sprite.name);
		// Pressing Crown again turns it off, which leaves the Animal helm from cheatButton2.
		Host.Press("cheatButton2", "PressButton");
		Host.Press("cheatButton1", "PressButton");
		Assert.StartsWith("Animal", Hero.helm.sprite.name);
		Host.Press("CoreUI", "ChangePageNumber", "1");
		Host.Press("cheatButton1", "PressButton");
		Host.Press("cheatButton2", "PressButton");
		Assert.Equal(0, Game.GetGems());
		Assert.Equal(2f, Hero.head.transform.localScale.x);

		// Cheats outlast travel: back on the road the hero is half size with a double-size head,
		// the Animal helm stays and the camera stays turned.
		TravelTo(LocationID.GoodMain);
		Assert.Equal(0.5f, Hero.transform.localScale.x);
		Assert.Equal(2f, Hero.head.transform.localScale.x);
		Assert.StartsWith("Animal", Hero.helm.sprite.name);
		Assert.Equal(180f, camera.eulerAngles.z, 3);
		Assert.Empty(Debug.Errors);
	}
}
