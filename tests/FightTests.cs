/*
 * Plays the road fights through the GameTest harness. Each test starts a game, waits with
 * Host.Wait, taps with Host.Tap and presses UI methods by object name, then checks entity state,
 * labels found by object name, and the gold, distance and kill count kept by Game. TapFront is the
 * shared step: it waits for a front enemy that can be hurt and reports the damage one tap did.
 * StrongTaps and MeetBoss build on it to reach bosses quickly. Every test ends by asserting that
 * Debug.Errors stayed empty.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FightTests : GameTest
{
	/// <summary>
	/// The getter runs on every use, so after Engine.Quit and StartGame it returns whatever
	/// Game.entityManager then holds.
	/// </summary>
	static EntityManager Entities { get { return Game.entityManager; } }

	/// <summary>
	/// Returns the text of the first active object with this name that carries a Text component, or
	/// null when none is active; tests use that null to check that a label is hidden.
	/// </summary>
	static string TextOf(string name)
	{
		Text text = Engine.Objects.Where(o => o.name == name && o.activeInHierarchy).Select(o => o.GetComponent<Text>()).FirstOrDefault(t => t != null);
		return text == null ? null : text.text;
	}

	/// <summary>Waits until the front enemy can be hurt and then taps once; the health it lost.</summary>
	static double TapFront()
	{
		// At most 100 waits of 0.05 s, about 5 s in all, while the front enemy is indestructable
		// or already dead; if the loop runs out it taps anyway.
		for (int i = 0; i < 100 && (Entities.GetFirstActiveEnemy().indestructable || Entities.GetFirstActiveEnemy().IsDead()); i++) Host.Wait(0.05f);
		EnemyEntity front = Entities.GetFirstActiveEnemy();
		// Health is read on the same enemy before and after the tap, so the difference always
		// refers to the tapped enemy, even if the tap kills it and another one moves to the front.
		double before = front.GetTempHealth();
		Host.Tap();
		return before - front.GetTempHealth();
	}

	[Fact]
	public void TapsHitTheFrontEnemyAndTwelveTapsInTwoSecondsDoubleTheDamage()
	{
		StartGame();
		Host.Wait(1);
		PlayerEntity hero = Entities.GetPrimaryPlayer();
		double damage = hero.GetDamage();
		EnemyEntity front = Entities.GetFirstActiveEnemy();
		Host.Wait(1);
		double hit = TapFront();
		// One tap removes exactly the hero's GetDamage value from the front enemy, compared to six
		// decimal places.
		Assert.Equal(damage, hit, 6);
		// The bar's width over its full length must equal the health fraction, to three places; at
		// half health, a bar with barlength 200 would be 100 wide.
		Assert.Equal((float)(front.GetTempHealth() / front.GetMaxHealth()), front.progressBar.progressBar.sizeDelta.x / front.progressBar.barlength, 3);
		Assert.True(front.GetTempHealth() < front.GetMaxHealth());
		Host.Wait(1);
		// One second later the DPS label shows the damage of that single tap.
		Assert.Equal("DPS: " + hero.ConvertNumberToNiceNumber(damage), TextOf("dpsText"));

		// A steady ten taps a window is not fast enough.
		for (int i = 0; i < 20; i++) { Host.Tap(); Host.Wait(0.15f); }
		// Twenty taps at one per 0.15 s must leave double mode off and the mode label hidden.
		Assert.False(Get<LevelManager>().IsInDoubleMode());
		Assert.Null(TextOf("mode"));

		// Thirteen or more a window are.
		for (int i = 0; i < 30; i++) { Host.Tap(); Host.Wait(0.1f); }
		// Thirty taps at one per 0.1 s switch double mode on.
		Assert.True(Get<LevelManager>().IsInDoubleMode());
		Assert.Equal("Double Damage", TextOf("mode"));
		// The colour is compared as Color32, so the red sky is checked byte by byte rather than by
		// float components.
		Assert.Equal(new Color32(255, 0, 26, 255), (Color32)Get<BackgroundManager>().sky.color);
		// In double mode a tap takes twice GetDamage off the front enemy.
		Assert.Equal(2 * hero.GetDamage(), TapFront(), 6);

		// Four idle seconds end double mode: the label goes, the sky turns white again and a tap
		// is back to single damage.
		Host.Wait(4);
		Assert.False(Get<LevelManager>().IsInDoubleMode());
		Assert.Null(TextOf("mode"));
		Assert.Equal(Color.white, Get<BackgroundManager>().sky.color);
		Assert.Equal(hero.GetDamage(), TapFront(), 6);
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void ThePartyWalksUntilAGroupStopsItAndKillsTurnIntoCoinsGoldAndTheKillCount()
	{
		StartGame();
		LevelManager level = Get<LevelManager>();
		// The road starts with a group of one to three enemies, each standing exactly 1 unit to
		// the right of the one before it.
		int group = Entities.activeEnemies.Count;
		Assert.InRange(group, 1, 3);
		for (int i = 1; i < group; i++) Assert.Equal(1f, Entities.activeEnemies[i].transform.position.x - Entities.activeEnemies[i - 1].transform.position.x, 3);
		Assert.True(level.IsMoving());
		// Two seconds of walking show as one step on the distance label.
		Host.Wait(2);
		Assert.Equal("1 <size=25>Step</size>", TextOf("distanceText"));

		// The front enemy walks up to the party and stops it.
		Host.Wait(3);
		// Once the party has stopped, the distance must not grow over the next second.
		Assert.False(level.IsMoving());
		double distance = Game.GetDistance();
		Host.Wait(1);
		Assert.Equal(distance, Game.GetDistance());

		// Gold and the base gold per enemy are taken before the first kill, so the payout can be
		// compared later.
		double gold = Game.GetGold();
		double goldPerEnemy = Game.CalculateBaseGoldPerEnemy();
		while (Game.GetKillCount() == 0) TapFront();
		// After the first kill the counter reads 1 of 50, the party walks on and coins are on
		// screen, but gold is unchanged until they are collected.
		Assert.Equal("1/50", TextOf("killCountTarget"));
		Assert.True(level.IsMoving());
		Assert.NotEmpty(Engine.Objects.Where(o => o.activeInHierarchy && o.GetComponent<Coin>() != null));
		Assert.Equal(gold, Game.GetGold());
		// 3.5 s later the coins have paid exactly one enemy's base gold, and the gold label shows
		// the new total.
		Host.Wait(3.5f);
		Assert.Equal(gold + goldPerEnemy, Game.GetGold(), 6);
		Assert.Equal(Game.ConvertNumberToNiceNumber(Game.GetGold()), TextOf("amountText"));

		// Once the whole group is dead the next one, again one to three, comes in at x = 5.
		EnemyEntity last = Entities.activeEnemies.Last();
		while (Entities.activeEnemies.Contains(last)) TapFront();
		// Tapping until the last enemy of the first group has left activeEnemies means the whole
		// group is gone, so the list now holds a new group whose front stands between x 4.5 and 5.
		Assert.InRange(Entities.activeEnemies.Count, 1, 3);
		Assert.InRange(Entities.GetFirstActiveEnemy().transform.position.x, 4.5f, 5f);
		Assert.Empty(Debug.Errors);
	}

	// Each hero and enemy hears once that the party starts or stops; when the front enemy dies,
	// the ones behind it are saved in their new places as their own kinds, and a second start
	// brings them back so.
	[Fact]
	public void EachEntityHearsTheMarchOnceAndTheEnemiesBehindAKilledOneComeBackAsTheirOwnKinds()
	{
		StartGame();
		// Reads LevelManager's private moving delegate by reflection and splits it into one entry
		// per subscriber; Assert.Single fails if the hero or any enemy subscribed twice or not at
		// all.
		System.Delegate[] moving = ((System.Delegate)typeof(LevelManager).GetField("moving", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Get<LevelManager>())).GetInvocationList();
		Assert.Single(moving, d => d.Target == Entities.GetPrimaryPlayer());
		Assert.All(Entities.activeEnemies, e => Assert.Single(moving, d => d.Target == e));

		// Far enough on for groups of mixed kinds.
		StrongTaps();
		// Distance 60 is stored, and the game is then quit and started again so that the road
		// begins there.
		Game.SetDistance(60);
		Engine.Quit();
		StartGame();
		// At most 20 front enemies are killed, stopping once at least two enemies are active and
		// the first two differ in kind.
		for (int i = 0; i < 20 && (Entities.activeEnemies.Count < 2 || Entities.activeEnemies[0].enemyID == Entities.activeEnemies[1].enemyID); i++)
		{
			EnemyEntity killed = Entities.GetFirstActiveEnemy();
			while (!killed.IsDead()) TapFront();
		}
		EnemyEntity front = Entities.GetFirstActiveEnemy();
		while (!front.IsDead()) TapFront();
		// Assert.Equal later compares these kinds element by element, so both the order and the
		// kinds must come back unchanged.
		EnemyID[] behind = Entities.activeEnemies.Select(e => e.enemyID).ToArray();
		Host.Wait(0.1f);
		Engine.Quit();

		StartGame();
		Assert.Equal(behind, Entities.activeEnemies.Select(e => e.enemyID));
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void HeroesUnlockAfterConfirmingUpgradeWithGoldAttackByThemselvesAndPageOn()
	{
		StartGame();
		NotificationUI notification = Get<NotificationUI>();
		// At start the hero panel lists exactly Ivan and Ada, in this order.
		Assert.Equal(new[] { "Ivan", "Ada" }, Engine.Objects.Where(o => o.name == "entityName" && o.activeInHierarchy).Select(o => o.GetComponent<Text>().text));

		// Too little gold for Ada's 50.
		Host.Press("upgradeButton2", "PressButton");
		// Without gold the button opens the notification; its yes button only closes it and
		// returns to the core UI.
		Assert.True(notification.mainPanel.gameObject.activeSelf);
		Assert.Equal("You don't have enough gold.", TextOf("generalText"));
		Host.Press("NotificationUI", "PressYesButton");
		Assert.True(Get<CoreUI>().mainPanel.gameObject.activeSelf);

		// With 1000 gold the same button asks to unlock Ada; confirming leaves 950, so her unlock
		// cost 50.
		Game.AddGold(1000);
		PlayerEntity ada = Entities.FindActivePlayerEntityByID(EntityID.GoodAdventurer);
		Host.Press("upgradeButton2", "PressButton");
		Assert.Equal("Unlock?", TextOf("confirmText"));
		Assert.Equal("Ada", TextOf("unlockHeroName"));
		Assert.False(ada.IsUnlocked());
		Host.Press("NotificationUI", "PressYesButton");
		Assert.True(ada.IsUnlocked());
		Assert.Equal(950, Game.GetGold());

		// Ada fights on her own: with no taps the DPS text shows her damage once the party has stopped.
		Host.Wait(6);
		// Six seconds without taps bring the party to a stop; two more let Ada's own hits show as
		// a DPS starting with a nonzero digit.
		Assert.False(Get<LevelManager>().IsMoving());
		Host.Wait(2);
		Assert.Matches(@"^DPS: [1-9]", TextOf("dpsText"));

		PlayerEntity will = Entities.GetPrimaryPlayer();
		// Damage, cost and gold are read before the upgrade, to check that it charges the old cost
		// and raises both the damage and the next cost.
		double damage = will.GetDamage(), cost = will.GetCost(), gold = Game.GetGold();
		Host.Press("upgradeButton1", "PressButton");
		// GetLevel counts from 0 while the label shows one more, so level 1 is shown as lvl 2.
		Assert.Equal(1, will.GetLevel());
		Assert.Equal(gold - cost, Game.GetGold());
		Assert.True(will.GetDamage() > damage);
		Assert.True(will.GetCost() > cost);
		Assert.Equal("<size=25>lvl </size>2", Get<HeroUI>().upgradeButton1.entityLevel.text);

		// Kay makes three heroes, so Robin, the next, is on the second page.
		Host.Press("upgradeButton3", "PressButton");
		Host.Press("NotificationUI", "PressYesButton");
		// With Kay unlocked the list needs two pages. ChangePageNumber moves by its argument, so 1
		// goes from page 1 to page 2, which holds only Robin.
		Assert.Equal("1/2", TextOf("pageNumberText"));
		Host.Press("CoreUI", "ChangePageNumber", "1");
		Assert.Equal("2/2", TextOf("pageNumberText"));
		Assert.Equal(new[] { "Robin" }, Engine.Objects.Where(o => o.name == "entityName" && o.activeInHierarchy).Select(o => o.GetComponent<Text>().text));
		Assert.Empty(Debug.Errors);
	}

	/// <summary>The main hero levelled up with gold, so taps kill the road's enemies quickly.</summary>
	static void StrongTaps()
	{
		// A million gold pays for all 15 upgrades of the main hero.
		Game.AddGold(1e6);
		for (int i = 0; i < 15; i++) Host.Press("upgradeButton1", "PressButton");
	}

	/// <summary>Strong taps, then a walk to a few steps before the boss at the given distance; returns the boss once it is on its way.</summary>
	static BossEntity MeetBoss(int bossDistance)
	{
		StrongTaps();
		// Starting three steps short of the boss (97 for a boss at 100), taps through the road
		// until a boss is active; Single throws if two bosses are active.
		Game.SetDistance(bossDistance - 3);
		while (!Entities.activeEnemies.Any(e => e.IsBoss())) TapFront();
		return (BossEntity)Entities.activeEnemies.Single(e => e.IsBoss());
	}

	[Fact]
	public void EveryHundredStepsABossComesWithATimeLimitAndItsDeathPaysAndUnlocksItsPlace()
	{
		StartGame();
		CoreUI core = Get<CoreUI>();
		BossEntity boss = MeetBoss(100);
		// While the boss approaches, the mode label says so and no boss name shows; 0.2 s later
		// the boss is indestructable, so TapFront would wait here.
		Assert.True(Game.IsInBossMode());
		Assert.Equal("Boss Approaching", TextOf("mode"));
		Assert.Null(TextOf("bossName"));
		Host.Wait(0.2f);
		Assert.True(boss.indestructable);

		// Five seconds later the fight starts: the mode label goes, the boss name appears and the
		// time label changes within two seconds.
		Host.Wait(5);
		Assert.True(Game.IsInBossFightMode());
		Assert.Null(TextOf("mode"));
		Assert.Equal(boss.entityName, TextOf("bossName"));
		string time = TextOf("bossTime");
		Host.Wait(2);
		Assert.NotEqual(time, TextOf("bossTime"));

		// Gold is read before the boss dies so its payout can be checked afterwards.
		double gold = Game.GetGold(), goldPerEnemy = Game.CalculateBaseGoldPerEnemy();
		TapFront();
		TapFront();
		// Two taps leave the boss bar at least 1 unit wide and at least 1 unit short of full, so
		// it is drained but not empty.
		Assert.InRange(core.bossHealth.progressBar.sizeDelta.x, 1f, core.bossHealth.barlength - 1);
		while (!boss.IsDead()) TapFront();
		Assert.False(Game.IsInBossMode());
		Assert.Null(TextOf("bossTime"));
		// The boss drops 11 coins that are not boss currency, and 4.2 s later gold has risen by 11
		// times the base gold per enemy.
		Assert.Equal(11, Engine.Objects.Count(o => o.activeInHierarchy && o.GetComponent<Coin>() != null && !o.GetComponent<Coin>().isBossCurrency));
		// Killing the boss at 100 unlocks the Barracks, marks and pulses the Travel button and
		// moves the next boss to 200.
		Assert.True(Get<LevelManager>().FindLocationById(LocationID.GoodBarracks).IsLocationUnlocked());
		Assert.Equal(1, core.GetButton("Travel"));
		Assert.True(core.travelButtonExpand.constantlyExpandingPrivate);
		Host.Wait(0.2f);
		Assert.Equal("Unlocked Barracks", core.mainMessage.text);
		Host.Wait(4);
		Assert.Equal("+1", core.bossPointText.text);
		Assert.Equal(gold + 11 * goldPerEnemy, Game.GetGold(), 3);
		Assert.Equal(200, Entities.GetNextBossDistance());
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void ABossThatReachesThePartyAsATripStartsIsGoneOnArrivalAndComesAgainOnTheRoad()
	{
		StartGame();
		StrongTaps();
		// At 97 the trip home is started; CheckForEvent and InRange are then called directly, so
		// the boss reaches the party while the trip begins.
		Game.SetDistance(97);
		Host.Press("CoreUI", "PressTravelTab");
		Host.Press("GoodHome", "Travel");
		Entities.CheckForEvent();
		Entities.activeEnemies.Single(e => e.IsBoss()).InRange();
		Assert.True(Game.IsInBossFightMode());
		// After 2.2 s the party is home and boss mode is off; 40 s later the core UI is still the
		// active one.
		Host.Wait(2.2f);
		Assert.Equal(LocationID.GoodHome, Get<LevelManager>().activeLocation.locationID);
		Assert.False(Game.IsInBossMode());
		Assert.Null(TextOf("mode"));
		Host.Wait(40);
		Assert.Same(Get<CoreUI>(), Get<UIManager>().activeUI);

		// Back on the road the boss comes again and the next boss is still at 100, so this boss
		// was not counted as beaten.
		TravelTo(LocationID.GoodMain);
		Assert.Equal(LocationID.GoodMain, Get<LevelManager>().activeLocation.locationID);
		while (!Entities.activeEnemies.Any(e => e.IsBoss())) TapFront();
		Assert.Equal(100, Entities.GetNextBossDistance());
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void ABossNotKilledInTimeBeatsThePartyWhichMeetsItAgainLater()
	{
		StartGame();
		BossEntity boss = MeetBoss(100);
		Host.Wait(5);
		Assert.True(Game.IsInBossFightMode());
		// At 30.5 s into the fight with no taps, time runs out. The beaten panel shows with
		// Continue, boss mode ends, and the boss object is destroyed, which Unity's bool
		// conversion reports as false.
		Host.Wait(30.5f);
		Assert.True(Get<NotificationUI>().beatenByBossPanel.gameObject.activeInHierarchy);
		Assert.Equal("Continue", TextOf("confirmText"));
		Assert.False(Game.IsInBossMode());
		Assert.False(boss);
		Assert.DoesNotContain(Entities.activeEnemies, e => e.IsBoss());
		// The party is set back to between 90 and 91 steps, while the next boss stays at 100.
		Assert.InRange(Game.GetDistance(), 90, 91);
		Assert.Equal(100, Entities.GetNextBossDistance());

		Host.Press("NotificationUI", "PressYesButton");
		Assert.True(Get<CoreUI>().mainPanel.gameObject.activeSelf);
		// After Continue, starting at 97 again brings the boss back.
		Game.SetDistance(97);
		while (!Entities.activeEnemies.Any(e => e.IsBoss())) TapFront();
		Assert.True(Game.IsInBossMode());
		Assert.Empty(Debug.Errors);
	}
}
