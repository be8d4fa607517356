// Quests, spells, gem powers, towers and perks, conversations
// and the message line, each through the buttons that the README lists.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ActionTests : GameTest
{
	static EntityManager Entities { get { return Game.entityManager; } }
	static bool Shown(UIMaster ui) { return ui.mainPanel.gameObject.activeInHierarchy; }

	/// <summary>Waits until the front enemy has walked up to the party and the party has stopped.</summary>
	static EnemyEntity FrontInRange()
	{
		for (int i = 0; i < 40 && Game.levelManager.IsMoving(); i++) Host.Wait(0.25f);
		Assert.False(Game.levelManager.IsMoving());
		return Entities.GetFirstActiveEnemy();
	}

	static void UnlockAda()
	{
		Host.Press("upgradeButton2", "PressButton");
		Host.Press("NotificationUI", "PressYesButton");
	}

	// ---------------------------------------------------------------- 6. Quests

	[Fact]
	public void QuestGiverOffersAKillQuestWhoseKillsCountUpToTheReward()
	{
		StartGame();
		QuestManager quests = Game.questManager;
		Game.AddGold(1e6);
		for (int i = 0; i < 15; i++) Host.Press("upgradeButton1", "PressButton");
		UnlockAda();
		Game.SetDistance(22);
		Assert.False(Get<CoreUI>().questTarget.gameObject.activeInHierarchy);

		// The group in front dies, and the quest giver comes in its place and walks up to the party.
		for (int i = 0; i < 80 && !Shown(Get<NotificationUI>()); i++) { Host.Tap(); Host.Wait(0.25f); }
		EnemyEntity giver = Entities.GetFirstActiveEnemy();
		Assert.True(giver.IsGameEvent());
		Assert.True(quests.IsQuestActive());
		int target = quests.GetQuestTarget();
		EnemyID enemy = (EnemyID)quests.GetQuestKillTarget();
		Assert.InRange(target, 5, 15);
		Assert.Same(Entities.enemyBase.GetEnemySkinBasedOnID(enemy), quests.GetQuestSkin());
		Assert.Equal("Ivan, I command you to kill " + target + " of these guys.", Get<NotificationUI>().questText.text);
		Assert.Equal(quests.GetQuestReward() == 0 ? "+15% DPS" : "+15% gold", Get<NotificationUI>().questReward.text);
		Assert.Contains("confirmText: Start Quest", Host.Screen());

		Host.Press("NotificationUI", "PressYesButton");
		Assert.DoesNotContain(giver, Entities.activeEnemies);
		Assert.True(Shown(Get<CoreUI>()));
		Assert.Contains("questTarget: 0/" + target, Host.Screen());

		// Every kill of the asked type counts, and only those; no second quest giver comes meanwhile.
		int kills = 0;
		double adaDPS = Entities.FindActivePlayerEntityByID(EntityID.GoodAdventurer).GetDPS(), gold = 0, distance = 0;
		for (int i = 0; i < 400 && quests.IsQuestActive(); i++)
		{
			gold = Game.CalculateBaseGoldPerEnemy();
			distance = Game.GetDistance();
			List<EnemyEntity> before = Entities.activeEnemies.ToList();
			Host.Tap();
			Host.Wait(0.25f);
			if (Shown(Get<PerkUI>())) Host.Press("perkButton1", "PressButton");
			kills += before.Count(e => e.IsDead() && e.enemyID == enemy);
			Assert.DoesNotContain(Entities.activeEnemies, e => e.IsGameEvent());
			if (quests.IsQuestActive()) Assert.Contains("questTarget: " + kills + "/" + target, Host.Screen());
		}
		Assert.False(quests.IsQuestActive());
		Assert.Equal(target, kills);
		Assert.False(Get<CoreUI>().questPanel.gameObject.activeInHierarchy);
		Assert.DoesNotContain("questTarget", Host.Screen());

		if (quests.GetQuestReward() == 0)
			Assert.Equal(adaDPS * 1.15, Entities.FindActivePlayerEntityByID(EntityID.GoodAdventurer).GetDPS(), 6);
		else
		{
			Game.SetDistance(distance);
			Assert.Equal(gold * 1.15, Game.CalculateBaseGoldPerEnemy(), 6);
		}
		Assert.Empty(Debug.Errors);
	}

	// ---------------------------------------------------------------- 7. Spells

	[Fact]
	public void GoodSpellsAreBoughtInTheSpellsTabAndHitTheEnemiesWithCooldowns()
	{
		StartGame();
		CoreUI core = Get<CoreUI>();
		SpellManager spells = Game.spellManager;
		Host.Press("CoreUI", "PressResearchTab");
		Assert.Equal("Spells", Get<ResearchUI>().GetTabName());
		Assert.False(core.spell1.gameObject.activeInHierarchy);

		// Too little gold: the not enough gold notification, and nothing is bought.
		Game.AddGold(50);
		Host.Press("researchButton", "PressButton");
		Assert.Contains("generalText: You don't have enough gold.", Host.Screen());
		Assert.False(spells.GetSpellByOrder(0).IsUnlocked());
		Assert.Equal(50, Game.GetGold(), 6);
		Host.Press("NotificationUI", "PressYesButton");

		Game.AddGold(1e6);
		Host.Press("researchButton", "PressButton");
		Host.Press("researchButton", "PressButton");
		Assert.Equal(1, spells.GetSpellByOrder(0).GetLevel());
		for (int page = 1; page < 3; page++)
		{
			Host.Press("CoreUI", "ChangePageNumber", "1");
			Host.Press("researchButton", "PressButton");
		}
		Assert.True(spells.goodSpells.All(s => s.IsUnlocked()));
		Host.Press("UIManager", "ShowCoreUI");
		Assert.True(new[] { core.spell1, core.spell2, core.spell3 }.All(b => b.gameObject.activeInHierarchy && b.interactable));

		// Fire ball: the front enemy takes 150 % of the total DPS; the button waits out the cooldown.
		EnemyEntity front = FrontInRange();
		double health = front.GetTempHealth(), dps = Entities.GetTotalDPS(false);
		Host.Press("SpellManager", "ActivateSpell", "0");
		Assert.False(core.spell1.interactable);
		Assert.Equal("1<size=20>m</size>", core.spell1Cooldown.text);
		Host.Wait(2);
		Assert.Equal(health - 1.5 * dps, front.GetTempHealth(), 6);
		Assert.Equal("58<size=20>s</size>", core.spell1Cooldown.text);
		Host.Press("SpellManager", "ActivateSpell", "0");
		Host.Wait(2);
		Assert.Equal(health - 1.5 * dps, front.GetTempHealth(), 6);
		Assert.Equal(56, spells.GetSpellByOrder(0).GetCoolDown());

		// Thunder storm: five bolts of twice the DPS each kill the enemies in front.
		int killed = Game.GetKillCount();
		Host.Press("SpellManager", "ActivateSpell", "1");
		Assert.False(core.spell2.interactable);
		Host.Wait(3);
		Assert.True(Game.GetKillCount() > killed);

		// Frost: every enemy freezes for the spell's seconds and takes double damage meanwhile.
		front = FrontInRange();
		Host.Press("SpellManager", "ActivateSpell", "2");
		Assert.True(Entities.activeEnemies.All(e => e.IsFrozen()));
		health = front.GetTempHealth();
		double tap = Entities.GetPrimaryPlayer().GetDamage();
		Host.Tap();
		Assert.Equal(health - 2 * tap, front.GetTempHealth(), 6);
		Host.Wait((float)spells.GetSpellByOrder(2).GetEffectValue(false) + 0.5f);
		Assert.True(Entities.activeEnemies.All(e => !e.IsFrozen()));

		// When the cooldown runs out the button is on again.
		spells.GetSpellByOrder(0).SetCoolDown(1);
		Host.Wait(1.1f);
		Assert.True(core.spell1.interactable);
		Assert.Equal("", core.spell1Cooldown.text);

		// There is no fourth spell to cast.
		spells.ActivateSpell(3);
		Assert.True(core.spell1.interactable);
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void EvilSpellsAutoTapSoulBlastAndGiant()
	{
		StartGame();
		SpellManager spells = Game.spellManager;
		Game.AddGems(50);
		Host.Press("UIManager", "ShowNotification", "3");
		Host.Press("NotificationUI", "PressCheatbutton");
		Assert.True(Game.IsInVillainMode());
		Game.AddGold(1e6);
		Host.Press("CoreUI", "PressResearchTab");
		for (int page = 0; page < 3; page++)
		{
			Host.Press("researchButton", "PressButton");
			Host.Press("CoreUI", "ChangePageNumber", "1");
		}
		Assert.True(spells.evilSpells.All(s => s.IsUnlocked()));
		Host.Press("UIManager", "ShowCoreUI");
		PlayerEntity main = Entities.GetPrimaryPlayer();
		double dps = Entities.GetTotalDPS(true);

		// Giant: the main hero grows and its taps add the whole DPS.
		double tap = main.GetDamage();
		Host.Press("SpellManager", "ActivateSpell", "2");
		Assert.Equal(tap + dps, main.GetDamage(), 6);
		Host.Wait(2);
		Assert.True(main.transform.localScale.x > 1.5f);
		Host.Wait((float)spells.GetSpellByOrder(2).GetEffectValue(false));
		Assert.False(spells.IsSpellActive(ResearchID.EvilSpellGiant));
		Assert.True(main.transform.localScale.x < 1.5f);

		// Soul blast: one soul per unlocked hero plus one, each of 100 % of the DPS.
		EnemyEntity front = FrontInRange();
		double health = front.GetTempHealth();
		Host.Press("SpellManager", "ActivateSpell", "1");
		Host.Wait(2.5f);
		Assert.Equal(health - 2 * dps, front.GetTempHealth(), 6);

		// Auto tap: the main hero taps by itself and kills without a single tap of the player.
		int killed = Game.GetKillCount();
		Host.Press("SpellManager", "ActivateSpell", "0");
		Host.Wait(4);
		Assert.True(Game.GetKillCount() > killed);
		Assert.False(Get<CoreUI>().spell1.interactable);
		Assert.Empty(Debug.Errors);
	}

	// ---------------------------------------------------------------- 8. Gem powers

	[Fact]
	public void GoldRainAndDoomSpendGemsAndRunTheirTime()
	{
		StartGame();
		GemUI gemUI = Get<GemUI>();
		Game.AddGems(100);
		Host.Press("CoreUI", "PressGemTab");
		double shown = Game.GetGoldForGoldRain();
		Assert.Contains("goldText: Rain " + shown.ToString("N0") + " gold from the sky.", Host.Screen());

		// Gold rain: 30 gems, a shower whose coins add up to the amount shown; a second press waits.
		Host.Press("LevelManager", "RainGold");
		Host.Press("LevelManager", "RainGold");
		Assert.Equal(70, Game.GetGems());
		Assert.False(gemUI.goldRainButton.interactable);
		Host.Wait(10);
		Assert.Equal(shown, Game.GetGold(), 6);
		Assert.True(gemUI.goldRainButton.interactable);

		// Doom: 50 gems, x25 damage and fire balls that kill without a tap, for 15 seconds.
		EnemyEntity front = FrontInRange();
		double health = front.GetTempHealth(), tap = Entities.GetPrimaryPlayer().GetDamage();
		Host.Tap();
		Assert.Equal(health - tap, front.GetTempHealth(), 6);
		Assert.True(front.GetTempHealth() > 3 * tap);
		Host.Press("LevelManager", "Doom");
		Assert.Equal(20, Game.GetGems());
		Assert.False(gemUI.doomButton.interactable);
		Assert.Contains("doomText: Rain fire and do x25 damage for 15 secs.", Host.Screen());
		Host.Tap();
		Assert.True(front.IsDead());
		int killed = Game.GetKillCount();
		Host.Wait(5);
		Assert.True(Game.GetKillCount() > killed + 1);
		Host.Wait(10.2f);
		Assert.False(Game.levelManager.DoomMode());
		Host.Wait(0.5f);
		Assert.True(gemUI.doomButton.interactable);
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void TooFewGemsShowTheNotEnoughGemsNotificationWhoseYesOpensTheGemStore()
	{
		StartGame();
		Game.AddGems(40);
		Host.Press("CoreUI", "PressGemTab");
		Host.Press("LevelManager", "Doom");
		Assert.Contains("generalText: You don't have enough gems, wanna get some more?", Host.Screen());
		Assert.False(Game.levelManager.DoomMode());
		Assert.Equal(40, Game.GetGems());
		Host.Press("NotificationUI", "PressYesButton");
		Assert.True(Shown(Get<MTXUI>()));

		Game.AddGems(-20);
		Host.Press("UIManager", "ShowCoreUI");
		Host.Press("LevelManager", "RainGold");
		Assert.True(Shown(Get<NotificationUI>()));
		Assert.False(Game.levelManager.GoldRainMode());
		Assert.Equal(20, Game.GetGems());
		Assert.Empty(Debug.Errors);
	}

	// ---------------------------------------------------------------- 19. Towers and perks

	[Fact]
	public void TowerStopsThePartyUntilAPerkIsChosen()
	{
		StartGame();
		Game.AddGold(1e6);
		UnlockAda();
		for (int i = 0; i < 5; i++) Host.Press("upgradeButton2", "PressButton");

		// The heroes keep killing groups until a tower comes; it is not killed, but walks up.
		for (int i = 0; i < 200 && !(Entities.GetFirstActiveEnemy() is TowerEntity); i++) Host.Wait(0.25f);
		EnemyEntity tower = Entities.GetFirstActiveEnemy();
		Assert.IsType<TowerEntity>(tower);
		FrontInRange();
		Assert.True(Shown(Get<PerkUI>()));
		PerkUI perkUI = Get<PerkUI>();
		Perk[] offered = { perkUI.perkButton1.activePerk, perkUI.perkButton2.activePerk, perkUI.perkButton3.activePerk };
		Assert.Equal(3, offered.Distinct().Count());
		Assert.All(offered, p => Assert.False(p.IsUnlocked()));
		Assert.Contains("perkName: " + offered[0].perkName, Host.Screen());

		Host.Wait(3);
		Assert.Same(tower, Entities.GetFirstActiveEnemy());
		Assert.False(tower.IsDead());
		Assert.False(Game.levelManager.IsMoving());

		Host.Press("perkButton1", "PressButton");
		Assert.True(offered[0].IsUnlocked());
		Assert.False(offered[1].IsUnlocked());
		Assert.DoesNotContain(tower, Entities.activeEnemies);
		Assert.True(Shown(Get<CoreUI>()));
		Assert.True(Game.levelManager.IsMoving());
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void NoTowerComesOnceFewerThanThreePerksAreLocked()
	{
		StartGame();
		foreach (Perk perk in Game.perkManager.perks.Skip(2)) Game.saveManager.SaveData(perk.perkID + "Unlocked", 1);
		int enemies = Entities.activeEnemies.Count;
		for (int i = 0; i < 60; i++) Assert.False(Entities.CheckForEvent());
		Assert.Equal(enemies, Entities.activeEnemies.Count);

		// A perk slot left empty ignores its press.
		PerkButton empty = Get<PerkUI>().perkButton3;
		empty.Initialize(2);
		Assert.Null(empty.activePerk);
		empty.PressButton();
		Assert.Empty(Debug.Errors);
	}

	// ---------------------------------------------------------------- 20. Conversations and messages

	[Fact]
	public void HeroesTalkInTurnsAndMessagesShowOneAtATime()
	{
		StartGame();
		ConversationManager chat = Get<ConversationManager>();
		Text message = Get<CoreUI>().mainMessage;
		Game.AddGold(1e6);
		UnlockAda();

		// The two unlock messages, one after the other, each alone on the message line.
		List<string> messages = new List<string>();
		for (int i = 0; i < 40; i++)
		{
			Host.Wait(0.25f);
			if (message.gameObject.activeInHierarchy && messages.LastOrDefault() != message.text) messages.Add(message.text);
		}
		Assert.Equal(new[] { "Ada the Adventurer joined you!", "Ada: Let's go!" }, messages);

		// The unlock conversation: each line by its speaker, a line every four seconds, then saved done.
		List<string> lines = new List<string>();
		List<Vector2> places = new List<Vector2>();
		HashSet<Conversation> started = new HashSet<Conversation>();
		for (int i = 0; i < 160; i++)
		{
			Host.Wait(0.25f);
			if (chat.mainText.text != "" && lines.LastOrDefault() != chat.mainText.text)
			{
				lines.Add(chat.mainText.text);
				places.Add(chat.mainText.GetComponent<RectTransform>().anchoredPosition);
			}
			if (chat.activeConversation != null && started.Add(chat.activeConversation))
				Assert.True(chat.activeConversation.HadRequiredConversations());
		}
		Assert.Equal(new[] { "Free at last! Thank you.", "Welcome, Ada." }, lines.Take(2));
		Assert.NotEqual(places[0], places[1]);
		Assert.True(Entities.FindActivePlayerEntityByID(EntityID.GoodAdventurer).unlockConversation.HasConversationBeenCompleted());
		Assert.True(lines.Count > 2);
		Assert.Empty(Debug.Errors);
	}

	// A trip while an unlock chat waits to start does not lose it.
	[Fact]
	public void AnUnlockChatOutlivesATripDuringItsWait()
	{
		StartGame();
		ConversationManager chat = Get<ConversationManager>();
		Game.AddGold(1e6);
		UnlockAda();
		Conversation adaUnlock = chat.unlockConversation;
		TravelTo(LocationID.GoodHome);
		TravelTo(LocationID.GoodMain);
		for (int i = 0; i < 40 && chat.mainText.text == ""; i++) Host.Wait(0.25f);
		Assert.Same(adaUnlock, chat.activeConversation);
		Assert.Equal("Free at last! Thank you.", chat.mainText.text);
		Assert.Empty(Debug.Errors);
	}
}
