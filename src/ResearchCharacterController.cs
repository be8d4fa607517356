/*
 * Shows or hides a set of scene characters to match one research entry, and refreshes whenever the
 * research manager raises its upgradeResearchOrSpell event. Awake and OnEnable subscribe;
 * OnDisable and OnDestroy unsubscribe.
 */
using UnityEngine;

public class ResearchCharacterController : GameClass
{
	public Transform[] characters;
	public ResearchID researchID;
	public bool checkForUnlockInstead;

	void Awake()
	{
		GetResearchManager().upgradeResearchOrSpell += UpdateMine;
		UpdateMine();
	}

	public void UpdateMine()
	{
		ShowPrisoners(characters, GetResearchManager().FindResearchByID(researchID));
	}

	void OnDestroy()
	{
		GetResearchManager().upgradeResearchOrSpell -= UpdateMine;
	}
	
	void OnEnable()
	{
		GetResearchManager().upgradeResearchOrSpell += UpdateMine;
	}
	
	void OnDisable()
	{	
		GetResearchManager().upgradeResearchOrSpell -= UpdateMine;		
	}

	/// <summary>
	/// Either every character follows the unlock flag, or the first GetLevel() are shown: level 3
	/// with five characters shows indices 0–2 and hides 3–4.
	/// </summary>
	public void ShowPrisoners(Transform[] newPrisoners, Research research)
	{
		if (checkForUnlockInstead)
		{
			for (int i = 0; i < newPrisoners.Length; i++)
			{
				if (research.IsUnlocked())
				{
					newPrisoners[i].gameObject.SetActive(true);
				}
				else
				{
					newPrisoners[i].gameObject.SetActive(false);
				}
			}
		}
		else
		{
			for (int i = 0; i < newPrisoners.Length; i++)
			{
				if (i < research.GetLevel())
				{
					newPrisoners[i].gameObject.SetActive(true);
				}
				else
				{
					newPrisoners[i].gameObject.SetActive(false);
				}
			}
		}
	}
}
