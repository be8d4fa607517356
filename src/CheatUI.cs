/*
 * Cheat shop tab with two cheats per page: page n binds cheats 2n and 2n+1.
 */
using UnityEngine;

public class CheatUI : UITab {

	public CheatButton cheatButton1;
	public CheatButton cheatButton2;

	public override int GetMaxPageNumber() {
		
		// With seven cheats this is 6 / 2 = 3, and the second slot on page 3 finds no cheat and
		// hides.
		return GetCheatManager().GetAcitveCheatNumber()/2;
	}

	public override void UpdatePanel () {

		cheatButton1.UpdatePanel();
		cheatButton2.UpdatePanel();
	}

	public override void SetButtons() {

		cheatButton1.Initialize((pageNumber * 2));
		cheatButton2.Initialize((pageNumber * 2) + 1);
	}

}
