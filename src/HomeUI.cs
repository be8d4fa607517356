/*
 * Pages home research two entries at a time; UpdatePanel refreshes both buttons, then re-binds
 * them to the current page.
 */
using UnityEngine;

public class HomeUI : UITab {

	public ResearchButton researchButton1;
	public ResearchButton researchButton2;

	//Max pages
	public override int GetMaxPageNumber(){
		return GetResearchManager().GetHomeResearchNumber()/2;
	}

	//Set The values
	public override void SetButtons () {
		// Page p shows entries 2p and 2p+1.
		researchButton1.Initialize (pageNumber*2, true);
		researchButton2.Initialize (pageNumber*2+1, true);
	}

	//Update button info
	public override void UpdatePanel () {
		researchButton1.UpdateButton();
		researchButton2.UpdateButton();
		SetButtons();
	}

}
