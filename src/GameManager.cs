using UnityEngine;
using UnityEngine.Advertisements;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The heart of the game: holds every manager, starts them in order, keeps each army's currencies,
/// distance and kills in save data under "Good" or "Evil" keys, runs the boss clock and the timers
/// that also count across offline time, and pays the prestige after a battle.
/// </summary>
public class GameManager : GameClass {

	public static GameManager gameManager;

	public SaveManager saveManager;
	public CameraManager cameraManager;
	public EntityManager entityManager;
	public LevelManager levelManager;
	public BackgroundManager backgroundManager;
	public UIManager uiManager;
	public SoundManager soundManager;
	public Flurry flurry;
	public SpellManager spellManager;
	public ResearchManager researchManager;
	public PerkManager perkManager;
	public ItemManager itemManager;
	public QuestManager questManager;
	public ConversationManager conversationManager;
	public AchievementManager achievementManager;
	public CheatManager cheatManager;
	public MessageManager messageManager;

	public InAppManager inApp;
	public bool amazonBuild;

	public delegate void RefreshGameNow();
	public event RefreshGameNow refreshGame;

	public delegate void UpdateCurrencyNow();
	public event UpdateCurrencyNow updateCurrency;

	//NotificationUI modes
	private const int beatenByBossNotification = 1;
	private const int offlineGoldNotification = 2;
	private const int membershipNotification = 9;

	//CoreUI.PulseAmount currency codes
	private const int goldCurrency = 1;
	private const int gemCurrency = 2;
	private const int bossPointCurrency = 3;

	private const int secondsInMinute = 60;
	private const int secondsInHour = 60 * secondsInMinute;
	private const int secondsInDay = 24 * secondsInHour;
	private const int daysStyleFontSize = 30;

	//Enemies
	private const double enemyBaseHealth = 10d;
	private const float enemyHealthGrowth = 1.2f;
	private const int stepsPerEnemyLevel = 10;
	private const double enemyGoldPerHealth = 0.25d;

	//Gold sources, as the gold of that many enemies
	private const double goldRainEnemies = 100d;
	private const double mineEnemies = 500d;
	private const double videoEnemies = 200d;
	private const double itemPriceEnemies = 100d;

	//Idle gold, offline or with the other army
	private const double maxIdleKillsPerSecond = 0.5d;
	private const int minIdleSeconds = 60;

	//Armies
	private const int swapArmiesCheatCost = 50;
	private const float swapModifierStep = 0.20f;
	private const int killCountTargetBase = 50;
	private const int killCountTargetPerSwap = 50;

	//Bosses
	private const int bossTimeLimit = 30;
	private const int bossRetreatSteps = 10;

	//Prestige
	private const double prestigeGoldBonusPerLevel = 0.25d;
	private const double prestigeDPSBonusPerLevel = 0.25d;
	private const int firstBattleDistance = 300;
	// A boss opens the first place at its distance, so the battle ground moves past the others.
	private const int battleDistanceStep = 300;
	private const int resetBattleDistanceCost = 250;
	private const double baseVictoryBonus = 10d;

	//Timers
	private const int dpsBoostLength = 4 * secondsInHour;
	private const double dpsBoostMultiplier = 1.5d;
	private const int itemRefreshTime = secondsInDay;
	private const int membershipLength = 30;
	private const int membershipDailyGems = 20;

	//Video rewards
	private const float videoOfferInterval = 300f;
	private const int videoRewardGold = 1;
	private const int videoRewardGems = 2;
	private const int videoRewardRating = 99;
	private const int videoGemReward = 10;
	private const int gemRewardChance = 4;
	private const int ratingRequestChance = 3;
	private const string rewardedVideoPlacement = "rewardedVideo";

	private bool started;

	private bool bossMode;
	private bool bossFightMode;
	private int bossTimeLeft;
	private IEnumerator bossTimer;

	private int rewardNumber = videoRewardGold;
	private bool videoWatched;

	/// <summary>
	/// Notifications waiting for the player, shown one at a time by TryToShowMessage.
	/// </summary>
	private List<System.Action> pendingMessages = new List<System.Action>();

	void Awake()
	{
		gameManager = this;
	}

	/// <summary>
	/// The order matters: research fills its list before anything looks research up, the players
	/// exist before the UI draws them, and offline time is credited once the UI can show it.
	/// </summary>
	void Start()
	{
		GetLevelManager().SetMainLocation();

		GetResearchManager().Initialize();
		GetSpellManager().Initialize();
		GetPerkManager().Initialize();
		GetCheatManager().Initialize();
		GetAchievementManager().Initialize();
		GetItemManager().Initialize();

		bool firstStart = GetSaveManager().GetSaveData("GameStartedBefore") == 0;

		if (firstStart)
		{
			UnlockStartLocations();
		}

		GetLevelManager().Initialize();

		// EntityManager.Initialize redraws the active tab's buttons, so the core UI needs a tab.
		if (GetUIManager().coreUI.activeTab == null)
		{
			GetUIManager().coreUI.activeTab = GetUIManager().coreUI.heroUI;
		}

		GetEntityManager().Initialize();
		GetMessageManager().Initialize();
		GetConversationManager().Initialize();

		GetUIManager().coreUI.SetToDefaultUI();
		GetUIManager().ShowCoreUI();

		RefreshGame();

		if (!firstStart)
		{
			CreditOfflineTime(GetSecondsSince("QuitTime"));
		}

		// A first start, or a shop timer that ran out while offline, fills the shop now.
		if (GetTimeToNextRefresh() <= 0)
		{
			RefreshShop();
		}

		StartCoroutine(TimerIEnumerator());
		StartCoroutine(VideoOfferIEnumerator());

		GetAchievementManager().CheckAchievements();

		GetSaveManager().SaveData("GameStartedBefore", 1);
		started = true;

		TryToShowMessage();
	}

	public bool GameStarted()
	{
		return started;
	}

	void OnApplicationPause(bool paused)
	{
		if (paused)
		{
			SaveQuitTime();
		}
		else if (started)
		{
			CreditOfflineTime(GetSecondsSince("QuitTime"));
			ShowWaitingMessage();
		}
	}

	void OnApplicationQuit()
	{
		SaveQuitTime();
	}

	void SaveQuitTime()
	{
		SaveTimeNow("QuitTime");
		PlayerPrefs.Save();
	}

	void UnlockStartLocations()
	{
		UnlockStartLocations(GetLevelManager().goodLocations);
		UnlockStartLocations(GetLevelManager().evilLocations);
	}

	/// <summary>
	/// Asks GetLocationDistance, so a battle ground, whose distance comes from the battle distance,
	/// is never one of them.
	/// </summary>
	void UnlockStartLocations(Location[] locations)
	{
		for (int i = 0; i < locations.Length; i++)
		{
			if (locations[i].GetLocationDistance() == 0 && !locations[i].IsLocationUnlocked())
			{
				locations[i].UnlockLocation();
			}
		}
	}

	public void RefreshGame()
	{
		// A refresh destroys every enemy, a boss too, so its mode and clock end with it; its
		// distance is still ahead, so it comes again on the road.
		FinishBossMode();

		if (refreshGame != null)
		{
			refreshGame();
		}
	}

	/// <summary>
	/// Shows the next waiting notification, oldest first; false when none is waiting.
	/// </summary>
	public bool TryToShowMessage()
	{
		if (pendingMessages.Count == 0)
		{
			return false;
		}

		System.Action message = pendingMessages[0];
		pendingMessages.RemoveAt(0);
		message();

		return true;
	}

	/// <summary>
	/// A notification that comes due in play waits until the player is back on the core screen.
	/// </summary>
	void ShowWaitingMessage()
	{
		if (pendingMessages.Count > 0 && GetUIManager().activeUI == GetUIManager().coreUI && !GetLevelManager().IsInBattleMode())
		{
			TryToShowMessage();
		}
	}

	void ReturnToGame()
	{
		if (!TryToShowMessage())
		{
			GetUIManager().ShowCoreUI();
		}
	}

	//-------------------------------------TIME---------------------------------------------

	void SaveTimeNow(string key)
	{
		GetSaveManager().SaveDataString(key, System.DateTime.UtcNow.Ticks.ToString());
	}

	/// <summary>
	/// Seconds from the time saved under key until now; 0 when nothing is saved there.
	/// </summary>
	double GetSecondsSince(string key)
	{
		long savedTicks;
		if (!long.TryParse(GetSaveManager().GetSaveDataString(key), out savedTicks))
		{
			return 0;
		}

		double seconds = (System.DateTime.UtcNow.Ticks - savedTicks) / (double)System.TimeSpan.TicksPerSecond;
		if (seconds < 0)
		{
			return 0;
		}

		return seconds;
	}

	/// <summary>
	/// Research, mines and spells, then the timers here, then the gold the army earned meanwhile.
	/// </summary>
	void CreditOfflineTime(double seconds)
	{
		if (seconds <= 0)
		{
			return;
		}

		GetResearchManager().AdjustForOfflineTime(seconds);

		int timeInt = (int)seconds;
		SaveDPSBoostTime(Mathf.Max(0, GetDPSBoostTime() - timeInt));
		SaveNewPlayerDealTime(Mathf.Max(0, GetNewPlayerDealTime() - timeInt));
		SaveTimeToNextRefresh(GetTimeToNextRefresh() - timeInt);

		if (started && GetTimeToNextRefresh() <= 0)
		{
			RefreshShop();
		}

		AdvanceMembership(timeInt);
		AddAwayTime(timeInt);

		CreditIdleGold(seconds, false);
	}

	/// <summary>
	/// The current army's heroes keep killing at their DPS, at most maxIdleKillsPerSecond, for the
	/// enemy gold of its distance plus the offline gold bonus.
	/// </summary>
	void CreditIdleGold(double seconds, bool swappedArmy)
	{
		if (seconds < minIdleSeconds)
		{
			return;
		}

		double killsPerSecond = GetEntityManager().GetTotalDPS(InVillainMode()) / GenerateEnemyMaxHealth();
		if (killsPerSecond > maxIdleKillsPerSecond)
		{
			killsPerSecond = maxIdleKillsPerSecond;
		}

		double idleGold = seconds * killsPerSecond * CalculateBaseGoldPerEnemy();
		idleGold *= 1.0 + (GetLevelManager().GetBonus(BonusID.BonusOfflineGold) / 100.0);

		if (idleGold > 0)
		{
			AddGold(idleGold);
			pendingMessages.Add(() => GetUIManager().ShowNotification(offlineGoldNotification, idleGold, swappedArmy));
		}
	}

	/// <summary>
	/// Ticks every timer once a second, by restarting itself like the other managers' timers.
	/// </summary>
	IEnumerator TimerIEnumerator()
	{
		yield return new WaitForSeconds(1f);

		if (GetDPSBoostTime() > 0)
		{
			SaveDPSBoostTime(GetDPSBoostTime() - 1);
			GetUIManager().coreUI.UpdateDPSBoostTime();

			// The boost button turns pressable again.
			if (GetDPSBoostTime() == 0)
			{
				GetUIManager().coreUI.UpdatePanel();
			}
		}

		if (GetNewPlayerDealTime() > 0)
		{
			SaveNewPlayerDealTime(GetNewPlayerDealTime() - 1);
			GetUIManager().coreUI.UpdateNewPlayerDealTime();
			GetUIManager().mtxUI.UpdateNewPlayerTime();

			if (GetNewPlayerDealTime() == 0)
			{
				GetUIManager().coreUI.UpdateButtons();
			}
		}

		SaveTimeToNextRefresh(GetTimeToNextRefresh() - 1);
		if (GetTimeToNextRefresh() <= 0)
		{
			RefreshShop();
		}

		AdvanceMembership(1);
		AddAwayTime(1);

		GetAchievementManager().CheckAchievements();

		ShowWaitingMessage();

		StartCoroutine(TimerIEnumerator());
	}

	/// <summary>
	/// Seconds as text, the two largest units with each unit in a size tag, e.g. 3725 at size 20 is
	/// "1&lt;size=20&gt;h&lt;/size&gt; 2&lt;size=20&gt;m&lt;/size&gt;".
	/// </summary>
	public string ConvertIntToTime(int seconds, int fontSize)
	{
		return ConvertIntToTime(seconds, fontSize, false);
	}

	/// <summary>
	/// Days writes the units as words at the size of the membership panel: "2&lt;size=30&gt;
	/// days&lt;/size&gt; 3&lt;size=30&gt; hours&lt;/size&gt;".
	/// </summary>
	public string ConvertIntToTime(int seconds, displayStyle style)
	{
		return ConvertIntToTime(seconds, daysStyleFontSize, style == displayStyle.Days);
	}

	string ConvertIntToTime(int seconds, int fontSize, bool words)
	{
		if (seconds < 0)
		{
			seconds = 0;
		}

		int days = seconds / secondsInDay;
		int hours = (seconds % secondsInDay) / secondsInHour;
		int minutes = (seconds % secondsInHour) / secondsInMinute;
		int secs = seconds % secondsInMinute;

		if (days > 0)
		{
			return TimePair(days, words ? " day" : "d", hours, words ? " hour" : "h", fontSize, words);
		}

		if (hours > 0)
		{
			return TimePair(hours, words ? " hour" : "h", minutes, words ? " min" : "m", fontSize, words);
		}

		if (minutes > 0)
		{
			return TimePair(minutes, words ? " min" : "m", secs, words ? " sec" : "s", fontSize, words);
		}

		return TimeUnit(secs, words ? " sec" : "s", fontSize, words);
	}

	/// <summary>
	/// The smaller unit is left out when it is zero, so four hours reads "4h".
	/// </summary>
	string TimePair(int first, string firstUnit, int second, string secondUnit, int fontSize, bool words)
	{
		string text = TimeUnit(first, firstUnit, fontSize, words);

		if (second > 0)
		{
			text += " " + TimeUnit(second, secondUnit, fontSize, words);
		}

		return text;
	}

	string TimeUnit(int amount, string unit, int fontSize, bool words)
	{
		if (words && amount != 1)
		{
			unit += "s";
		}

		return amount + "<size=" + fontSize + ">" + unit + "</size>";
	}

	//-------------------------------------ARMIES---------------------------------------------

	public bool IsInVillainMode()
	{
		if (GetSaveManager().GetSaveData("VillainMode") == 1)
		{
			return true;
		}

		return false;
	}

	string GetArmyName(bool evil)
	{
		if (evil)
		{
			return "Evil";
		}

		return "Good";
	}

	/// <summary>
	/// Swapping is earned by reaching the kill target.
	/// </summary>
	public void ChangeArmy()
	{
		if (GetKillCount() >= GetKillCountTarget())
		{
			SwapArmies();
		}
	}

	public void ChangeArmyCheat()
	{
		if (GetGems() >= swapArmiesCheatCost)
		{
			AddGems(-swapArmiesCheatCost);
			GetFlurryManager().LogGem("SwapArmies");

			SwapArmies();
		}
	}

	/// <summary>
	/// The army left behind starts counting its time away, and on its return it is paid for it, in
	/// a notification that TryToShowMessage shows once the swap screen closes.
	/// </summary>
	void SwapArmies()
	{
		FinishBossMode();
		SetKillCount(0);
		GetSaveManager().SaveData(GetArmyName(InVillainMode()) + "AwayTime", 0);

		GetSaveManager().SaveData("SwapCount", GetSaveManager().GetSaveData("SwapCount") + 1);
		GetSaveManager().SaveData("VillainMode", IsInVillainMode() ? 0 : 1);

		GetLevelManager().SetMainLocation();
		CatchUpBossSchedule();

		RefreshGame();

		GetSoundManager().ChangeMusic();
		GetUIManager().coreUI.UpdateMenuButtons();
		GetUIManager().coreUI.SetToDefaultUI();

		CreditIdleGold(GetSaveManager().GetSaveData(GetArmyName(InVillainMode()) + "AwayTime"), true);
	}

	/// <summary>
	/// Counts the seconds, in play and offline, since the other army was left. Before the first
	/// swap the other army has not played yet, so it earns nothing.
	/// </summary>
	void AddAwayTime(int seconds)
	{
		if (GetSaveManager().GetSaveData("SwapCount") > 0)
		{
			string key = GetArmyName(!InVillainMode()) + "AwayTime";
			GetSaveManager().SaveData(key, GetSaveManager().GetSaveData(key) + seconds);
		}
	}

	/// <summary>
	/// A fraction: +0.20 for every swap, for both armies.
	/// </summary>
	public float GetSwapModifier()
	{
		return GetSaveManager().GetSaveData("SwapCount") * swapModifierStep;
	}

	public int GetKillCount()
	{
		return GetSaveManager().GetSaveData(GetArmyName(InVillainMode()) + "KillCount");
	}

	public void SetKillCount(int amount)
	{
		GetSaveManager().SaveData(GetArmyName(InVillainMode()) + "KillCount", amount);

		GetUIManager().coreUI.UpdateKillCount();

		// The swap button starts pulsing on the kill that reaches the target.
		if (amount == GetKillCountTarget())
		{
			GetUIManager().coreUI.UpdateButtons();
		}
	}

	/// <summary>
	/// Grows with every swap made.
	/// </summary>
	public int GetKillCountTarget()
	{
		return killCountTargetBase + GetSaveManager().GetSaveData("SwapCount") * killCountTargetPerSwap;
	}

	//-------------------------------------DISTANCE---------------------------------------------

	public double GetDistance()
	{
		return GetSideDistance(InVillainMode());
	}

	public void SetDistance(double newDistance)
	{
		SetSideDistance(newDistance, InVillainMode());
	}

	public double GetGoodDistance()
	{
		return GetSideDistance(false);
	}

	public double GetEvilDistance()
	{
		return GetSideDistance(true);
	}

	double GetSideDistance(bool evil)
	{
		return GetSaveManager().GetSaveDataDouble(GetArmyName(evil) + "Distance");
	}

	void SetSideDistance(double newDistance, bool evil)
	{
		GetSaveManager().SaveDataDouble(GetArmyName(evil) + "Distance", newDistance);
	}

	/// <summary>
	/// Moves the current army's boss schedule past bosses behind its distance, the way
	/// EntityManager.Initialize does at start.
	/// </summary>
	void CatchUpBossSchedule()
	{
		while (GetEntityManager().GetNextBossDistance() < GetDistance())
		{
			GetEntityManager().SaveLastBoss(GetEntityManager().GetNextBossDistance());
		}
	}

	//-------------------------------------CURRENCIES---------------------------------------------

	public double GetGold()
	{
		return GetSaveManager().GetSaveDataDouble(GetArmyName(InVillainMode()) + "Gold");
	}

	public void AddGold(double amount)
	{
		AddGold(amount, InVillainMode());
	}

	public void AddGold(double amount, bool evil)
	{
		string key = GetArmyName(evil) + "Gold";
		GetSaveManager().SaveDataDouble(key, GetSaveManager().GetSaveDataDouble(key) + amount);

		CurrencyChanged(goldCurrency, amount);
	}

	/// <summary>
	/// Gems are shared by both armies.
	/// </summary>
	public int GetGems()
	{
		return GetSaveManager().GetSaveData("Gems");
	}

	public void AddGems(int amount)
	{
		GetSaveManager().SaveData("Gems", GetGems() + amount);

		CurrencyChanged(gemCurrency, amount);
	}

	/// <summary>
	/// Boss points dropped by bosses wait here until a battle turns them into earned points.
	/// </summary>
	public void AddUnearnedBossPoints(int amount, bool evil)
	{
		string key = GetArmyName(evil) + "UnearnedBossPoints";
		GetSaveManager().SaveData(key, GetSaveManager().GetSaveData(key) + amount);

		CurrencyChanged(bossPointCurrency, 0);
	}

	public int GetUnearnedBossPoints()
	{
		return GetUnearnedBossPoints(InVillainMode());
	}

	public int GetUnearnedGoodBossPoints()
	{
		return GetUnearnedBossPoints(false);
	}

	public int GetUnearnedEvilBossPoints()
	{
		return GetUnearnedBossPoints(true);
	}

	int GetUnearnedBossPoints(bool evil)
	{
		return GetSaveManager().GetSaveData(GetArmyName(evil) + "UnearnedBossPoints");
	}

	public int GetEarnedBossPoints()
	{
		return GetSaveManager().GetSaveData(GetArmyName(InVillainMode()) + "EarnedBossPoints");
	}

	public void AddEarnedBossPoints(int amount)
	{
		AddEarnedBossPoints(amount, InVillainMode());
	}

	void AddEarnedBossPoints(int amount, bool evil)
	{
		string key = GetArmyName(evil) + "EarnedBossPoints";
		GetSaveManager().SaveData(key, GetSaveManager().GetSaveData(key) + amount);

		CurrencyChanged(bossPointCurrency, amount);
	}

	/// <summary>
	/// Gains pulse the amount on the core UI; spending only redraws it.
	/// </summary>
	void CurrencyChanged(int currency, double amount)
	{
		if (updateCurrency != null)
		{
			updateCurrency();
		}

		if (started && amount > 0)
		{
			GetUIManager().coreUI.PulseAmount(currency);
		}
	}

	//-------------------------------------BOSSES---------------------------------------------

	/// <summary>
	/// A boss is on its way; the fight starts when it reaches the party.
	/// </summary>
	public void SetBossMode()
	{
		bossMode = true;
	}

	public bool IsInBossMode()
	{
		return bossMode;
	}

	/// <summary>
	/// Starts the boss clock, the time limit plus the boss time bonus in seconds, for the boss that
	/// SetBossMode announced.
	/// </summary>
	public void SetBossFightMode()
	{
		if (bossMode && !bossFightMode)
		{
			bossFightMode = true;
			bossTimeLeft = bossTimeLimit + (int)GetLevelManager().GetBonus(BonusID.BonusBossTime);

			bossTimer = BossTimeIEnumerator();
			StartCoroutine(bossTimer);
		}
	}

	public bool IsInBossFightMode()
	{
		return bossFightMode;
	}

	public void FinishBossMode()
	{
		bossMode = false;
		bossFightMode = false;

		if (bossTimer != null)
		{
			StopCoroutine(bossTimer);
			bossTimer = null;
		}

		GetUIManager().coreUI.UpdateModeText();
	}

	IEnumerator BossTimeIEnumerator()
	{
		while (bossTimeLeft > 0)
		{
			GetUIManager().coreUI.UpdateBossTime(bossTimeLeft);
			yield return new WaitForSeconds(1f);
			bossTimeLeft--;
		}

		GetUIManager().coreUI.UpdateBossTime(0);

		bossTimer = null;
		BossWins();
	}

	/// <summary>
	/// Out of time: the boss leaves unbeaten and the party steps back, so it has to walk up to the
	/// boss again. The boss is hidden at once, as Destroy waits for the frame's end, and the saved
	/// enemy slots are cleared, so the refresh brings a new group instead of restoring its place.
	/// </summary>
	void BossWins()
	{
		FinishBossMode();

		for (int i = 0; i < GetEntityManager().activeEnemies.Count; i++)
		{
			if (GetEntityManager().activeEnemies[i].IsBoss())
			{
				GetEntityManager().activeEnemies[i].gameObject.SetActive(false);
			}
		}

		SetDistance(Mathf.Max(0, GetEntityManager().GetNextBossDistance() - bossRetreatSteps));

		GetEntityManager().SaveEnemyPosition(1, 0);
		GetEntityManager().SaveEnemyPosition(2, 0);
		GetEntityManager().SaveEnemyPosition(3, 0);

		RefreshGame();

		GetUIManager().ShowNotification(beatenByBossNotification);
	}

	//-------------------------------------ECONOMY---------------------------------------------

	/// <summary>
	/// Grows by enemyHealthGrowth every stepsPerEnemyLevel steps of the current army's distance.
	/// </summary>
	public double GenerateEnemyMaxHealth()
	{
		return GetEnemyHealth(GetDistance());
	}

	double GetEnemyHealth(double distance)
	{
		return enemyBaseHealth * GetModifier((int)(distance / stepsPerEnemyLevel) + 1, enemyHealthGrowth);
	}

	/// <summary>
	/// Gold of one enemy at the distance, before any bonus.
	/// </summary>
	double GetEnemyGold(double distance)
	{
		return GetEnemyHealth(distance) * enemyGoldPerHealth;
	}

	/// <summary>
	/// Applies to every gold source: the gold research and items, prestige, the quest reward and
	/// the golden devil.
	/// </summary>
	double GetGoldMultiplier()
	{
		double multiplier = 1.0 + (GetLevelManager().GetBonus(BonusID.BonusGold) / 100.0);
		multiplier *= GetPrestigeGoldBonus();
		multiplier *= 1.0 + GetQuestManager().GetQuestGoldBoost();

		if (IsGoldDoubled())
		{
			multiplier *= 2;
		}

		return multiplier;
	}

	public double CalculateBaseGoldPerEnemy()
	{
		double gold = GetEnemyGold(GetDistance()) * GetGoldMultiplier();
		gold *= 1.0 + (GetLevelManager().GetBonus(BonusID.BonusEnemyGold) / 100.0);

		return gold;
	}

	public double GetGoldForGoldRain()
	{
		return GetEnemyGold(GetDistance()) * goldRainEnemies * GetGoldMultiplier();
	}

	public double GetGoldForMine()
	{
		double gold = GetEnemyGold(GetDistance()) * mineEnemies * GetGoldMultiplier();
		gold *= 1.0 + (GetLevelManager().GetBonus(BonusID.BonusMineGold) / 100.0);

		return gold;
	}

	public double GetGoldForVideo()
	{
		return GetEnemyGold(GetDistance()) * videoEnemies * GetGoldMultiplier();
	}

	/// <summary>
	/// Priced from the army's own distance without bonuses, so gold bonuses make items cheaper.
	/// </summary>
	public double CalculateItemOfTheDayPrice(bool evil)
	{
		return GetEnemyGold(GetSideDistance(evil)) * itemPriceEnemies;
	}

	/// <summary>
	/// Bought golden devil: x2 gold, rewards without watching and no interstitial ads.
	/// </summary>
	public bool IsGoldDoubled()
	{
		if (GetSaveManager().GetSaveData("GoldDoubled") == 1)
		{
			return true;
		}

		return false;
	}

	//-------------------------------------PRESTIGE---------------------------------------------

	public int GetPrestigelevel()
	{
		return GetSaveManager().GetSaveData("PrestigeLevel");
	}

	/// <summary>
	/// A multiplier, 1 at level 0.
	/// </summary>
	public double GetPrestigeGoldBonus()
	{
		return 1.0 + GetPrestigelevel() * prestigeGoldBonusPerLevel;
	}

	/// <summary>
	/// A fraction, 0 at level 0.
	/// </summary>
	public double GetPrestigeDPSBonus()
	{
		return GetPrestigelevel() * prestigeDPSBonusPerLevel;
	}

	public int GetVictoryCount(bool evil)
	{
		return GetSaveManager().GetSaveData(GetArmyName(evil) + "Victories");
	}

	/// <summary>
	/// The percent added to the winner's boss points: the win bonus research's value once it has
	/// one, baseVictoryBonus before.
	/// </summary>
	public double GetVictoryBonus(bool evil)
	{
		double researchBonus = GetLevelManager().GetSpecificBonus(BonusID.BonusBattleWin, evil);

		if (researchBonus > 0)
		{
			return researchBonus;
		}

		return baseVictoryBonus;
	}

	/// <summary>
	/// Battle distance starts at firstBattleDistance and moves battleDistanceStep further with
	/// every battle.
	/// </summary>
	public int GetBattleDistance()
	{
		int battleDistance = GetSaveManager().GetSaveData("BattleDistance");

		if (battleDistance == 0)
		{
			return firstBattleDistance;
		}

		return battleDistance;
	}

	public void ResetDistance()
	{
		if (GetGems() >= resetBattleDistanceCost)
		{
			AddGems(-resetBattleDistanceCost);
			GetFlurryManager().LogGem("ResetBattleDistance");

			GetSaveManager().SaveData("BattleDistance", firstBattleDistance);
			UpdateBattleLocations();
			GetLevelManager().RefreshLocationList();

			GetUIManager().coreUI.UpdatePanel();
		}
		else
		{
			GetUIManager().ShowNotification(NotificationType.NotGems);
		}
	}

	/// <summary>
	/// A battle ground is open to an army that has walked as far as the battle distance.
	/// </summary>
	void UpdateBattleLocations()
	{
		UpdateBattleLocation(LocationID.GoodBattle, GetGoodDistance());
		UpdateBattleLocation(LocationID.EvilBattle, GetEvilDistance());
	}

	void UpdateBattleLocation(LocationID battleID, double distance)
	{
		Location battleLocation = GetLevelManager().FindLocationById(battleID);

		if (battleLocation != null)
		{
			if (distance >= GetBattleDistance())
			{
				battleLocation.UnlockLocation();
			}
			else
			{
				battleLocation.LockLocation();
			}
		}
	}

	/// <summary>
	/// On the battle tab the amount shows the boss points this army takes home from the battle,
	/// with the win bonus if it is winning.
	/// </summary>
	public void ShowVictoryPoints()
	{
		CoreUI coreUI = GetUIManager().coreUI;

		if (coreUI.activeTab == coreUI.battleUI)
		{
			coreUI.amountText.text = "+" + ConvertNumberToNiceNumber(GetBattlePoints(InVillainMode()));
		}
	}

	double GetBattlePoints(bool evil)
	{
		double points = GetUnearnedBossPoints(evil);

		if (GetLevelManager().EvilVictory() == evil)
		{
			points *= 1.0 + (GetVictoryBonus(evil) / 100.0);
		}

		return points;
	}

	/// <summary>
	/// After a battle: the winner's victory, boss points earned, prestige up, and both armies start
	/// over with the start bonuses, the battle ground further away.
	/// </summary>
	public void Reset()
	{
		bool evilWon = GetLevelManager().EvilVictory();

		GetSaveManager().SaveData(GetArmyName(evilWon) + "Victories", GetVictoryCount(evilWon) + 1);

		EarnBattlePoints(false);
		EarnBattlePoints(true);

		GetSaveManager().SaveData("PrestigeLevel", GetPrestigelevel() + 1);
		GetFlurryManager().LogPrestige(GetPrestigelevel());

		FinishBossMode();

		ResetArmy(false);
		ResetArmy(true);

		GetEntityManager().Reset();
		GetEntityManager().UnlockPrimaryCharacter();
		SetHeroStartLevel(GetEntityManager().goodPlayers, false);
		SetHeroStartLevel(GetEntityManager().evilPlayers, true);

		GetSpellManager().Reset();
		GetItemManager().Reset();

		GetSaveManager().SaveData("BattleDistance", GetBattleDistance() + battleDistanceStep);
		UpdateBattleLocations();

		CatchUpBossSchedule();

		GetLevelManager().Reset();

		GetSoundManager().ChangeMusic();
		GetUIManager().coreUI.SetToDefaultUI();
		GetUIManager().ShowCoreUI();

		CurrencyChanged(bossPointCurrency, 0);
	}

	void EarnBattlePoints(bool evil)
	{
		AddEarnedBossPoints((int)GetBattlePoints(evil), evil);
		GetSaveManager().SaveData(GetArmyName(evil) + "UnearnedBossPoints", 0);
	}

	void ResetArmy(bool evil)
	{
		GetSaveManager().SaveDataDouble(GetArmyName(evil) + "Gold", 0);
		SetSideDistance(GetLevelManager().GetSpecificBonus(BonusID.BonusStartDistance, evil), evil);
	}

	/// <summary>
	/// The research gives the level as the UI shows it, one above the saved level.
	/// </summary>
	void SetHeroStartLevel(PlayerEntity[] players, bool evil)
	{
		int startLevel = (int)GetLevelManager().GetSpecificBonus(BonusID.BonusHeroStartLevel, evil) - 1;

		if (startLevel > 0)
		{
			for (int i = 0; i < players.Length; i++)
			{
				players[i].SetLevel(startLevel);
			}
		}
	}

	//-------------------------------------ACHIEVEMENTS---------------------------------------------

	public void CheckAllAchievements()
	{
		double furthestDistance = GetGoodDistance();
		if (GetEvilDistance() > furthestDistance)
		{
			furthestDistance = GetEvilDistance();
		}

		GetAchievementManager().CompleteAchievement(AchievementID.AchievementDistance, furthestDistance);
		GetAchievementManager().CompleteAchievement(AchievementID.AchievementBattles, GetPrestigelevel());
		GetAchievementManager().CompleteAchievement(AchievementID.AchievementGoodTotal, GetArmyLevels(GetEntityManager().goodPlayers));
		GetAchievementManager().CompleteAchievement(AchievementID.AchievementEvilTotal, GetArmyLevels(GetEntityManager().evilPlayers));
	}

	int GetArmyLevels(PlayerEntity[] players)
	{
		int levels = 0;
		for (int i = 0; i < players.Length; i++)
		{
			levels += players[i].GetLevel();
		}
		return levels;
	}

	//-------------------------------------TIMERS---------------------------------------------

	public int GetDPSBoostTime()
	{
		return GetSaveManager().GetSaveData("DPSBoostTime");
	}

	void SaveDPSBoostTime(int seconds)
	{
		GetSaveManager().SaveData("DPSBoostTime", seconds);
	}

	/// <summary>
	/// True while a video's DPS boost is running.
	/// </summary>
	public bool GainVideoDPSBoost()
	{
		return GetDPSBoostTime() > 0;
	}

	/// <summary>
	/// The golden devil gives the boost without the video.
	/// </summary>
	public void ShowVidForDPSBoost()
	{
		PlayRewardedVideo(StartDPSBoost);
	}

	/// <summary>
	/// Plays a rewarded video and rewards a finished one; the golden devil rewards without it.
	/// </summary>
	void PlayRewardedVideo(System.Action reward)
	{
		GetFlurryManager().LogStartedWatchingAdvert();

		if (IsGoldDoubled())
		{
			reward();
		}
		else if (Advertisement.IsReady(rewardedVideoPlacement))
		{
			ShowOptions options = new ShowOptions();
			options.resultCallback = result =>
			{
				if (result == ShowResult.Finished)
				{
					reward();
				}
			};
			Advertisement.Show(rewardedVideoPlacement, options);
		}
	}

	void StartDPSBoost()
	{
		SaveDPSBoostTime(dpsBoostLength);
		GetMessageManager().RequestNewMessage("+" + ((dpsBoostMultiplier - 1) * 100).ToString("N0") + "% DPS for " + (dpsBoostLength / secondsInHour) + " hours");
		GetUIManager().coreUI.UpdatePanel();
	}

	public void SaveNewPlayerDealTime(int seconds)
	{
		GetSaveManager().SaveData("NewPlayerDealTime", seconds);
	}

	public int GetNewPlayerDealTime()
	{
		return GetSaveManager().GetSaveData("NewPlayerDealTime");
	}

	/// <summary>
	/// The deal is bought once both premium heroes are owned.
	/// </summary>
	public bool NewPlayerDealUnlocked()
	{
		if (GetEntityManager().GetMTXCharacter(false).IsPlayerPurchased() && GetEntityManager().GetMTXCharacter(true).IsPlayerPurchased())
		{
			return true;
		}

		return false;
	}

	public int GetTimeToNextRefresh()
	{
		return GetSaveManager().GetSaveData("ItemRefreshTime");
	}

	void SaveTimeToNextRefresh(int seconds)
	{
		GetSaveManager().SaveData("ItemRefreshTime", seconds);
	}

	void RefreshShop()
	{
		GetItemManager().Refresh();
		SaveTimeToNextRefresh(itemRefreshTime);
	}

	/// <summary>
	/// Days of daily gems still to come.
	/// </summary>
	public int Get30DayMembershipCount()
	{
		return GetSaveManager().GetSaveData("MembershipCount");
	}

	/// <summary>
	/// A due time of 0 makes the next second pay the first day's gems, then one day's gems each
	/// day until the count runs out.
	/// </summary>
	public void Start30DayMembership()
	{
		GetSaveManager().SaveData("MembershipCount", membershipLength);
		GetSaveManager().SaveData("MembershipTime", 0);
	}

	/// <summary>
	/// Pays each day of membership that has come due in the seconds passed, in one notification.
	/// </summary>
	void AdvanceMembership(int seconds)
	{
		if (Get30DayMembershipCount() <= 0)
		{
			return;
		}

		int timeLeft = GetSaveManager().GetSaveData("MembershipTime") - seconds;
		int gems = 0;

		while (timeLeft <= 0 && Get30DayMembershipCount() > 0)
		{
			gems += membershipDailyGems;
			GetSaveManager().SaveData("MembershipCount", Get30DayMembershipCount() - 1);
			timeLeft += secondsInDay;
		}

		GetSaveManager().SaveData("MembershipTime", timeLeft);

		if (gems > 0)
		{
			AddGems(gems);

			int daysLeft = Get30DayMembershipCount();
			pendingMessages.Add(() => GetUIManager().ShowMemberNotification(membershipNotification, gems, daysLeft));
		}
	}

	//-------------------------------------VIDEO REWARDS---------------------------------------------

	/// <summary>
	/// 2 pays videoGemReward gems, 99 asks for a rating, anything else pays GetGoldForVideo.
	/// </summary>
	public int GetRewardNumber()
	{
		return rewardNumber;
	}

	/// <summary>
	/// Every videoOfferInterval seconds of play on the main screen, the genie or devil offers a
	/// reward for a video.
	/// </summary>
	IEnumerator VideoOfferIEnumerator()
	{
		yield return new WaitForSeconds(videoOfferInterval);

		if (IsMainLocation() && !IsInBossMode() && !GetLevelManager().IsTravelling() && GetUIManager().activeUI == GetUIManager().coreUI)
		{
			OfferVideo();
		}

		StartCoroutine(VideoOfferIEnumerator());
	}

	/// <summary>
	/// A rating is asked for only after a prestige and only until the player has rated.
	/// </summary>
	void OfferVideo()
	{
		rewardNumber = videoRewardGold;

		if (GetSaveManager().GetSaveData("Rated") == 0 && GetPrestigelevel() > 0 && Random.Range(0, ratingRequestChance) == 0)
		{
			rewardNumber = videoRewardRating;
			GetFlurryManager().LogShowRatingPanel();
		}
		else if (Random.Range(0, gemRewardChance) == 0)
		{
			rewardNumber = videoRewardGems;
		}

		videoWatched = false;
		GetUIManager().videoUI.SetWatched(false);
		GetUIManager().ShowVideoUI();
	}

	/// <summary>
	/// VideoUI's yes button: plays the video, or rates the game when that is what is asked.
	/// </summary>
	public void WatchVideo()
	{
		if (GetRewardNumber() == videoRewardRating)
		{
			RateGame();
			return;
		}

		PlayRewardedVideo(VideoWatched);
	}

	void VideoWatched()
	{
		videoWatched = true;
		GetUIManager().videoUI.SetWatched(true);
		GetUIManager().UpdatePanels();
	}

	/// <summary>
	/// VideoUI's claim button, shown once the video is watched.
	/// </summary>
	public void ClaimVideoReward()
	{
		if (!videoWatched)
		{
			return;
		}

		if (GetRewardNumber() == videoRewardGems)
		{
			AddGems(videoGemReward);
		}
		else
		{
			AddGold(GetGoldForVideo());
		}

		videoWatched = false;
		GetUIManager().videoUI.SetWatched(false);

		ReturnToGame();
	}

	/// <summary>
	/// VideoUI's rate button: records the rating, so the request is never made again.
	/// </summary>
	public void RateGame()
	{
		GetSaveManager().SaveData("Rated", 1);
		GetFlurryManager().LogClickedToRate();

		ReturnToGame();
	}
}
