using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One slot of the shop: the item of the day or the potion of the day of the current army. A press
/// opens the item details notification, whose Yes buys it.
/// </summary>
public class ShopButton : GameClass {

	public Item activeItem;

	public Image itemIcon;
	public Text itemName;
	public Text itemPrice;

	public Button shopButton;

	private bool potion;

	public void PressButton() {

		// A slot already bought today, or still empty, has nothing to sell.
		if (activeItem != null && !GetItemManager().ItemOfTheDayBought(potion)) {

			GetUIManager().ShowItemDetailsNotification(NotificationType.ItemDetails, activeItem, true);
		}
	}

	public void Initialize(bool newPotion) {

		potion = newPotion;
		activeItem = GetItemManager().GetItemOfTheDay(potion);

		UpdateButton();
	}

	public void UpdateButton() {

		if (activeItem == null) {
			// No item of the day has been chosen for this slot yet.
			gameObject.SetActive(false);
			return;
		}

		gameObject.SetActive(true);

		itemIcon.sprite = activeItem.itemIcon;
		itemName.text = activeItem.itemName;

		if (GetItemManager().ItemOfTheDayBought(potion)) {
			itemPrice.text = "Bought";
			shopButton.interactable = false;
		} else {
			itemPrice.text = GetPriceText();
			shopButton.interactable = true;
		}
	}

	/// <summary>
	/// Units are written the way the notifications name them; wins are only checked, never spent.
	/// </summary>
	string GetPriceText() {

		string amount = ConvertNumberToNiceNumber(activeItem.GetCost());

		if (activeItem.costType == CostsType.Gems) {
			return amount + " <size=25>gems</size>";
		}

		if (activeItem.costType == CostsType.BossPoints) {
			if (InVillainMode()) {
				return amount + " <size=25>skulls</size>";
			}
			return amount + " <size=25>hearts</size>";
		}

		if (activeItem.costType == CostsType.Wins) {
			return amount + " <size=25>wins</size>";
		}

		return amount + " <size=25>gold</size>";
	}
}
