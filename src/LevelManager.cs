/*
 * Runs the main play loop of the scene: choosing and travelling between good or evil locations,
 * gem-bought timed modes (gold rain and doom), a timed battle between both sides, a tap-rate
 * double mode and a once-per-second damage readout. Other classes see its progress through private
 * flags exposed by accessors such as IsTravelling, IsInBattleMode and GoldRainMode. Initialize
 * unlocks locations and starts two coroutines that keep restarting themselves. RefreshLocationList
 * has to fill the sorted list before GetNextLocation can return anything. Bonus queries add the
 * research and item bonuses for the side being played.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Prime31;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class LevelManager : GameClass {

	public Transitioner transitioner;

	public Coin coin;
	public Coin evilBossPoint;
	public Coin goodBossPoint;
	public Coin gem;

	private bool isMoving; //whether the main location is moving
	private bool travelling;
	private bool battling;
	private bool charging;
	private bool battleOver;
	private float moveSpeed = 1f;
	private bool movement = true;

	/// <summary>
	/// Collects damage reported through UpdateTempDPS during the current one-second window, which
	/// DPSPerSec then displays and zeroes.
	/// </summary>
	private double tempAmountOfDamage;
	/// <summary>
	/// tapReward counts the remaining double-mode checks, tapCoolDown blocks a new trigger, tempTap
	/// counts taps in the current two-second window, and doubleMode holds the last applied state,
	/// so the sky and text change only when that state flips.
	/// </summary>
	private int tapReward;
	private int tapCoolDown;
	private int tempTap;
	private bool doubleMode;

	public Location[] goodLocations;
	public Location[] evilLocations;
	public Location activeLocation;

	/// <summary>
	/// Current side's locations sorted by ascending distance, rebuilt by RefreshLocationList.
	/// </summary>
	private List<Location> newLocationsList = new List<Location>();

	private bool rainFalling;

	private bool doom;

	private const int goldRainCost = 30;
	private const int doomCost = 50;

	public FingerTouchAnim goodTap;
	public FingerTouchAnim evilTap;

	public delegate void Moving();
	/// <summary>
	/// Raised by both StartMoving and StopMoving, so listeners have to read IsMoving to learn which
	/// one happened.
	/// </summary>
	public event Moving moving;

	private int SortByDistance(Location p1, Location p2)
	{
		return p1.GetLocationDistance().CompareTo(p2.GetLocationDistance());
	}

	/// <summary>
	/// The list is sorted, so the first entry beyond the current distance that is still locked is
	/// the nearest one. With distances 0, 100 and 300, a current distance of 150 and 300 locked, it
	/// returns the 300 location; it returns null if the list is empty or nothing qualifies.
	/// </summary>
	public Location GetNextLocation()
	{
		double distance = GetGameManager().GetDistance();

		if (newLocationsList.Count > 0)
		{
			for (int i = 0; i < newLocationsList.Count; i++)
			{
				if (distance < newLocationsList[i].GetLocationDistance())
				{
					if (!newLocationsList[i].IsLocationUnlocked())
					{
						return newLocationsList[i];
					}	
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Needs an exact match on distance within the chosen side's array and returns null when
	/// nothing matches.
	/// </summary>
	public Location GetLocationByDistance(int distance, bool evil)
	{
		Location[] thisList = goodLocations;

		if (evil)
		{
			thisList = evilLocations;
		}

		for (int i = 0; i < thisList.Length; i++)
		{
			if (distance == thisList[i].GetLocationDistance())
			{
				return thisList[i];
			}
		}

		return null;
	}

	public bool GoldRainMode()
	{
		return rainFalling;
	}

	public bool DoomMode()
	{
		return doom;
	}

	/// <summary>
	/// Reads the stored count, saves it plus one, then rechecks the kill achievements against the
	/// new totals.
	/// </summary>
	public void TrackEnemyKill()
	{
		GetSaveManager().SaveData("EnemiesKilled", GetEnemyKills() + 1);
		CheckKillsAchievement();
	}

	public int GetEnemyKills()
	{
		return GetSaveManager().GetSaveData("EnemiesKilled");
	}

	public void TrackBossKill()
	{
		GetSaveManager().SaveData("BossesKilled", GetBossKills() + 1);
		CheckKillsAchievement();
	}

	public int GetBossKills()
	{
		return GetSaveManager().GetSaveData("BossesKilled");
	}

	public void CheckAllAchievements()
	{
		CheckLocationAchievements();
		CheckGoldAchievement();
		CheckKillsAchievement();
	}

	public void CheckKillsAchievement()
	{
		// Passes the running totals; the achievement manager decides whether each threshold is
		// reached.
		GetAchievementManager().CompleteAchievement(AchievementID.AchievementBossesKilled, GetBossKills());
		GetAchievementManager().CompleteAchievement(AchievementID.AchievementEnemiesKilled, GetEnemyKills());
	}

	public void CheckGoldAchievement()
	{
		GetAchievementManager().CompleteAchievement(AchievementID.AchievementGold, GetGameManager().GetGold());
	}

	public void CheckLocationAchievements()
	{
		for (int i = 0; i < goodLocations.Length; i++)
		{
			goodLocations[i].CheckAchievement();
		}

		for (int i = 0; i < evilLocations.Length; i++)
		{
			evilLocations[i].CheckAchievement();
		}
	}

	/// <summary>
	/// Does nothing while a rain is already running. Otherwise it charges 30 gems or shows the
	/// low-gems popup. The flag is set before the UI refresh so the mode text reflects the new
	/// mode.
	/// </summary>
	public void RainGold()
	{
		if (!GoldRainMode())
		{
			if (GetGameManager().GetGems() >= goldRainCost)
			{
				GetGameManager().AddGems(-goldRainCost);
				GetFlurryManager().LogGem("GoldRain");
				
				rainFalling = true;
	
				GetUIManager().coreUI.UpdateModeText();
				GetUIManager().coreUI.UpdatePanel();
	
				GetBackgroundManager().TurnSkyToGoldMode();
	
				StartCoroutine(GoldRainIEnumerator());
			} else {
				GetUIManager().ShowNotification(NotificationID.PopupLowGems);
			}
		}
	}

	/// <summary>
	/// Costs 50 gems. It starts one coroutine that ends the mode after its timer and another that
	/// fires while the doom flag stays set.
	/// </summary>
	public void Doom()
	{
		if (!DoomMode())
		{
			if (GetGameManager().GetGems() >= doomCost)
			{
				GetGameManager().AddGems(-doomCost);

				doom = true;
				GetFlurryManager().LogGem("Doom");

				GetUIManager().coreUI.UpdateModeText();
				GetUIManager().coreUI.UpdatePanel();

				GetBackgroundManager().TurnSkyToDoomMode();
				
				StartCoroutine(DoomModeIEnumerator());
				StartCoroutine(FireBallsIEnumerator());
			} else {
				GetUIManager().ShowNotification(NotificationID.PopupLowGems);
			}
		}
	}

	public void ShowBattleConfirm()
	{
		GetUIManager().ShowNotification(NotificationID.PopupStartBattle);
	}

	/// <summary>
	/// Fires every 0.2 to 0.6 seconds for ten times the current side's total DPS. The flag is
	/// checked again after each wait so no fireball goes out once the timer has cleared doom.
	/// </summary>
	private IEnumerator FireBallsIEnumerator()
	{
		while (DoomMode())
		{
			yield return new WaitForSeconds(0.2f + Random.Range(0f,0.4f));
			double newDamage = GetEntityManager().GetTotalDPS(InVillainMode()) * 10;
			if (DoomMode())
				GetSpellManager().FireFireBallSpell(newDamage);
		}
	}

	private IEnumerator DoomModeIEnumerator()
	{
		// The bonus is truncated to an int, so a bonus of 4.7 gives 19 seconds of doom.
		yield return new WaitForSeconds(15 + (int)GetBonus(BonusID.BonusDoomLength));

		GetBackgroundManager().TurnSkyToNormalMode();
		
		doom = false;

		GetUIManager().coreUI.UpdateModeText();

		yield return new WaitForSeconds(0.5f);

		GetUIManager().coreUI.UpdatePanel();
	}

	private IEnumerator GoldRainIEnumerator()
	{
		// Each coin carries a hundredth of the game manager's gold-rain amount, and the five
		// sweeps below drop 100 coins.
		double goldAmount = GetGameManager().GetGoldForGoldRain() / 100;

		bool dropGem = false;

		// Random.Range with ints returns 0 to 99, so the test passes for 11 values, an 11% chance.
		// It is rolled once, and a gem rain drops gems worth 1 in place of every coin.
		if (GetBonus(BonusID.BonusFreeMidasTouch) > 0)
		{
			if (Random.Range(0,100) <= 10f)
			{
				dropGem = true;
			}
		}

		// Sweeps alternate at height 2: left to right from x = -7 to 2.5, then right to left from
		// x = 4 to -5.5, one drop every 0.05 s, so all five sweeps take about 5 seconds.
		for (int i = 0; i < 20; i++)
		{
			yield return new WaitForSeconds(0.05f);

			if (dropGem)
			{
				GetLevelManager().InstantiateGem(new Vector3(-7 + i*0.5f,2f,0), 1);
			} else {
				GetLevelManager().InstantiateCoin(new Vector3(-7 + i*0.5f,2f,0), goldAmount);
			}
		}

		for (int i = 0; i < 20; i++)
		{
			yield return new WaitForSeconds(0.05f);
			
			if (dropGem)
			{
				GetLevelManager().InstantiateGem(new Vector3(4 + i*-0.5f,2f,0), 1);
			} else {
				GetLevelManager().InstantiateCoin(new Vector3(4 + i*-0.5f,2f,0), goldAmount);
			}
		}

		for (int i = 0; i < 20; i++)
		{
			yield return new WaitForSeconds(0.05f);
			
			if (dropGem)
			{
				GetLevelManager().InstantiateGem(new Vector3(-7 + i*0.5f,2f,0), 1);
			} else {
				GetLevelManager().InstantiateCoin(new Vector3(-7 + i*0.5f,2f,0), goldAmount);
			}
		}

		for (int i = 0; i < 20; i++)
		{
			yield return new WaitForSeconds(0.05f);
			
			if (dropGem)
			{
				GetLevelManager().InstantiateGem(new Vector3(4 + i*-0.5f,2f,0), 1);
			} else {
				GetLevelManager().InstantiateCoin(new Vector3(4 + i*-0.5f,2f,0), goldAmount);
			}
		}

		for (int i = 0; i < 20; i++)
		{
			yield return new WaitForSeconds(0.05f);
			
			if (dropGem)
			{
				GetLevelManager().InstantiateGem(new Vector3(-7 + i*0.5f,2f,0), 1);
			} else {
				GetLevelManager().InstantiateCoin(new Vector3(-7 + i*0.5f,2f,0), goldAmount);
			}
		}

		// The sky and flag reset half a second after the last drop, and the panel refreshes half a
		// second after that.
		yield return new WaitForSeconds(0.5f);
		
		GetBackgroundManager().TurnSkyToNormalMode();
		
		rainFalling = false;

		GetUIManager().coreUI.UpdateModeText();

		yield return new WaitForSeconds(0.5f);

		GetUIManager().coreUI.UpdatePanel();
	}

	/// <summary>
	/// Searches good locations before evil ones and returns null when neither holds the ID; callers
	/// pass that result straight to SetLocation.
	/// </summary>
	public Location FindLocationById(LocationID newLocation)
	{
		for (int i = 0; i < goodLocations.Length; i++)
		{
			if (goodLocations[i].locationID == newLocation)
			{
				return goodLocations[i];
			}	
		}

		for (int i = 0; i < evilLocations.Length; i++)
		{
			if (evilLocations[i].locationID == newLocation)
			{
				return evilLocations[i];
			}	
		}

		return null;

	}

	/// <summary>
	/// Only assigns the location, with no transition and no UI refresh, unlike TravelToMainGame.
	/// </summary>
	public void SetMainLocation()
	{
		LocationID mainID = LocationID.GoodMain;

		if (InVillainMode())
		{
			mainID = LocationID.EvilMain;
		}

		SetLocation(FindLocationById(mainID));
	}

	//RESETS THE GAME, DOES NOT TRAVEL OR END THE GAME
	public void Reset()
	{
		// Clearing all three flags makes IsInBattleMode false again; this is the only place in the
		// class where charging and battleOver are cleared.
		battling = false;
		charging = false;
		battleOver = false;

		if (InVillainMode())
		{
			SetLocation(FindLocationById(LocationID.EvilHome));
		} else {
			SetLocation(FindLocationById(LocationID.GoodHome));
		}

		UpdateLocation();
	}

	//INSTANTIATE A BOSS POINT
	public void InstantiateBossPoint(Vector3 spawnPosition, int value)
	{
		Coin newCoin = goodBossPoint;

		if (InVillainMode())
		{
			newCoin = evilBossPoint;
		}

		// Clones the chosen prefab; the Coin setup is skipped if the clone lacks a Coin component.
		// The same pattern is used for gems and coins below.
		Transform transformCoin =  (Transform)GameObject.Instantiate(newCoin.transform, spawnPosition, Quaternion.identity);

		if (transformCoin.GetComponent<Coin>() != null)	
		{
			transformCoin.GetComponent<Coin>().Initialize(value, InVillainMode());
		}
	}

	public void InstantiateGem(Vector3 spawnPosition, int value)
	{
		Transform transformCoin =  (Transform)GameObject.Instantiate(gem.transform, spawnPosition, Quaternion.identity);
		
		if (transformCoin.GetComponent<Coin>() != null)	
		{
			transformCoin.GetComponent<Coin>().Initialize(value, InVillainMode());
		}
	}

	//INSTANTIATE A COIN
	public void InstantiateCoin (Vector3 spawnPosition, double value)
	{

		Transform transformCoin =  (Transform)GameObject.Instantiate(coin.transform, spawnPosition, Quaternion.identity);

		if (transformCoin.GetComponent<Coin>() != null)	
		{
			transformCoin.GetComponent<Coin>().Initialize(value, InVillainMode());
		}
	}

	/// <summary>
	/// True from StartBattle, through the fight and its ending, until Reset clears the flags.
	/// </summary>
	public bool IsInBattleMode()
	{
		if (battling)
		{
			return true;
		}

		if (charging)
		{
			return true;
		}

		if (battleOver)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// The battle-mode check makes this run once per battle cycle; the fight itself starts four
	/// seconds later in BattleCountDown.
	/// </summary>
	public void StartBattle()
	{
		if (!IsInBattleMode())
		{
			charging = true;

			GetUIManager().coreUI.HideTabs();

			GetUIManager().coreUI.UpdateMenuButtons();

			StartCoroutine(BattleCountDown());

			GetMessageManager().RequestNewMessage("And so a great battle was fought...");
		}

	}

	private IEnumerator BattleCountDown()
	{
		yield return new WaitForSeconds(4f);

		GetEntityManager().StopBattleMovement();
		battling = true;

		double goodDPS = GetEntityManager().GetTotalDPS(false);
		double evilDPS = GetEntityManager().GetTotalDPS(true);

		// Each side loses a unit about every own-DPS / enemy-DPS seconds, clamped to 0.5 to 5, so
		// the stronger side dies more slowly. With good 200 and evil 100, good waits 2 s and evil
		// 0.5 s. If evil DPS is 0, the double division gives infinity for good, which clamps to 5,
		// and 0 for evil, which clamps to 0.5.
		float goodDeathTime = (float)(goodDPS/evilDPS);
		float evilDeathTime = (float)(evilDPS/goodDPS);

		if (goodDeathTime > 5f)
		{
			goodDeathTime = 5f;
		}

		if (goodDeathTime < 0.5f)
		{
			goodDeathTime = 0.5f;
		}

		if (evilDeathTime > 5f)
		{
			evilDeathTime = 5f;
		}
		
		if (evilDeathTime < 0.5f)
		{
			evilDeathTime = 0.5f;
		}

		StartCoroutine(GoodBattleIEnumerator(goodDeathTime));
		StartCoroutine(EvilBattleIEnumerator(evilDeathTime));

		GetMessageManager().RequestNewMessage("A true battle of Good Vs Evil...");
	}

	/// <summary>
	/// Kills one good unit after each interval plus up to one random second. It restarts itself
	/// until BattleDie returns true or either side has ended the battle.
	/// </summary>
	private IEnumerator GoodBattleIEnumerator(float deathTime)
	{

		yield return new WaitForSeconds(deathTime + Random.Range(0f,1f));

		if (!IsBattleOver())
		{
			if (GetEntityManager().BattleDie(false))
			{
				BattleVictory();
			} else {
				StartCoroutine(GoodBattleIEnumerator(deathTime));
			}
		}

	}

	private IEnumerator EvilBattleIEnumerator(float deathTime)
	{
		
		yield return new WaitForSeconds(deathTime + Random.Range(0f,1f));

		if (!IsBattleOver())
		{
			if (GetEntityManager().BattleDie(true))
			{
				BattleVictory();
			} else {
				StartCoroutine(EvilBattleIEnumerator(deathTime));
			}
		}
	}

	public bool IsCharging()
	{
		return charging;
	}

	public bool IsBattleOver()
	{
		return battleOver;
	}

	/// <summary>
	/// battleOver is set first so both kill loops stop at their next check. The message picks its
	/// winner by comparing total DPS through EvilVictory, not by which side triggered the call.
	/// </summary>
	public void BattleVictory()
	{
		battleOver = true;

		GetEntityManager().StopBattleMovement();

		if (EvilVictory())
		{
			GetMessageManager().RequestNewMessage("But, ultimately, Evil triumphed...");
			GetMessageManager().RequestNewMessage("As it so often does...");
		} else {
			GetMessageManager().RequestNewMessage("But Evil was held at bay...");
			GetMessageManager().RequestNewMessage("For now...");
		}

		StartCoroutine(BattleOverIEnumerator());
	}

	/// <summary>
	/// Leaves 8 seconds for the closing messages, then plays the transition and resets the game 2
	/// seconds into it.
	/// </summary>
	private IEnumerator BattleOverIEnumerator()
	{
		yield return new WaitForSeconds(8f);

		transitioner.Play();

		yield return new WaitForSeconds(2f);

		GetGameManager().Reset();
	}

	public bool Battling()
	{
		return battling;
	}

	public bool EvilVictory()
	{
		// A DPS tie counts as an evil victory.
		if (GetEntityManager().GetTotalDPS(true) >= GetEntityManager().GetTotalDPS(false))
		{
			return true;
		} else {
			return false;
		}
	}

	public void TravelToMainGame()
	{
		LocationID mainID = LocationID.GoodMain;

		if (InVillainMode())
		{
			mainID = LocationID.EvilMain;
		}

		Travel(FindLocationById(mainID));
	}

	/// <summary>
	/// Switches home immediately, without the transition or the travelling guard that Travel uses.
	/// </summary>
	public void ReturnHome()
	{
		if (InVillainMode())
		{
			SetLocation(GetLevelManager().FindLocationById(LocationID.EvilHome));
			UpdateLocation();
		} else {
			SetLocation(GetLevelManager().FindLocationById(LocationID.GoodHome));
			UpdateLocation();
		}
    }

	/// <summary>
	/// Draws from the side being played, so it must run again after the side changes before
	/// GetNextLocation is reliable.
	/// </summary>
	public void RefreshLocationList()
	{
		Location[] locations = goodLocations;

		if (InVillainMode())
		{
			locations = evilLocations;
		}

		newLocationsList.Clear();

		for (int i = 0; i < locations.Length; i++)
		{
			newLocationsList.Add(locations[i]);
		}
		
		newLocationsList.Sort(SortByDistance);
	}

	/// <summary>
	/// The shared refresh after a location change, used by Reset, ReturnHome and travel;
	/// SetLocation alone does not trigger it.
	/// </summary>
	private void UpdateLocation()
	{
		GetUIManager().UpdatePanels();
		GetUIManager().coreUI.UpdateMenuButtons();
		GetGameManager().RefreshGame();

		GetCameraManager().UpdateCamera();

		GetConversationManager().FinishConversation();

		GetUIManager().coreUI.SetButtons();
	}

	/// <summary>
	/// Ignored during boss mode and while a trip is under way; the travelling flag stays set until
	/// two seconds into TravelIEnumerator.
	/// </summary>
	public void Travel(Location newLocation)
	{
		if (GetGameManager().IsInBossMode())
		{
			return;
		}

		if (!travelling)
		{
			travelling = true;
			StartCoroutine(TravelIEnumerator(newLocation));
		}
	}
	
	public void SetAdCounter(int amount)
	{
		GetSaveManager().SaveData("AdCounter", amount);
	}
	
	public int GetAdCounter()
	{ 
		return GetSaveManager().GetSaveData("AdCounter");
	}
	
	/// <summary>
	/// The location changes one second into the transition, and travelling clears one second after
	/// that.
	/// </summary>
	private IEnumerator TravelIEnumerator(Location newLocation)
	{
		transitioner.Play();
		
		yield return new WaitForSeconds(1f);
		
		SetLocation(newLocation);

		GetSoundManager().ChangeMusic();
		
		UpdateLocation();
		
		GetUIManager().coreUI.SetToDefaultUI();
		
		GetUIManager().coreUI.SetButtons();
		
		yield return new WaitForSeconds(1f);
		
		travelling = false;
		
		// Only trips to locations other than the main one, made while gold is not doubled, count.
		// From the fourth such trip on, each has a 1 in 3 chance, since the int range yields 0 to
		// 2, to show an interstitial and reset the stored counter to 0.
		if (!IsMainLocation())
		{
			if (!GetGameManager().IsGoldDoubled())
			{
				SetAdCounter(GetAdCounter() + 1);
				
				if (GetAdCounter() > 3)
				{
					if (Random.Range(0,3)==0)
					{
						ChartboostAndroid.showInterstitial("MainGame");
						
						SetAdCounter(0);
					}
				}	
			}
		}		

	}
	
	public bool IsTravelling()
	{
		return travelling;
	}

	public void SetLocation(Location newLocation)
	{
		activeLocation = newLocation;
	}

	//INITIALIZE THE LOCATIONS
	public void Initialize()
	{
		// Locations at distance 0 are skipped. Others unlock if within the side's reached
		// distance, or at 300 or less once prestige is at least 1. With prestige 1 and evil
		// distance 120, a location at 250 unlocks and one at 400 stays locked.
		for (int i = 0; i < evilLocations.Length; i++)
		{
			if (evilLocations[i].locationDistance != 0)
			{
				if (evilLocations[i].locationDistance <= GetGameManager().GetEvilDistance())
				{
					evilLocations[i].UnlockLocation();

				} else if (evilLocations[i].locationDistance <= 300 && GetGameManager().GetPrestigelevel() >= 1){
					evilLocations[i].UnlockLocation();
				}
			}

		}

		for (int i = 0; i < goodLocations.Length; i++)
		{
			if (goodLocations[i].locationDistance != 0)
			{
				if (goodLocations[i].locationDistance <= GetGameManager().GetGoodDistance())
				{
					goodLocations[i].UnlockLocation();

				} else if (goodLocations[i].locationDistance <= 300 && GetGameManager().GetPrestigelevel() >= 1){
					goodLocations[i].UnlockLocation();
				}
			}
		}

		// Each call starts another pair of self-restarting loops, so a second call would double
		// the per-second and tap checks.
		StartMoving();

		StartCoroutine(DPSPerSec());
		StartCoroutine(CheckTapsPerSecond());
	}

	/// <summary>
	/// Shows the damage gathered over the last second, zeroes it, and starts a fresh copy of itself
	/// so the readout repeats every second.
	/// </summary>
	private IEnumerator DPSPerSec()
	{
		yield return new WaitForSeconds(1f);
		GetUIManager().coreUI.UpdateDPSText(tempAmountOfDamage);
		tempAmountOfDamage = 0;

		StartCoroutine(DPSPerSec());
	}

	public void UpdateTempDPS(double newDamage)
	{
		tempAmountOfDamage += newDamage;
	}

	public float GetMoveSpeed()
	{
		return moveSpeed;
	}

	/// <summary>
	/// Movement counts only at the main location; elsewhere this is false whatever isMoving holds.
	/// </summary>
	public bool IsMoving()
	{
		if (IsMainLocation())
		{
			if (!movement)
			{
				return false;
			}
			
			return isMoving;
		}
		
		return false;
	}

	//START THE MAIN ABOVE MOVING
	public void StartMoving()
	{
		isMoving = true;

		if (moving != null)
		{
			moving();
		}
	}

	//STOP THE MAIN ABOVE MOVING
	public void StopMoving()
	{
		isMoving = false;

		if (moving != null)
		{
			moving();
		}
	}

	private void LateUpdate()
	{
		//IF THE MAIN ABOVE IS MOVING, ADD THE APPROPRIATE DISTANCE
		if (GetLevelManager().IsMoving())
		{
			// Distance grows by deltaTime * moveSpeed / 2, so with a speed of 1 it advances 0.5
			// per second, 30 per minute.
			GetGameManager().SetDistance(GetGameManager().GetDistance() + (Time.deltaTime * GetMoveSpeed()/2f));
		}

		if (IsMainLocation())
		{
			// Tap effects appear only when the selected UI object is tagged TapButton. One effect
			// spawns for each touch that began this frame, placed 5 units from the camera, in the
			// good or evil style.
			if (EventSystem.current.currentSelectedGameObject != null)
			{
				if (EventSystem.current.currentSelectedGameObject.tag == "TapButton")
				{
					if (Input.touchCount > 0)
					{
						for (int i = 0; i < Input.touchCount; i++)
						{
							if (Input.GetTouch(i).phase == TouchPhase.Began)
							{
								Vector3 touchPos = Input.GetTouch(i).position;
								touchPos.z = 5f;
								
								Vector3 newPos = Camera.main.ScreenToWorldPoint(touchPos); 

								FingerTouchAnim newTap = goodTap;

								if (InVillainMode())
								{
									newTap = evilTap;
								}

								Instantiate(newTap.transform, newPos, Quaternion.identity);
							}
						}
					}
				}
			}

		}
	}

	public bool IsInDoubleMode()
	{
		if (tapReward > 0)
		{
			return true;

		} else {
			return false;
		}
    }

    /// <summary>
    /// Counts a tap toward the two-second window that CheckTapsPerSecond evaluates.
    /// </summary>
    public void RegisterATap()
	{
		tempTap++;
	}

	//Double Mode
	public void TurnDoubleModeOff()
	{
		// Zeroing the reward makes the next check call ExitDoubleMode.
		tapReward = 0;
	}

	/// <summary>
	/// Runs every 2 seconds. If cooldown is 0 and the window holds 12 or more taps, reward becomes
	/// 5 and cooldown 15, then both drop by one in the same pass. If tapping keeps at 12 or more,
	/// the reward runs 4, 3, 2, 1, 0, so double mode lasts four checks, about 8 seconds. A window
	/// under 12 taps ends it at once. The next trigger is possible 15 checks, 30 seconds, after the
	/// last one.
	/// </summary>
	IEnumerator CheckTapsPerSecond()
	{
		yield return new WaitForSeconds(2f);

		if (tapCoolDown == 0)
		{
			if (tempTap >=  12)
			{
				tapReward = 5;
				tapCoolDown = 15;
			}
		}

		if (tempTap < 12)
		{
			tapReward = 0;
		}

		if (tapCoolDown > 0)
		{
			tapCoolDown--;
		}

		if (tapReward > 0)
		{
			tapReward--;
		}

		tempTap = 0;

		if (IsInDoubleMode())
		{
			if (!doubleMode)
			{
				doubleMode = true;
				EnterDoubleMode();
			}
		} else {
			if (doubleMode)
			{
				doubleMode = false;
				ExitDoubleMode();
			}
        }

		StartCoroutine(CheckTapsPerSecond());
	}

	public void EnterDoubleMode()
	{
		GetBackgroundManager().TurnSkyToDoubleMode();
		
		GetUIManager().coreUI.UpdateModeText();
	}

	public void ExitDoubleMode()
	{
		GetBackgroundManager().TurnSkyToNormalMode();

		GetUIManager().coreUI.UpdateModeText();
	}

	/// <summary>
	/// Picks the side from villain mode and sums that side's research and item bonuses through
	/// GetSpecificBonus, so research 2 plus items 3 gives 5.
	/// </summary>
	public double GetBonus(BonusID newBonusID)
	{
		if (InVillainMode())
		{
			return GetEvilBonus(newBonusID);
		} else {
			return GetGoodBonus(newBonusID);
		}
	}

	public double GetEvilBonus(BonusID newBonusID)
	{
		return GetSpecificBonus(newBonusID, true);
	}

	public double GetGoodBonus(BonusID newBonusID)
	{
		return GetSpecificBonus(newBonusID, false);
	}

	public double GetSpecificBonus(BonusID newBonusID, bool evil)
	{
		double amount = 0;

		amount += GetResearchManager().GetBonus(newBonusID, evil);

		amount += GetItemManager().GetBonus(newBonusID, evil);

		return amount;
	}
}
