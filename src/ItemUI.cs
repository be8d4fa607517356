/*
 * Shows the item manager's active items four per page: SetButtons binds the four buttons to
 * consecutive item indices for the current page, and UpdatePanel shows the empty notice when no
 * item is active and then refreshes every button.
 */
using UnityEngine;
using UnityEngine.UI; //NEEDED FOR UI

public class ItemUI : UITab {

	public ItemButton itemButton1;
	public ItemButton itemButton2;
	public ItemButton itemButton3;
	public ItemButton itemButton4;

	public Transform emptyText;

	public override int GetMaxPageNumber()
	{
		// The zero-based last page: 7 or 8 active items give page index 1, and none gives 0.
		int amount = (GetItemManager().GetAcitveItemNumber() - 1) / 4;
		return amount;
	}

	public override void SetButtons()
	{
		// The slot on a page gives the offset from pageNumber * 4, so page 2 binds items 8, 9, 10
		// and 11.
		itemButton1.Initialize(pageNumber * 4);
		itemButton2.Initialize((pageNumber * 4)+1);
		itemButton3.Initialize((pageNumber * 4)+2);
		itemButton4.Initialize((pageNumber * 4)+3);

	}

	public override void UpdatePanel()
	{
		if (GetItemManager().GetAcitveItemNumber() > 0)
		{
			emptyText.gameObject.SetActive(false);
		} else {
			emptyText.gameObject.SetActive(true);
		}

		itemButton1.UpdateButton();
		itemButton2.UpdateButton();
		itemButton3.UpdateButton();
		itemButton4.UpdateButton();
	}

}
