/*
 * Builds a shuffled list of the perks that are still locked; the perk screen then reads it by
 * position.
 */
using UnityEngine;
using System.Collections.Generic;

public class PerkManager : GameClass {

	public Perk[] perks;
	public Perk[] activePerks;

	public List<Perk> randomPerkList = new List<Perk>();

	public void Initialize()
	{

	}

	public void CreateRandomList()
	{
		randomPerkList.Clear();
		for (int i = 0; i < perks.Length; i++)
		{
			if (!perks[i].IsUnlocked())
			{
				randomPerkList.Add( perks[i]);

			}
		}
		// Fisher–Yates shuffle. With ints, Random.Range excludes its upper bound, so position t
		// swaps with a random index from t to the last. With 3 perks, t=0 picks from 0–2 and t=1
		// from 1–2.
		for (int t = 0; t < randomPerkList.Count; t++)
		{
			Perk tmp = randomPerkList[t];
			int r = Random.Range(t, randomPerkList.Count);
			randomPerkList[t] = randomPerkList[r];
			randomPerkList[r] = tmp;
		}
	}


	public Perk GetPerkByOrder(int number)
	{
		// Positions past the end of the list return null, leaving that button without a perk.
		if (number < randomPerkList.Count && randomPerkList[number] != null)
		{
			return randomPerkList[number];
		}
		return null;
	}
}
