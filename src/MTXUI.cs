/*
 * Refreshes a shop panel from the current game state. UpdatePanel picks between the new-player
 * deal panel and the general panel, fills each price label with a string from the in-app store,
 * sets the character icons, shows either the membership panel or the gold devil panel depending on
 * IsInAndroidMode, and enables purchase buttons only while no purchase or restore is in progress.
 * UpdateNewPlayerTime writes the deal countdown; UpdatePanel calls it last, and it can also be
 * called on its own to refresh just that label.
 */
using UnityEngine;
using UnityEngine.UI;

public class MTXUI : UIMaster
{
    public Text gemAmount;
    public Text gemSmallText;
    public Text gemLargeText;
    public Text gemHugeText;
    public Text gemMembershipText;
    public Text newPlayerText;
    public Text goldDevilText;
    public Button gemSmallButton;
    public Button gemLargeButton;
    public Button gemHugeButton;
    public Button membershipButton;
    public Button newPlayerButton;
    public Button goldDevilButton;
    public Transform membershipPanel;
    public Transform goldDevilPanel;
    public UICharacterIcon evilIcon;
    public UICharacterIcon goodIcon;
    public Text newPlayerDealTime;
    public Transform newPlayerDealPanel;
    public Transform generalPanel;
    public UICharacterIcon devilIcon;
    public UICharacterIcon genieIcon;

    public void UpdateNewPlayerTime()
    {
        // Reads the remaining deal time fresh on every call, so calling this repeatedly keeps the
        // countdown current without redrawing the rest of the panel.
        newPlayerDealTime.text = "Time: " + GetGameManager().ConvertIntToTime(GetGameManager().GetNewPlayerDealTime(), 25);
    }

    //Update the panel with current saved info
    public override void UpdatePanel()
    {
        // Always true, so the comparisons further down simply test whether the purchasing or
        // restoring flags are set.
        bool checkStatus = true;
        // The deal panel is shown only when the deal is not yet unlocked and its time is above
        // zero. For example, a locked deal with time 0 falls through to the general panel, exactly
        // as an unlocked deal does.
        if (!GetGameManager().NewPlayerDealUnlocked())
        {
            if (GetGameManager().GetNewPlayerDealTime() > 0)
            {
                newPlayerDealPanel.gameObject.SetActive(true);
                generalPanel.gameObject.SetActive(false);
            }
            else
            {
                newPlayerDealPanel.gameObject.SetActive(false);
                generalPanel.gameObject.SetActive(true);
            }
        }
        else
        {
            newPlayerDealPanel.gameObject.SetActive(false);
            generalPanel.gameObject.SetActive(true);
        }
        gemSmallText.text = GetGameManager().inApp.GetPackagePrice(MTXBundles.smallGemsID);
        gemLargeText.text = GetGameManager().inApp.GetPackagePrice(MTXBundles.largeGemsID);
        gemHugeText.text = GetGameManager().inApp.GetPackagePrice(MTXBundles.hugeGemsID);
        gemMembershipText.text = GetGameManager().inApp.GetPackagePrice(MTXBundles.membershipID);
        newPlayerText.text = GetGameManager().inApp.GetPackagePrice(MTXBundles.newPlayerID);
        // Once gold is doubled, the label reads "Owned" instead of a price, and the button stays
        // disabled below.
        if (GetGameManager().IsGoldDoubled() == true)
        {
            goldDevilText.text = "Owned";
        }
        else
        {
             goldDevilText.text = GetGameManager().inApp.GetPackagePrice(MTXBundles.doubleGoldID);
        }
        
        // The boolean argument picks which of the two characters from GetMTXCharacter is shown in
        // each icon.
        evilIcon.SetImage(GetEntityManager().GetMTXCharacter(true).GetSkeleton());
        goodIcon.SetImage(GetEntityManager().GetMTXCharacter(false).GetSkeleton());
        devilIcon.SetImage(GetEntityManager().devilSkeleton);
        genieIcon.SetImage(GetEntityManager().genieSkeleton);
        // Exactly one of these two panels is visible at any time.
        if (IsInAndroidMode())
        {
            membershipPanel.gameObject.SetActive(true);
            goldDevilPanel.gameObject.SetActive(false);
        }
        else
        {
            membershipPanel.gameObject.SetActive(false);
            goldDevilPanel.gameObject.SetActive(true);
        }
        // While the store is busy purchasing or restoring, every purchase button here is disabled,
        // so a second request cannot be started. The membership button is handled separately
        // below.
        if (GetGameManager().inApp.purchasing == checkStatus || GetGameManager().inApp.restoring == checkStatus)
        {
            gemSmallButton.interactable = false;
            gemLargeButton.interactable = false;
            gemHugeButton.interactable = false;
            newPlayerButton.interactable = false;
            goldDevilButton.interactable = false;
        }
        else
        {
            gemSmallButton.interactable = true;
            gemLargeButton.interactable = true;
            gemHugeButton.interactable = true;
            newPlayerButton.interactable = true;
            if (GetGameManager().IsGoldDoubled())
            {
                goldDevilButton.interactable = false;
            }
            else
            {
                goldDevilButton.interactable = true;
            }
        }
        // A positive 30-day membership count disables the membership button no matter what the
        // store is doing. Otherwise it follows the same busy rule as the other buttons.
        if (GetGameManager().Get30DayMembershipCount() > 0)
        {
            membershipButton.interactable = false;
        }
        else if (GetGameManager().inApp.purchasing == checkStatus || GetGameManager().inApp.restoring == checkStatus)
        {
            membershipButton.interactable = false;
        }
        else
        {
            membershipButton.interactable = true;
        }
        // "N0" adds group separators and drops decimals, so 12345 shows as "12,345" under an
        // English culture.
        gemAmount.text = GetGameManager().GetGems().ToString("N0");

        UpdateNewPlayerTime();
    }
}
