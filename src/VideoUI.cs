/*
 * Reward-video panel. UpdatePanel makes two independent choices: villain mode selects the devil
 * icon and the evil text set, otherwise the genie icon and the good set. The game manager's reward
 * number and the watched flag then pick between the rating, watch and collect layouts, and between
 * gem and gold amounts.
 */
using UnityEngine;
using UnityEngine.UI;

public class VideoUI : UIMaster {
    public Expandable expandable;
    public Transform goodSayings;
    public Transform evilSayings;

    public Transform goodRatings;
    public Transform evilRatings;

    public Transform goodVideo;
    public Transform evilVideo;

    public Transform goodClaim;
    public Transform evilClaim;

    public Text amountText;
    public UICharacterIcon characterIcon;

    public Transform ratingPanel;
    public Transform collectPanel;
    public Transform videoPanel;

    public Transform claimButton;
    public Transform videoButtons;

    public Transform gemHolder;
    public Transform coinHolder;

    public Transform currentGemHolder;
    public Transform currentCoinHolder;

    public Text currentAmountText;

    public Transform currencyHolder;

    /// <summary>
    /// Set only through SetWatched; it has no visible effect until UpdatePanel runs again.
    /// </summary>
    bool watched;



    public void SetWatched (bool state) {
        watched = state;
    }

    public override void UpdatePanel () {
        // The two theme branches toggle the same eight objects in opposite ways, so switching mode
        // fully swaps the text sets.
        if (InVillainMode()) {
            characterIcon.SetImage(GetEntityManager().devilSkeleton);
            evilSayings.gameObject.SetActive(true);
            evilRatings.gameObject.SetActive(true);
            evilVideo.gameObject.SetActive(true);
            evilClaim.gameObject.SetActive(true);

            goodSayings.gameObject.SetActive(false);
            goodRatings.gameObject.SetActive(false);
            goodVideo.gameObject.SetActive(false);
            goodClaim.gameObject.SetActive(false);
        } else {
            characterIcon.SetImage(GetEntityManager().genieSkeleton);
            goodSayings.gameObject.SetActive(true);
            goodRatings.gameObject.SetActive(true);
            goodVideo.gameObject.SetActive(true);
            goodClaim.gameObject.SetActive(true);

            evilSayings.gameObject.SetActive(false);
            evilRatings.gameObject.SetActive(false);
            evilVideo.gameObject.SetActive(false);
            evilClaim.gameObject.SetActive(false);
        }
        // Reward number 99 selects the rating layout, hiding the amount, the currency holder and
        // both reward holders regardless of the watched flag.
        if (GetGameManager().GetRewardNumber() == 99) {
            ratingPanel.gameObject.SetActive(true);
            collectPanel.gameObject.SetActive(false);
            videoPanel.gameObject.SetActive(false);
            
            videoButtons.gameObject.SetActive(true);
            claimButton.gameObject.SetActive(false);
            
            gemHolder.gameObject.SetActive(false);
            coinHolder.gameObject.SetActive(false);
            amountText.gameObject.SetActive(false);
            currencyHolder.gameObject.SetActive(false);
        } else {
            amountText.gameObject.SetActive(true);

            // Reward number 2 shows a fixed amount of 10 gems beside the current gem balance. Any
            // other number shows the gold from GetGoldForVideo and the current gold balance, both
            // formatted by ConvertNumberToNiceNumber.
            if (GetGameManager().GetRewardNumber() == 2) {
                currentGemHolder.gameObject.SetActive(true);
                currentCoinHolder.gameObject.SetActive(false);
                gemHolder.gameObject.SetActive(true);
                coinHolder.gameObject.SetActive(false);

                amountText.text = 10.ToString("N0");
                 currentAmountText.text = GetGameManager().GetGems().ToString("N0");
            } else {
                currentGemHolder.gameObject.SetActive(false);
                currentCoinHolder.gameObject.SetActive(true);
                currentAmountText.text = ConvertNumberToNiceNumber(GetGameManager().GetGold());

                gemHolder.gameObject.SetActive(false);
                coinHolder.gameObject.SetActive(true);

                
                amountText.text = ConvertNumberToNiceNumber(GetGameManager().GetGoldForVideo());
            }

            ratingPanel.gameObject.SetActive(false);
            // After watching, the collect panel and claim button replace the video panel and
            // buttons, and the current-balance holder is hidden.
            if (watched) {
                currencyHolder.gameObject.SetActive(false);
                collectPanel.gameObject.SetActive(true);
                videoPanel.gameObject.SetActive(false);
                videoButtons.gameObject.SetActive(false);
                claimButton.gameObject.SetActive(true);
            } else {
                // Before watching, the current balance stays visible alongside the video panel and
                // its buttons.
                currencyHolder.gameObject.SetActive(true);
                collectPanel.gameObject.SetActive(false);
                videoPanel.gameObject.SetActive(true);
                videoButtons.gameObject.SetActive(true);
                claimButton.gameObject.SetActive(false);
            }
                

		}
    }

}
