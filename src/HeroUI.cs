/*
 * Pages the hero upgrades three buttons at a time, binding each button to an index computed from
 * the current page and refreshing all three on update.
 */
using UnityEngine;

public class HeroUI : UITab {

	public UpgradeButton upgradeButton1;
	public UpgradeButton upgradeButton2;
	public UpgradeButton upgradeButton3;

	public override int GetMaxPageNumber () {
		// Twelve heroes would divide to 4, so this case returns 3; other counts use integer
		// division, e.g. 7 gives 2.
		if (GetEntityManager().GetAcitveHeroNumber() == 12) {
			return 3;
		}

		return GetEntityManager().GetAcitveHeroNumber()/3;
	}

	//Set The values
	public override void SetButtons () {

		// Page 2 binds indices 6, 7 and 8.
		upgradeButton1.Initialize(pageNumber*3);
		upgradeButton2.Initialize(pageNumber*3+1);
		upgradeButton3.Initialize(pageNumber*3+2);
		
	}

	//Update button info
	public override void UpdatePanel () {
		
		upgradeButton1.UpdateButton();
		upgradeButton2.UpdateButton();
		upgradeButton3.UpdateButton();
	}

	//Tab name depends on the side
	public override string GetTabName () {

		if (InVillainMode()) {
			return "Villains";
		}
		
		return tabName;
	}

}
