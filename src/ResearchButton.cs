/*
 * Binds one list slot to a Research picked by its order in the research manager, and keeps the
 * slot's texts, currency icons, button sprite and timer matching that entry's saved state.
 * Initialize picks the entry and hides the slot when there is none, then calls UpdateButton.
 * UpdateButton redraws every part and finishes with UpdateResearchTime. PressButton sends a tap to
 * the speed-up prompt, an upgrade or an unlock, then refreshes the whole core panel. Several view
 * references are null-checked and may be left unset.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResearchButton : GameClass
{
    /// <summary>
    /// Entry shown by this slot; null marks an unused slot.
    /// </summary>
    public Research activeResearch;
    public Text researchName;
    public Text researchCost;
    public Text researchDesc;
    public Text researchNext;
    public Text researchLevel;
    public Text researchSideText;
    public Text researchTime;
    public Text researchTimeTitle;
    public Text researchText;
    public Text researchSpeedCost;
    public Image icon;
    public UICharacterIcon characterIcon;
    public Transform coinHolder;
    public Transform gemHolder;
    public Transform skullHolder;
    public Transform heartHolder;
    public Transform researchTimeHolder;
    public Button upgradeButton;
    public Transform speedPanel;
    /// <summary>
    /// When true the level is written as "Lvl n/max"; otherwise as "(level)".
    /// </summary>
    private bool showLevel;

    /// <summary>
    /// A running timed entry opens the speed-up notification instead of buying. Otherwise an
    /// unlocked entry below max upgrades and a locked one unlocks. The core panel is refreshed even
    /// when nothing changed.
    /// </summary>
    public void PressButton()
    {
        if (activeResearch != null)
        {
            if (!activeResearch.DoesResearchInstantly())
            {
                if (activeResearch.IsResearching())
                {
                    GetUIManager().ShowResearchSpeedNotification(13, activeResearch);
                    return;
                }
            }

            if (activeResearch.IsUnlocked())
            {
                if (!activeResearch.IsMaxLevel())
                {
                    activeResearch.Upgrade();
                }
            }
            else
            {
                activeResearch.Unlock();
            }



        }

        GetUIManager().coreUI.UpdatePanel();
    }
    /// <summary>
    /// Spells show their configured coolDown. Timed entries show "N/A" at max, the full duration
    /// when idle, or the remaining countdown while running.
    /// </summary>
    public void UpdateResearchTime()
    {
        if (activeResearch != null)
        {
            if (researchTime != null)
            {
                if (activeResearch.DoesResearchInstantly() == true)
                {
                    researchTime.text = GetGameManager().ConvertIntToTime(activeResearch.coolDown,20);
                }
                else
                {
                    if (activeResearch.IsMaxLevel())
                    {
                        researchTime.text = "N/A";
                    }
                    else
                    {
                        if (activeResearch.GetCurrentResearchTime() <= 0)
                        {
                            researchTime.text = GetGameManager().ConvertIntToTime(activeResearch.GetResearchTotalTime(), 20);
                        }
                        else
                        {
                            researchTime.text = GetGameManager().ConvertIntToTime(activeResearch.GetCurrentResearchTime(), 20);
                        }
                    }
                }
            }
        }

    }
    /// <summary>
    /// Order matters: cost text and currency holders are made visible first, and the researching
    /// branch further down hides them again.
    /// </summary>
    public void UpdateButton()
    {
        if (activeResearch != null)
        {
            if (showLevel)
            {
                researchName.text = activeResearch.GetName();
                // Saved levels start at 0 and are shown plus one: level 2 with five effect values
                // reads "Lvl 3/5".
                researchLevel.text = "<size=25>Lvl </size>" + (activeResearch.GetLevel() + 1) + "/" + activeResearch.GetMaxLevel();
            }
            else
            {
                researchName.text = activeResearch.GetName();
                researchLevel.text = "(" + activeResearch.GetLevel().ToString("N0") + ")";
            }

            // Boss-point entries show the skull icon in villain mode and the heart icon otherwise.
            if (activeResearch.costBossPoints)
            {
                if (InVillainMode())
                {
                    if (skullHolder != null)
                    {
                        skullHolder.gameObject.SetActive(true);
                    }
                    if (heartHolder != null)
                    {
                        heartHolder.gameObject.SetActive(false);
                    }
                }
                else
                {
                    if (skullHolder != null)
                    {
                        skullHolder.gameObject.SetActive(false);
                    }
                    if (heartHolder != null)
                    {
                        heartHolder.gameObject.SetActive(true);
                    }
                }
            }

            // gemHolder is used whenever coinHolder is set, so the two must be assigned together.
            if (coinHolder != null)
            {
                if (activeResearch.costsGems)
                {
                    gemHolder.gameObject.SetActive(true);
                    coinHolder.gameObject.SetActive(false);
                }
                else
                {
                    coinHolder.gameObject.SetActive(true);
                    gemHolder.gameObject.SetActive(false);
                }
            }
            researchDesc.text = activeResearch.GetDesc();
            if (researchNext != null)
            {
                researchNext.text = activeResearch.GetNext();
            }

            if (researchSideText != null)
            {
                if (activeResearch.bonusType == BonusType.BothArmies)
                {
                    researchSideText.text = "Both";
                }
                if (activeResearch.bonusType == BonusType.GoodArmy)
                {
                    researchSideText.text = "Good";
                }
                if (activeResearch.bonusType == BonusType.EvilArmy)
                {
                    researchSideText.text = "Evil";
                }
            }

            // A maxed entry gets a disabled button with a tick. Other entries keep the button
            // interactable even while researching, so a tap still reaches the speed-up path in
            // PressButton.
            if (activeResearch.IsMaxLevel())
            {
                upgradeButton.interactable = false;
                researchCost.text = "N/A";
                upgradeButton.image.sprite = GetUIManager().tickSprite;
            }
            else
            {
                researchCost.text = "-" + ConvertNumberToNiceNumber(activeResearch.GetCost());
                upgradeButton.interactable = true;

                if (activeResearch.IsResearching() && activeResearch.DoesResearchInstantly() == false)
                {
                    upgradeButton.image.sprite = GetUIManager().blankSprite;
                }
                else
                {
                    if (activeResearch.IsUnlocked())
                    {
                        upgradeButton.image.sprite = GetUIManager().upgradeSprite;
                    }
                    else
                    {
                        upgradeButton.image.sprite = GetUIManager().lockSprite;
                    }
                }
            }

            if (researchTimeHolder != null)
            {
                researchTimeHolder.gameObject.SetActive(true);
            }
            researchCost.gameObject.SetActive(true);

            // While a timed entry is running, the slot shows the speed-up panel with its gem cost
            // from the research manager and a status label, and hides the price.
            if (activeResearch.DoesResearchInstantly() == false)
            {
                if (activeResearch.IsResearching())
                {
                    if (speedPanel != null)
                    {
                        speedPanel.gameObject.SetActive(true);
                        researchSpeedCost.text = "-" + GetResearchManager().CalculateGemCost(activeResearch).ToString("N0");
                    }

                    if (researchText != null)
                    {
                        researchText.gameObject.SetActive(true);

                        // The status label reads "Hiring..." in the good barracks location,
                        // "Capturing..." for the mine-gold entry, and "Researching..." elsewhere.
                        if (GetLocation().locationID == LocationID.GoodBarracks)
                        {
                            researchText.text = "Hiring...";
                        }
                        else
                        {
                            if (activeResearch.researchID == ResearchID.EvilPitsMineGold)
                            {
                                researchText.text = "Capturing...";
                            }
                            else
                            {
                                researchText.text = "Researching...";
                            }
                        }
                    }

                    if (coinHolder != null)
                    {
                        coinHolder.gameObject.SetActive(false);
                    }
                    if (gemHolder != null)
                    {
                        gemHolder.gameObject.SetActive(false);
                    }

                    researchCost.gameObject.SetActive(false);
                }
                else
                {
                    if (speedPanel != null)
                    {
                        speedPanel.gameObject.SetActive(false);
                    }
                    if (researchText != null)
                    {
                        researchText.gameObject.SetActive(false);
                    }
                }

                if (researchTimeTitle != null)
                {
                    researchTimeTitle.text = "Time";
                }
            }

            else
            {
                //is a spell
                if (speedPanel != null)
                {
                    speedPanel.gameObject.SetActive(false);
                }
                // Spells with no cooldown hide the whole timer row.
                if (activeResearch.coolDown == 0)
                {
                    if (researchTimeHolder != null)
                    {
                        researchTimeHolder.gameObject.SetActive(false);
                    }
                }
                else
                {
                    if (researchTimeTitle != null)
                    {
                        researchTimeTitle.text = "Cool down";
                    }
                    if (researchText != null)
                    {
                        researchText.gameObject.SetActive(false);
                    }
                }
            }

            // Fills the time text only after the visibility above has been settled.
            UpdateResearchTime();
        }
    }

    /// <summary>
    /// number is the order index passed to the research manager's active-entry lookup.
    /// </summary>
    public void Initialize(int number, bool newShowLevel)
    {
        showLevel = newShowLevel;
        activeResearch = GetResearchManager().GetActiveResearchByOrder(number);

        bool hasSkeleton = false;

        if (activeResearch != null)
        {
            // The mine-gold entry always uses the plain "(level)" format, whatever was passed in.
            if (activeResearch.researchID == ResearchID.EvilPitsMineGold)
            {
                showLevel = false;
            }

            // Exactly one of the character icon and the plain icon is shown, depending on whether
            // a skeleton is set.
            if (activeResearch.skeleton != null)
            {
                hasSkeleton = true;
            }
            gameObject.SetActive(true);
            if (characterIcon != null)
            {
                characterIcon.SetImage(activeResearch.skeleton);
                if (hasSkeleton)
                {
                    characterIcon.gameObject.SetActive(true);
                }
                else
                {
                    characterIcon.gameObject.SetActive(false);
                }
            }
            if (icon != null)
            {
                icon.sprite = activeResearch.GetIcon();
                if (hasSkeleton)
                {
                    icon.gameObject.SetActive(false);
                }
                else
                {
                    icon.gameObject.SetActive(true);
                }
            }

            UpdateButton();
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

}
