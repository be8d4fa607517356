/*
 * Keeps one map button in step with its location. A locked location shows a lock and disables the
 * button, the current location shows a marker and disables it, and any other unlocked location is
 * clickable. Unlocked locations pulse until they are first pressed, and pressing travels there and
 * redraws the button.
 */
using UnityEngine;
using UnityEngine.UI;

public class TravelButton : GameClass
{
    public LocationID locationID;
    public Text locationName;
    public Transform lockIcon;
    public Transform hereIcon;
    public Image icon;
    public Button locationButton;
    public Expandable expandable;

    /// <summary>
    /// Filled by UpdateTravelButton; it stays null until that runs, or when the ID matches no
    /// location, and Travel then does nothing.
    /// </summary>
    Location location;

    public void Travel()
    {
        if (location != null)
        {
            location.PressLocation();
            GetLevelManager().Travel(location);
            UpdateTravelButton();
        }
    }

    public void UpdateTravelButton()
    {
        location = GetLevelManager().FindLocationById(locationID);
        if (location != null)
        {
            bool isActiveLocation = false;
            // activeLocation must be non-null here, because its locationID is read directly.
            if (location.locationID == GetLevelManager().activeLocation.locationID)
            {
                isActiveLocation = true;
            }

            locationName.text = location.locationName;

            if (location.IsLocationUnlocked())
            {
                if (location.IsLocationPressed())
                {
                    expandable.StopConstantExpand();
                }
                else
                {
                    expandable.StartConstantExpand();
                }

                if (isActiveLocation)
                {
                    SetButtonInactive();
                    lockIcon.gameObject.SetActive(false);
                    hereIcon.gameObject.SetActive(true);
                }
                else
                {
                    SetButtonActive();
                    lockIcon.gameObject.SetActive(false);
                    hereIcon.gameObject.SetActive(false);
                }
            }
            else
            {
                SetButtonInactive();
                lockIcon.gameObject.SetActive(true);
                hereIcon.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Uses the shared active sprite from the UI manager; SetButtonInactive uses the shared
    /// inactive one.
    /// </summary>
    void SetButtonActive()
    {
        locationButton.interactable = true;
        icon.sprite = GetUIManager().activeLocationButton;
    }

    void SetButtonInactive()
    {
        locationButton.interactable = false;
        icon.sprite = GetUIManager().inactiveLocationButton;
    }
}
