/*
 * Drives one mine button that serves either the gem mine or the gold mine, chosen by the gemMine
 * flag that Initialize sets. UpdateButton writes the description and quantity, and it enables the
 * button only once that mine's time has reached zero or below. UpdateTime refreshes the countdown
 * label. PressButton collects from the matching mine through the research manager and then
 * refreshes the core UI.
 */
using UnityEngine;
using UnityEngine.UI;

public class MineButton : GameClass
{
    public bool gemMine;
    public Text mineDesc;
    public Text mineTime;
    public Text mineQuantity;
    public Button mineButton;

    public void PressButton()
    {
        if (gemMine == true)
        {
            GetResearchManager().CollectGemMine();
        }
        else
        {
            GetResearchManager().CollectGoldMine();
        }
        // Refreshes the core UI after collecting so the displayed values reflect the collect call.
        GetUIManager().coreUI.UpdatePanel();
    }

    public void UpdateTime()
    {
        // Leaves the label untouched while this component is inactive or disabled.
        if (isActiveAndEnabled == true)
        {
            if (gemMine == true)
            {
                // Zero or below (offline time can take it below) shows "Collect". Any other value is
                // formatted as remaining time.
                if (GetResearchManager().GetGemMineTime() <= 0)
                {
                    mineTime.text = "Collect";
                }
                else
                {
                    mineTime.text = GetGameManager().ConvertIntToTime(GetResearchManager().GetGemMineTime(), 20);
                }
            }
            else
            {
                if (GetResearchManager().GetGoldMineTime() <= 0)
                {
                    mineTime.text = "Collect";
                }
                else
                {
                    mineTime.text = GetGameManager().ConvertIntToTime(GetResearchManager().GetGoldMineTime(), 20);
                }
            }
        }
    }

    public void UpdateButton()
    {
        if (gemMine == true)
        {
            // The gem interval text is 24h, or 12h once EvilPitsMineSpeed is unlocked; the gold
            // branch uses 12h and 6h. The size tags are rich-text markup that shrink the "h". Only
            // the text is set here.
            string interval = "24<size=25>h</size>";
            if (GetResearchManager().FindResearchByID(ResearchID.EvilPitsMineSpeed).IsUnlocked())
            {
                interval = "12<size=25>h</size>";
            }
            mineDesc.text= "Gain a gem shipment every " + interval + ".";
            // The button becomes clickable under the same condition that makes UpdateTime show
            // "Collect".
            if (GetResearchManager().GetGemMineTime() <= 0)
            {
                mineButton.interactable = true;
            }
            else
            {
                mineButton.interactable = false;
            }
            // The gem quantity is fixed text, while the gold quantity comes from GetGoldForMine.
            mineQuantity.text = "10";
        }
        else
        {
            string interval = "12<size=25>h</size>";
            if (GetResearchManager().FindResearchByID(ResearchID.EvilPitsMineSpeed).IsUnlocked())
            {
                interval = "6<size=25>h</size>";
            }
            mineDesc.text = "Gain a gold shipment every " + interval + ".";
            if (GetResearchManager().GetGoldMineTime() <= 0)
            {
                mineButton.interactable = true;
            }
            else
            {
                mineButton.interactable = false;
            }
            mineQuantity.text = ConvertNumberToNiceNumber (GetGameManager().GetGoldForMine());
        }
    }

    /// <summary>
    /// Sets the mode and refreshes straight away, so the button never shows the other mine's text.
    /// </summary>
    public void Initialize(bool state)
    {
        gemMine = state;
        UpdateButton();
    }
}
