/*
 * Creates and removes the hero and enemy objects for the main run and for side-against-side
 * battles, and keeps their progress in the save manager under keys prefixed "Good" or "Evil" by
 * the current mode. Initialize subscribes RefreshGame to the game manager, moves the boss marker
 * ahead of the current distance, fills allPlayers (which every lookup by ID searches) and creates
 * the hero objects for the current side. RefreshGame destroys all instances and rebuilds them; on
 * the main location it restores up to three enemies from the slots LateUpdate saves every frame.
 * Removing the last enemy calls CheckForEvent, which chooses a boss, a quest event or a tower
 * before falling back to a random group.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EntityManager : GameClass {
	/// <summary>
	/// Templates: AddEvent clones questGiverBase, AddBoss clones bossBase and AddEnemy clones
	/// enemyBase.
	/// </summary>
	public EnemyEntity questGiverBase;
	public EnemyEntity bossBase;
	public EnemyEntity enemyBase;
	/// <summary>
	/// Template heroes for each side, in line-up order; index 0 is the primary character used by
	/// UnlockPrimaryCharacter and GetFirstPlayerSkeleton.
	/// </summary>
	public PlayerEntity[] goodPlayers;
	public PlayerEntity[] evilPlayers;

	public TowerEntity towerEntity;

	public Skeleton sheepSkeleton;
	public Skeleton devilSkeleton;
	public Skeleton genieSkeleton;

	/// <summary>
	/// Filled in Awake with the game objects of every template hero, good side first.
	/// </summary>
	public List<GameObject>    skeletons             = new List<GameObject>();
	/// <summary>
	/// Living battle heroes; BattleDie removes from these, while the persistent lists keep every
	/// battle instance so DestroyBattleLists can also destroy the dead ones.
	/// </summary>
	public List<PlayerEntity>  battleGoodPlayers     = new List<PlayerEntity>();
	public List<PlayerEntity>  battleEvilPlayers     = new List<PlayerEntity>();

	public List<PlayerEntity>  battleGoodPlayersPersistant     = new List<PlayerEntity>();
	public List<PlayerEntity>  battleEvilPlayersPersistant     = new List<PlayerEntity>();

	/// <summary>
	/// Good templates followed by evil ones, filled by Initialize; FindPlayerByEntity returns null
	/// until then.
	/// </summary>
	public List<PlayerEntity>  allPlayers  			 = new List<PlayerEntity>();

	/// <summary>
	/// List position is entity number minus one, so index 0 is the front enemy; only the first
	/// three positions are saved.
	/// </summary>
	public List<EnemyEntity>  activeEnemies     	 = new List<EnemyEntity>();
	/// <summary>
	/// Instantiated copies of the purchased heroes of the current side, in template order.
	/// </summary>
	public List<PlayerEntity> activePlayers          = new List<PlayerEntity>();

	public ProgressBar enemyHealthBar;
	public FlyingCoin flyingCoin;

	/// <summary>
	/// Kept so AddEnemy freezes enemies spawned while the others are frozen.
	/// </summary>
	private bool frozen;

	/// <summary>
	/// Random.Range(0, 10) gives 0 to 9, so a roll of 0 is a one-in-ten chance.
	/// </summary>
	private const int towerChance = 10;

	/// <summary>
	/// Next to resetting every template hero, writes the start markers: boss marker 0 puts the
	/// first boss at distance 100, event marker -75 puts the first event at 25.
	/// </summary>
	public void Reset(){
		for(int i = 0 ; i < goodPlayers.Length ; i++){
			goodPlayers[i].Reset();
		}
		for(int i = 0 ; i < evilPlayers.Length ; i++){
			evilPlayers[i].Reset();
		}
		GetSaveManager().SaveData("EvilLastBoss"  , 0);
		GetSaveManager().SaveData("GoodLastBoss"  , 0);
		GetSaveManager().SaveData("EvilLastEvent" , -75);
		GetSaveManager().SaveData("GoodLastEvent" , -75);
	}

	public void CheckAllPlayersForAchievements(){
		for(int i = 0 ; i < activePlayers.Count ; i++){
			activePlayers[i].CheckLevelAchievement();
		}
	}

	/// <summary>
	/// The panel is refreshed even when no hero was waiting to be unlocked.
	/// </summary>
	public void UnlockNextPlayerCharacter(){
		var player = GetNextPlayerCharacter();
		if(player != null){
			player.Unlock(true);
		}
		GetUIManager().coreUI.UpdatePanel();
	}

	/// <summary>
	/// Returns the first active hero that is purchased but still locked, or null when there is none
	/// or the list is empty.
	/// </summary>
	public PlayerEntity GetNextPlayerCharacter(){
		for(int i = 0 ; i < activePlayers.Count ; i++){
			if(activePlayers[i].IsPlayerPurchased() && !activePlayers[i].IsUnlocked() && i < activePlayers.Count){
				return activePlayers[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Each cheat sets both its on and off scale on every call, so turning a cheat off restores a
	/// head scale or body scale of 1.
	/// </summary>
	public void ApplyCheats(){
		if(GetCheatManager().GetCheatByID(CheatID.CheatBigHead).IsCheatActive()){
			for(int i = 0 ; i < activePlayers.Count ; i++){
				activePlayers[i].GetSkeleton().head.transform.localScale = new Vector3(2,2,2);
			}
		}
		else{
			for(int i = 0 ; i < activePlayers.Count ; i++){
				activePlayers[i].GetSkeleton().head.transform.localScale = new Vector3(1,1,1);
			}
		}
		for(int i = 0 ; i < activePlayers.Count ; i++){
			activePlayers[i].GetSkeleton().ApplyCheats();
		}

		if(GetCheatManager().GetCheatByID(CheatID.CheatTiny).IsCheatActive()){
			for(int i = 0 ; i < activePlayers.Count ; i++){
				activePlayers[i].SetTiny(true);
				activePlayers[i].GetSkeleton().transform.localScale = new Vector3(0.5f,0.5f,0.5f);
			}
		}
		else{
			for(int i = 0 ; i < activePlayers.Count ; i++){
				activePlayers[i].SetTiny(false);
				activePlayers[i].GetSkeleton().transform.localScale = new Vector3(1,1,1);
			}
		}
	}

	/// <summary>
	/// Destroys through the persistent lists so heroes already removed by BattleDie are destroyed
	/// too, then empties all four lists.
	/// </summary>
	public void DestroyBattleLists(){
		for(int i = 0 ; i < battleGoodPlayersPersistant.Count ; i++){
			Destroy(battleGoodPlayersPersistant[i].gameObject);			
		}
		for(int i = 0 ; i < battleEvilPlayersPersistant.Count ; i++){
			Destroy(battleEvilPlayersPersistant[i].gameObject);	
		}
		
		battleGoodPlayersPersistant.Clear();
		battleEvilPlayersPersistant.Clear();
		battleGoodPlayers.Clear();
		battleEvilPlayers.Clear();
	}
	
	/// <summary>
	/// Gives every template hero a Skeleton component, creating and setting one up where missing,
	/// and links its GameEntity to it before anything reads the skeleton.
	/// </summary>
	void Awake(){
		AddToSkeletonList(goodPlayers);
		AddToSkeletonList(evilPlayers);
		for(int i = 0 ; i < skeletons.Count ; i++){
			if(skeletons[i].GetComponent<Skeleton>() == null){
				skeletons[i].AddComponent<Skeleton>();
				skeletons[i].GetComponent<Skeleton>().SetSkeleton();
			}

			if(skeletons[i].GetComponent<GameEntity>() != null){
				skeletons[i].GetComponent<GameEntity>().skeleton = skeletons[i].GetComponent<Skeleton>();
			}
		}

		StartCoroutine(FlyingCoin());
	}

	/// <summary>
	/// Waits 45 plus an integer 0 to 29 seconds, so 45 to 74 seconds, then on the main location
	/// spawns a coin at x 4, or at x -6 turned 180 degrees in villain mode. It restarts itself, so
	/// the loop lasts as long as the component runs coroutines.
	/// </summary>
	IEnumerator FlyingCoin(){
		yield return new WaitForSeconds(45 + UnityEngine.Random.Range(0,30));
		if(IsMainLocation()){
			float xModifier = 4f;
			if(InVillainMode()){
				xModifier = -6f;
			}
			Transform newCoin = (Transform)Instantiate(flyingCoin.transform , new Vector3(xModifier,1.5f,0) , Quaternion.identity);
			newCoin.eulerAngles = new Vector3(0,0,0);
			if(InVillainMode()){
				newCoin.eulerAngles = new Vector3(0,180,0);
			}
		}
		StartCoroutine(FlyingCoin());
	}

	/// <summary>
	/// Same sum as GetTotalDPS, but reads the purchased field instead of IsPlayerPurchased().
	/// </summary>
	public double GetTotalDPSWithoutPurchase(bool evil){
		PlayerEntity[] sidePlayers = goodPlayers;
		if(evil)
			sidePlayers = evilPlayers;

		double totalDPS = 0;
		for(int i = 0 ; i <  sidePlayers.Length ; i++){
			if(sidePlayers[i].purchased && sidePlayers[i].IsUnlocked()){
				totalDPS += sidePlayers[i].GetDPS();
			}
		}
		return totalDPS;
	}

	/// <summary>
	/// Adds the DPS of template heroes of the chosen side that are purchased and unlocked; returns
	/// 0 when none qualify.
	/// </summary>
	public double GetTotalDPS(bool evil){
		PlayerEntity[] sidePlayers = goodPlayers;
		if(evil)
			sidePlayers = evilPlayers;

		double totalDPS = 0;
		for(int i = 0 ; i < sidePlayers.Length ; i++){
			if(sidePlayers[i].IsPlayerPurchased() && sidePlayers[i].IsUnlocked()){
				totalDPS += sidePlayers[i].GetDPS();
			}
		}
		return totalDPS;
	}

	void AddToSkeletonList(GameEntity[] entityToAdd){
		for(int i = 0 ; i <  entityToAdd.Length ; i++)
			skeletons.Add(entityToAdd[i].gameObject);
	}

	/// <summary>
	/// Ninja in hero mode, Minotaur in villain mode; null if allPlayers is not filled yet.
	/// </summary>
	public PlayerEntity GetPurchasableCharacter(){
		PlayerEntity player = FindPlayerByEntity(EntityID.GoodNinja);
		if(InVillainMode())
			player = FindPlayerByEntity(EntityID.EvilMinotaur);
		return player;
	}

	/// <summary>
	/// Chosen by the evil flag given, not by the current mode.
	/// </summary>
	public PlayerEntity GetMTXCharacter(bool evil){
		PlayerEntity player = FindPlayerByEntity(EntityID.GoodMerchant);
		if(evil)
			player = FindPlayerByEntity(EntityID.EvilBanshee);
		return player;
	}

	/// <summary>
	/// Costs 500 gems. With enough gems but a missing or already purchased character, nothing is
	/// charged, yet the panel still updates. The save key joins the enum name with "Unlocked".
	/// </summary>
	public void PurchaseEntity(){
		if(GetGameManager().GetGems() >= 500){
			PlayerEntity purchasedPlayer = GetPurchasableCharacter();
			if((purchasedPlayer != null) && !purchasedPlayer.IsPlayerPurchased()){
				GetGameManager().AddGems(-500);
				GetFlurryManager().LogGem("PermUnlock" + purchasedPlayer.entityName);
				purchasedPlayer.PurchasePlayer();
				GetSaveManager().SaveData( purchasedPlayer.entityID + "Unlocked" , 1);
			}
			GetUIManager().coreUI.UpdatePanel();
		}
		else{
			GetUIManager().ShowNotification(NotificationType.NotGems , 0 , false);
		}
	}

	public PlayerEntity FindPlayerByEntity(EntityID id){
		for(int i = 0 ; i < allPlayers.Count ; i++){
			if(allPlayers[i].entityID == id){
				return allPlayers[i];
			}
		}
		return null;
	}

	public bool IsPlayerPurchasedByEntityID(EntityID id){
		PlayerEntity player = FindPlayerByEntity(id);
		if(player != null && player.IsPlayerPurchased()){
			return true;
		}
		return false;
	}

	/// <summary>
	/// The boss marker is the distance of the last boss; the next one is 100 further, so marker 200
	/// means the next boss at 300.
	/// </summary>
	public void SaveLastBoss(int amount){
		if(InVillainMode())
			GetSaveManager().SaveData("EvilLastBoss"  , amount);
		else
			GetSaveManager().SaveData("GoodLastBoss"  , amount);
	}

	public int GetNextBossDistance(){
		if(InVillainMode())
			return GetSaveManager().GetSaveData("EvilLastBoss") + 100;
		else
			return GetSaveManager().GetSaveData("GoodLastBoss") + 100;
	}

	/// <summary>
	/// Works like the boss marker: the next event comes 100 after the saved value.
	/// </summary>
	public void SaveLastEvent(int amount){
		if(InVillainMode()){
			GetSaveManager().SaveData("EvilLastEvent"  , amount);
		}
		else
			GetSaveManager().SaveData("GoodLastEvent"  , amount);
	}

	public int GetNextEventDistance(){
		if(InVillainMode())
			return GetSaveManager().GetSaveData("EvilLastEvent") + 100;
		else
			return GetSaveManager().GetSaveData("GoodLastEvent") + 100;
	}

	/// <summary>
	/// The distance is cut to an integer, and the boss check runs first. It fires when the boss is
	/// 4 or fewer units away, or already passed. Example: marker 100, so the boss is at 200; at
	/// distance 197 the gap is 3 and the boss appears at x 6, or -6 in villain mode. The boss
	/// marker is advanced later, when RemoveEnemyEntity removes the boss.
	/// </summary>
	public bool CheckForEvent(){
		int distance = (int)GetGameManager().GetDistance();
		int distanceToNextBoss  = GetNextBossDistance();
		int distanceToNextEvent = GetNextEventDistance();
		if((distanceToNextBoss - distance) <= 4){
			GetGameManager().SetBossMode();
			float newStartPosition = (distanceToNextBoss - distance) * 2;

			if(InVillainMode()){
				newStartPosition *= -1;
			}
			AddBoss(new Vector3(newStartPosition , 0 , 0) , distanceToNextBoss);
			GetUIManager().coreUI.UpdateModeText();
			GetUIManager().coreUI.UpdateMenuButtons();
			return true;
		}
		// While a quest is active, the event is skipped by moving its marker 100 on, and the tower
		// roll still follows.
		if((distanceToNextEvent - distance) <= 4){
			if(!GetQuestManager().IsQuestActive()){
				float newStartPosition = (distanceToNextEvent - distance) * 2;
				if(InVillainMode()){
					newStartPosition *= -1;
				}
				AddEvent(new Vector3(newStartPosition , 0 , 0));
				return true;
			}
			else{
				SaveLastEvent(GetNextEventDistance());
			}
		}
		// While three perks are still locked, one time in towerChance a tower comes instead of a
		// group, where the group's first enemy would stand.
		GetPerkManager().CreateRandomList();
		if(GetPerkManager().GetPerkByOrder(2) != null && UnityEngine.Random.Range(0 , towerChance) == 0){
			AddTower(new Vector3(InVillainMode() ? -5 : 5 , 0 , 0));
			return true;
		}
		return false;
	}

	/// <summary>
	/// The quest giver takes the next entity number, count plus one, and its type is saved under
	/// that number so RestoreEnemy can bring it back.
	/// </summary>
	public void AddEvent(Vector3 newPosition){
		Transform eventTrans = (Transform)Instantiate(questGiverBase.transform , newPosition , Quaternion.identity);
		EnemyEntity newEntity = eventTrans.GetComponent<EnemyEntity>();
		newEntity.Initialize(activeEnemies.Count + 1 , false , 0);
		activeEnemies.Add(newEntity);
		SaveEnemyType(activeEnemies.Count , (int)newEntity.enemyID);
	}

	/// <summary>
	/// Requires the chosen side to have at least one template hero.
	/// </summary>
	public Skeleton GetFirstPlayerSkeleton(bool evil){
		if(evil)
			return evilPlayers[0].GetSkeleton();
		else
			return goodPlayers[0].GetSkeleton();
	}

	/// <summary>
	/// The evil side is built first. The persistent lists are appended, not cleared, so
	/// DestroyBattleLists must run between two calls.
	/// </summary>
	public void CreateBattleEntities(){
		CreateSide(ref battleEvilPlayers , true);
		CreateSide(ref battleGoodPlayers , false);

		for(int i = 0 ; i < battleEvilPlayers.Count ; i++){
			battleEvilPlayersPersistant.Add(battleEvilPlayers[i]);
		}
		for(int i = 0 ; i < battleGoodPlayers.Count ; i++){
			battleGoodPlayersPersistant.Add(battleGoodPlayers[i]);
		}
	}

	/// <summary>
	/// Only unlocked heroes appear. Columns are 0.4 apart and rows cycle 0, -1, -2 by heroNumber %
	/// 3. Good heroes start at x 0 and go left; evil start at x 4 and go right, so the third evil
	/// hero (number 2) stands at (4.8, -2).
	/// </summary>
	void CreateSide(ref List<PlayerEntity> list , bool evil){
		PlayerEntity[] sidePlayers = goodPlayers;
		float xModifier = -0.4f;
		float startValue = 0;
		if(evil){
			xModifier = 0.4f;
			startValue = 4;
			sidePlayers = evilPlayers;
		}
		int heroNumber = 0;
		for(int i = 0 ; i < sidePlayers.Length ; i++){
			if(sidePlayers[i].IsUnlocked()){
				float rowY = (heroNumber % 3) * -1;
				Vector3 newPosition = new Vector3(startValue + xModifier * heroNumber , rowY , 0);
				Transform newPlayer = (Transform)Instantiate(sidePlayers[i].transform , newPosition, Quaternion.identity);
				PlayerEntity entity = newPlayer.GetComponent<PlayerEntity>();
				entity.InitializeForBattle(heroNumber);
				list.Add(entity);
				heroNumber++;
			}
		}
	}

	/// <summary>
	/// The loop starts at index 1, so the primary hero is never listed. The Cyclops and Adventurer
	/// are included even when locked.
	/// </summary>
	public List<PlayerEntity> GetListOfUnlockedHeroes(bool evil){
		PlayerEntity[] sidePlayers = goodPlayers;

		if(evil)
			sidePlayers = evilPlayers;

		List<PlayerEntity> list = new List<PlayerEntity>();

		for(int i = 1 ; i < sidePlayers.Length ; i++){
			if(sidePlayers[i].entityID == EntityID.EvilCyclops || sidePlayers[i].entityID == EntityID.GoodAdventurer){
				list.Add(sidePlayers[i]);
			}
			else if(sidePlayers[i].IsUnlocked()){
				list.Add(sidePlayers[i]);
			}
		}
		return list;
	}

	public void StopBattleMovement(){
		for(int i = 0 ; i < battleGoodPlayers.Count ; i++){
			battleGoodPlayers[i].StopCharge();
		}
		for(int i  = 0 ; i < battleEvilPlayers.Count ; i++){
			battleEvilPlayers[i].StopCharge();
		}
	}

	/// <summary>
	/// Removes one random living hero from the side. When that side is the winner by EvilVictory
	/// and only one hero is left, nobody dies, so the winner keeps a last hero. Returns true once
	/// the side has no living heroes, including when it was already empty.
	/// </summary>
	public bool BattleDie(bool evil){
		if(evil){
			if(battleEvilPlayers.Count > 0){
				if((GetLevelManager().EvilVictory() == true) && (battleEvilPlayers.Count == 1)){
				}
				else{
					PlayerEntity entity = battleEvilPlayers[UnityEngine.Random.Range(0,battleEvilPlayers.Count)];
					entity.BattleDie();
					battleEvilPlayers.Remove(entity);
				}
			}
		}
		else{
			if(battleGoodPlayers.Count > 0){
				if((GetLevelManager().EvilVictory() == false) && (battleGoodPlayers.Count == 1)){
				
				}
				else{
					PlayerEntity entity = battleGoodPlayers[UnityEngine.Random.Range(0,battleGoodPlayers.Count)];
					entity.BattleDie();
					battleGoodPlayers.Remove(entity);
				}
			}
		}

		if(evil){
			if(battleEvilPlayers.Count == 0)
				return true;
		}
		else if(battleGoodPlayers.Count == 0)
			return true;

		return false;
	}

	/// <summary>
	/// Uses the same row and column layout as CreateSide, from x 0 leftwards in hero mode and
	/// rightwards in villain mode, numbering heroes from 1. It appends to activePlayers, so callers
	/// clear the list first, as RefreshGame does with DestroyPlayers.
	/// </summary>
	public void CreatePlayerEntities(){
		PlayerEntity[] sidePlayers = goodPlayers;
		if(InVillainMode())
			sidePlayers = evilPlayers;
		int heroNumber = 0;
		for(int i = 0 ; i < sidePlayers.Length ; i++){
			if(sidePlayers[i].IsPlayerPurchased()){
				float rowY = (heroNumber % 3) * -1;
				Vector3 newPosition = new Vector3(-0.4f * heroNumber , rowY , 0);
				if(InVillainMode()){
					newPosition = new Vector3(0.4f * heroNumber , rowY , 0);
				}
				Transform newPlayer = (Transform)Instantiate(sidePlayers[i].transform , newPosition, Quaternion.identity);
				PlayerEntity entity = newPlayer.GetComponent<PlayerEntity>();
				entity.Initialize(heroNumber + 1);
				activePlayers.Add(entity);
				heroNumber++;
			}
		}
		ApplyCheats();
		PlayersUpdated();
	}

	/// <summary>
	/// No enemy type is saved for the tower here; RefreshEntityNumbers saves types by position
	/// after the next removal.
	/// </summary>
	public void AddTower(Vector3 newPosition){
		Transform newEnemy = (Transform)Instantiate(towerEntity.transform , newPosition, Quaternion.identity);
		EnemyEntity entity = newEnemy.GetComponent<EnemyEntity>();
		entity.Initialize(activeEnemies.Count + 1 , false , 0);
		activeEnemies.Add(entity);
	}

	/// <summary>
	/// nextEventDistance is the boss distance from CheckForEvent; the boss is linked to the
	/// location found for that distance on the current side.
	/// </summary>
	public void AddBoss(Vector3 newPosition , int nextEventDistance){
		Transform newEnemy = (Transform)Instantiate(bossBase.transform , newPosition, Quaternion.identity);
		BossEntity entity = newEnemy.GetComponent<BossEntity>();
		entity.Initialize(activeEnemies.Count + 1 , false , 0);
		GetUIManager().coreUI.SetBossNameText(entity.entityName);
		GetUIManager().coreUI.SetBossIcon(entity.GetSkeleton());
		entity.linkedLocation = GetLevelManager().GetLocationByDistance(nextEventDistance , InVillainMode());
		activeEnemies.Add(entity);
	}
	
	/// <summary>
	/// Pairs with the subscriptions in OnEnable and Initialize.
	/// </summary>
	void OnDisable () {
		GetGameManager().refreshGame -= new GameManager.RefreshGameNow(RefreshGame);

	}

	/// <summary>
	/// Everything is destroyed before CreatePlayerEntities so the lists start empty. Away from the
	/// main location, the primary hero is moved to the location start, which needs at least one
	/// purchased hero.
	/// </summary>
	void RefreshGame(){
		frozen = false;
		DestroyEnemies();
		DestroyPlayers();
		DestroyBattleLists();
		CreatePlayerEntities();
		UnFreezeEnemies();

		GetLevelManager().ExitDoubleMode();
		GetLevelManager().RefreshLocationList();

		if(IsMainLocation()){ //Main
			RestoreEnemies();
		}
		else{
			if(IsBattleLocation()){//Battle
				CreateBattleEntities();
			}
			GetPrimaryPlayer().transform.position = GetLevelManager().activeLocation.startPosition;
		}
		// A marker of 0 means the next event is at 100; it is set back to -75 so the next event
		// comes at 25.
		if(GetNextEventDistance() == 100){
			SaveLastEvent(-75);
		}

		// Moves the event marker on in steps of 100 until the next event is not behind. Example:
		// marker -75 at distance 430 passes 25, 125, 225, 325 and 425, leaving the next event at
		// 525.
		while(GetNextEventDistance() < GetGameManager().GetDistance()){
			SaveLastEvent(GetNextEventDistance());
		}
		GetLevelManager().StartMoving();
	}

	public void FreezeEnemies(){
		frozen = true;
		for(int i = 0 ; i < activeEnemies.Count ; i++){
			activeEnemies[i].SetFrozen(true);
		}
	}

	public void UnFreezeEnemies(){
		frozen = false;
		for(int i = 0 ; i < activeEnemies.Count ; i++){
			activeEnemies[i].SetNotFrozen();
		}
	}

	void DestroyEnemies(){
		for(int i = 0 ; i < activeEnemies.Count ; i++){
			Destroy(activeEnemies[i].gameObject);			
		}
		activeEnemies.Clear();
	}

	void DestroyPlayers(){
		for(int i = 0 ; i < activePlayers.Count ; i++){
			Destroy(activePlayers[i].gameObject);			
		}
		activePlayers.Clear();
	}

	/// <summary>
	/// Throws when no hero is active.
	/// </summary>
	public PlayerEntity GetPrimaryPlayer(){
		return activePlayers[0];
	}

	public PlayerEntity GetPlayerEntityByOrder(int number){
		if(number >= 0 && number < activePlayers.Count && activePlayers[number] != null)
			return activePlayers[number];
		return null;
	}

	public void MainPlayerTap(){
		GetPrimaryPlayer().AttackEnemy();
	}

	/// <summary>
	/// Both sides' primary heroes are marked unlocked on every Initialize.
	/// </summary>
	public void UnlockPrimaryCharacter(){
		GetSaveManager().SaveData(evilPlayers[0].entityID + "Unlocked"  , 1);
		GetSaveManager().SaveData(goodPlayers[0].entityID + "Unlocked"  , 1);
	}

	/// <summary>
	/// Subscribes only when a game manager exists; Initialize subscribes as well.
	/// </summary>
	void OnEnable () {
		if(GetGameManager() != null)
			GameManager.gameManager.refreshGame += new GameManager.RefreshGameNow(RefreshGame);
	}

	/// <summary>
	/// Walks the boss marker forward 100 at a time until the next boss is not behind the current
	/// distance. allPlayers must be filled before CreatePlayerEntities and the UI read the lookups.
	/// </summary>
	public void Initialize(){
		GetGameManager().refreshGame += new GameManager.RefreshGameNow(RefreshGame);

		while(GetNextBossDistance() < GetGameManager().GetDistance()){
			SaveLastBoss(GetNextBossDistance());
		}

		allPlayers.Clear();
		for(int i = 0 ; i < goodPlayers.Length ; i++){
			allPlayers.Add(goodPlayers[i]);
		}
		for(int i = 0 ; i < evilPlayers.Length ; i++){
			allPlayers.Add(evilPlayers[i]);
		}

		UnlockPrimaryCharacter();
		CreatePlayerEntities();
		GetUIManager().coreUI.SetButtons();
	}

	/// <summary>
	/// newEnemyID goes to Initialize: CreateRandomGroup passes 0, and RestoreEnemy passes the saved
	/// type.
	/// </summary>
	public void AddEnemy(Vector3 newPosition , bool start , int newEnemyID){
		Transform newEnemy = (Transform)Instantiate(enemyBase.transform , newPosition, Quaternion.identity);
		EnemyEntity entity = newEnemy.GetComponent<EnemyEntity>();
		entity.Initialize(activeEnemies.Count + 1 , false , newEnemyID);
		activeEnemies.Add(entity);
		if(frozen)
			entity.SetFrozen(true);
		SaveEnemyType(activeEnemies.Count , (int)entity.enemyID);
	}

	/// <summary>
	/// One key per slot number and side, such as "GoodEnemyType2".
	/// </summary>
	public void SaveEnemyType(int enemyNo , int enemyType){
		if(InVillainMode())
			GetSaveManager().SaveData("EvilEnemyType" + enemyNo  , enemyType);
		else
			GetSaveManager().SaveData("GoodEnemyType" + enemyNo  , enemyType);
	}
	
	public int GetEnemyType(int enemyNo){
		if(InVillainMode())
			return GetSaveManager().GetSaveData("EvilEnemyType" + enemyNo);
		else 
			return GetSaveManager().GetSaveData("GoodEnemyType" + enemyNo);
	}

	/// <summary>
	/// Only the front enemy, number 1, halts the level.
	/// </summary>
	public void EnemyStopped(int newEnemyNumber){
		if(newEnemyNumber == 1)
			GetLevelManager().StopMoving();
	}
	
	/// <summary>
	/// LateUpdate writes 0 for an empty slot, which RestoreEnemy treats as no enemy.
	/// </summary>
	public float GetEnemyPosition(int enemyNo){
		if(InVillainMode())
			return GetSaveManager().GetSaveDataFloat("EvilEnemy" + enemyNo);
		else
			return GetSaveManager().GetSaveDataFloat("GoodEnemy" + enemyNo);
	}

	/// <summary>
	/// Slots are restored in order 1 to 3 so entity numbers match list positions; when none was
	/// saved, a new group is made.
	/// </summary>
	public void RestoreEnemies(){
		RestoreEnemy(1);
		RestoreEnemy(2);
		RestoreEnemy(3);
		if(activeEnemies.Count == 0){
			CreateRandomGroup();
		}
	}
	/// <summary>
	/// A saved quest giver comes back as a plain enemy with ID 0 while a quest is active, otherwise
	/// as the quest giver again.
	/// </summary>
	public void RestoreEnemy(int number){
		int type    = GetEnemyType(number);
		float xPos = GetEnemyPosition(number);
		if(xPos != 0){
			if(type == (int)EnemyID.QuestGiver){
				if(GetQuestManager().IsQuestActive())
					AddEnemy(new Vector3(xPos , 0, 0) , true , 0);
				else
					AddEvent(new Vector3 (xPos , 0, 0));
			}
			else
				AddEnemy(new Vector3(xPos , 0, 0) , true , type);
		}
	}

	/// <summary>
	/// Random.Range(1, 4) gives 1 to 3, so the first enemy always appears. Enemies stand at 5, 6
	/// and 7, or at -5, -6 and -7 in villain mode.
	/// </summary>
	public void CreateRandomGroup () {
		int groupSize = UnityEngine.Random.Range(1,4);
		int mod = 1;
		if(InVillainMode())
			mod = -1;
		if(groupSize > 0)
			AddEnemy(new Vector3(5*mod , 0 , 0) , false , 0);
		if(groupSize > 1)
			AddEnemy(new Vector3(6*mod , 0 , 0) , false , 0);
		if(groupSize > 2)
			AddEnemy(new Vector3(7*mod , 0 , 0) , false , 0);
	}

	/// <summary>
	/// number is the 1-based entity number, and nothing happens away from the main location.
	/// Removing a boss ends boss mode and moves the boss marker 100 on. The level moves again
	/// unless the removed enemy was a tower.
	/// </summary>
	public void RemoveEnemyEntity(int number){
		if(IsMainLocation()){
			EnemyEntity entity = activeEnemies[number -1];
			if(entity.GetComponent<BossEntity>() != null){
				GetGameManager().FinishBossMode();
				SaveLastBoss(GetNextBossDistance());
			}
			activeEnemies.RemoveAt(number - 1);
			if(activeEnemies.Count == 0){
				if(!CheckForEvent())
					CreateRandomGroup();
			}
			// The remaining enemies are renumbered so that numbers and saved types match list
			// positions again.
			RefreshEntityNumbers();
			if(entity.GetComponent<TowerEntity>() == null)
				GetLevelManager().StartMoving();
		}
	}

	/// <summary>
	/// Slots beyond the new count keep their old type, but LateUpdate saves position 0 for them, so
	/// RestoreEnemy skips them.
	/// </summary>
	public void RefreshEntityNumbers(){
		for(int i = 0 ; i < activeEnemies.Count ; i++){
			activeEnemies[i].SetEntityNumber(i + 1);
			SaveEnemyType(i + 1 , (int)activeEnemies[i].enemyID);
		}
	}

	public EnemyEntity GetFirstActiveEnemy(){
		if(activeEnemies.Count > 0)
			return activeEnemies[0];
		return null;
	}

	/// <summary>
	/// Counts unlocked heroes among the active instances, not the templates.
	/// </summary>
	public int GetAcitveHeroNumber(){
		int unlockedCount = 0;
		for(int i = 0 ; i < activePlayers.Count ; i++){
			if(activePlayers[i].IsUnlocked()){
				unlockedCount++;
			}
		}
		return unlockedCount;
	}

	public void SaveEnemyPosition(int enemyNo , float xPosition){
		if(InVillainMode())
			GetSaveManager().SaveDataFloat("EvilEnemy" + enemyNo  , xPosition);
		else
			GetSaveManager().SaveDataFloat("GoodEnemy" + enemyNo  , xPosition);
	}

	/// <summary>
	/// Runs after every frame on the main location, saving the x of the first three enemies into
	/// slots 1 to 3 and 0 for each empty slot.
	/// </summary>
	void LateUpdate () {
		if(!IsMainLocation())
			return;
		if(activeEnemies.Count > 0){
			SaveEnemyPosition(1 , activeEnemies[0].transform.position.x);
		}
		else{
			SaveEnemyPosition(1 , 0);
		}
		
		if(activeEnemies.Count > 1){
			SaveEnemyPosition(2 , activeEnemies[1].transform.position.x);
		}
		else{
			SaveEnemyPosition(2 , 0);
		}
		if(activeEnemies.Count > 2){
			SaveEnemyPosition(3 , activeEnemies[2].transform.position.x);
		}
		else{
			SaveEnemyPosition(3 , 0);
		}
	}

	public void PlayersUpdated(){
		GetCameraManager().UpdateCamera();
	}

	public void UpdatePlayers(){
		for(int i = 0 ; i < activePlayers.Count ; i++){
			activePlayers[i].UpdatePlayer();
		}
	}

	/// <summary>
	/// Searches the active instances only; null when the hero is not on the field.
	/// </summary>
	public PlayerEntity FindActivePlayerEntityByID(EntityID entityIDToCheck){
		for(int i = 0 ; i < activePlayers.Count ; i++){
			if(activePlayers[i].entityID == entityIDToCheck){
				return activePlayers[i];
			}
		}
		return null;
	}
}
