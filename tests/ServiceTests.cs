using System.Collections;
using System.Linq;
using System.Reflection;
using Prime31;
using UnityEngine;
using UnityEngine.Advertisements;
using AldaLix.BeautifulTransitions.Scripts.DisplayItem.Components;
using AldaLix.BeautifulTransitions.Scripts.Helper;
using AldaLix.BeautifulTransitions.Scripts.Transitions;
using Xunit;

public class ServiceTests : GameTest
{
	/// <summary>Buys the golden devil with its button in the Options tab (the store shows membership instead).</summary>
	static void BuyGoldenDevil()
	{
		Host.Press("UIManager", "ShowCoreUI");
		Host.Press("CoreUI", "PressOptionsTab");
		Host.Press("InAppManager", "BuyGoldenDevil");
	}

	// 21. Options: sound and music toggle with their icons and stay so across a start; the golden
	// devil shows its price, then "Owned".
	[Fact]
	public void OptionsToggleSoundAndMusicKeepThemAcrossAStartAndShowTheGoldenDevil()
	{
		StartGame();
		Host.Press("CoreUI", "PressOptionsTab");
		OptionsUI options = Get<OptionsUI>();
		Assert.Same(options.soundOff, options.sound.sprite);
		Assert.Same(options.musicOff, options.music.sprite);
		Assert.Equal("$2.99", options.goldenDevilPrice.text);
		Assert.True(options.goldenDevilButton.interactable);

		Host.Press("SoundManager", "ToggleSound");
		Host.Press("SoundManager", "ToggleMusic");
		Assert.Same(options.soundOn, options.sound.sprite);
		Assert.Same(options.musicOn, options.music.sprite);

		Engine.Quit();
		StartGame();
		Host.Press("CoreUI", "PressOptionsTab");
		options = Get<OptionsUI>();
		AudioSource music = Get<SoundManager>().GetComponent<AudioSource>();
		Assert.Same(options.soundOn, options.sound.sprite);
		Assert.Same(options.musicOn, options.music.sprite);
		// The start's change of music fades it out and in again, to about the music's 0.6.
		Host.Wait(1f);
		Assert.InRange(music.volume, 0.5f, 0.6f);

		Host.Press("SoundManager", "ToggleMusic");
		Assert.Same(options.musicOff, options.music.sprite);
		Assert.Equal(0f, music.volume);

		AppStore.AnswerPaid(true);
		BuyGoldenDevil();
		Assert.Equal("Owned", options.goldenDevilPrice.text);
		Assert.False(options.goldenDevilButton.interactable);
		Assert.Empty(Debug.Errors);
	}

	// 22. Gem store: the store's prices; every purchase answered unpaid grants nothing and turns
	// the buttons back on.
	[Fact]
	public void GemStoreShowsTheStorePricesAndUnpaidPurchasesGrantNothing()
	{
		FlurryAnalytics.LoggedEvents.Clear();
		StartGame();
		Host.Wait(1);
		Host.Press("UIManager", "ShowMTXUI");
		MTXUI store = Get<MTXUI>();
		Assert.Equal(AppStore.GetPrice("gems_small"), store.gemSmallText.text);
		Assert.Equal("$9.99", store.gemHugeText.text);
		Assert.Equal("$4.99", store.gemMembershipText.text);
		Assert.Equal("$1.99", store.newPlayerText.text);
		Assert.Equal("$2.99", store.goldDevilText.text);

		foreach (string buy in new[] { "BuySmallGems", "BuyLargeGems", "BuyHugeGems", "BuyMembership", "BuyNewPlayerDeal" })
			Host.Press("InAppManager", buy);
		Assert.StartsWith("not pressed", (string)Host.Press("InAppManager", "BuyGoldenDevil"));
		BuyGoldenDevil();
		Host.Press("InAppManager", "RestorePurchases");

		Assert.Equal(0, Game.GetGems());
		Assert.Equal(0, Game.Get30DayMembershipCount());
		Assert.False(Game.NewPlayerDealUnlocked());
		Assert.False(Game.IsGoldDoubled());
		Assert.True(store.gemSmallButton.interactable && store.membershipButton.interactable && store.newPlayerButton.interactable && store.goldDevilButton.interactable);
		Assert.Equal(6, FlurryAnalytics.LoggedEvents.Count(e => e.StartsWith("PurchaseFailed_")));
		Assert.Empty(Debug.Errors);
	}

	// 22. Paid (the test's own call): gem packs add their gems, the new player deal within its
	// timer frees both premium heroes with 500 gems, the golden devil doubles gold.
	[Fact]
	public void PaidPurchasesGrantGemsTheNewPlayerDealAndDoubleGold()
	{
		FlurryAnalytics.LoggedEvents.Clear();
		StartGame();
		Host.Wait(1);
		Assert.InRange(Game.GetNewPlayerDealTime(), 86000, 86400);
		Host.Press("UIManager", "ShowMTXUI");
		MTXUI store = Get<MTXUI>();
		Assert.True(store.newPlayerDealPanel.gameObject.activeInHierarchy);
		AppStore.AnswerPaid(true);

		Host.Press("InAppManager", "BuySmallGems");
		Host.Press("InAppManager", "BuyLargeGems");
		Host.Press("InAppManager", "BuyHugeGems");
		Assert.Equal(100 + 600 + 1500, Game.GetGems());
		Assert.Equal("2,200", store.gemAmount.text);

		double goldPerEnemy = Game.CalculateBaseGoldPerEnemy();
		Host.Press("InAppManager", "BuyNewPlayerDeal");
		BuyGoldenDevil();
		Host.Press("UIManager", "ShowMTXUI");
		Assert.Equal(2700, Game.GetGems());
		Assert.True(Game.entityManager.GetMTXCharacter(false).IsPlayerPurchased() && Game.entityManager.GetMTXCharacter(false).IsUnlocked());
		Assert.True(Game.entityManager.GetMTXCharacter(true).IsPlayerPurchased() && Game.entityManager.GetMTXCharacter(true).IsUnlocked());
		Assert.Equal(0, Game.GetNewPlayerDealTime());
		Assert.False(store.newPlayerDealPanel.gameObject.activeInHierarchy);
		Assert.True(Game.IsGoldDoubled());
		Assert.Equal(2 * goldPerEnemy, Game.CalculateBaseGoldPerEnemy(), 6);
		Assert.Equal("Owned", store.goldDevilText.text);
		Assert.False(store.goldDevilButton.interactable);
		Assert.Contains("PurchaseCompleted_6", FlurryAnalytics.LoggedEvents);
		Assert.Empty(Debug.Errors);
	}

	/// <summary>The game quits and the next start finds the quit time moved back by the time away.</summary>
	static void QuitFor(System.TimeSpan away)
	{
		Engine.Quit();
		PlayerPrefs.SetString("QuitTime", (long.Parse(PlayerPrefs.GetString("QuitTime")) - away.Ticks).ToString());
		PlayerPrefs.Save();
	}

	// 22. The membership (paid) pays 20 gems at once and then each day, also the days away, in
	// notification 9, which waits for the game screen and comes before the offline gold; it
	// cannot be bought again while days are left.
	[Fact]
	public void TheMembershipPaysDailyGemsAlsoForTheDaysAway()
	{
		StartGame();
		Host.Press("UIManager", "ShowMTXUI");
		AppStore.AnswerPaid(true);
		Host.Press("InAppManager", "BuyMembership");
		Assert.False(Get<MTXUI>().membershipButton.interactable);
		Host.Wait(1.1f);
		Assert.Equal(20, Game.GetGems());
		Assert.Equal(29, Game.Get30DayMembershipCount());
		Assert.Same(Get<MTXUI>(), Get<UIManager>().activeUI);
		Host.Press("UIManager", "ShowCoreUI");
		Host.Wait(1.1f);
		NotificationUI notification = Get<NotificationUI>();
		Assert.Same(notification, Get<UIManager>().activeUI);
		Assert.Equal("+20", notification.membershipGemsText.text);
		Assert.Equal("29<size=30> days left</size>", notification.membershipDaysText.text);
		Host.Press("NotificationUI", "PressYesButton");
		QuitFor(System.TimeSpan.FromDays(2));

		StartGame();
		notification = Get<NotificationUI>();
		Assert.Equal(60, Game.GetGems());
		Assert.Equal(27, Game.Get30DayMembershipCount());
		Assert.Equal("+40", notification.membershipGemsText.text);
		Assert.Equal("27<size=30> days left</size>", notification.membershipDaysText.text);
		Host.Press("NotificationUI", "PressYesButton");
		Assert.True(notification.offlineGoldPanel.gameObject.activeInHierarchy);
		Host.Press("NotificationUI", "PressYesButton");
		Assert.Same(Get<UIManager>().coreUI, Get<UIManager>().activeUI);

		Host.Press("UIManager", "ShowMTXUI");
		Assert.False(Get<MTXUI>().membershipButton.interactable);
		Host.Press("InAppManager", "BuyMembership");
		Assert.Equal(27, Game.Get30DayMembershipCount());
		Assert.Empty(Debug.Errors);
	}

	// 22. On a new device the restore gives back what lasts, the golden devil and the premium
	// heroes, but not the gems.
	[Fact]
	public void RestoreGivesBackTheGoldenDevilAndPremiumHeroesButNotGems()
	{
		StartGame();
		Host.Wait(1);
		Host.Press("UIManager", "ShowMTXUI");
		AppStore.AnswerPaid(true);
		Host.Press("InAppManager", "BuyHugeGems");
		Host.Press("InAppManager", "BuyNewPlayerDeal");
		BuyGoldenDevil();
		Engine.Quit();
		System.IO.File.Delete(SaveFile);
		AppStore.AnswerPaid(false);

		StartGame();
		Assert.False(Game.IsGoldDoubled());
		Host.Press("CoreUI", "PressOptionsTab");
		Host.Press("InAppManager", "RestorePurchases");
		Assert.True(Game.IsGoldDoubled());
		Assert.True(Game.NewPlayerDealUnlocked());
		Assert.Equal(0, Game.GetGems());
		Assert.Equal("Owned", Get<OptionsUI>().goldenDevilPrice.text);
		Assert.Empty(Debug.Errors);
	}

	// 23. Video rewards: after a while on the game screen the genie offers a reward; watching the
	// ad stand-in, then claiming pays it; a claim before watching pays nothing.
	[Fact]
	public void TheGenieOffersAVideoRewardThatIsPaidAfterWatching()
	{
		StartGame();
		Host.Wait(300);
		UIManager ui = Get<UIManager>();
		VideoUI video = Get<VideoUI>();
		Assert.Same(video, ui.activeUI);
		Assert.True(video.goodVideo.gameObject.activeInHierarchy);
		Assert.False(video.evilVideo.gameObject.activeInHierarchy);
		bool gems = Game.GetRewardNumber() == 2;
		Assert.Equal(gems ? "10" : Game.ConvertNumberToNiceNumber(Game.GetGoldForVideo()), video.amountText.text);
		Assert.True(video.videoButtons.gameObject.activeInHierarchy);
		Assert.False(video.claimButton.gameObject.activeInHierarchy);

		double gold = Game.GetGold();
		double reward = Game.GetGoldForVideo();
		Host.Press("GameManager", "ClaimVideoReward");
		Assert.Equal(gold, Game.GetGold());
		Assert.Equal(0, Game.GetGems());

		int shown = Advertisement.ShownPlacements.Count;
		Host.Press("GameManager", "WatchVideo");
		Assert.Equal(shown + 1, Advertisement.ShownPlacements.Count);
		Assert.True(video.claimButton.gameObject.activeInHierarchy);
		Assert.False(video.videoButtons.gameObject.activeInHierarchy);

		Host.Press("GameManager", "ClaimVideoReward");
		if (gems) Assert.Equal(10, Game.GetGems());
		else Assert.Equal(gold + reward, Game.GetGold(), 6);
		Assert.Same(ui.coreUI, ui.activeUI);
		Assert.Empty(Debug.Errors);
	}

	// 23. The devil makes the offer to the evil army; the golden devil pays without the ad; the
	// rate button returns to the game.
	[Fact]
	public void TheDevilOffersToTheEvilArmyAndTheGoldenDevilPaysWithoutTheAd()
	{
		FlurryAnalytics.LoggedEvents.Clear();
		StartGame();
		Game.AddGems(50);
		Host.Press("UIManager", "ShowNotification", "3");
		Host.Press("NotificationUI", "PressCheatbutton");
		Assert.True(Game.IsInVillainMode());
		AppStore.AnswerPaid(true);
		BuyGoldenDevil();

		Host.Press("UIManager", "ShowVideoUI");
		VideoUI video = Get<VideoUI>();
		Assert.True(video.evilVideo.gameObject.activeInHierarchy);
		Assert.False(video.goodVideo.gameObject.activeInHierarchy);
		int shown = Advertisement.ShownPlacements.Count;
		double gold = Game.GetGold();
		double reward = Game.GetGoldForVideo();
		Host.Press("GameManager", "WatchVideo");
		Assert.Equal(shown, Advertisement.ShownPlacements.Count);
		Host.Press("GameManager", "ClaimVideoReward");
		Assert.Equal(gold + reward, Game.GetGold(), 6);

		Host.Press("UIManager", "ShowVideoUI");
		Host.Press("GameManager", "RateGame");
		Assert.Same(Get<UIManager>().coreUI, Get<UIManager>().activeUI);
		Assert.Contains("PressedRate", FlurryAnalytics.LoggedEvents);
		Assert.Empty(Debug.Errors);
	}

	// 23. The DPS boost video (notification 12): +50 % hero DPS for 4 hours, its timer counting
	// down and its button not pressable while it runs.
	[Fact]
	public void TheDPSBoostVideoGivesHalfAgainTheDPSForFourHours()
	{
		StartGame();
		Game.AddGold(1000);
		Host.Press("upgradeButton2", "PressButton");
		Host.Press("NotificationUI", "PressYesButton");
		Game.SetDistance(150);
		Host.Wait(0.2f);
		CoreUI core = Get<CoreUI>();
		Assert.True(core.dpsBoostButton.gameObject.activeInHierarchy);
		Assert.True(core.dpsBoostButton.interactable);
		PlayerEntity ada = Game.entityManager.FindPlayerByEntity(EntityID.GoodAdventurer);
		double dps = ada.GetDPS();

		Host.Press("UIManager", "ShowNotification", "12");
		Host.Press("NotificationUI", "PressYesButton");
		Assert.Equal(4 * 3600, Game.GetDPSBoostTime());
		Assert.Equal(1.5 * dps, ada.GetDPS(), 6);
		Assert.False(core.dpsBoostButton.interactable);
		Host.Wait(400);
		Assert.Equal(4 * 3600 - 400, Game.GetDPSBoostTime());
		Assert.Equal("3<size=20>h</size> 53<size=20>m</size>", core.dpsBoostTime.text);
		Assert.Empty(Debug.Errors);
	}

	/// <summary>The scene's live objects of a kind (the prefabs' holder is inactive).</summary>
	static T[] Live<T>() { return Engine.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<T>()).ToArray(); }

	static Color32 Sky { get { return Get<BackgroundManager>().sky.color; } }

	static void AssertSky(byte r, byte g, byte b)
	{
		Assert.Equal((r, g, b), (Sky.r, Sky.g, Sky.b));
	}

	// 24. Save and offline: a second start resumes the game; time away (the saved quit time moved
	// back two hours) counts down research, mines and timers and brings offline gold.
	[Fact]
	public void ASecondStartResumesTheGameAndCreditsTheTimeAway()
	{
		StartGame();
		Game.AddGold(1e6);
		Game.AddGems(100);
		Game.SetDistance(150);
		Host.Press("upgradeButton2", "PressButton");
		Host.Press("NotificationUI", "PressYesButton");
		double gold = Game.GetGold();
		Engine.Quit();

		StartGame();
		Assert.Equal(gold, Game.GetGold());
		Assert.Equal(100, Game.GetGems());
		Assert.Equal(150, Game.GetDistance(), 0);
		Assert.True(Game.entityManager.FindPlayerByEntity(EntityID.GoodAdventurer).IsUnlocked());
		Assert.Equal(LocationID.GoodMain, Get<LevelManager>().activeLocation.locationID);
		Assert.True(Get<LevelManager>().FindLocationById(LocationID.GoodBarracks).IsLocationUnlocked());
		Assert.Same(Get<UIManager>().coreUI, Get<UIManager>().activeUI);

		Host.Press("UIManager", "ShowNotification", "12");
		Host.Press("NotificationUI", "PressYesButton");
		Host.Press("CoreUI", "PressTravelTab");
		Host.Press("GoodBarracks", "Travel");
		Host.Wait(2.5f);
		Host.Press("researchButton", "PressButton");
		Research archers = Game.researchManager.FindResearchByID(ResearchID.GoodArmyArchers);
		Assert.True(archers.IsResearching());
		Host.Press("CoreUI", "PressMineClaimTab");
		Host.Press("goldMine", "PressButton");
		int mine = Game.researchManager.GetGoldMineTime(), boost = Game.GetDPSBoostTime(), deal = Game.GetNewPlayerDealTime();
		QuitFor(System.TimeSpan.FromHours(2));

		gold = Game.GetGold();
		StartGame();
		Assert.Equal(1, Game.researchManager.FindResearchByID(ResearchID.GoodArmyArchers).GetLevel());
		Assert.InRange(Game.researchManager.GetGoldMineTime(), mine - 7201, mine - 7199);
		Assert.InRange(Game.GetDPSBoostTime(), boost - 7201, boost - 7199);
		Assert.InRange(Game.GetNewPlayerDealTime(), deal - 7201, deal - 7199);
		NotificationUI notification = Get<NotificationUI>();
		Assert.Same(notification, Get<UIManager>().activeUI);
		Assert.True(notification.offlineGoldPanel.gameObject.activeInHierarchy);
		Assert.True(Game.GetGold() > gold);
		Assert.Equal(Game.ConvertNumberToNiceNumber(Game.GetGold() - gold), notification.offlineGoldAmountText.text);
		Host.Press("NotificationUI", "PressYesButton");
		Assert.Same(Get<UIManager>().coreUI, Get<UIManager>().activeUI);
		Assert.Empty(Debug.Errors);
	}

	// 24. A save written where numbers take a decimal comma reads the same after the device's
	// language changes.
	[Fact]
	public void ASaveOutlivesAChangeOfTheDevicesLanguage()
	{
		System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
		try
		{
			System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
			StartGame();
			Game.SetDistance(150.5);
			Engine.Quit();
			System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("en-US");
			StartGame();
			Assert.InRange(Game.GetDistance(), 150.5, 151);
		}
		finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
		Assert.Empty(Debug.Errors);
	}

	// 24. Time in the background counts too: on coming back the offline gold shows at once, and a
	// DPS boost that ran out meanwhile lets its button be pressed again.
	[Fact]
	public void ComingBackFromTheBackgroundCreditsTheTimeAway()
	{
		StartGame();
		Game.SetDistance(150);
		Host.Wait(0.2f);
		Host.Press("UIManager", "ShowNotification", "12");
		Host.Press("NotificationUI", "PressYesButton");
		Assert.False(Get<CoreUI>().dpsBoostButton.interactable);
		Engine.Pause(true);
		PlayerPrefs.SetString("QuitTime", (long.Parse(PlayerPrefs.GetString("QuitTime")) - System.TimeSpan.FromHours(5).Ticks).ToString());
		Engine.Pause(false);
		Assert.Equal(0, Game.GetDPSBoostTime());
		NotificationUI notification = Get<NotificationUI>();
		Assert.Same(notification, Get<UIManager>().activeUI);
		Assert.True(Game.GetGold() > 0);
		Assert.Equal(Game.ConvertNumberToNiceNumber(Game.GetGold()), notification.offlineGoldAmountText.text);
		Host.Press("NotificationUI", "PressYesButton");
		Assert.True(Get<CoreUI>().dpsBoostButton.interactable);
		Assert.Empty(Debug.Errors);
	}

	// 25. Scenery: while the party walks the backgrounds scroll and the one left behind is replaced
	// ahead, trees are drawn with trunk and leaves, clouds come and go, the mountain drifts at half
	// speed; the camera zooms out for a new hero and moves for another place.
	[Fact]
	public void SceneryScrollsAndRecyclesWhileWalkingAndTheCameraFollowsThePartyAndThePlace()
	{
		StartGame();
		CameraManager camera = Get<CameraManager>();
		Assert.Equal(4.2f + 0.25f, camera.targetSize, 3);
		Game.AddGold(1e9);
		Host.Press("upgradeButton2", "PressButton");
		Host.Press("NotificationUI", "PressYesButton");
		for (int i = 0; i < 30; i++) Host.Press("upgradeButton2", "PressButton");
		Assert.Equal(4.2f + 2 * 0.25f, camera.targetSize, 3);

		BackgroundManager scenery = Get<BackgroundManager>();
		Background first = scenery.activeBackgrounds[0];
		float start = first.transform.position.x;
		Transform mountain = Live<MovingScenery>()[0].transform;
		float mountainStart = mountain.position.x;
		Cloud[] clouds = Live<Cloud>();
		Host.Wait(4);
		Assert.InRange(start - first.transform.position.x, 3f, 4.1f);
		Assert.Equal((start - first.transform.position.x) / 2, mountainStart - mountain.position.x, 3);

		Host.Wait(16);
		Assert.False(first);
		Assert.Equal(3, scenery.activeBackgrounds.Count);
		Assert.Equal(10f, scenery.activeBackgrounds[2].transform.position.x - scenery.activeBackgrounds[1].transform.position.x, 3);
		Assert.Contains(clouds, c => !c);
		Assert.Contains(Live<Cloud>(), c => !clouds.Contains(c));

		OvalTree[] trees = Live<OvalTree>();
		Assert.NotEmpty(trees);
		foreach (OvalTree tree in trees)
		{
			Color[] pixels = tree.GetComponent<SpriteRenderer>().sprite.texture.GetPixels();
			Assert.Contains(pixels, p => p == PixelToolPG.Shade(tree.trunkColor, 0f));
			Assert.Contains(pixels, p => p == PixelToolPG.Shade(tree.leafColor, 0f));
		}

		Host.Press("CoreUI", "PressTravelTab");
		Host.Press("GoodHome", "Travel");
		Host.Wait(2.5f);
		Assert.Equal(5.7f, camera.targetSize, 3);
		Assert.Equal(new Vector3(-1.2f, -1.75f, -15f), camera.targetDestination);
		Assert.Empty(Debug.Errors);
	}

	// 25. The sky turns red for double damage, gold for gold rain and dark red for doom, which
	// comes first, and back when they end.
	[Fact]
	public void TheSkyTurnsForDoubleDamageGoldRainAndDoom()
	{
		StartGame();
		AssertSky(255, 255, 255);
		for (int i = 0; i < 80; i++) Host.Tap();
		Assert.True(Get<LevelManager>().IsInDoubleMode());
		AssertSky(255, 0, 26);
		Host.Wait(4);
		AssertSky(255, 255, 255);

		Game.AddGems(1000);
		Host.Press("CoreUI", "PressGemTab");
		Host.Press("LevelManager", "RainGold");
		Host.Wait(1);
		AssertSky(255, 192, 28);
		Host.Press("LevelManager", "Doom");
		Host.Wait(1);
		AssertSky(80, 0, 0);
		Host.Wait(15);
		AssertSky(255, 255, 255);
		Assert.Empty(Debug.Errors);
	}

	/// <summary>The screen transition that is playing or last played.</summary>
	static TransitionBase Screen()
	{
		Transitioner transitioner = Get<Transitioner>();
		return transitioner.WipeScreen.Progress > 0 ? transitioner.WipeScreen : (TransitionBase)transitioner.FadeScreen;
	}

	// 26. A trip plays a wipe with a picture of the side, the place changing behind it; gem
	// spending and purchases are logged; an interstitial is asked for after some trips away, never
	// once gold is doubled.
	[Fact]
	public void TripsPlayTheSidesTransitionAndBringAnInterstitialUntilGoldIsDoubled()
	{
		FlurryAnalytics.LoggedEvents.Clear();
		ChartboostAndroid.RequestedInterstitials.Clear();
		StartGame();
		Transitioner transitioner = Get<Transitioner>();
		LevelManager level = Get<LevelManager>();
		Host.Press("CoreUI", "PressTravelTab");
		Host.Press("GoodHome", "Travel");
		Host.Wait(0.6f);
		TransitionBase screen = Screen();
		Assert.True(screen.IsCovered);
		Assert.Contains((Texture2D)screen.GetOutConfig().Texture, transitioner.goodTextures);
		Host.Wait(0.5f);
		Assert.Equal(LocationID.GoodHome, level.activeLocation.locationID);
		Assert.True(screen.IsCovered);
		Host.Wait(1);
		Assert.Equal(0f, screen.Progress);

		int trips = 1;
		while (ChartboostAndroid.RequestedInterstitials.Count == 0 && trips < 12)
		{
			TravelTo(LocationID.GoodMain);
			TravelTo(LocationID.GoodHome);
			trips++;
		}
		Assert.Equal(new[] { "MainGame" }, ChartboostAndroid.RequestedInterstitials);
		Assert.True(trips > 3);
		Assert.Equal(0, level.GetAdCounter());

		Game.AddGems(50);
		Host.Press("UIManager", "ShowNotification", "3");
		Host.Press("NotificationUI", "PressCheatbutton");
		Host.Press("CoreUI", "PressTravelTab");
		Host.Press("EvilHome", "Travel");
		Host.Wait(0.6f);
		Assert.Contains((Texture2D)Screen().GetOutConfig().Texture, transitioner.evilTextures);
		Host.Wait(1.5f);

		AppStore.AnswerPaid(true);
		BuyGoldenDevil();
		level.SetAdCounter(10);
		TravelTo(LocationID.EvilMain);
		TravelTo(LocationID.EvilHome);
		Assert.Single(ChartboostAndroid.RequestedInterstitials);
		Assert.Equal(10, level.GetAdCounter());
		Assert.Equal(new[] { "GemSwapArmies", "PurchaseStarted_1", "PurchaseCompleted_1" }, FlurryAnalytics.LoggedEvents.Where(e => !e.StartsWith("Tutorial")));
		Assert.Empty(Debug.Errors);
	}

	// 26. The battle's end plays a fade with the battle picture, the game resets behind it and the
	// prestige is logged.
	[Fact]
	public void TheBattlesEndFadesWithTheBattlePictureAndLogsThePrestige()
	{
		FlurryAnalytics.LoggedEvents.Clear();
		StartGame();
		Game.SetDistance(300);
		Engine.Quit();
		StartGame();
		TravelTo(LocationID.GoodBattle);
		Host.Press("LevelManager", "ShowBattleConfirm");
		Host.Press("NotificationUI", "PressYesButton");
		LevelManager level = Get<LevelManager>();
		for (int i = 0; i < 300 && !level.IsBattleOver(); i++) Host.Wait(0.1f);
		Assert.True(level.IsBattleOver());
		Host.Wait(8.6f);
		Transitioner transitioner = Get<Transitioner>();
		Assert.True(transitioner.FadeScreen.IsCovered);
		Assert.Same(transitioner.battleTexture, transitioner.FadeScreen.GetOutConfig().Texture);
		Assert.Equal(0, Game.GetPrestigelevel());
		Host.Wait(1.6f);
		Assert.Equal(1, Game.GetPrestigelevel());
		Assert.True(transitioner.FadeScreen.IsCovered);
		Assert.Contains("Prestige1", FlurryAnalytics.LoggedEvents);
		Assert.Empty(Debug.Errors);
	}

	// 27. The transitions asset's helpers, which nothing in the game calls, through their own calls
	// in the running game: a shake moves a transform within its range and puts it back, a second
	// shake of it meanwhile does nothing, and one stopped early frees it; SmoothRandom drifts in
	// small steps; at its start the initial state sets the Active flag of the animator it requires
	// to the object's state, and a show ends a hide under way.
	[Fact]
	public void TheTransitionHelpersShakeSmoothRandomAndSetInitialStateWorkInTheGame()
	{
		StartGame();
		MonoBehaviour runner = Get<Transitioner>();
		Transform shaken = new GameObject("Shaken").transform;
		shaken.localPosition = new Vector3(1, 2, 3);
		runner.StartCoroutine(ShakeHelper.Shake(shaken, 1f, new Vector3(0.5f, 0.5f, 0f)));
		runner.StartCoroutine(ShakeHelper.Shake(shaken, 5f, new Vector3(9f, 9f, 9f)));
		float furthest = 0;
		for (int i = 0; i < 15; i++)
		{
			Host.Wait(0.05f);
			Vector3 offset = shaken.localPosition - new Vector3(1, 2, 3);
			Assert.InRange(offset.x, -0.5f, 0.5f);
			Assert.InRange(offset.y, 0f, 0.5f);
			Assert.Equal(0f, offset.z);
			furthest = Mathf.Max(furthest, offset.magnitude);
		}
		Assert.True(furthest > 0.05f);
		Host.Wait(0.3f);
		Assert.Equal(new Vector3(1, 2, 3), shaken.localPosition);

		// A shake stopped early, as its runner is switched off, frees the transform when its time
		// is up.
		GameObject shakeRunner = new GameObject("ShakeRunner");
		shakeRunner.AddComponent<DisplayItemSetInitialState>().StartCoroutine(ShakeHelper.Shake(shaken, 0.5f, new Vector3(0.5f, 0.5f, 0f)));
		Host.Wait(0.2f);
		shakeRunner.SetActive(false);
		Vector3 left = shaken.localPosition;
		Host.Wait(0.5f);
		runner.StartCoroutine(ShakeHelper.Shake(shaken, 0.5f, new Vector3(0.5f, 0.5f, 0f)));
		Host.Wait(0.1f);
		Assert.NotEqual(left, shaken.localPosition);

		Vector3 before = SmoothRandom.GetVector3(10f);
		float drift = 0, largestStep = 0;
		for (int i = 0; i < 100; i++)
		{
			Host.Wait(0.05f);
			Vector3 now = SmoothRandom.GetVector3(10f);
			largestStep = Mathf.Max(largestStep, (now - before).magnitude);
			drift += (now - before).magnitude;
			before = now;
		}
		Assert.True(drift > 0);
		Assert.True(largestStep < drift / 20);
		Assert.Equal(SmoothRandom.GetVector3(10f), SmoothRandom.GetVector3(10f));

		GameObject item = new GameObject("Item");
		item.AddComponent<DisplayItemSetInitialState>();
		Animator animator = item.GetComponent<Animator>();
		animator.SetBool("Active", false);
		Host.Wait(0.05f);
		Assert.True(animator.GetBool("Active"));

		// A show while a hide waits for the closed state keeps the object shown; a hide from the
		// closed state closes it.
		MethodInfo setActive = typeof(DisplayItemSetInitialState).Assembly.GetType("AldaLix.BeautifulTransitions.Scripts.DisplayItem.DisplayItemHelper").GetMethod("SetActiveAnimated");
		animator.Play("Active");
		runner.StartCoroutine((IEnumerator)setActive.Invoke(null, new object[] { item, false }));
		Host.Wait(0.1f);
		Assert.True(item.activeSelf);
		runner.StartCoroutine((IEnumerator)setActive.Invoke(null, new object[] { item, true }));
		Host.Wait(0.1f);
		Assert.True(item.activeSelf);
		runner.StartCoroutine((IEnumerator)setActive.Invoke(null, new object[] { item, false }));
		Host.Wait(0.1f);
		Assert.False(item.activeSelf);
		Assert.Empty(Debug.Errors);
	}
}
