/*
 * Refreshes the options tab each time UpdatePanel runs: the double-gold purchase button, the
 * platform-specific layout, and the sound and music toggle icons. All of these are read from the
 * game and sound managers.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class OptionsUI : UITab
{

	public Text goldenDevilPrice;
	public Text goldenDevilDesc;
	public Button goldenDevilButton;


	public Sprite soundOn;
 public Sprite soundOff;
 public Sprite musicOn;
 public Sprite musicOff;
 public Image sound;
 public Image music;

	public Transform iOSHolder;
	public RectTransform mainHolder;

	public override void UpdatePanel()
	{
		// Compared against true so the buy button is disabled while either a purchase or a restore
		// is in progress.
		bool restoreLogic = true;
		if (GetGameManager().IsGoldDoubled())
		{
			goldenDevilButton.interactable = false;
			goldenDevilDesc.text = "x2 gold and no pop up ads. All devil/genie rewards without watching ads.";

			goldenDevilPrice.text = "Owned";
		}
		else
		{
			if (GetGameManager().inApp.purchasing == restoreLogic | GetGameManager().inApp.restoring == restoreLogic)
			{
				goldenDevilButton.interactable = false;
			}
			else
			{
				goldenDevilButton.interactable = true;
			}
			goldenDevilDesc.text = "Get x2 gold and no pop up ads. Get devil/genie rewards without watching an ad.";

			// The price text comes from the in-app handler for the double-gold bundle ID.
			goldenDevilPrice.text = GetGameManager().inApp.GetPackagePrice(MTXBundles.doubleGoldID);
		}



		// On Android the iOS holder is hidden and the main block moves to y -280; otherwise it is
		// shown and the block moves to -200. The x position is kept in both cases.
		if (IsInAndroidMode())
		{
			iOSHolder.gameObject.SetActive(false);
			mainHolder.anchoredPosition = new Vector2(mainHolder.anchoredPosition.x, -280f);
		}
		else
		{
			iOSHolder.gameObject.SetActive(true);
			mainHolder.anchoredPosition = new Vector2(mainHolder.anchoredPosition.x, -200f);
		}


		if (GetSoundManager().IsMusicOn())
		{
			music.sprite = musicOn;
		}
		else
		{
			music.sprite = musicOff;
		}

		if (GetSoundManager().IsSoundOn())
		{
			sound.sprite = soundOn;
		}
		else
		{
			sound.sprite = soundOff;
		}
	}
}
