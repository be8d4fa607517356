/*
 * Fills the three perk buttons with the first three entries of the shuffled list. With fewer
 * locked perks, the later buttons get no perk.
 */
using UnityEngine;

public class PerkUI : UIMaster {

	public PerkButton perkButton1;
	public PerkButton perkButton2;
	public PerkButton perkButton3;

	public override void UpdatePanel()
	{
		perkButton1.Initialize(0);
		perkButton2.Initialize(1);
		perkButton3.Initialize(2);
	}
}
