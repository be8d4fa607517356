/*
 * Runs the main game screen. It keeps the currency, distance, kill-count, boss, quest and spell
 * widgets in step with the manager objects, and it switches between tab panels. SwitchTab stores
 * the chosen tab in activeTab, hides all the other tabs and calls UpdatePanel. UpdatePanel
 * re-reads game state and uses activeTab to choose which currency, title and page appear. Feature
 * buttons unlock through saved values keyed by a name plus "Button", which CheckButtons raises on
 * a loop every tenth of a second. A one-second loop refreshes the distance, and the currency text
 * follows the manager's updateCurrency event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DragonBones;

public class CoreUI : UIMaster
{
    public Text killCountTarget;
    public Text distanceText;
    public Text bossPointText;
    public Text pageNumberText;
    public Text amountText;
    public Text tabTitle;
    public Text dpsText;
    public Text newPlayerDealText;
    public Image mainButton;
    public Image swapButton;
    public Text mainMessage;

    public HeroUI heroUI;
    public ResearchUI researchUI;
    public TravelUI travelUI;
    public GemUI gemUI;
    public OptionsUI optionsUI;
    public HomeUI homeUI;
    public ItemUI itemUI;
    public AchievementsUI achievementsUI; 
    public UnlockCharacterUI unlockCharacterUI;
    public CheatUI cheatUI;
    public BattleUI battleUI;
    public MineClaimUI mineClaimUI;
    public PrestigeUI prestigeUI;
    public ShopUI shopUI;

    /// <summary>
    /// The tab currently shown. Its showGems and showBossPoints flags decide which currency the
    /// amount text shows and pulses, and UpdatePanel reads its title and page from it, so it must
    /// be assigned before UpdatePanel runs.
    /// </summary>
    public UITab activeTab;

    public Button spell1;
    public Button spell2;
    public Button spell3;
    public Image spell1Image;
    public Image spell2Image;
    public Image spell3Image;
    public Text spell1Cooldown;
    public Text spell2Cooldown;
    public Text spell3Cooldown;

    public Transform goldHolder;
    public Transform gemHolder;
    public Transform skullHolder;
    public Transform heartHolder;
    public Transform skullDistanceHolder;
    public Transform heartDistanceHolder;

    public Transform movePanel;

    public Transform persistantMenuButtons;
    public Transform coreMenuButtons;
    public Transform labMenuButtons;
    public Transform barracksMenuButtons;
    public Transform prisonMenuButtons;
    public Transform homeMenuButtons;
    public Transform cheatMenuButtons;
    public Transform battleMenuButtons;
    public Transform cursesMenuButtons;
    public Transform mineMenuButtons;
    /// <summary>
    /// This is an Image rather than a Transform because UpdatePanel swaps its sprite between the
    /// good and evil shop art, while it is still shown and hidden like the other button groups.
    /// </summary>
    public Image shopMenuButtons;

    public Transform main;
    public Transform top;
    public Transform boss;
    /// <summary>
    /// The boss widgets are filled by the SetBoss and UpdateBoss methods, but the boss panel is
    /// made active or inactive only in UpdatePanel.
    /// </summary>
    public Expandable bossExpandable;
    public Text bossName;
    public Text bossTime;
    public ProgressBar bossHealth;
    public UICharacterIcon bossIcon;

    public Text mode;

    public Expandable expandableAmount;

    public Expandable spellButtonExpand;
    public Expandable swapButtonExpand;
    public Expandable achieveButtonExpand;
    public Expandable powersButtonExpand;
    public Expandable travelButtonExpand;
    /// <summary>
    /// gemButton and newPlayerDealButton share one spot: once the new player stage is above 0,
    /// UpdateButtons shows exactly one of them, and at stage 0 it shows neither.
    /// </summary>
    public Transform gemButton;
    public Transform swapHolder;
    public Transform swapText;
    public Transform goodSpell;
    public Transform evilSpell;
    public Expandable newPlayerDealButton;

    public Transform questPanel;
    public UICharacterIcon questIcon;
    public Text questTarget;

    public Text dpsBoostTime;
    public Button dpsBoostButton;
    public Expandable dpsBoostExpand;

    public Button itemButton;
    public Expandable itemExpand;

    public void UpdateQuestTarget()
    {
        questTarget.text = GetQuestManager().GetQuestCurrent() + "/" + GetQuestManager().GetQuestTarget();
    }

    public void UpdateDPSBoostTime()
    {
        dpsBoostTime.text = GetGameManager().ConvertIntToTime(GetGameManager().GetDPSBoostTime(), 20);
    }

    public void UpdateQuestPanel()
    {
        // The count text is refreshed even when no quest is active and the panel is about to be
        // hidden.
        UpdateQuestTarget();
        if(GetQuestManager().IsQuestActive())
        {
            questIcon.SetImage(GetQuestManager().GetQuestSkeleton());

            questPanel.gameObject.SetActive(true);
        }
        else
        {
            questPanel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Each run waits 0.1 seconds, calls CheckButtons, then starts a fresh copy of itself, so the
    /// checks repeat about ten times a second.
    /// </summary>
    IEnumerator CheckButtonsIEnumerator()
    {
        yield return new WaitForSeconds(.1f);
        CheckButtons();
        StartCoroutine(CheckButtonsIEnumerator());
    }

    public int GetButton(string buttonName)
    {
        // Returns the stored stage of a feature button; "Spell" reads the key "SpellButton". Stage
        // 0 is locked, 1 is newly unlocked and pulsing, and 2 is acknowledged and still.
        return GetSaveManager().GetSaveData(buttonName + "Button");
    }

    public void SetTravelButtonToFlash()
    {
        // Stage 1 makes UpdateButtons pulse the travel button; AdvanceButtons("Travel") later
        // moves it to 2, which stops the pulse.
        GetSaveManager().SaveData("TravelButton", 1);
    }

    public void AdvanceButtons(string buttonName)
    {
        // Only a button at stage 1 moves to 2, so calling this for a button at 0 or already at 2
        // changes nothing and skips the refresh.
        if (GetButton(buttonName) == 1)
        {
            GetSaveManager().SaveData(buttonName + "Button", 2);
            UpdateButtons();
        }
    }

    public void CheckButtons()
    {
        // Each check here only raises a button from 0 to 1, so this method never resets a stage.
        // Spell unlocks once gold exceeds 5000; exactly 5000 is not enough.
        if (GetButton("Spell") == 0 && GetGameManager().GetGold() > 5000)
        {

            GetSaveManager().SaveData("SpellButton", 1);
        }

        // The first completed achievement unlocks both the achievements button and the powers
        // button.
        if (GetButton("Achieve") == 0 && GetAchievementManager().GetNumberOfCompletedAchievements() > 0)
        {
            GetSaveManager().SaveData("AchieveButton", 1);
            GetSaveManager().SaveData("PowersButton", 1);
        }

        if (GetButton("DPSBoost") == 0 && GetGameManager().GetDistance() >= 150)
        {
            GetSaveManager().SaveData("DPSBoostButton", 1);
        }

        // Item unlocks at distance 200, or at any distance once the prestige level is above 0.
        if (GetButton("Item") == 0 && (GetGameManager().GetDistance() >= 200 || GetGameManager().GetPrestigelevel() > 0))
        {
            GetSaveManager().SaveData("ItemButton", 1);
        }

        if (GetButton("NewPlayer") == 0 && GetButton("Achieve") > 0)
        {
            // This check comes after the achievement check, so the same pass that sets
            // AchieveButton to 1 also unlocks this button. The timer is set to 24*60*60 = 86400,
            // the number of seconds in a day, before UpdateButtons runs below, so the deal button
            // appears first instead of the gem button.
            GetGameManager().SaveNewPlayerDealTime(24 * 60 * 60);
            GetSaveManager().SaveData("NewPlayerButton", 1);
        }

        // This runs on every pass even when no stage changed, so button visibility also follows
        // changes in location and kill count within about a tenth of a second.
        UpdateButtons();
    }

    public void UpdateNewPlayerDealTime()
    {
        newPlayerDealText.text = GetGameManager().ConvertIntToTime(GetGameManager().GetNewPlayerDealTime(), 17);
    }

    /// <summary>
    /// Applies the stored stages to the buttons: stage 1 starts a button's constant expand and
    /// stage 2 stops it. The achievements, travel and level swap buttons follow their own pulse
    /// rules, noted below.
    /// </summary>
    public void UpdateButtons()
    {
        //Spells
        if (GetButton("Spell") == 0)
        {
        }
        else if (GetButton("Spell") == 2)
        {
            // At stage 0 the spell button is left exactly as it is; it is never hidden here. Stage
            // 2 stops its pulse, and stage 1 or any other value starts it.
            spellButtonExpand.StopConstantExpand();
        }
        else
        {
            spellButtonExpand.StartConstantExpand();
        }

        if (GetButton("DPSBoost") == 0)
        {
            dpsBoostButton.gameObject.SetActive(false);
        }
        else
        {
            // Unlike the spell button, an unlocked boost button is shown only in the main
            // location. Its pulse state is still set elsewhere, so it is already correct when the
            // player returns.
            if(IsMainLocation())
            {
                dpsBoostButton.gameObject.SetActive(true);
            }
            else
            {
                dpsBoostButton.gameObject.SetActive(false);
            }

            if (GetButton("DPSBoost") == 2)
            {
                dpsBoostExpand.StopConstantExpand();
            }
            else
            {
                dpsBoostExpand.StartConstantExpand();
            }
        }

        if (GetButton("Item") == 0)
        {
            itemButton.gameObject.SetActive(false);
        }
        else
        {
            if (IsMainLocation())
            {
                itemButton.gameObject.SetActive(true);
            }
            else
            {
                itemButton.gameObject.SetActive(false);
            }

            if (GetButton("Item") == 2)
            {
                itemExpand.StopConstantExpand();
            }
            else
            {
                itemExpand.StartConstantExpand();
            }
        }

        if (GetButton("Achieve") == 0)
        {
            achieveButtonExpand.gameObject.SetActive(false);

        }
        else
        {
            achieveButtonExpand.gameObject.SetActive(true);
            // Unlike the other buttons, the achievements button pulses whenever any achievement is
            // unclaimed, whatever its stored stage.
            if (GetAchievementManager().GetNumberOfUnclaimedAchievements() == 0)
            {
                achieveButtonExpand.StopConstantExpand();
            }
            else
            {
                achieveButtonExpand.StartConstantExpand();
            }
        }

        
        if (GetButton("NewPlayer") == 0)
        {
            newPlayerDealButton.gameObject.SetActive(false);
            gemButton.gameObject.SetActive(false);
            
        }
        else
        {
            // The deal button shows while the deal is not unlocked and its timer is above 0. Once
            // the deal is unlocked or the timer runs out, the gem button takes its place.
            if (GetGameManager().NewPlayerDealUnlocked() == false)
            {
                if (GetGameManager().GetNewPlayerDealTime() > 0)
                {
                    newPlayerDealButton.gameObject.SetActive(true);
                    gemButton.gameObject.SetActive(false);
                }
                else
                {
                    newPlayerDealButton.gameObject.SetActive(false);
                    gemButton.gameObject.SetActive(true);
                }
            }
            else
            {
                newPlayerDealButton.gameObject.SetActive(false);
                gemButton.gameObject.SetActive(true);
            }
            
            // The pulse follows the stage even while the deal button itself is hidden.
            if (GetButton("NewPlayer") == 2)
            {
                newPlayerDealButton.StopConstantExpand();
            }
            else
            {
                newPlayerDealButton.StartConstantExpand();
            }
        }

        //Travel
        if (GetButton("Travel") == 1)
        {
            // Travel has no hidden state: stage 1 pulses, and 0 or 2 keep the button still.
            travelButtonExpand.StartConstantExpand();
        }
        else
        {
            travelButtonExpand.StopConstantExpand();
        }

        //Powers
        if (GetButton("Powers") == 0)
        {
            // Powers stays hidden until stage 1, which CheckButtons sets together with the
            // achievements button.
            powersButtonExpand.gameObject.SetActive(false);
        }
        else
        {
            powersButtonExpand.gameObject.SetActive(true);
            if (GetButton("Powers") == 2)
            {
                powersButtonExpand.StopConstantExpand();
            }
            else
            {
                powersButtonExpand.StartConstantExpand();
            }
        }

        //Level Swap
        if (GetGameManager().GetKillCount() >= GetGameManager().GetKillCountTarget())
        {
            // The swap button pulses once kills reach the target: 10 of 10 pulses, and 9 of 10
            // does not.
            swapButtonExpand.StartConstantExpand();
        }
        else
        {
            swapButtonExpand.StopConstantExpand();
        }
    }

    public void UpdateBossHealthBar(double currentHealth, double maxHealth)
    {
        bossHealth.UpdateProgressBar(currentHealth, maxHealth);
    }

    public void UpdateBossTime(int currentTime)
    {
        bossTime.text = GetGameManager().ConvertIntToTime(currentTime, 30);
    }

    public void ShowBossPanel()
    {
        // The scale is set to zero first so the expansion starts from nothing. UpdatePanel then
        // decides whether the boss panel is actually active.
        boss.localScale = new Vector3(0, 0, 0);
        bossExpandable.Expand();
        UpdatePanel();
    }

    public void SetBossNameText(string newBossName)
    {
        bossName.text = newBossName;
    }

    public void SetBossIcon(Skeleton newBossSkeleton)
    {
        bossIcon.SetImage(newBossSkeleton);
    }

    public void PulseAmount(int typeOfCurrency)
    {
        // Codes 3, 2 and 1 match the boss points, gems and gold that UpdateCurrency shows for the
        // same tab flags, so only the currency on display pulses. For example, with a gem tab
        // open, PulseAmount(1) does nothing.
        if (activeTab.showBossPoints == true && typeOfCurrency == 3)
        {
            expandableAmount.ExpandAndShrink();
        }
        else if (activeTab.showGems == true && typeOfCurrency == 2)
        {
            expandableAmount.ExpandAndShrink();
        }
        else if (typeOfCurrency == 1 && activeTab.showGems == false && activeTab.showBossPoints == false)
        {
            expandableAmount.ExpandAndShrink();
        }
    }

    public void UpdateModeText()
    {
        // The first matching mode wins: doom, then gold rain, then double damage, then an
        // approaching boss. Once the boss fight itself starts, no mode text is shown unless one of
        // the first three modes holds.
        if (GetLevelManager().DoomMode())
        {
            mode.text = "DOOM (x25 Damage)";
            mode.gameObject.SetActive(true);
        }
        else if (GetLevelManager().GoldRainMode())
        {
            mode.text = "Raining Gold";
            mode.gameObject.SetActive(true);
        }
        else if (GetLevelManager().IsInDoubleMode())
        {
            mode.text = "Double Damage";
            mode.gameObject.SetActive(true);
        }
        else if (GetGameManager().IsInBossMode() == true && GetGameManager().IsInBossFightMode() == false)
        {
            mode.text = "Boss Approaching";
            mode.gameObject.SetActive(true);
        }
        else
        {
            mode.gameObject.SetActive(false);
        }
    }

    public void ShowMessage(string newText)
    {
        mainMessage.text = newText;
        mainMessage.gameObject.SetActive(true);
    }

    public void HideMessage()
    {
        mainMessage.gameObject.SetActive(false);
    }

    public void HideMessageImmediate()
    {
        mainMessage.gameObject.SetActive(false);
    }

    public void UpdateDPSText(double dpsAmount)
    {
        dpsText.text = "DPS: " + ConvertNumberToNiceNumber(dpsAmount);
    }

    public void RefreshSpellCoolDown()
    {
        // Spell slots 0, 1 and 2 map to the three spell buttons in order.
        int spell1CoolDown = GetSpellManager().GetSpellByOrder(0).GetCoolDown();
        int spell2CoolDown = GetSpellManager().GetSpellByOrder(1).GetCoolDown();
        int spell3CoolDown = GetSpellManager().GetSpellByOrder(2).GetCoolDown();

        SetSpellTime(spell1Cooldown, spell1CoolDown, spell1);
        SetSpellTime(spell2Cooldown, spell2CoolDown, spell2);
        SetSpellTime(spell3Cooldown, spell3CoolDown, spell3);
    }

    void SetSpellTime(Text cooldownText, int spellTime, Button spellButton)
    {
        // A time of zero or less means the spell is ready: the button can be clicked and the
        // countdown is blank.
        if (spellTime <= 0)
        {
            spellButton.interactable = true;
            cooldownText.text = string.Empty;
        }
        else
        {
            spellButton.interactable = false;
            cooldownText.text = GetGameManager().ConvertIntToTime(spellTime, 20);
        }
    }

    public void UpdateMenuButtons()
    {
        // Every group is hidden first, so afterwards at most one location group is active.
        HideMenuButtons();

        if(GetLevelManager().IsInBattleMode())
        {
            persistantMenuButtons.gameObject.SetActive(false);
            // In battle mode the persistent buttons are hidden as well. The method returns before
            // it touches top or any location group, so all the groups stay hidden.
            return;
        }
        else
        {
            persistantMenuButtons.gameObject.SetActive(true);
        }

        //Top only shows up in the Main Location
        if (IsMainLocation())
        {
            // Top shows in the main location except during boss mode.
            if (GetGameManager().IsInBossMode())
            {
                top.gameObject.SetActive(false);
            }
            else
            {
                top.gameObject.SetActive(true);
            }
        }
        else
        {
            top.gameObject.SetActive(false);
        }

        // The checks run in order and the first match wins, so the main location is tested before
        // any location ID. A location that matches none of them keeps only the persistent buttons.
        if (IsMainLocation())
        {
            coreMenuButtons.gameObject.SetActive(true);
        }
        else if (GetLocation().locationID == LocationID.GoodBarracks)
        {
            barracksMenuButtons.gameObject.SetActive(true);
        }
        else if(GetLocation().locationID == LocationID.EvilCurses)
        {
            cursesMenuButtons.gameObject.SetActive(true);
        }
        else if (GetLocation().locationID == LocationID.EvilPit)
        {
            mineMenuButtons.gameObject.SetActive(true);
        }
        else if (GetLocation().locationID == LocationID.EvilShop || GetLocation().locationID == LocationID.GoodShop)
        {
            shopMenuButtons.gameObject.SetActive(true);
        }
        else if (GetLocation().locationID == LocationID.GoodLab)
        {
            labMenuButtons.gameObject.SetActive(true);
        }
        else if (IsHomeLocation())
        {
            homeMenuButtons.gameObject.SetActive(true);
        }
        else if (GetLocation().locationID == LocationID.EvilPrison || GetLocation().locationID == LocationID.GoodPrison)
        {
            prisonMenuButtons.gameObject.SetActive(true);
        }
        else if (GetLocation().locationID == LocationID.EvilHermit || GetLocation().locationID == LocationID.GoodHermit)
        {
            cheatMenuButtons.gameObject.SetActive(true);
        }
        else if (IsBattleLocation())
        {
            battleMenuButtons.gameObject.SetActive(true);
        }
    }

    public void SetToDefaultUI()
    {
        // Chooses a tab for each location, and the first match wins. Curses, lab and barracks all
        // open the research tab, and a location that matches none of these keeps the current tab.
        if(IsMainLocation())
        {
            PressHeroTab();
        }
        else if(IsBattleLocation())
        {
            PressBattleTab();
        }
        else if(IsHomeLocation())
        {
            PressPrestigeTab();
        }
        else if (GetLocation().locationID == LocationID.EvilCurses)
        {
            PressResearchTab();
        }
        else if (GetLocation().locationID == LocationID.EvilPit)
        {
            PressMineClaimTab();
        }
        else if (GetLocation().locationID == LocationID.EvilPrison || GetLocation().locationID == LocationID.GoodPrison)
        {
            PressUnlockCharacterTab();
        }
        else if (GetLocation().locationID == LocationID.EvilHermit || GetLocation().locationID == LocationID.GoodHermit)
        {
            PressCheatTab();
        }
        else if (GetLocation().locationID == LocationID.GoodLab)
        {
            PressResearchTab();
        }
        else if (GetLocation().locationID == LocationID.GoodBarracks)
        {
            PressResearchTab();
        }
        else if (GetLocation().locationID == LocationID.EvilShop || GetLocation().locationID == LocationID.GoodShop)
        {
            PressShopTab();
        }
    }

    public void HideMenuButtons()
    {
        coreMenuButtons.gameObject.SetActive(false);
        barracksMenuButtons.gameObject.SetActive(false);
        homeMenuButtons.gameObject.SetActive(false);
        prisonMenuButtons.gameObject.SetActive(false);
        cheatMenuButtons.gameObject.SetActive(false);
        battleMenuButtons.gameObject.SetActive(false);
        cursesMenuButtons.gameObject.SetActive(false);
        mineMenuButtons.gameObject.SetActive(false);
        labMenuButtons.gameObject.SetActive(false);
        shopMenuButtons.gameObject.SetActive(false);
    }

    public void HideTabs()
    {
        HideTabs(null);
    }

    public void HideTabs(UITab tabToShow)
    {
        // With null, the whole main area is hidden together with every tab. Otherwise main stays
        // visible and every tab except tabToShow is hidden.
        if(tabToShow == null)
        {
            main.gameObject.SetActive(false);
        }
        else
        {
            main.gameObject.SetActive(true);
        }

        HideTab(heroUI, tabToShow);
        HideTab(researchUI, tabToShow);
        HideTab(travelUI, tabToShow);
        HideTab(gemUI, tabToShow);
        HideTab(optionsUI, tabToShow);
        HideTab(homeUI, tabToShow);
        HideTab(itemUI, tabToShow);
        HideTab(achievementsUI, tabToShow);
        HideTab(unlockCharacterUI, tabToShow);
        HideTab(cheatUI, tabToShow);
        HideTab(battleUI, tabToShow);
        HideTab(mineClaimUI, tabToShow);
        HideTab(prestigeUI, tabToShow);
        HideTab(shopUI, tabToShow);
    }

    public void HideTab(UITab tabToCheck, UITab tabToShow)
    {
        // This compares references, so only the exact tab instance passed in is left visible.
        if(tabToCheck != tabToShow)
        {
            tabToCheck.HideTab();
        }
    }

    public void PressHeroTab()
    {
        SwitchTab(heroUI);
    }

    void SwitchTab(UITab tabToChange)
    {
        // activeTab is set first because UpdatePanel below reads its flags, title and page. The
        // other tabs are hidden before ShowTab, so only this tab remains visible.
        activeTab = tabToChange;
        HideTabs(activeTab);
        activeTab.ShowTab();

        if(activeTab.hideMovePanel)
        {
            movePanel.gameObject.SetActive(false);
        }
        else
        {
            movePanel.gameObject.SetActive(true);
        }
    
        UpdatePanel();
    }

    public void PressResearchTab()
    {
        SwitchTab(researchUI);
    }

    public void PressTravelTab()
    {
        SwitchTab(travelUI);
    }

    public void PressGemTab()
    {
        SwitchTab(gemUI);
    }

    public void PressOptionsTab()
    {
        SwitchTab(optionsUI);
    }

    public void PressAchievementsTab()
    {
        SwitchTab(achievementsUI);
    }

    public void PressItemTab()
    {
        SwitchTab(itemUI);
    }

    public void PressHomeTab()
    {
        SwitchTab(homeUI);
    }

    public void PressCheatTab()
    {
        SwitchTab(cheatUI);
    }

    public void PressBattleTab()
    {
        SwitchTab(battleUI);
    }

    public void PressUnlockCharacterTab()
    {
        SwitchTab(unlockCharacterUI);
    }

    public void PressMineClaimTab()
    {
        SwitchTab(mineClaimUI);
    }

    public void PressPrestigeTab()
    {
        SwitchTab(prestigeUI);
    }

    public void PressShopTab()
    {
        SwitchTab(shopUI);
    }

    // Use this for initialization
    void Start()
    {
        GetGameManager().updateCurrency -= new GameManager.UpdateCurrencyNow(UpdateCurrency);
        GetGameManager().updateCurrency += new GameManager.UpdateCurrencyNow(UpdateCurrency);
        // The loops started here refresh the distance every second and check for button unlocks
        // every tenth of a second.
        StartCoroutine(CoreIEnumerator());
        StartCoroutine(CheckButtonsIEnumerator());
    }
    /// <summary>
    /// Start also subscribes to updateCurrency, so on the first enable the manager may not exist
    /// yet. The null check covers that, and Start drops a subscription made here first.
    /// </summary>
    void OnEnable()
    {
        if (GetGameManager() != null)
        {
            GetGameManager().updateCurrency += new GameManager.UpdateCurrencyNow(UpdateCurrency);
        }
    }

    void OnDisable()
    {
        // Removing a handler that was never added has no effect on a C# event, so OnDisable
        // followed by OnDestroy does not fail on the second removal.
        GetGameManager().updateCurrency -= new GameManager.UpdateCurrencyNow(UpdateCurrency);
    }

    void OnDestroy()
    {
        GetGameManager().updateCurrency -= new GameManager.UpdateCurrencyNow(UpdateCurrency);
    }

    IEnumerator CoreIEnumerator()
    {
        // Waits one second, refreshes the distance, then starts a fresh copy of itself, giving a
        // steady update once per second.
        yield return new WaitForSeconds(1f);
        UpdateDistance();
        StartCoroutine(CoreIEnumerator());
    }

    void UpdateDistance()
    {
        // ConvertNumberToNiceNumber formats the number. The step word is chosen from the integer
        // part of the distance and wrapped in a rich text size tag, so it renders at size 25 after
        // the number.
        distanceText.text = ConvertNumberToNiceNumber(GetGameManager().GetDistance()) + " <size=25>" + GetStepsText((int)GetGameManager().GetDistance()) + "</size>";
    }

    public void UpdateCurrency()
    {
        // Shows the currency the active tab asks for, checking boss points first, then gems, then
        // gold. The unearned boss points line below is updated whatever the tab.
        if (activeTab.showBossPoints)
        {
            amountText.text = ConvertNumberToNiceNumber(GetGameManager().GetEarnedBossPoints());
        }
        else if (activeTab.showGems)
        {
            amountText.text = ConvertNumberToNiceNumber(GetGameManager().GetGems());
        }
        else
        {
            amountText.text = ConvertNumberToNiceNumber(GetGameManager().GetGold());
        }

        bossPointText.text = "+" + ConvertNumberToNiceNumber(GetGameManager().GetUnearnedBossPoints());
    }

    public void ChangePageNumber(int modifier)
    {
        // The tab applies the page change itself; the page and title labels are then read back
        // from it.
        activeTab.ChangePageNumber(modifier);
        pageNumberText.text = activeTab.GetPageNumberAsString();
        tabTitle.text = activeTab.GetTabName();
    }

    public void UpdateKillCount()
    {
        // At or past the target, the counter is hidden and the swap prompt shown. The counter text
        // is rewritten only below the target; for example, 7 kills of 10 shows "7/10".
        if(GetGameManager().GetKillCount() >= GetGameManager().GetKillCountTarget())
        {
            swapHolder.gameObject.SetActive(false);
            swapText.gameObject.SetActive(true);
        }
        else
        {
            killCountTarget.text = GetGameManager().GetKillCount() + "/" + GetGameManager().GetKillCountTarget();
            swapHolder.gameObject.SetActive(true);
            swapText.gameObject.SetActive(false);
        }
    }


    public override void UpdatePanel()
    {
        // Rebuilds the whole screen from the current state; SwitchTab and ShowBossPanel also call
        // this.
        SetButtons();
        UpdateButtons();
        UpdateQuestPanel();
        UpdateNewPlayerDealTime();
        UpdateDPSBoostTime();
        //Top only shows up in the Main Location
        if (IsMainLocation())
        {
            // In the main location the boss panel appears only during the fight itself, while top
            // stays hidden for all of boss mode, including the approach.
            if (GetGameManager().IsInBossMode())
            {
                if (GetGameManager().IsInBossFightMode())
                {
                    boss.gameObject.SetActive(true);
                }
                else
                {
                    boss.gameObject.SetActive(false);
                }

                top.gameObject.SetActive(false);
            }
            else
            {
                boss.gameObject.SetActive(false);
                top.gameObject.SetActive(true);
            }
        }
        else
        {
            boss.gameObject.SetActive(false);
            top.gameObject.SetActive(false);
        }

        // The boost button cannot be pressed while a boost still has time left.
        if(GetGameManager().GetDPSBoostTime() > 0)
        {
            dpsBoostButton.interactable = false;
        }
        else
        {
            dpsBoostButton.interactable = true;
        }

        UpdateKillCount();

        tabTitle.text = activeTab.GetTabName();

        if (activeTab.showBossPoints)
        {
            // Boss points use the skull holder on the villain side and the heart holder otherwise.
            // After this block exactly one of the four currency holders is active.
            if (InVillainMode())
            {
                goldHolder.gameObject.SetActive(false);
                gemHolder.gameObject.SetActive(false);
                skullHolder.gameObject.SetActive(true);
                heartHolder.gameObject.SetActive(false);
            }
            else
            {
                goldHolder.gameObject.SetActive(false);
                gemHolder.gameObject.SetActive(false);
                skullHolder.gameObject.SetActive(false);
                heartHolder.gameObject.SetActive(true);
            }
        }
        else if (activeTab.showGems)
        {
            goldHolder.gameObject.SetActive(false);
            gemHolder.gameObject.SetActive(true);
            skullHolder.gameObject.SetActive(false);
            heartHolder.gameObject.SetActive(false);
        }
        else
        {
            goldHolder.gameObject.SetActive(true);
            gemHolder.gameObject.SetActive(false);
            skullHolder.gameObject.SetActive(false);
            heartHolder.gameObject.SetActive(false);
        }

        UpdateCurrency();

        // The page is clamped before the tab draws, so a tab whose page count has shrunk draws a
        // valid page; for example, page 5 with only 3 pages becomes page 3.
        if(activeTab.pageNumber > activeTab.GetMaxPageNumber())
        {
            activeTab.pageNumber = activeTab.GetMaxPageNumber();
        }


        activeTab.UpdatePanel();
        UpdateDistance();

        if(InVillainMode())
        {
            goodSpell.gameObject.SetActive(false);
            evilSpell.gameObject.SetActive(true);
            // The swap button shows the other side's sprite, so the villain side shows the good
            // button image and the hero side the evil one.
            mainButton.sprite = GetUIManager().evilButton;
            shopMenuButtons.sprite = GetUIManager().evilShopButton;
            swapButton.sprite = GetUIManager().goodButton;
            skullDistanceHolder.gameObject.SetActive(true);
            heartDistanceHolder.gameObject.SetActive(false);
        }
        else
        {
            goodSpell.gameObject.SetActive(true);
            evilSpell.gameObject.SetActive(false);
            mainButton.sprite = GetUIManager().goodButton;
            shopMenuButtons.sprite = GetUIManager().goodShopButton;
            swapButton.sprite = GetUIManager().evilButton;
            skullDistanceHolder.gameObject.SetActive(false);
            heartDistanceHolder.gameObject.SetActive(true);
        }

        pageNumberText.text = activeTab.GetPageNumberAsString();

        if (IsMainLocation())
        {
            // Cooldowns are refreshed before the spell buttons are shown. Each slot appears only
            // while its spell is unlocked, and it shows that spell's research icon.
            RefreshSpellCoolDown();
            if (GetSpellManager().GetSpellByOrder(0).IsUnlocked())
            {
                spell1.gameObject.SetActive(true);
                spell1Image.sprite = GetSpellManager().GetSpellByOrder(0).researchIcon;
            }
            else
            {
                spell1.gameObject.SetActive(false);
            }
            if (GetSpellManager().GetSpellByOrder(1).IsUnlocked())
            {
                spell2.gameObject.SetActive(true);
                spell2Image.sprite = GetSpellManager().GetSpellByOrder(1).researchIcon;
            }
            else
            {
                spell2.gameObject.SetActive(false);
            }
            if (GetSpellManager().GetSpellByOrder(2).IsUnlocked())
            {
                spell3.gameObject.SetActive(true);
                spell3Image.sprite = GetSpellManager().GetSpellByOrder(2).researchIcon;
            }
            else
            {
                spell3.gameObject.SetActive(false);
            }

            dpsText.gameObject.SetActive(true);
        }
        else
        {
            // Outside the main location all three spell buttons and the DPS text are hidden,
            // whether the spells are unlocked or not.
            spell1.gameObject.SetActive(false);
            spell2.gameObject.SetActive(false);
            spell3.gameObject.SetActive(false);
            dpsText.gameObject.SetActive(false);
        }
    }

    public void SetButtons()
    {
        activeTab.SetButtons();
    }

    public void UpdateTime()
    {
        activeTab.UpdateTime();
    }

}
