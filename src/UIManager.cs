/*
 * Switches between five full-screen panels. Each Show method hides them all, makes one active and
 * visible, and refreshes it. Notification variants fill in their message, then zero the panel's
 * scale and call Expand so it grows into view. Shared sprites for panels, buttons and icons are
 * kept here for other UI code to read.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager : GameClass
{
    public CoreUI coreUI;
    public MTXUI mtxUI;
    public PerkUI perkUI;
    public VideoUI videoUI;
    public NotificationUI notificationUI;
    public Transform chatUI;

    /// <summary>
    /// The panel shown last; UpdatePanels refreshes it, so it must be set before the first refresh.
    /// </summary>
    public UIMaster activeUI;

    public Sprite lockSprite;
    public Sprite upgradeSprite;
    public Sprite blankSprite;
    public Sprite tickSprite;
    public Sprite crossSprite;

    public Sprite goodPanel;
    public Sprite evilPanel;
    public Sprite activeLocationButton;
    public Sprite inactiveLocationButton;
    public Sprite goodButton;
    public Sprite evilButton;
    public Sprite goodShopButton;
    public Sprite evilShopButton;
    public Sprite questionMark;
    public CriticalText criticalText;

    public Sprite GetEvilPanel()
    {
        return evilPanel;
    }

    public Sprite GetGoodPanel()
    {
        return goodPanel;
    }

    /// <summary>
    /// Hides all five, including the one about to be shown, so only the new panel is left visible
    /// among them.
    /// </summary>
    public void HidePanels()
    {
        coreUI.HideMainPanel();
        mtxUI.HideMainPanel();
        perkUI.HideMainPanel();
        videoUI.HideMainPanel();
        notificationUI.HideMainPanel();
    }

    /// <summary>
    /// Order matters, because UpdatePanels refreshes whatever activeUI holds, so activeUI is set
    /// first.
    /// </summary>
    public void SetActivePanel(UIMaster newUI)
    {
        HidePanels();
        activeUI = newUI;
        newUI.ShowMainPanel();

        UpdatePanels();
    }

    public void ShowCoreUI()
    {
        // Chat is visible only alongside the core panel; every other Show method hides it.
        chatUI.gameObject.SetActive(true);
        SetActivePanel(coreUI);
    }

    public void ShowMTXUI()
    {
        chatUI.gameObject.SetActive(false);
        SetActivePanel(mtxUI);
    }

    public void ShowPerkUI()
    {
        chatUI.gameObject.SetActive(false);
        SetActivePanel(perkUI);
    }

    public void ShowVideoUI()
    {
        chatUI.gameObject.SetActive(false);
        SetActivePanel(videoUI);

        // Scale is zeroed after the panel is shown so that Expand grows it from nothing.
        videoUI.mainPanel.localScale = new Vector3(0, 0, 0);
        videoUI.expandable.Expand();
    }

    /// <summary>
    /// A plain notification with no gold amount and no army swap.
    /// </summary>
    public void ShowNotification(int newNotification)
    {
        ShowNotification(newNotification, 0, false);
    }

    public void ShowNotification(int newNotification, double newGoldAmount, bool swappedArmy)
    {
        chatUI.gameObject.SetActive(false);
        SetActivePanel(notificationUI);

        // The message is filled in before the grow-in starts, so the text is already in place
        // while it expands.
        notificationUI.InitializeMessage(newNotification, newGoldAmount, swappedArmy);
        notificationUI.mainPanel.localScale = new Vector3(0, 0, 0);
        notificationUI.expandable.Expand();
    }

    public void ShowUnlockHeroNotification(int newNotification, PlayerEntity newPlayerEntity)
    {
        chatUI.gameObject.SetActive(false);
        SetActivePanel(notificationUI);
        notificationUI.InitializeUnlockMessage(newNotification, newPlayerEntity);
        notificationUI.mainPanel.localScale = new Vector3(0, 0, 0);
        notificationUI.expandable.Expand();
    }

    public void ShowResearchNotification(int newNotification, Location newLocation)
    {
        chatUI.gameObject.SetActive(false);
        SetActivePanel(notificationUI);
        notificationUI.InitializeResearchMessage(newNotification, newLocation);
        notificationUI.mainPanel.localScale = new Vector3(0, 0, 0);
        notificationUI.expandable.Expand();
    }

    public void ShowMemberNotification(int newNotification, int newGems, int newDays)
    {
        chatUI.gameObject.SetActive(false);
        SetActivePanel(notificationUI);
        notificationUI.InitializeMemberMessage(newNotification, newGems, newDays);
        notificationUI.mainPanel.localScale = new Vector3(0, 0, 0);
        notificationUI.expandable.Expand();
    }

    public void ShowResearchSpeedNotification(int newNotification, Research newResearch)
    {
        chatUI.gameObject.SetActive(false);
        SetActivePanel(notificationUI);
        notificationUI.InitializeSpeedResearchMessage(newNotification, newResearch);
        notificationUI.mainPanel.localScale = new Vector3(0, 0, 0);
        notificationUI.expandable.Expand();
    }

    public void ShowItemDetailsNotification(int newNotification, Item newItem, bool purchaseItemOfTheDay)
    {
        chatUI.gameObject.SetActive(false);
        SetActivePanel(notificationUI);
        notificationUI.InitializeItemDetailsMessage(newNotification, newItem, purchaseItemOfTheDay);
        notificationUI.mainPanel.localScale = new Vector3(0, 0, 0);
        notificationUI.expandable.Expand();
    }

    /// <summary>
    /// activeUI must be set, in the inspector or by SetActivePanel, before this is called.
    /// </summary>
    public void UpdatePanels()
    {
        activeUI.UpdatePanel();
    }
}
