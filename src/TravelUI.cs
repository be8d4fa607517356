/*
 * Refreshes the travel tab: it names the next location and its distance, shows the map for the
 * current mode, and redraws only that map's buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class TravelUI : UITab
{
    public Transform evilMap;
    public Transform goodMap;
    public TravelButton[] goodTravelButtons;
    public TravelButton[] evilTravelButtons;
    public Text nextLocation;
    public Text nextLocationDistance;

    public override void UpdatePanel()
    {
        Location newLocation = GetLevelManager().GetNextLocation();
        if (newLocation != null)
        {
            nextLocation.text = "Next: " + newLocation.locationName;
            // N0 adds group separators and rounds off decimals, so 12345.6 shows as 12,346 under
            // an English culture, followed by a smaller steps label.
            nextLocationDistance.text = newLocation.GetLocationDistance().ToString("N0") + " <size=25>steps</size>";
        }
        else
        {
            nextLocation.text = "Next: None";
            nextLocationDistance.text = "N/A";
        }

        // Only one map is visible at a time, and the hidden map's buttons keep their last state.
        if (InVillainMode())
        {
            goodMap.gameObject.SetActive(false);
            evilMap.gameObject.SetActive(true);
            for (int loop = 0; loop < evilTravelButtons.Length; loop++)
            {
                evilTravelButtons[loop].UpdateTravelButton();
            }
        }
        else
        {
            goodMap.gameObject.SetActive(true);
            evilMap.gameObject.SetActive(false);
            for (int loop = 0; loop < goodTravelButtons.Length; loop++)
            {
                goodTravelButtons[loop].UpdateTravelButton();
            }
        }
    }
}
