/*
 * Runs the spell system for two lists of spell research, the good list in normal mode and the evil
 * list in villain mode, keeping their on/off flags here. StartSpell checks the cooldown, sets the
 * flag and a new cooldown, and then starts the effect for the current mode. Most effects run as
 * coroutines that later clear the flag through StopSpell. Initialize starts a one-second cooldown
 * tick. Update eases the thunder cloud toward cloudDestination, so the storm code and Reset only
 * change that target.
 */
using UnityEngine;
using System.Collections;

public class SpellManager : GameClass
{
    /// <summary>
    /// Array order here is the slot order that GetSpellByOrder and ActivateSpell(int) use outside
    /// villain mode.
    /// </summary>
    public Research[] goodSpells;
    public Research[] evilSpells;
    public Projectile fireBall;
    public Projectile soul;
    public Projectile thunderBolt;
    public Transform cloud;
    /// <summary>
    /// Point the cloud eases toward: (10, 2.5, 0) is its off-screen rest point and (1.4, 2, 0) is
    /// the storm point.
    /// </summary>
    public Vector3 cloudDestination;

    /// <summary>
    /// One flag per spell, written only through ActivateSpell and read through IsSpellActive; each
    /// is true while that spell's effect runs.
    /// </summary>
    private bool spellAutoTap;
    private bool spellSoulBlast;
    private bool spellGiant;
    private bool spellFireBall;
    private bool spellFrost;
    private bool spellThunder;

    public void CheckAchievementSpells()
    {
        for (int loop = 0; loop < goodSpells.Length; loop++)
        {
            goodSpells[loop].CheckResearchForAchievement();
        }

        for (int loop = 0; loop < evilSpells.Length; loop++)
        {
            evilSpells[loop].CheckResearchForAchievement();
        }
    }

    public void ActivateSpell(ResearchID spellID, bool state)
    {
        switch (spellID)
        {
            case ResearchID.EvilSpellAutoTap:
                spellAutoTap = state;
                break;
            case ResearchID.EvilSpellSoulBlast:
                spellSoulBlast = state;
                break;
            case ResearchID.EvilSpellGiant:
                spellGiant = state;
                break;
            case ResearchID.GoodSpellFireBall:
                spellFireBall = state;
                break;
            case ResearchID.GoodSpellFrost:
                spellFrost = state;
                break;
            case ResearchID.GoodSpellThunder:
                spellThunder = state;
                break;
        }
    }

    public bool IsSpellActive(ResearchID spellID)
    {
        switch (spellID)
        {
            case ResearchID.EvilSpellAutoTap:
                return spellAutoTap;
            case ResearchID.EvilSpellSoulBlast:
                return spellSoulBlast;
            case ResearchID.EvilSpellGiant:
                return spellGiant;
            case ResearchID.GoodSpellFireBall:
                return spellFireBall;
            case ResearchID.GoodSpellFrost:
                return spellFrost;
            case ResearchID.GoodSpellThunder:
                return spellThunder;
        }

        return false;
    }

    /// <summary>
    /// After resetting every spell entry, it hides the cloud and snaps it to its rest point so it
    /// does not glide there afterwards.
    /// </summary>
    public void Reset()
    {
        for (int loop = 0; loop < goodSpells.Length; loop++)
        {
            goodSpells[loop].Reset();
        }

        for (int loop = 0; loop < evilSpells.Length; loop++)
        {
            evilSpells[loop].Reset();
        }

        cloudDestination = new Vector3(10.0f, 2.5f, 0.0f);
        cloud.gameObject.SetActive(false);
        cloud.position = cloudDestination;
    }

    /// <summary>
    /// Call once, because the cooldown coroutine restarts itself and each extra call would add
    /// another tick loop.
    /// </summary>
    public void Initialize()
    {
        StartCoroutine(CooldownIEnumerator());
    }

    /// <summary>
    /// Waits one second, lowers every cooldown by 1 and refreshes the display, then starts a fresh
    /// copy of itself; it keeps ticking until this object's coroutines stop.
    /// </summary>
    IEnumerator CooldownIEnumerator()
    {
        yield return new WaitForSeconds(1.0f);

        for (int loop = 0; loop < goodSpells.Length; loop++)
        {
            goodSpells[loop].ReduceCooldown(1);
        }

        for (int loop = 0; loop < evilSpells.Length; loop++)
        {
            evilSpells[loop].ReduceCooldown(1);
        }

        GetUIManager().coreUI.RefreshSpellCoolDown();
        StartCoroutine(CooldownIEnumerator());
    }

    /// <summary>
    /// Cooldowns drop by the whole part of newTime, on the same scale as the one-per-second tick,
    /// so 90.7 removes 90.
    /// </summary>
    public void AdjustForOfflineTime(double newTime)
    {
        for (int loop = 0; loop < goodSpells.Length; loop++)
        {
            goodSpells[loop].ReduceCooldown((int)newTime);
        }

        for (int loop = 0; loop < evilSpells.Length; loop++)
        {
            evilSpells[loop].ReduceCooldown((int)newTime);
        }
    }

    void Update()
    {
        MoveCloud();
    }

    /// <summary>
    /// Each frame the Lerp covers the fraction Time.deltaTime * 3 of the remaining gap, so the
    /// cloud slows as it arrives; at 60 fps that is 5 percent of the gap per frame.
    /// </summary>
    void MoveCloud()
    {
        cloud.position = Vector3.Lerp(cloud.position, cloudDestination, Time.deltaTime * 3.0f);
    }

    void StopSpell(ResearchID researchID)
    {
        ActivateSpell(researchID, false);
    }

    /// <summary>
    /// Ignores null and any spell whose cooldown is still above zero. The new cooldown is the base
    /// coolDown reduced by the cooldown bonus percent and then truncated: a base of 60 with a bonus
    /// of 25 gives 60 * 0.75 = 45.
    /// </summary>
    public void StartSpell(Research spellToActivate)
    {
        if (spellToActivate != null && spellToActivate.GetCoolDown() <= 0)
        {
            ActivateSpell(spellToActivate.researchID, true);
            spellToActivate.SetCoolDown((int)(spellToActivate.coolDown * (1 - GetLevelManager().GetBonus(BonusID.BonusSpellCooldown) / 100.0f)));
            GetUIManager().coreUI.RefreshSpellCoolDown();

            // An effect starts only for an unlocked spell, and only for the three spells of the
            // current mode.
            if (spellToActivate != null && spellToActivate.IsUnlocked())
            {
                if (!InVillainMode())
                {
                    if (spellToActivate.researchID == ResearchID.GoodSpellFireBall)
                    {
                        // Damage is total DPS times the effect percent times the fireball bonus:
                        // 1000 DPS with an effect of 50 and a bonus of 20 gives 1000 * 0.5 * 1.2 =
                        // 600.
                        FireFireBallSpell(GetEntityManager().GetTotalDPS(InVillainMode()) * (spellToActivate.GetEffectValue(false) / 100) * (1 + GetLevelManager().GetBonus(BonusID.BonusFireball) / 100.0f));
                    }

                    if (spellToActivate.researchID == ResearchID.GoodSpellThunder)
                    {
                        StartThunderStorm(spellToActivate);
                    }

                    if (spellToActivate.researchID == ResearchID.GoodSpellFrost)
                    {
                        StartFrozen(spellToActivate);
                    }
                }
                else
                {
                    if (spellToActivate.researchID == ResearchID.EvilSpellAutoTap)
                    {
                        StartAutoTap(spellToActivate);
                    }

                    if (spellToActivate.researchID == ResearchID.EvilSpellGiant)
                    {
                        StartGiant(spellToActivate);
                    }

                    if (spellToActivate.researchID == ResearchID.EvilSpellSoulBlast)
                    {
                        StartSoulBlast(spellToActivate);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Enemies freeze at once, and the timer lasts the effect value in whole seconds before it
    /// undoes the freeze.
    /// </summary>
    public void StartFrozen(Research spellToActivate)
    {
        GetBackgroundManager().ShowFrozen();
        GetEntityManager().FreezeEnemies();

        StartCoroutine(FrozenIEnumerator((int)spellToActivate.GetEffectValue(false)));
    }

    IEnumerator FrozenIEnumerator(int length)
    {
        yield return new WaitForSeconds(length);

        GetBackgroundManager().HideFrozen();
        GetEntityManager().UnFreezeEnemies();

        StopSpell(ResearchID.GoodSpellFrost);
    }

    public void StartSoulBlast(Research spellToActivate)
    {
        StartCoroutine(StartSoulIEnumerator(spellToActivate.GetEffectValue(false)));
    }

    /// <summary>
    /// Fires one soul per unlocked hero plus one, 0.5 s apart, each dealing the power percent of
    /// total DPS raised by the soul bonus. With three heroes, a power of 20, 500 DPS and no bonus,
    /// it fires four souls of 100 each over about 2 s.
    /// </summary>
    IEnumerator StartSoulIEnumerator(double power)
    {
        int souls = GetEntityManager().GetListOfUnlockedHeroes(InVillainMode()).Count + 1;

        double damage = power / 100.0f * GetEntityManager().GetTotalDPS(InVillainMode()) * (1 + GetLevelManager().GetBonus(BonusID.BonusSoulSplit) / 100.0f);

        for (int loopShot = 0; loopShot < souls; loopShot++)
        {
            yield return new WaitForSeconds(0.5f);
            FireSoulSpell(damage);
        }

        StopSpell(ResearchID.EvilSpellSoulBlast);
    }

    public void FireSoulSpell(double damage)
    {
        // Each soul spawns at a random point with x from 8 to 10 and y from 1 to 2, and it aims
        // just below the first active enemy, shifted left by up to 0.2.
        Transform newSoul = (Transform)Instantiate(soul.transform, new Vector3(8 + Random.Range(0.0f, 2.0f), 1 + Random.Range(0.0f, 1.0f), 0.0f), Quaternion.identity);
        newSoul.GetComponent<Projectile>().Initialize(GetEntityManager().GetFirstActiveEnemy().transform.position + new Vector3(Random.Range(-0.0f, -0.2f), -0.1f, 0.0f), damage);
    }

    public void StartGiant(Research spellToActivate)
    {
        GetEntityManager().GetPrimaryPlayer().SetToGrow();

        StartCoroutine(GiantIEnumerator((int)spellToActivate.GetEffectValue(false)));
    }

    IEnumerator GiantIEnumerator(int length)
    {
        yield return new WaitForSeconds(length);

        GetEntityManager().GetPrimaryPlayer().SetToShrink();

        StopSpell(ResearchID.EvilSpellGiant);
    }

    public void StartAutoTap(Research spellToActivate)
    {
        GetEntityManager().GetPrimaryPlayer().TurnOnWeaponEmitters();

        StartCoroutine(AutoTapIEnumerator((float)spellToActivate.GetEffectValue(false)));
    }

    /// <summary>
    /// Runs ten rounds of about one second each, tapping after every 1 / tapsPerSecond wait. At 4
    /// taps per second that is a 0.25 s wait, four taps per round and 40 taps in all. The emitters
    /// stay on for 0.5 s after the flag clears.
    /// </summary>
    IEnumerator AutoTapIEnumerator(float tapsPerSecond)
    {
        int round = 0;
        while (round < 10)
        {
            float roundTime = 0.0f;
            while (roundTime < 1.0f)
            {
                float tapInterval = 1.0f / tapsPerSecond;

                yield return new WaitForSeconds(tapInterval);
                roundTime += tapInterval;
                GetEntityManager().MainPlayerTap();
            }

            round++;
        }

        StopSpell(ResearchID.EvilSpellAutoTap);

        yield return new WaitForSeconds(0.5f);
        GetEntityManager().GetPrimaryPlayer().TurnOffWeaponEmitters();
    }

    public void StartThunderStorm(Research spellToActivate)
    {
        cloud.gameObject.SetActive(true);
        cloudDestination = new Vector3(1.4f, 2.0f, 0.0f);

        StartCoroutine(ThunderStormIEnumerator(spellToActivate));
    }

    /// <summary>
    /// The bolt count is the truncated effect value. After a 1 s lead-in, bolts fall 0.2 s apart.
    /// After another 1 s the flag clears and the cloud heads back to its rest point while staying
    /// active.
    /// </summary>
    IEnumerator ThunderStormIEnumerator(Research spellToActivate)
    {
        int bolts = (int)spellToActivate.GetEffectValue(false);
        yield return new WaitForSeconds(1.0f);

        for (int loopShot = 0; loopShot < bolts; loopShot++)
        {
            yield return new WaitForSeconds(0.2f);
            FireThunderBolt(spellToActivate);
        }

        yield return new WaitForSeconds(1.0f);
        StopSpell(ResearchID.GoodSpellThunder);
        cloudDestination = new Vector3(10.0f, 2.5f, 0.0f);
    }

    public void FireThunderBolt(Research spellToActivate)
    {
        // Each bolt deals twice the total DPS, whatever the effect value is.
        Transform newBolt = (Transform)Instantiate(thunderBolt.transform, new Vector3(Random.Range(0.5f, 1.5f), 1.8f, 0.0f), Quaternion.identity);
        newBolt.GetComponent<Projectile>().Initialize(new Vector3(1 + Random.Range(-0.0f, -0.2f), -0.1f, 0.0f), GetEntityManager().GetTotalDPS(InVillainMode()) * 2.0f);
    }

    /// <summary>
    /// Spawns at x from -10 to -8, or from 8 to 10 in villain mode. Because it is a single shot,
    /// the flag clears at once.
    /// </summary>
    public void FireFireBallSpell(double newDamage)
    {
        float pos = -10.0f;
        if (InVillainMode())
        {
            pos = 8.0f;
        }

        Transform newFireBall = (Transform)Instantiate(fireBall.transform, new Vector3(pos + Random.Range(0.0f, 2.0f), 1 + Random.Range(0.0f, 1.0f), 0.0f), Quaternion.identity);
        newFireBall.GetComponent<Projectile>().Initialize(GetEntityManager().GetFirstActiveEnemy().transform.position + new Vector3(0.0f, -0.1f, 0.0f), newDamage);
        StopSpell(ResearchID.GoodSpellFireBall);
    }

    /// <summary>
    /// Casts the spell in the given slot of the current mode's list; an empty or out-of-range slot
    /// yields null, which StartSpell ignores.
    /// </summary>
    public void ActivateSpell(int number)
    {
        StartSpell(GetSpellByOrder(number));
    }

    public Research GetSpellByID(ResearchID researchID)
    {
        for (int loop = 0; loop < goodSpells.Length; loop++)
        {
            if (goodSpells[loop].researchID == researchID)
            {
                return goodSpells[loop];
            }
        }

        for (int loop = 0; loop < evilSpells.Length; loop++)
        {
            if (evilSpells[loop].researchID == researchID)
            {
                return evilSpells[loop];
            }
        }

        return null;
    }

    public Research GetSpellByOrder(int number)
    {
        Research[] activeSpells = goodSpells;
        if (InVillainMode())
        {
            activeSpells = evilSpells;
        }

        if (number < activeSpells.Length && activeSpells[number] != null)
        {
            return activeSpells[number];
        }

        return null;
    }

    /// <summary>
    /// Counts the unlocked spells in the current mode's list, looking at every entry except the
    /// last.
    /// </summary>
    public int GetAcitveSpellNumber()
    {
        int newNumber = 0;

        Research[] allSpells = goodSpells;
        if (InVillainMode())
        {
            allSpells = evilSpells;
        }

        for (int loop = 0; loop < allSpells.Length - 1; loop++)
        {
            if (allSpells[loop].IsUnlocked())
            {
                newNumber++;
            }
        }

        return newNumber;
    }
}
