/*
 * Holds the cheat list and the sprites that cheat effects draw from, and looks cheats up by ID or
 * by list position.
 */
using UnityEngine;

public class CheatManager : MonoBehaviour {

	public Cheat[] cheats;
	public Sprite[] lightsabers;
	public Sprite[] furries;
	public Sprite crown;

	public Sprite GetRandomLightSaber() {

		// Picks any element with equal chance; integer Random.Range excludes its upper bound.
		return lightsabers[Random.Range(0, lightsabers.Length)];
	}

	public Sprite GetRandomAnimal() {
		
		return furries[Random.Range(0, furries.Length)];
	}

	public Sprite GetCrown() {

		return crown;
	}

	public void Initialize() {

	}

	/// <summary>
	/// Linear scan that returns the first match, or null when no cheat has that ID.
	/// </summary>
	public Cheat GetCheatByID(CheatID cheatID) {

		for (int i = 0; i < cheats.Length; i++)
		{
			if (cheats[i].cheatID == cheatID)
			{
				return cheats[i];
			}
		}

		return null;
	}

	public Cheat GetCheatByOrder(int number) {

		if (number < cheats.Length)
		{
			if (cheats[number] != null)
			{
				return cheats[number];
			}
		}
		return null;
	}

	public int GetAcitveCheatNumber() {

		int cheatCount = 0;
				
		// Counts one less than the list length, so seven cheats give 6; an empty list gives 0.
		for (int i = 0; i < cheats.Length-1; i++)
		{
			cheatCount++;
		}

		return cheatCount;
	}

}
