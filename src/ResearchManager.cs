/*
 * Keeps research timers and two mine timers counting down, prices gem speed-ups, totals research
 * bonuses and fires army projectiles at the first active enemy. Initialize must run first: it
 * merges the six research arrays into allResearch and then starts five self-restarting loops that
 * read that list. Research timers live in each Research, while the mine timers live in the save
 * store under two int keys, so offline catch-up, collection and the per-second loop all share
 * those stored values. Lookups for the tab choose an array pair by the current location and one
 * array of that pair by villain mode.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ResearchManager : GameClass {

    /// <summary>
    /// Each pair below belongs to one place: the good array is used normally and the evil one in
    /// villain mode, as GetResearchByOrder shows.
    /// </summary>
    public Research[] homeGood;
    public Research[] homeEvil;

    public Research[] armyGood;
    public Research[] cursesEvil;
    
    public Research[] labGood;
    public Research[] pitsEvil;

    /// <summary>
    /// Prefabs whose transforms are cloned by the archer, catapult and potion loops.
    /// </summary>
    public Projectile arrows;
    public Projectile rocks;
    public Projectile potion;
    
    /// <summary>
    /// Filled by Initialize from all six arrays in a fixed order; FindResearchByID and every timer
    /// pass read it.
    /// </summary>
    public List<Research> allResearch = new List<Research> ();

    public delegate void UpgradeResearchOrSpellNow();
    public event UpgradeResearchOrSpellNow upgradeResearchOrSpell;

    /// <summary>
    /// Costs one gem for each started 180 ticks of the one-second research timer. For 180 left,
    /// 179/180 truncates to 0 and the cost is 1; 181 and 360 both give 2; 0 gives -1/180, which the
    /// int cast truncates to 0, so the cost is 1. The check below keeps larger negative times, such
    /// as -200 giving 0, at 1.
    /// </summary>
    public int CalculateGemCost(Research researchToCheck){
        int newCost = 1;
        double newResearchTime = ((researchToCheck.GetCurrentResearchTime() - 1) / 180d);
        newCost += (int)newResearchTime;
        if (newCost < 1)
        {
            newCost = 1;
        }
        return newCost;
    }

    /// <summary>
    /// Finishes a running research at once for gems. The price is computed again when it is spent,
    /// and the timer is reduced by its whole remaining time, so it reaches its end on this call.
    /// Research marked to finish instantly, and research that is not running, is ignored with no
    /// message.
    /// </summary>
    public void SpeedResearch(Research researchToCheck){
        if (!researchToCheck.researchInstantly){
            if (researchToCheck.IsResearching ()){
                
                if (GetGameManager().GetGems() >= CalculateGemCost(researchToCheck))
                {
                    GetGameManager().AddGems(-1 * CalculateGemCost(researchToCheck));
                    GetFlurryManager().LogGem("Speed" + researchToCheck.researchName);
                    researchToCheck.ReduceResearchTimer(researchToCheck.GetCurrentResearchTime());
                    
                    if (!GetGameManager().TryToShowMessage())
                    {
                        GetUIManager().ShowCoreUI();
                    }
                }
                else
                {
                    // Too few gems only shows a notification; nothing is spent or changed.
                    GetUIManager().ShowNotification(NotificationType.NotGems, 0, false);
                }
            }
        }
    }

    /// <summary>
    /// Applies time spent away. The elapsed time is cut to whole units for the mines and research
    /// but passed unrounded to the spell manager. Mine times may go below zero here: collection
    /// treats any value at or below zero as ready, and the mine loop only counts down positive
    /// values. Example: 100.9 away with a gold mine at 40 stores -60.
    /// </summary>
    public void AdjustForOfflineTime(double newTime){
        int timeInt = (int)newTime;

        SaveGoldMineTime (GetGoldMineTime() - timeInt);
        SaveGemMineTime (GetGemMineTime() - timeInt);
        GetSpellManager ().AdjustForOfflineTime(newTime);

        for (int i = 0;i < allResearch.Count;i++){
            allResearch[i].ReduceResearchTimer(timeInt);
        }
    }

    public void UpgradeResearchOrSpell ()
    {
        // Without subscribers the event is null, and invoking it would throw.
        if (upgradeResearchOrSpell != null){
            upgradeResearchOrSpell();
        }

    }

    /// <summary>
    /// Adds the bonus from all six arrays whatever the location or mode; the evil flag is only
    /// handed to each research, which decides what it gives. Example: entries giving 5 and 3 with
    /// all others 0 return 8.
    /// </summary>
    public double GetBonus (BonusID newBonusID, bool evil)
    {
        double newValue = 0;

        newValue += GetBonusFromResearchList(homeGood, newBonusID, evil);
        newValue += GetBonusFromResearchList(homeEvil, newBonusID, evil);

        newValue += GetBonusFromResearchList(armyGood, newBonusID, evil);
        newValue += GetBonusFromResearchList(cursesEvil, newBonusID, evil);
        
        newValue += GetBonusFromResearchList(labGood, newBonusID, evil);
        newValue += GetBonusFromResearchList(pitsEvil, newBonusID, evil);

        return newValue;
    }

    double GetBonusFromResearchList(Research[] researchToCheck, BonusID newBonusID, bool evil){
        double newValue = 0;
        for (int i = 0;i < researchToCheck.Length;i++){
            newValue += researchToCheck[i].GetBonusAmount(newBonusID, evil);
        }
        return newValue;
    }

    /// <summary>
    /// Must run before FindResearchByID or the loops are used, since they read allResearch. Each
    /// call appends the arrays again and starts another copy of every loop, so a second call makes
    /// research tick twice per second.
    /// </summary>
    public void Initialize ()
    {
        AddToAllResearchList(homeGood);
        AddToAllResearchList(homeEvil);

        AddToAllResearchList(armyGood);
        AddToAllResearchList(cursesEvil);

        AddToAllResearchList(labGood);
        AddToAllResearchList(pitsEvil);
        
        StartCoroutine(ArrowIEnumerator());
        StartCoroutine(PotionIEnumerator());
        StartCoroutine(CatapultIEnumerator());
        StartCoroutine(MineIEnumerator());
        
        
        StartCoroutine(ResearchIEnumerator());
    }

    /// <summary>
    /// Each pass waits one second, lowers every research timer by one and refreshes the core UI
    /// time. It then starts a fresh copy of itself instead of looping, so each second runs in a new
    /// coroutine on this component.
    /// </summary>
    IEnumerator ResearchIEnumerator ()
    {
        yield return new WaitForSeconds(1);
        
        for (int i = 0;i < allResearch.Count;i++)
        {
            allResearch[i].ReduceResearchTimer(1);
        }

        GetUIManager().coreUI.UpdateTime();
        
        StartCoroutine(ResearchIEnumerator());
    }

    /// <summary>
    /// Pays 10 gems only when the stored timer is at or below zero, then restarts it; the
    /// mine-length bonus halves the wait from 86400 to 43200. A key never saved reads 0 through
    /// PlayerPrefs, so a new save finds the mine ready.
    /// </summary>
    public void CollectGemMine ()
    {
        if (GetGemMineTime () <= 0){
            if (GetLevelManager().GetBonus(BonusID.BonusMineLength) > 0){
                SaveGemMineTime (43200);
            }else
            {
                SaveGemMineTime (86400);
            }
            
            GetGameManager().AddGems (10);
        }
    }

    /// <summary>
    /// Works like the gem mine, with 43200, or 21600 under the bonus, and gold from the game
    /// manager instead of gems.
    /// </summary>
    public void CollectGoldMine()
    {
        if (GetGoldMineTime() <= 0){
            if (GetLevelManager().GetBonus(BonusID.BonusMineLength) > 0)
            {
                SaveGoldMineTime(21600);
            }
            else
            {
                SaveGoldMineTime(43200);
            }

            GetGameManager ().AddGold (GetGameManager ().GetGoldForMine ());
        }
    }

    public void SaveGemMineTime (int amount){
        GetSaveManager().SaveData ("GemMineTime", amount);
    }

    public void SaveGoldMineTime (int amount){
        GetSaveManager().SaveData("GoldMineTime", amount);
    }

    public int GetGemMineTime (){
        return GetSaveManager ().GetSaveData ("GemMineTime");
    }

    public int GetGoldMineTime (){
        return GetSaveManager ().GetSaveData ("GoldMineTime");
    }

    /// <summary>
    /// Counts both stored mine timers down by one each second, never pushing one below zero itself.
    /// The core panel is refreshed on the tick a timer reaches zero, and the mine claim view's time
    /// is refreshed on every tick.
    /// </summary>
    IEnumerator MineIEnumerator ()
    {
        yield return new WaitForSeconds (1);

        if (GetGemMineTime () > 0){
            // Reads back from storage after saving, so the check sees the new value.
            SaveGemMineTime(GetGemMineTime() - 1);
            if (GetGemMineTime() <= 0)
            {
                GetUIManager().coreUI.UpdatePanel();
            }
        }
        

        if (GetGoldMineTime() > 0)
        {
            SaveGoldMineTime(GetGoldMineTime() - 1);
            if (GetGoldMineTime() <= 0)
            {
                GetUIManager().coreUI.UpdatePanel();
            }
        }

        GetUIManager().coreUI.mineClaimUI.UpdateTime ();
        StartCoroutine(MineIEnumerator());
    }

    void AddToAllResearchList (Research[] researchToAdd){
        for (int i = 0; i < researchToAdd.Length; i++)
        {
            allResearch.Add (researchToAdd[i]);
        }
    }

    /// <summary>
    /// Linear search that returns the first entry with the ID, or null when none has it. The three
    /// army loops use the result without a null check, so their IDs must be in one of the arrays.
    /// </summary>
    public Research FindResearchByID (ResearchID researchID){
        for (int i = 0;i < allResearch.Count;i++){
            if (allResearch[i].researchID == researchID){
                return allResearch[i];
            }
        }

        return null;
    }

    /// <summary>
    /// The wait is the research's effect value, read before each wait, so an upgrade changes the
    /// interval from the next pass. It fires only if the research has a level, the game is not in
    /// villain mode and an enemy is active; the loop restarts either way.
    /// </summary>
    IEnumerator ArrowIEnumerator ()
    {
        Research newResearch = FindResearchByID(ResearchID.GoodArmyArchers);
        yield return new WaitForSeconds((float)newResearch.GetEffectValue(false));
        
        if (newResearch.GetLevel() > 0 && !InVillainMode() && GetEntityManager().GetFirstActiveEnemy() != null)
        {
            // A quarter of the total good DPS, raised by the army and archer bonuses read as
            // percentages. Example: DPS 100, army 10 and archer 20 give 25 × 1.3 = 32.5.
            double newDamage = GetEntityManager().GetTotalDPS(false)*0.25;
            newDamage *= 1.0 + (GetLevelManager().GetBonus(BonusID.BonusArmyDamage)/100.0) + (GetLevelManager().GetBonus(BonusID.BonusArcherDamage) / 100.0);

            // Spawns at x from -10 to -8 and y from 1 to 2, aimed at the first active enemy
            // shifted by -0.2 to 1 in x and -0.1 in y.
            Transform newArrow = Instantiate(arrows.transform, new Vector3(-10.0f + Random.Range(0, 2.0f), 1.0f + Random.Range(0, 1.0f), 0), Quaternion.identity);
            newArrow.GetComponent<Projectile>().Initialize(GetEntityManager().GetFirstActiveEnemy().transform.position + new Vector3(Random.Range(-0.2f, 1.0f), -0.1f, 0), newDamage);
        }

        StartCoroutine(ArrowIEnumerator());
    }

    /// <summary>
    /// Follows the arrow pattern at 1.5 times total DPS, raised only by the army bonus. Example:
    /// DPS 100 and army 10 give 150 × 1.1 = 165.
    /// </summary>
    IEnumerator PotionIEnumerator()
    {
        Research newResearch = FindResearchByID(ResearchID.GoodArmyPotioneers);
        yield return new WaitForSeconds((float)newResearch.GetEffectValue(false));

        if (newResearch.GetLevel() > 0 && !InVillainMode() && GetEntityManager().GetFirstActiveEnemy() != null)
        {
            double newDamage = GetEntityManager().GetTotalDPS(false) * 1.5;
            newDamage *= 1.0f + (GetLevelManager().GetBonus(BonusID.BonusArmyDamage) / 100.0f);

            Transform newPotion = Instantiate(potion.transform, new Vector3(-10.0f + Random.Range(0, 2.0f), 1.0f + Random.Range(0, 1.0f), 0), Quaternion.identity);
            newPotion.GetComponent<Projectile>().Initialize(GetEntityManager().GetFirstActiveEnemy().transform.position + new Vector3(Random.Range(-0.0f, -0.2f), -0.1f, 0), newDamage);
        }

        StartCoroutine(PotionIEnumerator());
    }

    /// <summary>
    /// Follows the arrow pattern at ten times total DPS with the army bonus. Example: DPS 100 and
    /// army 10 give 1100.
    /// </summary>
    IEnumerator CatapultIEnumerator()
    {
        Research newResearch = FindResearchByID(ResearchID.GoodArmyCatapulteers);
        yield return new WaitForSeconds((float)newResearch.GetEffectValue(false));

        if (newResearch.GetLevel() > 0 && !InVillainMode() && GetEntityManager().GetFirstActiveEnemy() != null)
        {
            double newDamage = GetEntityManager().GetTotalDPS(false) * 10.0f;
            newDamage *= 1.0f + (GetLevelManager().GetBonus(BonusID.BonusArmyDamage) / 100.0f);

            Transform newRock = Instantiate(rocks.transform, new Vector3(-10.0f + Random.Range(0, 2.0f), 1.0f + Random.Range(0, 1.0f), 0), Quaternion.identity);
            newRock.GetComponent<Projectile>().Initialize(GetEntityManager().GetFirstActiveEnemy().transform.position + new Vector3(Random.Range(-0.0f, -0.2f), -0.1f, 0), newDamage);
        }

        StartCoroutine(CatapultIEnumerator());
    }

    /// <summary>
    /// Spells at the main location, the home pair at home, the first pair at the barracks or curses
    /// and the second pair at the lab or pit; any other location gives null.
    /// </summary>
    public Research GetActiveResearchByOrder(int number){
        if (IsMainLocation()){
            return GetSpellManager().GetSpellByOrder(number);
        }else if (IsHomeLocation()){
            return GetHomeResearchByOrder(number);
        }else if (GetLocation().locationID == LocationID.GoodBarracks || GetLocation().locationID == LocationID.EvilCurses){
            return GetLocation1ResearchByOrder(number);
        }else if (GetLocation().locationID == LocationID.GoodLab || GetLocation().locationID == LocationID.EvilPit){
            return GetLocation2ResearchByOrder(number);
        }
        return null;
    }

    public Research GetHomeResearchByOrder(int number){
        return GetResearchByOrder(number, homeGood, homeEvil);
    }

    public Research GetLocation1ResearchByOrder(int number){
        return GetResearchByOrder(number, armyGood, cursesEvil);
    }

    public Research GetLocation2ResearchByOrder(int number){
        return GetResearchByOrder(number, labGood, pitsEvil);
    }

    /// <summary>
    /// Returns null past the end of the chosen array or for an empty slot. The index must not be
    /// negative, because only the upper bound is checked.
    /// </summary>
    public Research GetResearchByOrder(int number, Research[] good, Research[] evil){

        Research[] newList = good;
        if (InVillainMode()){
            newList = evil;
        }

        if (number < newList.Length && newList[number] != null)
        {
            return newList[number];
        }

        return null;
    }

    /// <summary>
    /// Checks the cases in the same order as GetActiveResearchByOrder and gives 0 for any other
    /// location.
    /// </summary>
    public int GetActiveResearchNumber(){
        if (IsMainLocation()){
            return GetSpellManager().GetAcitveSpellNumber();
        }
        else if (IsHomeLocation())
        {
            return GetHomeResearchNumber ();
        }
        else if (GetLocation().locationID == LocationID.GoodBarracks || GetLocation().locationID == LocationID.EvilCurses)
        {
            return GetLocation1ResearchNumber ();
        }
        else if (GetLocation().locationID == LocationID.GoodLab || GetLocation().locationID == LocationID.EvilPit)
        {
            return GetLocation2ResearchNumber();
        }
        return 0;
    }

    public int GetHomeResearchNumber(){
        return (GetResearchNumber(homeGood, homeEvil));
    }

    public int GetLocation1ResearchNumber(){
        return (GetResearchNumber(armyGood, cursesEvil));
    }

    public int GetLocation2ResearchNumber(){
        return (GetResearchNumber(labGood, pitsEvil));
    }

    /// <summary>
    /// The loop runs Length - 1 times, so the result is the highest index of the chosen array: five
    /// entries give 4, one gives 0, and an empty array gives 0 because the loop never runs.
    /// </summary>
    public int GetResearchNumber(Research[] good, Research[] evil){
        Research[] newList = good;
        if (InVillainMode())
        {
            newList = evil;
        }

        int count = 0;
        for (int i = 0;i < newList.Length-1;i++){
            count++;
        }
        return count;
    }
}
