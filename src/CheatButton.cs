/*
 * One row of the cheat shop. Initialize binds it to the cheat at a given position, UpdatePanel
 * redraws the icon preview, cost and state sprite, and PressButton buys or toggles the cheat
 * before refreshing the core panel. A row with no cheat hides itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheatButton : GameClass {

	public Cheat activeCheat;
	public Text cheatName;
	public Text cheatCost;
	public Transform cheatHolder;
	public Text cheatDesc;
	public UICharacterIcon characterIcon;

	public Button upgradeButton;

	public void PressButton() {

		// A fresh purchase is switched on at once; when the player lacks gems the cheat stays
		// locked and nothing is toggled.
		if (!activeCheat.IsUnlocked())
		{
			activeCheat.Unlock();
			
			if (activeCheat.IsUnlocked())
			{
				activeCheat.Toggle();
			}
		}
		else
		{
			activeCheat.Toggle();
		}

		GetUIManager().coreUI.UpdatePanel();
	}

	public void UpdatePanel() {

		if (activeCheat != null)
		{
			gameObject.SetActive(true);

			if (characterIcon != null)
			{
				if (activeCheat.GetSkeleton() != null)
				{
					characterIcon.SetImage(activeCheat.GetSkeleton());
				}
				else
				{
					// A cheat without its own skeleton is previewed on the first player skeleton
					// for the current side.
					characterIcon.SetImage(GetEntityManager().GetFirstPlayerSkeleton(InVillainMode()));
				}

				// Scale, head size and rotation are set for every cheat so the icon shows that
				// cheat's effect: half size for tiny, a 2.5 times head for big head, turned over
				// for upside down.
				if (activeCheat.cheatID == CheatID.CheatTiny)
				{
					characterIcon.transform.localScale = new Vector3(50f, 50f, 50f);
				}
				else
				{
					characterIcon.transform.localScale = new Vector3(100f, 100f, 100f);
				}

				if (activeCheat.cheatID == CheatID.CheatBigHead)
				{
					characterIcon.head.transform.localScale = new Vector3(2.5f, 2.5f, 2.5f);
				}
				else
				{
					characterIcon.head.transform.localScale = new Vector3(1f, 1f, 1f);
				}

				if (activeCheat.cheatID == CheatID.CheatStarwars)
				{
					characterIcon.SetToStarWars();
				}

				if (activeCheat.cheatID == CheatID.CheatCheekyMode)
				{
					characterIcon.SetToCheeky(GetEntityManager().GetPrimaryPlayer().GetSkeleton());
				}
					
				if (activeCheat.cheatID == CheatID.CheatUpsideDown)
				{
					characterIcon.transform.eulerAngles = new Vector3(0,0,180);
				}
				else
				{
					characterIcon.transform.eulerAngles = new Vector3(0,0,0);
				}

				if (activeCheat.cheatID == CheatID.CheatCrown)
				{
					characterIcon.SetToCrown();
				}

				if (activeCheat.cheatID == CheatID.CheatFurries)
				{
					characterIcon.SetToAnimal();
				}
			}

			// The cost is shown with a minus sign in front, as an amount to be spent.
			cheatCost.text = "-" + ConvertNumberToNiceNumber(activeCheat.GetCost());

			// A bought cheat hides its price and shows a tick when on or a cross when off; an
			// unbought one shows its price and a lock.
			if (activeCheat.IsUnlocked())
			{
				cheatHolder.gameObject.SetActive(false);

				if (activeCheat.IsCheatActive())
				{
					upgradeButton.image.sprite = GetUIManager().tickSprite;
				}
				else
				{
					upgradeButton.image.sprite = GetUIManager().crossSprite;
				}
			}
			else
			{
				cheatHolder.gameObject.SetActive(true);
				upgradeButton.image.sprite = GetUIManager().lockSprite;
			}


		}
		else
		{
			gameObject.SetActive(false);
		}
	}

	public void Initialize(int number) {

		// A position past the end of the list yields no cheat, which hides this row.
		activeCheat = GetCheatManager().GetCheatByOrder(number);

		if (activeCheat != null)
		{
			cheatName.text = activeCheat.GetName();
			cheatDesc.text = activeCheat.GetDesc();

			if (characterIcon != null)
			{
				characterIcon.SetImage(activeCheat.GetSkeleton());
			}
		}
		
		UpdatePanel();
	}

}
