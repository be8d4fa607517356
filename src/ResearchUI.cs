/*
 * Research tab for the current location. Its name follows the location, its page count comes from
 * the research manager, and a single research button is set up for the current page, with levels
 * hidden at the good barracks.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResearchUI : UITab
{
    public ResearchButton researchButton;

    /// <summary>
    /// Any location outside these five cases, home included, gets an empty name.
    /// </summary>
    public override string GetTabName()
    {
        string returnString = string.Empty;
        if (GetLocation().locationID == LocationID.EvilCurses)
        {
            returnString = "Temple";
        }else if (IsMainLocation()){
            returnString = "Spells";
        }else if (GetLocation().locationID == LocationID.EvilPit)
        {
            returnString = "Pits";
        }
        else if (GetLocation().locationID == LocationID.GoodLab)
        {
            returnString = "Lab";
        }
        else if (GetLocation().locationID == LocationID.GoodBarracks)
        {
            returnString = "Barracks";
        }

        return returnString;
    }

    public override void UpdateTime()
    {
        researchButton.UpdateResearchTime();
    }

    public override int GetMaxPageNumber()
    {
        return GetResearchManager().GetActiveResearchNumber();
    }

    public override void SetButtons()
    {
        bool showLevel = true;
        if (GetLocation().locationID == LocationID.GoodBarracks)
        {
            showLevel = false;
        }
        researchButton.Initialize(pageNumber, showLevel);


    }

    /// <summary>
    /// The button's own state is refreshed first, then it is set up again for the current page.
    /// </summary>
    public override void UpdatePanel()
    {
        researchButton.UpdateButton();
        SetButtons();
    }
}
