/*
 * A single-page tab (its maximum page number is 0) holding the gem and gold mine buttons.
 * SetButtons assigns each button its mode, and UpdateTime forwards countdown refreshes to both.
 */
using UnityEngine;

public class MineClaimUI : UITab
{
    public MineButton gemMine;
    public MineButton goldMine;

    public override int GetMaxPageNumber()
    {
        return 0;
    }

    public void UpdateTime()
    {
        gemMine.UpdateTime();
        goldMine.UpdateTime();
    }

    public override void SetButtons()
    {
        gemMine.Initialize(true);
        goldMine.Initialize(false);
    }

    public override void UpdatePanel()
    {
        gemMine.UpdateButton();
        goldMine.UpdateButton();
        SetButtons();
    }
}
