using UnityEngine;
using UnityEngine.UI;

public class PerkButton : GameClass {

	public Perk activePerk;

	public Text perkName;
	public Text perkDesc;

	/// <summary>
	/// Pressing an already unlocked perk, or a slot with no perk, does nothing, so the screen stays
	/// open.
	/// </summary>
	public void PressButton()
	{
		if (activePerk != null && !activePerk.IsUnlocked())
		{
			activePerk.Unlock();
		}
	}

	/// <summary>
	/// If the slot has no perk, the texts keep whatever they last showed.
	/// </summary>
	public void Initialize(int number)
	{
		activePerk = GetPerkManager().GetPerkByOrder(number);
		if (activePerk != null)
		{
			perkName.text = activePerk.perkName;
			perkDesc.text = activePerk.GetDesc();
		}
	}
}
