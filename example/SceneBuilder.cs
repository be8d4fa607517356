// The host's part of the engine: the game's two scenes, "Loading" and "Main", built as the engine
// would load them, with the objects and references that the scenes hold in the inspector.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds the game's two scenes by hand. Each build method creates objects through SceneKit,
/// records the game's single instances in SceneKit.Single keyed by their type, sets the fields that
/// scripts read, and wires buttons to methods named as strings.
/// </summary>
public static class SceneBuilder
{
	/// <summary>
	/// This must run before Engine.LoadScene is asked for "Loading" or "Main", because LoadScene
	/// throws ArgumentException for a name nobody registered. Registering a name again replaces its
	/// builder.
	/// </summary>
	public static void Register()
	{
		Engine.RegisterScene("Loading", BuildLoading);
		Engine.RegisterScene("Main", BuildMain);
	}

	/// <summary>
	/// Engine.LoadScene runs this with activation suspended, so Loading's Awake and OnEnable fire
	/// only after the button wiring and the text below are in place.
	/// </summary>
	static void BuildLoading()
	{
		SceneKit.Clear();
		Transform canvas = SceneKit.Holder("Canvas", null).transform;
		Loading loading = SceneKit.Make<Loading>("Loading", canvas);
		SceneKit.Fill(loading);
		// The target method is named as a string, so Loading must keep a method called LoadLevel.
		SceneKit.Wire(loading.loadingButton, loading, "LoadLevel");
		loading.loadingText.text = "Tap to start";
	}

	/// <summary>
	/// Each type here gets its own object, named after the type, under the Managers holder, created
	/// in this order. It then becomes the SceneKit.Single entry for that type, which later code
	/// casts back, as with Single[typeof(CameraManager)].
	/// </summary>
	static readonly Type[] Managers =
	{
		typeof(SaveManager), typeof(CameraManager), typeof(EntityManager), typeof(LevelManager), typeof(BackgroundManager),
		typeof(UIManager), typeof(SoundManager), typeof(Flurry), typeof(SpellManager), typeof(ResearchManager), typeof(PerkManager),
		typeof(ItemManager), typeof(QuestManager), typeof(ConversationManager), typeof(AchievementManager), typeof(CheatManager),
		typeof(MessageManager), typeof(InAppManager), typeof(Transitioner),
	};

	/// <summary>
	/// The order matters here. Managers and UI roots go into SceneKit.Single first, then the world
	/// content and the Fill passes run, and only then are the filled objects reparented, retitled
	/// and wired. Engine.LoadScene runs this with activation suspended, so no script's Awake sees a
	/// field that this method has not set yet.
	/// </summary>
	static void BuildMain()
	{
		SceneKit.Clear();
		GameManager gameManager = SceneKit.Place<GameManager>("GameManager", null);
		Transform managers = SceneKit.Holder("Managers", null).transform;
		foreach (Type type in Managers)
		{
			Component manager = SceneKit.Make(type, type.Name, managers);
			SceneKit.Single[type] = manager;
		}
		SceneKit.Single[typeof(SoundManager)].gameObject.AddComponent<AudioSource>();

		Transform cameraHolder = SceneKit.Holder("CameraHolder", null).transform;
		Camera camera = SceneKit.Make<Camera>("Main Camera", cameraHolder);
		// Unity's Camera.main finds the camera by this tag.
		camera.tag = "MainCamera";
		CameraManager cameraManager = (CameraManager)SceneKit.Single[typeof(CameraManager)];
		cameraManager.mainCamera = camera;
		cameraManager.cameraHolder = cameraHolder;

		SceneKit.Make<EventSystem>("EventSystem", null);

		Transform canvas = SceneKit.Holder("Canvas", null).transform;
		// These five UI roots sit directly under the canvas and go into Single like the managers.
		// The other UI types looked up below, such as TravelUI and the tabs, are never entered by
		// this method.
		foreach (Type type in new[] { typeof(CoreUI), typeof(MTXUI), typeof(PerkUI), typeof(VideoUI), typeof(NotificationUI) })
			SceneKit.Single[type] = SceneKit.Make(type, type.Name, canvas);
		UIManager uiManager = (UIManager)SceneKit.Single[typeof(UIManager)];
		uiManager.chatUI = SceneKit.Holder("ChatUI", canvas).transform;
		ConversationManager conversations = (ConversationManager)SceneKit.Single[typeof(ConversationManager)];
		conversations.mainText = SceneKit.Make<Text>("ChatText", uiManager.chatUI);

		Button tapButton = SceneKit.Make<Button>("TapButton", canvas);
		tapButton.tag = "TapButton";
		SceneKit.Wire(tapButton, SceneKit.Single[typeof(EntityManager)], "MainPlayerTap");

		Transform prefabs = SceneKit.Holder("Prefabs", null, false).transform;
		CriticalText critical = SceneKit.Make<CriticalText>("CriticalText", prefabs);
		SceneKit.Fill(critical);
		uiManager.criticalText = critical;

		// The world content is built only after every manager and UI root exists. It also receives
		// the Prefabs holder, whose CriticalText is already filled.
		Content.Build(SceneKit.Holder("World", null).transform, prefabs);

		// The loop runs over a copy of the values, so Fill can add entries to Single without
		// breaking it. GameManager is filled separately because it was never put in Single.
		foreach (Component c in SceneKit.Single.Values.ToList()) SceneKit.Fill(c);
		SceneKit.Fill(gameManager);

		TravelUI travel = (TravelUI)SceneKit.Single[typeof(TravelUI)];
		// LocationID values below EvilMain go on the good map, and EvilMain and above go on the
		// evil map, compared by numeric value. A location's place in the enum therefore decides
		// its side.
		travel.goodTravelButtons = TravelButtons(travel.goodMap, id => id < LocationID.EvilMain);
		travel.evilTravelButtons = TravelButtons(travel.evilMap, id => id >= LocationID.EvilMain);
		// Engine.Objects lists every live object, so every ResearchButton in the scene is
		// rearranged, wherever it was made.
		foreach (ResearchButton button in Engine.Objects.SelectMany(o => o.GetComponents<ResearchButton>()))
		{
			// SetParent with false keeps each child's local position, rotation and scale, so the
			// child takes its place relative to the new parent.
			button.researchTime.transform.SetParent(button.researchTimeHolder, false);
			button.researchTimeTitle.transform.SetParent(button.researchTimeHolder, false);
			button.researchSpeedCost.transform.SetParent(button.speedPanel, false);
		}
		foreach (CheatButton button in Engine.Objects.SelectMany(o => o.GetComponents<CheatButton>()))
			button.cheatCost.transform.SetParent(button.cheatHolder, false);
		// Each part of the notification moves under the panel it belongs to, so activating or
		// deactivating a panel carries its texts and icons along with it.
		NotificationUI note = (NotificationUI)SceneKit.Single[typeof(NotificationUI)];
		note.generalText.transform.SetParent(note.generalPanel, false);
		foreach (Text text in new[] { note.membershipMainText, note.membershipDaysText, note.membershipGemsText }) text.transform.SetParent(note.membershipPanel, false);
		foreach (Component c in new Component[] { note.questText, note.questReward, note.questEnemyIcon }) c.transform.SetParent(note.questPanel, false);
		foreach (Component c in new Component[] { note.swapArmiesText, note.swapArmiesBonus, note.swapArmiesIcon }) c.transform.SetParent(note.swapArmiesPanel, false);
		foreach (Component c in new Component[] { note.offlineGold, note.offlineGoldAmountText }) c.transform.SetParent(note.offlineGoldPanel, false);
		foreach (Component c in new Component[] { note.itemNameText, note.itemDescText, note.itemTypeText, note.itemRarityText, note.itemSprite }) c.transform.SetParent(note.itemPanel, false);
		foreach (Component c in new Component[] { note.gemPanelText, note.gemPanelCost }) c.transform.SetParent(note.gemPanel, false);
		foreach (Component c in new Component[] { note.unlockHeroName, note.unlockHeroCost, note.unlockHeroDesc, note.unlockHeroClass, note.unlockHeroIcon }) c.transform.SetParent(note.unlockHeroPanel, false);
		CoreUI core = (CoreUI)SceneKit.Single[typeof(CoreUI)];
		// The kill counter lives in the holder that the kill target swaps out; it and the distance sit on top.
		core.killCountTarget.transform.SetParent(core.swapHolder, false);
		// swapHolder already holds killCountTarget, so the two move to the top together.
		foreach (Component c in new Component[] { core.swapHolder, core.swapText, core.distanceText }) c.transform.SetParent(core.top, false);
		SceneKit.Make<Text>("beatenByBossText", note.beatenByBossPanel).text = "The boss was too strong! Grow stronger and face it again.";
		MTXUI store = (MTXUI)SceneKit.Single[typeof(MTXUI)];
		foreach (Component c in new Component[] { store.gemMembershipText, store.membershipButton }) c.transform.SetParent(store.membershipPanel, false);
		foreach (Component c in new Component[] { store.goldDevilText, store.goldDevilButton, store.devilIcon }) c.transform.SetParent(store.goldDevilPanel, false);
		foreach (Component c in new Component[] { store.newPlayerText, store.newPlayerButton, store.newPlayerDealTime, store.evilIcon, store.goodIcon }) c.transform.SetParent(store.newPlayerDealPanel, false);
		core.questIcon.transform.SetParent(core.questPanel, false);
		core.questTarget.transform.SetParent(core.questPanel, false);
		// Each spell button holds its own image and cooldown; Wire later connects the three
		// buttons to ActivateSpell with 0, 1 and 2.
		core.spell1Image.transform.SetParent(core.spell1.transform, false); core.spell1Cooldown.transform.SetParent(core.spell1.transform, false);
		core.spell2Image.transform.SetParent(core.spell2.transform, false); core.spell2Cooldown.transform.SetParent(core.spell2.transform, false);
		core.spell3Image.transform.SetParent(core.spell3.transform, false); core.spell3Cooldown.transform.SetParent(core.spell3.transform, false);
		// The boss panel is the object that expands in, holding the boss's name, time, health and icon.
		UnityEngine.Object.Destroy(core.boss.gameObject);
		// From here on, core.boss refers to bossExpandable's transform. The boss's name, time,
		// health and icon are moved under it, not under the destroyed object.
		core.boss = core.bossExpandable.transform;
		foreach (Component c in new Component[] { core.bossName, core.bossTime, core.bossHealth, core.bossIcon }) c.transform.SetParent(core.boss, false);
		core.bossHealth.barlength = 300f;
		// The second argument turns on gems and the third turns on boss points. Prison, Hermit,
		// Powers and Achievements show gems, Home and Battle show boss points, and the rest show
		// neither.
		Tab<HeroUI>("Heroes", false, false);
		Tab<TravelUI>("Travel", false, false);
		Tab<HomeUI>("Home", false, true);
		Tab<MineClaimUI>("Mines", false, false);
		Tab<UnlockCharacterUI>("Prison", true, false);
		Tab<CheatUI>("Hermit", true, false);
		Tab<GemUI>("Powers", true, false);
		Tab<AchievementsUI>("Achievements", true, false);
		Tab<OptionsUI>("Options", false, false);
		Tab<ItemUI>("Items", false, false);
		Tab<ShopUI>("Shop", false, false);
		Tab<PrestigeUI>("Castle", false, false);
		Tab<BattleUI>("Battle", false, true);
		core.newPlayerDealText.transform.SetParent(core.newPlayerDealButton.transform, false);
		core.dpsBoostTime.transform.SetParent(core.dpsBoostButton.transform, false);
		Wire(core, note, store);
		SceneKit.Make<Text>("noItemsText", ((ItemUI)SceneKit.Single[typeof(ItemUI)]).emptyText).text = "You don't own any items yet.";

		// Art that tells its states apart: the options' on and off icons, each side's transition pictures.
		Sprite Icon(string name) { Sprite s = Sprite.Create(SceneKit.BlankTexture, new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f)); s.name = name; return s; }
		// Names run from 1 to n. For example, Pictures("WipeMask", 4) gives WipeMask1 to
		// WipeMask4, each a new 4 by 4 texture.
		Texture2D[] Pictures(string name, int n) { return Enumerable.Range(1, n).Select(i => new Texture2D(4, 4) { name = name + i }).ToArray(); }
		OptionsUI options = (OptionsUI)SceneKit.Single[typeof(OptionsUI)];
		options.soundOn = Icon("SoundOn"); options.soundOff = Icon("SoundOff"); options.musicOn = Icon("MusicOn"); options.musicOff = Icon("MusicOff");
		Transitioner transitioner = (Transitioner)SceneKit.Single[typeof(Transitioner)];
		transitioner.goodTextures = Pictures("GoodPicture", 3);
		transitioner.evilTextures = Pictures("EvilPicture", 3);
		transitioner.battleTexture = Pictures("BattlePicture", 1)[0];
		transitioner.WipeTextures = Pictures("WipeMask", 4);
		// The screen stays covered a moment, so a trip changes the place out of sight one second in.
		transitioner.FadeScreen.InConfig.Delay = transitioner.WipeScreen.InConfig.Delay = 0.75f;
	}

	/// <summary>Each button of the game's scripts calls what the scene wires it to.</summary>
	static void Wire(CoreUI core, NotificationUI note, MTXUI store)
	{
		// The selector gives the Button to wire for each script of that type. For PerkButton it
		// adds a new Button to the script's own object.
		SceneKit.WirePressButtons<AchievementButton>(b => b.upgradeButton);
		SceneKit.WirePressButtons<CheatButton>(b => b.upgradeButton);
		SceneKit.WirePressButtons<ItemButton>(b => b.itemButton);
		SceneKit.WirePressButtons<MineButton>(b => b.mineButton);
		SceneKit.WirePressButtons<PerkButton>(b => b.gameObject.AddComponent<Button>());
		SceneKit.WirePressButtons<ResearchButton>(b => b.upgradeButton);
		SceneKit.WirePressButtons<ShopButton>(b => b.shopButton);
		SceneKit.WirePressButtons<UpgradeButton>(b => b.upgradeButton);
		SceneKit.Wire(note.yesButton, note, "PressYesButton");
		SceneKit.Wire(note.noButton, note, "PressNoButton");
		SceneKit.Wire(note.cheatButton, note, "PressCheatbutton");
		Component levels = SceneKit.Single[typeof(LevelManager)], spells = SceneKit.Single[typeof(SpellManager)], ui = SceneKit.Single[typeof(UIManager)];
		GemUI gems = (GemUI)SceneKit.Single[typeof(GemUI)];
		SceneKit.Wire(gems.goldRainButton, levels, "RainGold");
		SceneKit.Wire(gems.doomButton, levels, "Doom");
		SceneKit.Wire(core.spell1, spells, "ActivateSpell", 0);
		SceneKit.Wire(core.spell2, spells, "ActivateSpell", 1);
		SceneKit.Wire(core.spell3, spells, "ActivateSpell", 2);
		// dpsBoostButton and itemButton are each wired here to two different targets.
		SceneKit.Wire(core.dpsBoostButton, ui, "ShowNotification", 12);
		SceneKit.Wire(core.dpsBoostButton, core, "AdvanceButtons", "DPSBoost");
		SceneKit.Wire(core.itemButton, core, "PressItemTab");
		SceneKit.Wire(core.itemButton, core, "AdvanceButtons", "Item");
		Component inApp = SceneKit.Single[typeof(InAppManager)];
		// Every purchase goes to InAppManager, and the golden devil can be bought from both the
		// store and the options screen.
		SceneKit.Wire(store.gemSmallButton, inApp, "BuySmallGems");
		SceneKit.Wire(store.gemLargeButton, inApp, "BuyLargeGems");
		SceneKit.Wire(store.gemHugeButton, inApp, "BuyHugeGems");
		SceneKit.Wire(store.membershipButton, inApp, "BuyMembership");
		SceneKit.Wire(store.newPlayerButton, inApp, "BuyNewPlayerDeal");
		SceneKit.Wire(store.goldDevilButton, inApp, "BuyGoldenDevil");
		SceneKit.Wire(((OptionsUI)SceneKit.Single[typeof(OptionsUI)]).goldenDevilButton, inApp, "BuyGoldenDevil");
		PrestigeUI castle = (PrestigeUI)SceneKit.Single[typeof(PrestigeUI)];
		SceneKit.Wire(castle.itemButton, SceneKit.Single[typeof(ItemManager)], "PurchaseNextPrestigeItem");
		SceneKit.Wire(castle.resetButton, ui, "ShowNotification", 16);
	}

	/// <summary>A tab's title and the currency it shows, as the inspector sets them.</summary>
	static void Tab<T>(string name, bool gems, bool bossPoints) where T : UITab
	{
		// T must already be in SceneKit.Single. Its entry is cast to UITab, which the constraint
		// on T allows.
		UITab tab = (UITab)SceneKit.Single[typeof(T)];
		tab.tabName = name;
		tab.showGems = gems;
		tab.showBossPoints = bossPoints;
	}

	/// <summary>
	/// Makes one button per LocationID on the chosen side, skipping None, in ascending value order,
	/// each named after its id under the map. locationID is set before Fill, and each button's
	/// locationButton calls that button's own Travel.
	/// </summary>
	static TravelButton[] TravelButtons(Transform map, Func<LocationID, bool> side)
	{
		return Enum.GetValues<LocationID>().Where(id => id != LocationID.None && side(id)).Select(id =>
		{
			TravelButton button = SceneKit.Make<TravelButton>(id.ToString(), map);
			button.locationID = id;
			SceneKit.Fill(button);
			SceneKit.Wire(button.locationButton, button, "Travel");
			return button;
		}).ToArray();
	}
}
