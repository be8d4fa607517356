/*
 * A hero that attacks on a repeating timer, computes its own damage and costs, and keeps its
 * level, unlock and purchase state in the save manager under keys made of entityID plus a suffix.
 * OnEnable starts a randomly staggered attack loop that calls AttackEnemy outside battles or
 * BattleAttack during them. AttackEnemy scales GetDamage by critical hits and enemy-specific
 * bonuses before damaging the first active enemy. Unlock and Upgrade spend gold or gems, then
 * write the save keys and refresh visibility through UpdatePlayer. Initialize sets the entity
 * number, and number 1 marks the main hero, whose damage, costs and tap handling differ.
 */
using UnityEngine;
using System.Collections;

public class PlayerEntity : GameEntity {
	
	//-----------------------------------------COMPONENTS---------------------------------------------------
	public float attackSpeed = 1.0f;

	public EntityID entityID;
	/// <summary>
	/// Set by Initialize; the value 1 makes IsMain true, which switches damage, upgrade cost and
	/// attack handling to the main hero's rules.
	/// </summary>
	int entityNumber;
	public double baseDamage;
	public double baseUnlockCost;
	public string playerClass;
	public string desc;

	public string unlockMessage1;
	public string unlockMessage2;

	public int gemCost;

	public ParticleSystem weaponEmitter;

	/// <summary>
	/// When false the hero is premium: GetDamage returns a share of the team's DPS instead of its
	/// own scaling, and ownership is read from the "Purchased" save key.
	/// </summary>
	public bool purchased	= true;

	public Conversation unlockConversation;

	/// <summary>
	/// Set by InitializeForBattle; it makes Update run charge and fade instead of scaling, and
	/// keeps the attack loop from calling AttackEnemy.
	/// </summary>
	public bool battler;
	/// <summary>
	/// Target scale that Update eases towards when not in battle; SetToGrow, SetToShrink and the
	/// tiny cheat change it.
	/// </summary>
	private Vector3 growSize		= new Vector3 (1, 1, 1);
	private Vector3 battlePosition	= new Vector3 (0, 0, 0);

	/// <summary>
	/// Lerp factor for the scale easing: zero on the first frame after SetToGrow or SetToShrink,
	/// then the previous frame's deltaTime.
	/// </summary>
	private float growTime;

	private bool battleDie;
	private bool battleFade;

	private bool tiny;

	public AchievementID levelAchievement;

	//----------------------------------------ENTITY STUFF------------------------------------------------

	public string GetPlayerDesc () {
		return desc;
	}

	public string GetPlayerCLass () {
		return playerClass;
	}
	
	public void Reset () {
		// Level drops to 0, which also re-checks the level achievement; the Unlocked flag is
		// cleared only for purchased heroes.
		SetLevel (0);
		
		// Lock player up
		if (purchased) {
			GetSaveManager ().SaveData (entityID + "Unlocked", 0);
		}
	}

	//-------------------------------COMMON ATTACKED SYSTEM PARTS----------------------------------------

	public void TurnOnWeaponEmitters () {
		if (weaponEmitter != null) {
			weaponEmitter.Play ();
		} 
	}
	
	public void TurnOffWeaponEmitters () {
		if (weaponEmitter != null) {
			weaponEmitter.Stop ();
		}
	}

	public IEnumerator StartAttackIEnumerator () {
		// A random 0 to 1 second delay staggers heroes so they don't all swing on the same frame.
		yield return new WaitForSeconds (Random.Range (0.0f, 1.0f));
		StartCoroutine (AttackIEnumerator ());
	}

	public IEnumerator AttackIEnumerator () {
		yield return new WaitForSeconds (attackSpeed);

		if (GetLevelManager ().Battling ()) {
			if (!GetLevelManager().IsBattleOver ()) {
				BattleAttack ();
			}
		} else {
			// Outside battles only non-main heroes that are not battlers auto-attack here.
			if (!IsMain () && !battler) {
				AttackEnemy ();
			}
		}
		// Each run starts the next, so the loop continues until StopAllCoroutines in OnEnable,
		// OnDisable or OnDestroy.
		StartCoroutine (AttackIEnumerator ());
	}

	//-------------------------------------PLAYER SPECIFIC STUFF---------------------------------------------

	public void PurchasePlayer () {
		if (!purchased) {
			GetSaveManager ().SaveData (entityID + "Purchased", 1);
		}
	}

	public bool IsPlayerPurchased () {
		// A regular hero always counts as purchased; a premium one only once its "Purchased" key
		// is nonzero.
		if (!purchased && GetSaveManager ().GetSaveData (entityID + "Purchased") == 0) {
			return false;
		}
		return true;
	}

	public double GetDPS () {
		// Damage per second is damage per swing over the swing interval, e.g. 50 damage every 0.5
		// seconds gives 100.
		return (GetDamage () / attackSpeed);
	}
		
	public int GetEntityNumber () {
		return entityNumber;
	}
	
	public bool IsMain () {
		if (entityNumber == 1) {
			return true;
		} else {
			return false;
		}
	}
	
	public void AttackEnemy () {
		
		if (!IsMainLocation()) {
			return;
		}
		
		// If the enemy is indestructable don't touch it
		if (GetEntityManager ().GetFirstActiveEnemy () != null && GetEntityManager ().GetFirstActiveEnemy ().indestructable && GetEntityManager ().GetFirstActiveEnemy ().IsBoss ()) {
			return;
		}
		
		// MAIN HERO specific action
		if (IsMain ()) {
			// Fire weapon
			GetSoundManager ().PlayTapSound ();
			
			// Progress to tutorial
			GetLevelManager ().RegisterATap ();
			// The tutorial counter rises by one per main-hero attack and stops at 5.
			if (GetSaveManager ().GetSaveData ("Tutorial") < 5) {
				GetSaveManager ().SaveData ("Tutorial", GetSaveManager ().GetSaveData ("Tutorial") + 1);
			}
			
			// Evil things, which need an enemy to curse
			if (InVillainMode () && GetEntityManager ().GetFirstActiveEnemy () != null) {
				// Curse to sheep
				Research findResearch = GetResearchManager ().FindResearchByID (ResearchID.EvilCursesSheep);
				// Random.Range on ints yields 0 to 99, so the chance in percent is the research
				// value scaled by the curse bonus, e.g. value 10 with a 50% bonus gives 15, a 15%
				// chance. Bosses cannot become sheep.
				if (!GetEntityManager ().GetFirstActiveEnemy ().IsBoss () && findResearch.IsUnlocked () && Random.Range (0, 100) < (findResearch.GetEffectValue (false) * (1.0f + (GetLevelManager ().GetBonus (BonusID.BonusChanceOfCurses) / 100.0f)))) {
					GetEntityManager ().GetFirstActiveEnemy ().BecomeSheep ();
				}
				
				// Poison Curse
				findResearch = GetResearchManager ().FindResearchByID (ResearchID.EvilCursesPoison);
				if (findResearch.IsUnlocked () && Random.Range (0, 100) < (findResearch.GetEffectValue (false) * (1.0f + (GetLevelManager ().GetBonus (BonusID.BonusChanceOfCurses) / 100.0f)))) {
					// The damage argument is twice the team DPS scaled by the poison bonus, e.g.
					// 1000 DPS with a 50% bonus gives 3000.
					GetEntityManager ().GetFirstActiveEnemy ().PoisonEnemy (6, GetEntityManager ().GetTotalDPS (true) * 2 * (1.0f + (GetLevelManager ().GetBonus (BonusID.BonusPoisonDamage) / 100.0f)));
				}
				
				// Freeze Curse
				findResearch = GetResearchManager ().FindResearchByID (ResearchID.EvilCursesFreeze);
				if (findResearch.IsUnlocked () && Random.Range (0, 100) < (findResearch.GetEffectValue (false) * (1.0f + (GetLevelManager ().GetBonus (BonusID.BonusChanceOfCurses) / 100.0f)))) {
					GetEntityManager ().GetFirstActiveEnemy ().SetFrozen (false);
				}
			}
		} else {
			GetSoundManager ().PlayAttackSound (weaponType);
		}
		
		// Trigger attack animation
		animator.SetTrigger ("TriggerCombatAction");
		
		// Grab the current damage
		double calculatedDamage = GetDamage ();
		
		// The quick attack plays only while the auto-tap spell is active on the main hero.
		if (GetSpellManager ().IsSpellActive (ResearchID.EvilSpellAutoTap) && IsMain ()) {
			animator.SetTrigger ("TriggerQuickAttack");
		} else {
			animator.SetTrigger ("TriggerAttack");
		}
		
		// Critically Attack
		if (IsCriticalHit ()) {
			// A critical hit deals ten times the damage and spawns floating text 0.4 units above
			// the hero showing that amount.
			calculatedDamage *= 10;
			Transform newCrit = Instantiate (GetUIManager ().criticalText.transform, transform.position + new Vector3 (0.0f, 0.4f, 0.0f), Quaternion.identity) as Transform;
			newCrit.GetComponent<CriticalText> ().Initalize (calculatedDamage);
		}
		
		// Get the enemy
		EnemyEntity entityEnemy = GetEntityManager ().GetFirstActiveEnemy ();
		// Enemy bonuses stack by multiplication, e.g. an orc boss with a 20% boss bonus and 10%
		// orc bonus takes 1.2 × 1.1 = 1.32 times the damage.
		if (entityEnemy != null) {
			if (entityEnemy.IsBoss ()) {
				calculatedDamage *= 1.0 + (GetLevelManager ().GetBonus (BonusID.BonusBossDamage) / 100.0f);
			}
			
			if (entityEnemy.race == CreatureRace.Orc) {
				calculatedDamage *= 1.0 + (GetLevelManager ().GetBonus (BonusID.BonusDamageToOrcs) / 100.0f);
			}
			
			if (entityEnemy.role == CreatureRole.Farmer) {
				calculatedDamage *= 1.0 + (GetLevelManager ().GetBonus (BonusID.BonusDamageToFarmers) / 100.0f);
			}
			
			entityEnemy.DamageEntity (calculatedDamage);
		}
	}
	
	private bool IsCriticalHit () {
		// With no bonus the threshold is 1, so only a roll of 0 crits, a 1% chance; a 100% bonus
		// raises it to 2, a 2% chance.
		if (Random.Range (0, 100) < (1.0f * (1.0f + (GetLevelManager ().GetBonus (BonusID.BonusCriticalChance) / 100.0f)))) {
			return true;
		} else {
			return false;
		}
	}

	//---------------------BATTLE------------------

	public void InitializeForBattle (int newEntityNumber) {
		battler = true;

		animator.SetInteger ("WeaponType", (int)weaponType);

		// Facing direction
		if (IsEvil ()) {
			transform.eulerAngles = new Vector3 (0, 180, 0);
		} else {
			transform.eulerAngles = new Vector3 (0, 0, 0);
		}

		float gapX = 1.7f;

		if (evil) {
			gapX = -1.7f;
		}
		
		// Heroes are spaced in three columns 0.4 apart, e.g. number 5 gives row 2 and an offset of
		// 2.5, or -2.5 for an evil hero.
		float row	= newEntityNumber % 3;

		if (evil) {
			gapX -= (row * 0.4f);
		} else {
			gapX += (row * 0.4f);
		}

		battlePosition		= transform.position + new Vector3 (gapX, 0, 0);
	}

	/// <summary>
	/// Battlers charge and fade; everyone else only eases scale towards growSize.
	/// </summary>
	void Update() {
		if (battler) {
			Fade ();
			BattleCharge ();
		} else {
			transform.localScale = Vector3.Lerp (transform.localScale, growSize, growTime);
			growTime = Time.deltaTime;
		}
	}

	//------------------------------------Generic Animation

	public void SetTiny (bool state) {
		tiny = state;
	}

	/// <summary>
	/// A tiny hero's sizes are half a normal one's: grow goes to 1 instead of 2, shrink to 0.5
	/// instead of 1.
	/// </summary>
	public void SetToGrow () {
		if (tiny) {
			growSize = new Vector3 (1, 1, 1);
			growTime = 0;
		} else {
			growSize = new Vector3 (2, 2, 2);
			growTime = 0;
		}
	}
	
	public void SetToShrink () {
		if (tiny) {
			growSize = new Vector3 (0.5f, 0.5f, 0.5f);
			growTime = 0;
		} else {
			growSize = new Vector3 (1, 1, 1);
			growTime = 0;
		}
	}

	//--------------------------------------Battle System

	private void Fade () {
		if (battleFade) {
			if (GetSkeleton() != null) {
				GetSkeleton().Fade ();
			}
		}
	}
	
	private void BattleCharge () {
		// Charging moves the hero only while the level manager is charging and the battle has not
		// yet begun; each frame covers a deltaTime share of the remaining distance, so the
		// approach slows near battlePosition.
		if (GetLevelManager ().IsCharging () && !GetLevelManager ().Battling ()) {
			if (!battleDie) {
				animator.SetFloat ("VelocityX", 3);
				transform.position = Vector3.Lerp (transform.position, battlePosition, (Time.deltaTime * 1.0f));
			}
		}
	}

	public void StopCharge () {
		if (!battleDie) {
			animator.SetFloat ("VelocityX", 0);
		}
	}

	/// <summary>
	/// Once battleDie is set, charging, StopCharge and BattleAttack do nothing; fading starts 3 to
	/// 5 seconds later through DeathIEnumerator.
	/// </summary>
	public void BattleDie () {
		battleDie = true;
		animator.SetInteger ("Health", 0);
		animator.SetTrigger ("TriggerHurt");
		StartCoroutine (DeathIEnumerator ());
	}

	IEnumerator DeathIEnumerator () {
		yield return new WaitForSeconds (3.0f + Random.Range (0.0f, 2.0f));
		battleFade = true;
	}
	
	public void BattleAttack () {
		if (!battleDie) {
			GetSoundManager ().PlayAttackSound (weaponType);
			animator.SetTrigger ("TriggerCombatAction");
			animator.SetTrigger ("TriggerQuickAttack");
		}
	}

	//-------------------------------INITIALIZE---------------------------------------
	

	public void Initialize (int newEntityNumber) {
		// Facing is 0 degrees at the main location and 180 elsewhere, and villain mode swaps the
		// two.
		entityNumber = newEntityNumber;
		
		// Weapon type
		animator.SetInteger ("WeaponType", (int)weaponType);

		// Facing direction
		if (IsMainLocation()) {
			transform.eulerAngles = new Vector3 (0, 0, 0);
		} else {
			transform.eulerAngles = new Vector3 (0, 180, 0);
		}

		// Villain mode
		if (InVillainMode()) {
			if (IsMainLocation()) {
				transform.eulerAngles = new Vector3 (0, 180, 0);
			} else {
				transform.eulerAngles = new Vector3 (0, 0, 0);
			}
		}

		// Tiny size for cheat
		if (GetCheatManager ().GetCheatByID (CheatID.CheatTiny).IsCheatActive ()) {
			// The tiny cheat starts the hero at half its normal target scale.
			growSize = new Vector3 (0.5f, 0.5f, 0.5f);
		}

		CheckLevelAchievement ();
		UpdatePlayer ();
	}

	//--------------------------------------------SETUP AND DISCONNECT--------------------------
	
	void OnEnable () {
		// Stopping coroutines before starting a new attack loop keeps repeated enables from
		// running parallel loops.
		GameManager.gameManager.levelManager.moving += Moving;
		StopAllCoroutines ();
		StartCoroutine (StartAttackIEnumerator ());
	}
	
	void OnDisable () {
		GameManager.gameManager.levelManager.moving -= Moving;
		StopAllCoroutines ();
	}
	
	void OnDestroy () {
		StopAllCoroutines ();

		GameManager.gameManager.levelManager.moving -= Moving;
	}

	//--------------------------------------PLAYER-------------------------------------
	
	public void UpdatePlayer () {
		Moving ();
		
		// Away from the main location only the main hero stays active; deactivating triggers
		// OnDisable, which halts the attack loop.
		if (!IsMainLocation () && !IsMain ()) {
			if (gameObject.activeSelf) {
				gameObject.SetActive (false);
			}
			return;
		}
		
		if (IsUnlocked ()) {
			// Show
			if (!gameObject.activeSelf) {
				gameObject.SetActive (true);
			}
		} else {
			// Hide
			if (gameObject.activeSelf) {
				gameObject.SetActive (false);
			}
		}
	}
	
	//------------------UPGRADE--------------------
	public double GetDPSModifierForPremium () {
		// A premium hero's damage is a share of team DPS, 50% plus one point per level, e.g. level
		// 10 gives 60%.
		return (GetEntityManager().GetTotalDPSWithoutPurchase (InVillainMode ()) * ((50.0f + GetLevel()) / 100.0f));
	}

	//--------------------------------------HERO MOVEMENT--------------------------------
	
	override public void Moving () {
		if (GetLevelManager().IsMoving ()) {
			animator.SetFloat ("VelocityX", 3);
		} else {
			animator.SetFloat ("VelocityX", 0);
		}
	}
	
	//------------------UNLOCK--------------------
	
	public bool IsUnlocked () {
		if (GetSaveManager().GetSaveData(entityID + "Unlocked") == 1) {
			return true;
		} else {
			return false;
		}
	}
	
	public void Unlock (bool withGems) {
		bool unlocked = false;
		
		// The gem path shows a notification when short of gems; the gold path fails without one.
		if (withGems) {
			// Try to pay with Gems
			if (GetGameManager().GetGems() >= gemCost) {
				GetGameManager().AddGems (gemCost * -1);
				GetFlurryManager ().LogGem ("TempUnlock" + entityID);
				unlocked = true;
			} else {
				GetUIManager().ShowNotification (NotificationType.NotGems, 0, false);
			}
		} else {
			if (GetGameManager().GetGold() >= GetUnlockCost()) {
				GetGameManager().AddGold (GetUnlockCost () * -1);
				unlocked = true;
			}
		}
		
		// Unlock
		if (unlocked) {
			UnlockPostChecks ();
		}
	}
	
	/// <summary>
	/// Writes the unlock flag and refreshes the hero, team and buttons without charging anything;
	/// Unlock calls it only after payment.
	/// </summary>
	public void UnlockPostChecks () {
		GetSaveManager().SaveData (entityID + "Unlocked", 1);
		
		if (!purchased) {
			// Unlocking a premium hero switches the hero UI to page 1.
			GetUIManager ().coreUI.heroUI.ChangePageNumber (1);
		}
		
		UpdatePlayer ();
		GetEntityManager().PlayersUpdated ();
		
		// Show Message
		if (IsMainLocation ()) {
			GetMessageManager().RequestNewMessage (unlockMessage1);
			GetMessageManager().RequestNewMessage (unlockMessage2);
			
			GetConversationManager().FinishConversation ();
			
			if (unlockConversation != null) {
				GetConversationManager().StartUnlockConversation (unlockConversation);
			}
		}
		
		GetUIManager ().coreUI.SetButtons ();
	}
	
	public void Upgrade () {
		// Make sure we can afford this upgrade
		if (GetGameManager().GetGold() >= GetUpgradeCost()) {
			// Make the payment
			GetGameManager().AddGold (GetUpgradeCost () * -1);
			
			// Increase Player Level
			SetLevel (GetLevel () + 1);
		}
	}
	
	//---------------------LEVELS AND ACHIEVEMENTS---------------------
	
	public int GetLevel () {
		return (GetSaveManager().GetSaveData (entityID + "Level"));
	}
	
	public void SetLevel (int amount) {
		GetSaveManager().SaveData (entityID + "Level", amount);
		CheckLevelAchievement ();
	}
	
	public void CheckLevelAchievement () {
		// The achievement gets the level plus one, matching the level+1 used in the damage and
		// cost formulas.
		GetAchievementManager ().CompleteAchievement (levelAchievement, GetLevel () + 1);
	}
	
	//------------------COSTS----------------------
	
	public double GetDamage () {
		if (!purchased) {
			return GetDPSModifierForPremium ();
		}

		// Base Damage
		double newDamage = baseDamage * GetModifier (GetLevel() + 1, 1.18f) * (1 + (GetGameManager ().GetSwapModifier () + GetGameManager ().GetPrestigeDPSBonus ()));
		
		// More scaling as more heroes are unlocked, slate clearing!
		if (IsMain ()) {
			double totalDamage = GetEntityManager().GetTotalDPS (InVillainMode());
			// The main hero adds 1/25 of team DPS plus 1/2500 of it per level, e.g. 10000 DPS at
			// level 5 adds 400 + 20 = 420.
			newDamage += (totalDamage / 25.0f) + ((totalDamage / 2500.0f) * GetLevel ());
		}
		
		// Taps and other DPS boosts
		if (IsMain ()) {
			newDamage *= 1.0 + (GetLevelManager().GetBonus(BonusID.BonusTapDamage) / 100.0f);
			
			if (GetSpellManager().IsSpellActive(ResearchID.EvilSpellGiant)) {
				newDamage += GetEntityManager().GetTotalDPS (InVillainMode());
			}
		} else {
			// Damage
			newDamage *= 1.0 + (GetLevelManager().GetBonus(BonusID.BonusDPS) / 100.0f) + GetQuestManager().GetQuestDPSBoost ();
			
			// Goblin
			if (race == CreatureRace.Goblin) {
				newDamage *= 1.0 + (GetLevelManager().GetBonus(BonusID.BonusGoblinDamage) / 100.0f);
			}
			
			// Cat Lady
			if (gender == CreatureGender.Female) {
				newDamage *= 1.0 + (GetLevelManager().GetBonus(BonusID.BonusGirlPower) / 100.0f);
			}
			
			if (GetGameManager().GainVideoDPSBoost()) {
				newDamage *= 1.5;
			}
		}
		
		return newDamage;
	}
	
	public double GetUpgradeCost () {
		if (IsMain ()) {
			// Upgrades start from half the unlock cost; the main hero's cost grows with factor
			// 1.28 and the others' with 1.30.
			return ((baseUnlockCost / 2.0f) * GetModifier (GetLevel () + 1, 1.28f));
		} else {
			return ((baseUnlockCost / 2.0f) * GetModifier (GetLevel () + 1, 1.30f));
		}
	}
	
	public double GetUnlockCost () {
		return baseUnlockCost;
	}
	
	public double GetCost () {
		// Locked heroes show the flat unlock cost, unlocked ones the cost of the next level.
		if (IsUnlocked ()) {
			return GetUpgradeCost ();
		} else {
			return GetUnlockCost ();
		}
	}
}
