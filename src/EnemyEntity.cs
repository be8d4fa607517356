/*
 * Drives one enemy in a level that moves. Initialize picks its look (a copied hero for a boss, a
 * skin gated by distance otherwise), sets its health and an optional bar on its head, and starts
 * the spawn invulnerability timer. Damage from hits and from poison ticks once per second goes
 * through DamageEntity, which scales it by the level's modes and by freezing, and calls Dead when
 * health reaches zero. Dead pays out gold coins and boss points, updates kill and quest counters
 * and starts the timed fade and destroy. Coroutines drive attacks, freezing, poison and death,
 * while LateUpdate moves the enemy each frame and reports it in range at the x position given by
 * its entity number.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyEntity : GameEntity
{
    public EnemyID enemyID;

    public bool indestructable = false;

    /// <summary>
    /// entityNumber is the key passed to the entity manager on removal and stopping, and LateUpdate
    /// also reads it as the x coordinate where the enemy halts, negated in villain mode.
    /// </summary>
    private int entityNumber;

    public float moveSpeed;

    public ProgressBar progressBar;

    public double maxHealth;

    /// <summary>
    /// Current health; it starts at maxHealth in Initialize and falls through DamageEntity, with
    /// zero or below meaning death.
    /// </summary>
    private double tempHealth;

    private bool dead;

    private bool fade = false;

    public float deathTime = 5f;

    private bool boss = false;

    private bool gameEvent = false;

    private bool frozen = false, sheep = false, ghosted = false;

    public Transform ice;

    /// <summary>
    /// poisonCount holds the remaining one-second ticks and poisonDamage the amount dealt per tick;
    /// a count above zero marks poison as active.
    /// </summary>
    private double poisonDamage = 0, poisonCount = 0;

    public Expandable poisonMasterHolder;

    public Expandable poisonSubHolder;

    public EnemySkin[] goodSkins, evilSkins;

    /// <summary>
    /// Only ordinary enemies turn into sheep, and only once; the change costs a quarter of current
    /// health, so 400 becomes 300, and swaps to the shared sheep skeleton.
    /// </summary>
    public void BecomeSheep()
    {
        if (!IsBoss() && !IsGameEvent() && sheep == false)
        {
            sheep = true;
            if (tempHealth > 0)
            {
                tempHealth *= 0.75;
            }
            GetSkeleton().SwapSkeleton(GetEntityManager().sheepSkeleton);
        }
    }

    public double GetTempHealth()
    {
        return tempHealth;
    }

    public bool IsGameEvent()
    {
        return gameEvent;
    }

    public bool IsBoss()
    {
        return boss;
    }

    public bool IsFrozen()
    {
        return frozen;
    }

    /// <summary>
    /// Animator speed is restored only when the enemy was frozen; Moving is then rerun so the
    /// velocity parameter matches the level state again.
    /// </summary>
    public void SetNotFrozen()
    {
        if (frozen == true)
        {
            animator.speed = 1f;
        }
        frozen = false;
        Moving();
        if (ice != null)
        {
            ice.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// longFreeze true leaves the enemy frozen until SetNotFrozen is called elsewhere; otherwise it
    /// thaws after five seconds. Animator speed 0 holds the current pose.
    /// </summary>
    public void SetFrozen(bool longFreeze)
    {
        frozen = true;
        animator.speed = 0f;
        if (ice != null)
        {
            ice.gameObject.SetActive(true);
        }
        if (!longFreeze)
        {
            StartCoroutine(UnFreezeIEnumerator());
        }
    }

    public IEnumerator UnFreezeIEnumerator()
    {
        yield return new WaitForSeconds(5f);
        SetNotFrozen();
    }

    private void OnEnable()
    {
        // These subscriptions pair with the removals in OnDisable, so a disabled enemy receives
        // neither refresh nor movement events.
        GameManager.gameManager.refreshGame += DestroyImmediate;
        GameManager.gameManager.levelManager.moving += Moving;
    }

    private void OnDisable()
    {
        GameManager.gameManager.refreshGame -= DestroyImmediate;
        GameManager.gameManager.levelManager.moving -= Moving;
    }

    public override void OnAwake()
    {
        GetGameManager().refreshGame += DestroyImmediate;
        // The attack loop starts after a random delay of up to one second so enemies spawned
        // together don't attack in step.
        StartCoroutine(StartAttackIEnumerator());
    }

    public IEnumerator StartAttackIEnumerator()
    {
        yield return new WaitForSeconds(UnityEngine.Random.Range(0, 1f));
        StartCoroutine(AttackIEnumerator());
    }

    public void PoisonEnemy(int newPoisonCount, double newPoisonDamage)
    {
        // A new poison is ignored while one is still ticking; poison is accepted again only after
        // the count falls to zero.
        if (poisonCount <= 0)
        {
            poisonCount = newPoisonCount;
            poisonDamage = newPoisonDamage;
            poisonMasterHolder.Expand();
            StartCoroutine(PoisonIEnumerator());
        }
    }

    public IEnumerator PoisonIEnumerator()
    {
        yield return new WaitForSeconds(1);
        // Each run waits one second and deals one tick through DamageEntity, so the mode
        // multipliers and invulnerability apply. It then schedules the next run while ticks
        // remain. Example: a count of 3 deals damage at 1, 2 and 3 seconds, then the holder
        // shrinks.
        if (poisonCount > 0)
        {
            poisonCount -= 1;
            DamageEntity(poisonDamage);
            poisonSubHolder.ExpandAndShrink();
            if (poisonCount > 0)
            {
                StartCoroutine(PoisonIEnumerator());
            }
            else
            {
                poisonMasterHolder.Shrink();
            }
        }
    }

    public IEnumerator AttackIEnumerator()
    {
        yield return new WaitForSeconds(1f);
        // The loop fires every second for the enemy's lifetime and restarts itself whether or not
        // it attacked; attacks are skipped while the level moves or the enemy is a game event,
        // dead or frozen.
        if (!IsGameEvent() && !GetLevelManager().IsMoving() && !IsDead() && !IsFrozen())
        {
            animator.SetTrigger("TriggerCombatAction");
            animator.SetTrigger("TriggerQuickAttack");
        }
        StartCoroutine(AttackIEnumerator());
    }

    public void SetEntityNumber(int newEntityNumber)
    {
        entityNumber = newEntityNumber;
    }

    private void OnDestroy()
    {
        GameManager.gameManager.levelManager.moving -= Moving;
        GetGameManager().refreshGame -= DestroyImmediate;
    }

    private void DestroyImmediate()
    {
        // On a game refresh only enemies that are already dead are cleared at once, which also
        // stops their fade and poison coroutines; living enemies stay.
        if (IsDead())
        {
            StopAllCoroutines();
            Destroy(gameObject);
        }
    }

    public override void Moving()
    {
        // A frozen enemy keeps its current velocity parameter; ghosted enemies always animate at
        // walking speed because they keep drifting.
        if (IsFrozen())
        {

        }
        else if (ghosted)
        {
            animator.SetFloat("VelocityX", 3f);
        }
        else if (GetLevelManager().IsMoving())
        {
            animator.SetFloat("VelocityX", 3f);
        }
        else
        {
            animator.SetFloat("VelocityX", 0f);
        }
    }

    public virtual void SetMaxHealth()
    {
        maxHealth = GetGameManager().GenerateEnemyMaxHealth();
    }

    public double GetMaxHealth()
    {
        return maxHealth;
    }

    public EnemySkin GetEnemySkinBasedOnID(EnemyID enemyID)
    {
        EnemySkin[] enemySkins = goodSkins;
        // Villain mode searches the evil skin list instead of the good one; null is returned when
        // no skin carries the ID.
        if (InVillainMode() == true)
        {
            enemySkins = evilSkins;
        }
        for (int x = 0; x < enemySkins.Length; x++)
        {
            if (enemyID == enemySkins[x].enemyID)
            {
                return enemySkins[x];
            }
        }
        return null;
    }

    public EnemySkin GetEnemySkinBasedOnDistance(int newEnemyID)
    {
        List<EnemySkin> enemiesToChooseFrom = new List<EnemySkin>();
        double distance = GetGameManager().GetDistance();
        EnemySkin[] enemySkins = goodSkins;
        if (InVillainMode() == true)
        {
            enemySkins = evilSkins;
        }
        // Only skins whose skeleton's minimum distance has been reached are candidates, so at
        // least one must qualify, or the random pick indexes an empty list.
        for (int x = 0; x < enemySkins.Length; x++)
        {
            if (distance >= enemySkins[x].GetSkeleton().minDistance)
            {
                enemiesToChooseFrom.Add(enemySkins[x]);
            }
        }
        // An ID of zero means no request; a nonzero ID that isn't among the candidates also falls
        // back to a random candidate.
        if (newEnemyID != 0)
        {
            for (int x = 0; x < enemiesToChooseFrom.Count; x++)
            {
                if ((int)enemiesToChooseFrom[x].enemyID == newEnemyID)
                {
                    return enemiesToChooseFrom[x];
                }
            }
        }
        return enemiesToChooseFrom[Random.Range(0, enemiesToChooseFrom.Count)];
    }

    public void Initialize(int newEntityNumber, bool start, int newEnemyID)
    {
        SetEntityNumber(newEntityNumber);
        // Normal enemies are turned 180 degrees so local right points to negative x; in villain
        // mode they face the other way. LateUpdate relies on this when it translates along
        // Vector3.right.
        transform.eulerAngles = new Vector3(0, 180, 0);
        if (InVillainMode() == true)
        {
            transform.eulerAngles = new Vector3(0, 0, 0);
        }
        if (GetComponent<BossEntity>() != null)
        {
            boss = true;
            bool copyEvilHeroes = false;
            // The field fade is still false at this point, so the flag is true only when villain
            // mode is off. It picks which list of unlocked heroes the boss copies, and that list
            // must not be empty or Random.Range returns 0 and the index fails.
            if (InVillainMode() == fade)
            {
                copyEvilHeroes = true;
            }
            List<PlayerEntity> listOfHeroes = GetEntityManager().GetListOfUnlockedHeroes(copyEvilHeroes);
            PlayerEntity heroToMimic = listOfHeroes[UnityEngine.Random.Range(0, listOfHeroes.Count)];
            entityName = heroToMimic.entityName;
            GetSkeleton().SwapSkeleton(heroToMimic.GetSkeleton());
        }
        else if (GetComponent<GameEvent>() != null)
        {
            gameEvent = true;
            GetSkeleton().SwapSkeleton(GetEnemySkinBasedOnDistance(newEnemyID).GetSkeleton());
        }
        else
        {
            // Only ordinary enemies copy their ID, gender, role and race from the chosen skin;
            // enemyID then drives quest matching in CheckToProgressQuest.
            EnemySkin newSkin = GetEnemySkinBasedOnDistance(newEnemyID);
            GetSkeleton().SwapSkeleton(newSkin.GetSkeleton());
            enemyID = newSkin.enemyID;
            gender = newSkin.gender;
            role = newSkin.role;
            race = newSkin.race;
        }
        // The health bar is spawned 0.8 units above the enemy and parented to the skeleton's head
        // so it follows the animation; bosses and game events get none.
        if (GetSkeleton().head.transform != null && !IsBoss() && !IsGameEvent())
        {
            Transform newHealthBar = Instantiate(GetEntityManager().enemyHealthBar.transform, transform.position + new Vector3(0, 0.8f, 0), Quaternion.identity);
            newHealthBar.SetParent(GetSkeleton().head.transform);
            progressBar = newHealthBar.GetComponent<ProgressBar>();
        }
        Moving();
        // SetMaxHealth must run before tempHealth is filled, since it sets the value GetMaxHealth
        // returns; subclasses may override it.
        SetMaxHealth();
        tempHealth = GetMaxHealth();
        SetNotFrozen();
        if (progressBar != null)
        {
            progressBar.UpdateProgressBar((float)tempHealth, (float)GetMaxHealth());
        }
        // Enemies spawned after the start get 0.75 seconds of invulnerability. Bosses, game
        // events and towers instead stay indestructible until something else clears the flag.
        if (!start)
        {
            indestructable = true;
            if (!IsBoss() && !IsGameEvent() && GetComponent<TowerEntity>() == null)
            {
                StartCoroutine(InvunerabilityCooldown());
            }
        }
    }

    private IEnumerator InvunerabilityCooldown()
    {
        yield return new WaitForSeconds(0.75f);
        indestructable = false;
    }

    public float GetMoveSpeed()
    {
        return moveSpeed;
    }

    public bool IsDead()
    {
        return dead;
    }

    public virtual void OnDamage()
    {

    }

    public void DamageEntity(double newDamage)
    {
        // OnDamage runs even when the hit is then ignored because of invulnerability or death.
        OnDamage();
        if (indestructable == true)
        {
            return;
        }
        if (!IsDead())
        {
            // The multipliers stack: 10 damage in double mode on a frozen enemy in doom mode
            // becomes 10 × 2 × 2 × 25 = 1000. The scaled value is what the DPS tracker receives.
            if (GetLevelManager().IsInDoubleMode())
            {
                newDamage *= 2;
            }
            if (IsFrozen())
            {
                newDamage *= 2;
            }
            if (GetLevelManager().DoomMode())
            {
                newDamage *= 25;
            }
            tempHealth -= newDamage;
            GetLevelManager().UpdateTempDPS(newDamage);
            if (progressBar != null)
            {
                progressBar.UpdateProgressBar((float)tempHealth, (float)GetMaxHealth());
            }
            // The IsDead guard above means Dead runs once, on the hit that takes health to zero or
            // below.
            if (tempHealth <= 0)
            {
                Dead();
            }
        }
    }

    public bool IsGhosted()
    {
        return ghosted;
    }

    public void SetDead()
    {
        // The enemy is removed from the entity manager by its number at once, before the death
        // animation and fade. A dead game event becomes ghosted and drifts with the level until
        // DeadIEnumerator destroys it.
        dead = true;
        GetEntityManager().RemoveEnemyEntity(entityNumber);

        if (IsGameEvent())
        {
            ghosted = true;
            StartCoroutine(DeadIEnumerator());
        }
    }

    public virtual void OnDead()
    {

    }

    public void CheckToProgressQuest()
    {
        // A hunt quest advances only when the target ID matches this enemy's ID.
        if (GetQuestManager().IsQuestActive() && GetQuestManager().GetQuestType() == (int)QuestType.KillX && GetQuestManager().GetQuestKillTarget() == ((int)enemyID))
        {
            GetQuestManager().ProgressQuest();
        }
    }

    private void Dead()
    {
        double goldToAward = GetGameManager().CalculateBaseGoldPerEnemy();
        SetDead();
        OnDead();
        if (progressBar != null)
        {
            Destroy(progressBar.gameObject);
        }
        // Thawing and shrinking the poison icon clear those visual states so the death animation
        // plays at normal speed.
        SetNotFrozen();
        if (poisonMasterHolder != null)
        {
            poisonMasterHolder.Shrink();
        }
        animator.SetInteger("Health", 0);
        animator.SetTrigger("TriggerHurt");

        GetGameManager().SetKillCount(GetGameManager().GetKillCount() + 1);
        GetLevelManager().TrackEnemyKill();

        CheckToProgressQuest();

        if (IsBoss())
        {
            GetLevelManager().TrackBossKill();
        }

        StartCoroutine(DeadIEnumerator());

        // Bosses get boss bonus gold, boss points and ten coins each worth the full award, plus
        // one more coin from the shared loop below. Other enemies split a large award across more
        // coins and keep the total: 300 gold becomes two coins of 150.
        int coinsToDrop = 1;
        if (IsBoss())
        {
            // The bonus is a percentage: a bonus of 50 multiplies gold by 1.5.
            goldToAward *= (1 + (float)(GetLevelManager().GetBonus(BonusID.BonusBossGold) / 100));
            int numberOfExtraBoss = 0;
            // Integer division: a next boss distance of 450 gives (450 − 200) / 100 = 2 extra
            // bosses. That count feeds both the modifier term and the flat 2 × 2 = 4 points, and
            // the static bonus is added after.
            numberOfExtraBoss = (GetEntityManager().GetNextBossDistance() - 200) / 100;
            int bossPoints = (int)(1 * GetModifier(numberOfExtraBoss, 1.20f) + (2 * numberOfExtraBoss));
            bossPoints += (int)GetLevelManager().GetBonus(BonusID.BonusStaticBossPoints);
            if (bossPoints > 0)
            {
                GetLevelManager().InstantiateBossPoint(new Vector3(transform.position.x, transform.position.y + 0.5f, 0), bossPoints);
            }
            goldToAward *= 1;
            for (int x = 0; x < 10; x++)
            {
                GetLevelManager().InstantiateCoin(new Vector3(transform.position.x, transform.position.y + 0.5f, 0), goldToAward);
            }
        }
        else if (goldToAward > 10000000000000)
        {
            goldToAward = goldToAward / 4;
            coinsToDrop = 4;
        }
        else if (goldToAward > 10000000)
        {
            goldToAward = goldToAward / 3;
            coinsToDrop = 3;
        }
        else if (goldToAward > 100)
        {
            goldToAward = goldToAward / 2;
            coinsToDrop = 2;
        }
        for (int x = 0; x < coinsToDrop; x++)
        {
            GetLevelManager().InstantiateCoin(new Vector3(transform.position.x, transform.position.y + 0.5f, 0), goldToAward);
        }
    }

    private IEnumerator DeadIEnumerator()
    {
        // Random.Range with integers excludes the maximum, so death lasts deathTime plus 0, 1 or 2
        // seconds, followed by one second of fading driven by LateUpdate before destruction.
        yield return new WaitForSeconds(deathTime + UnityEngine.Random.Range(0, 3));
        fade = true;
        yield return new WaitForSeconds(1f);
        Destroy(gameObject);
    }

    public void Stopped()
    {
        GetEntityManager().EnemyStopped(entityNumber);
    }

    /// <summary>
    /// InRange is virtual so subclasses can react on reaching their spot; this version only reports
    /// the stop to the entity manager.
    /// </summary>
    public virtual void InRange()
    {
        Stopped();
    }

    private void LateUpdate()
    {
        if (fade == true && GetSkeleton() != null)
        {
            GetSkeleton().Fade();
        }
        // Ghosted enemies drift at the level's speed whatever their state, which carries them off
        // the field after death.
        if (IsGhosted() == true)
        {
            transform.Translate(Vector3.right * Time.deltaTime * (GetLevelManager().GetMoveSpeed()));
        }
        else if (GetLevelManager().IsMoving())
        {
            // While the level moves, a frozen enemy is carried at the level's speed but can still
            // reach its stopping point and report in range.
            if (IsFrozen())
            {
                transform.Translate(Vector3.right * Time.deltaTime * (GetLevelManager().GetMoveSpeed()));
                if (InVillainMode())
                {
                    if (transform.position.x >= entityNumber * -1)
                    {
                        InRange();
                        return;
                    }
                }
                else
                {
                    if (transform.position.x <= entityNumber)
                    {
                        InRange();
                        return;
                    }
                }
            }
            else if (!IsDead())
            {
                // A living enemy stops and reports in range on reaching x = entityNumber, or x =
                // −entityNumber in villain mode; InRange then runs every frame it stays there.
                if (InVillainMode())
                {
                    if (transform.position.x >= entityNumber * -1)
                    {
                        InRange();
                        return;
                    }
                }
                else
                {
                    if (transform.position.x <= entityNumber)
                    {
                        InRange();
                        return;
                    }
                }
                // A nonzero moveSpeed gives the enemy its own speed; zero means it moves at the
                // level's speed.
                if (moveSpeed != 0)
                {
                    transform.Translate(Vector3.right * Time.deltaTime * GetMoveSpeed());
                }
                else
                {
                    transform.Translate(Vector3.right * Time.deltaTime * (GetLevelManager().GetMoveSpeed()));
                }
            }
            else
            {
                // Dead enemies are carried at the level's speed while their death timer runs.
                transform.Translate(Vector3.right * Time.deltaTime * (GetLevelManager().GetMoveSpeed()));
            }
        }
    }
}
