/*
 * Serves as the MonoBehaviour base for game scripts, giving shortcuts to the managers held by the
 * static GameManager.gameManager, tests on the active location, and display formatting. Accessors
 * read through the static reference on every call rather than caching, so they return whatever
 * manager is held at that moment. ConvertNumberToNiceNumber picks a scale suffix and uses
 * GetDecimalPoints to choose one decimal or none.
 */
using UnityEngine;

public class GameClass : MonoBehaviour {
	/// <summary>
	/// Returns true unconditionally, so callers branching on it always take the Android path.
	/// </summary>
	public bool IsInAndroidMode()
	{
		return true;
	}

	public bool IsAmazonBuild()
	{
		if (GameManager.gameManager.amazonBuild )
			return true;
		return false;
	}

	/// <summary>
	/// Like every accessor below, this dereferences GameManager.gameManager without a null check,
	/// so calling it before that static is assigned throws NullReferenceException.
	/// </summary>
	public GameManager GetGameManager()
	{
		return GameManager.gameManager;
	}

	public SaveManager GetSaveManager()
	{
		return GameManager.gameManager.saveManager;
	}

	public CameraManager GetCameraManager()
	{
		return GameManager.gameManager.cameraManager;
	}

	public EntityManager GetEntityManager()
	{
		return GameManager.gameManager.entityManager;
	}
	
	public LevelManager GetLevelManager()
	{
		return GameManager.gameManager.levelManager;
	}
	
	public BackgroundManager GetBackgroundManager()
	{
		return GameManager.gameManager.backgroundManager;
	}

	public UIManager GetUIManager()
	{
		return GameManager.gameManager.uiManager;
	}

	public SoundManager GetSoundManager()
	{
		return GameManager.gameManager.soundManager;
	}

	public Flurry GetFlurryManager()
	{
		return GameManager.gameManager.flurry;
	}
	
	public SpellManager GetSpellManager()
	{
		return GameManager.gameManager.spellManager;
	}
	
	public ResearchManager GetResearchManager()
	{
		return GameManager.gameManager.researchManager;
	}
	
	public PerkManager GetPerkManager()
	{
		return GameManager.gameManager.perkManager;
	}
	
	public ItemManager GetItemManager()
	{
		return GameManager.gameManager.itemManager;
	}
	
	public QuestManager GetQuestManager()
	{
		return GameManager.gameManager.questManager;
	}

	public ConversationManager GetConversationManager()
	{
		return GameManager.gameManager.conversationManager;
	}
	
	public AchievementManager GetAchievementManager()
	{
		return GameManager.gameManager.achievementManager;
	}
	
	public CheatManager GetCheatManager()
	{
		return GameManager.gameManager.cheatManager;
	}
	
	public MessageManager GetMessageManager()
	{
		return GameManager.gameManager.messageManager;
	}
	
	/// <summary>
	/// The location tests below all read locationID from this, so a null active location makes them
	/// throw.
	/// </summary>
	public Location GetLocation()
	{
		return GetLevelManager().activeLocation;
	}
	
	/// <summary>
	/// True for both the good and evil main variants, so callers need not check villain mode.
	/// </summary>
	public bool IsMainLocation()
	{
		if ( GetLocation().locationID == LocationID.GoodMain )
			return true;
		
		if ( GetLocation().locationID == LocationID.EvilMain )
			return true;
			
		return false;
	}
	
	public bool IsHomeLocation()
	{
		if ( GetLocation().locationID == LocationID.GoodHome )
			return true;
		
		if ( GetLocation().locationID == LocationID.EvilHome )
			return true;
			
		return false;
	}

	public bool IsBattleLocation()
	{
		if ( GetLocation().locationID == LocationID.GoodBattle )
			return true;
		
		if ( GetLocation().locationID == LocationID.EvilBattle )
			return true;
			
		return false;
	}

	/// <summary>
	/// The only helper here that guards against a missing GameManager, so it can be polled before
	/// the manager exists.
	/// </summary>
	public bool IsGameStarted()
	{
		if ( GameManager.gameManager == null )
			return false;

		return GetGameManager().GameStarted();
	}

	public bool InVillainMode()
	{
		return GameManager.gameManager.IsInVillainMode();
	}

	/// <summary>
	/// Multiplies newModifier in numberToCheck - 1 times, giving newModifier^(n-1): GetModifier(4,
	/// 1.5f) = 1.5^3 = 3.375, and any n of 1 or less returns 1.
	/// </summary>
	public double GetModifier(int numberToCheck, float newModifier)
	{
		double modifier = 1d;
		for ( int i = 1; i < numberToCheck; i++ )
		{
			modifier *= newModifier;
		}
		return modifier;
	}

	/// <summary>
	/// Values under 10 get one decimal (2.345 shows as 2.3), larger ones none.
	/// </summary>
	string GetDecimalPoints(int number)
	{
		if ( number < 10 )
			return "N1";

		return "N0";
	}

	public string ConvertNumberToNiceNumber(double newNumber)
	{
		string newString = string.Empty;
		// Nothing in this method sets bigName to true, so every branch appends the short suffix.
		bool bigName = false;
		bool negative = false;
		// The sign is removed up front so the thresholds only compare magnitudes; it is restored
		// at the end.
		if ( newNumber < 0 )
		{
			newNumber *= -1;
			negative = true;
		}

		// Thresholds run from largest to smallest, so the first match picks the biggest suffix:
		// 2.5e9 shows as "2.5 Bill". Anything from 1e48 up stays here, so 1e50 shows as "100,000
		// Quat".
		if ( newNumber >= 1e+45 )
		{
			double newNumberTemp = newNumber/1E45;
			newString = newNumberTemp.ToString(GetDecimalPoints((int)newNumberTemp));
			if ( bigName)
				newString += " Quattuordecillion";
			else
				newString += " Quat";
		}
		else if ( newNumber >= 1e+42 )
		{
			double newNumberTemp = newNumber/1E42;
			newString = newNumberTemp.ToString(GetDecimalPoints((int)newNumberTemp));
			if ( bigName)
				newString += " Tredecillion";
			else
				newString += " Tred";
		}
		else if ( newNumber >= 1e+39 )
		{
			double newNumberTemp = newNumber/1E39;
			newString = newNumberTemp.ToString(GetDecimalPoints((int)newNumberTemp));
			if ( bigName)
				newString += " Duodecillion";
			else
				newString += " Duo";
		}
		else if ( newNumber >= 1e+36 )
		{
			double newNumberTemp = newNumber/1E36;
			newString = newNumberTemp.ToString(GetDecimalPoints((int)newNumberTemp));
			if ( bigName)
				newString += " Undecillion";
			else
				newString += " Unde";
		}
		else if ( newNumber >= 1e+33 )
		{
			double newNumberTemp = newNumber/1E33;
			newString = newNumberTemp.ToString(GetDecimalPoints((int)newNumberTemp));
			if ( bigName)
				newString += " Decillion";
			else
				newString += " Dec";
		}
		else if ( newNumber >= 1e+30 )
		{
			double newNumberTemp = newNumber/1E30;
			newString = newNumberTemp.ToString(GetDecimalPoints((int)newNumberTemp));
			if ( bigName)
				newString += " Nonillion";
			else
				newString += " Non";
		}
		else if ( newNumber >= 1e+27 )
		{
			double newNumberTemp = newNumber/1E27;
			newString = newNumberTemp.ToString(GetDecimalPoints((int)newNumberTemp));
			if ( bigName)
				newString += " Octillion";
			else
				newString += " Oct";
		}
		else if ( newNumber >= 1e+24 )
		{
			double newNumberTemp = newNumber/1E24;
			newString = newNumberTemp.ToString(GetDecimalPoints((int)newNumberTemp));
			if ( bigName)
				newString += " Septillion";
			else
				newString += " Sept";
		}
		else if ( newNumber >= 1e+21 )
		{
			double newNumberTemp = newNumber/1E21;
			newString = newNumberTemp.ToString(GetDecimalPoints((int)newNumberTemp));
			if ( bigName)
				newString += " Sextillion";
			else
				newString += " Sext";
		}
		else if ( newNumber >= 1e+18 )
		{
			double newNumberTemp = newNumber/1E18;
			newString = newNumberTemp.ToString(GetDecimalPoints((int)newNumberTemp));
			if ( bigName)
				newString += " Quintillion";
			else
				newString += " Quint";
		}
		else if ( newNumber >= 1e+15 )
		{
			double newNumberTemp = newNumber/1E15;
			newString = newNumberTemp.ToString(GetDecimalPoints((int)newNumberTemp));
			if ( bigName)
				newString += " Quadrillion";
			else
				newString += " Quad";
		}
		else if ( newNumber >= 1e+12 )
		{
			double newNumberTemp = newNumber/1E12;
			newString = newNumberTemp.ToString(GetDecimalPoints((int)newNumberTemp));
			if ( bigName)
				newString += " Trillion";
			else
				newString += " Trill";
		}
		else if ( newNumber >= 1e+9 )
		{
			double newNumberTemp = newNumber/1E9;
			newString = newNumberTemp.ToString(GetDecimalPoints((int)newNumberTemp));
			if ( bigName)
				newString += " Billion";
			else
				newString += " Bill";
		}
		else if ( newNumber >= 1e+6 )
		{
			double newNumberTemp = newNumber/1E6;
			// The format is chosen from the truncated value before rounding, so 9.96e6 yields
			// 9.96, picks N1 and prints "10.0 Mill".
			newString = newNumberTemp.ToString(GetDecimalPoints((int)newNumberTemp));
			if ( bigName)
				newString += " Million";
			else
				newString += " Mill";
		}
		else
		{
			// Below one million the number is shown with group separators and no decimals, e.g.
			// 999999.4 shows as "999,999" under an English culture.
			newString = newNumber.ToString("N0");
		}
		if ( negative )
			newString = "-" + newString;
		return newString;
	}

	public string AddOrdinal (int num)
	{
		// Zero and negatives come back as plain digits with no suffix.
		if( num <= 0 ) return num.ToString();
		
		// Teens are checked before the last digit so 11, 12, 13 and 112 take "th" instead of "st",
		// "nd" or "rd".
		switch(num % 100)
		{
		case 11:
		case 12:
		case 13:
			return num + "th";
		}
		
		// Otherwise the last digit decides: 21 gives "21st", 102 gives "102nd", 40 gives "40th".
		switch(num % 10)
		{
		case 1:
			return num + "st";
		case 2:
			return num + "nd";
		case 3:
			return num + "rd";
		default:
			return num + "th";
		}
	}

	/// <summary>
	/// Only exactly 1 is singular; 0 and negative amounts get "Steps".
	/// </summary>
	public string GetStepsText(int amount)
	{
		if ( amount == 1 )
			return "Step";

		return "Steps";
	}
}
