/*
 * Shop tab with two offer buttons, set up with false and true, and a text that counts down to the
 * next shop refresh, formatted by the game manager on each time update.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopUI : UITab
{
    public ShopButton shopButton1;
    public ShopButton shopButton2;
    public Text timeToNextRefresh;

    public override void UpdateTime()
    {
        timeToNextRefresh.text = GetGameManager().ConvertIntToTime(GetGameManager().GetTimeToNextRefresh(), 30);
    }

    public override void SetButtons()
    {
        shopButton1.Initialize(false);
        shopButton2.Initialize(true);
    }

    public override void UpdatePanel()
    {
        shopButton1.UpdateButton();
        shopButton2.UpdateButton();
    }
}
