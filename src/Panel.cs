/*
 * Keeps a panel Image skinned for the current side. It swaps to the evil or good sprite from the
 * UI manager whenever the game refreshes or the object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class Panel : GameClass {

	private Image panel;

	private void Start()
	{
		if (GetComponent<Image>() != null)
		{
			panel = GetComponent<Image>();
		}
		GameManager.gameManager.refreshGame += ChangePanel;
	}

	private void ChangePanel()
	{
		if (GetGameManager() != null)
		{
			if (InVillainMode())
			{
				if (GetUIManager() != null)
				{
					panel.sprite = GetUIManager().GetEvilPanel();
				}
			}
			else
			{
				if (GetUIManager() != null)
				{
					panel.sprite = GetUIManager().GetGoodPanel();
				}
			}
		}

	}

	/// <summary>
	/// OnEnable runs before Start on first activation, so the Image is also looked up here before
	/// ChangePanel uses it.
	/// </summary>
	private void OnEnable()
	{
		if (panel == null)
		{
			if (GetComponent<Image>() != null)
			{
				panel = GetComponent<Image>();
			}
		}
		ChangePanel();
	}
}
