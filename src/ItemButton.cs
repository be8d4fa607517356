/*
 * Fills one item slot from the item at a given order in the item manager, hiding the whole slot
 * when none is returned. Pressing it opens the details view only when the current side owns the
 * item.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemButton : GameClass {

	public Item activeItem;

	public Image spellIcon;

	public Text itemName;
	public Text itemDesc;
	public Text itemRarity;
	public Text itemActiveText;
	public Text itemQuantity;

	public Button itemButton;

	//Press the item button
	public void PressButton(){

		if (activeItem.IsOwned(InVillainMode())) {

			GetUIManager().ShowItemDetailsNotification(NotificationType.ItemDetails, activeItem, false);

		}
			
	}

	//Update the panel
	public void UpdateButton(){
		
		// The side label shows Both for items that affect both sides, otherwise the side currently
		// played.
		if (activeItem != null) {
			
			if (activeItem.affectsBoth) {
				itemActiveText.text = "Both";
			}else{

				if(InVillainMode()){
					itemActiveText.text = "Evil";
				}else{
					itemActiveText.text = "Good";
				}
			}

		}
	}

	//sets the botones and fills it wiht items
	public void Initialize(int number){

		//Need the item
		activeItem = GetItemManager().GetItemByOrder(number);
		
		if (activeItem != null) {

			// Passive items hide the press button; other types show it.
			if(activeItem.itemType == ItemType.Passive){
				itemButton.gameObject.SetActive(false);
			}else{
				itemButton.gameObject.SetActive(true);
			}
			
			spellIcon.sprite = activeItem.itemIcon;
			
			itemName.text = activeItem.itemName;
			itemDesc.text = activeItem.GetDesc();
			itemRarity.text = activeItem.GetRarityText();
			
			
			// Non-consumables get an empty sized tag instead of a count.
			if (activeItem.itemType == ItemType.Consumable) {
				itemQuantity.text = "<size=30>x</size>" + activeItem.GetItemQuantity(InVillainMode());
			}else{
				itemQuantity.text = "<size=35></size>";
			}

			UpdateButton();

			gameObject.SetActive(true);
			
		}else{
			gameObject.SetActive(false);
		}
		
	}

}
