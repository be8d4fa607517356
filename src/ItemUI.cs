using UnityEngine;
using UnityEngine.UI; //NEEDED FOR UI

/// <summary>
/// Pages hold four item slots each, and slot indexes run on from page to page.
/// </summary>
public class ItemUI : UITab {

	public ItemButton itemButton1;
	public ItemButton itemButton2;
	public ItemButton itemButton3;
	public ItemButton itemButton4;

	public Transform emptyText;

	public override int GetMaxPageNumber()
	{
		// Integer division, so 7 active items give page index 1 and 8 give 2; an exact multiple of
		// four counts one page past the last full one.
		int amount = GetItemManager().GetAcitveItemNumber() / 4;
		return amount;
	}

	public override void SetButtons()
	{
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
