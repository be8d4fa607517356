/*
 * Forwards gameplay and store events to FlurryAnalytics.logEvent, one fixed name per method and
 * false as the second argument in every call. Methods with a parameter append it to a prefix, so
 * LogPurchaseStarted(5) sends "PurchaseStarted_5" and each distinct id or error text becomes its
 * own event name.
 */
using UnityEngine;
using Prime31;

public class Flurry : GameClass 
{
	public void LogShowRatingPanel()
	{
		FlurryAnalytics.logEvent("ShowRatingPanel",false);
	}

	public void LogClickedToRate()
	{
		FlurryAnalytics.logEvent("PressedRate",false);
	}
	
	public void LogClickedToMoreGoldNow()
	{
		FlurryAnalytics.logEvent("MoreGoldNow",false);
	}
	
	public void LogClickedToClickerTown()
	{
		FlurryAnalytics.logEvent("ClickerTown",false);
	}
	
	public void LogTutorialProgress(string progress)
	{
		FlurryAnalytics.logEvent("Tutorial_" + progress, false);
	}
	
	public void LogPurchaseStarted(int id)
	{
		FlurryAnalytics.logEvent("PurchaseStarted_" + id, false);
	}
	
	public void LogPurchaseFailed(string error)
	{
		FlurryAnalytics.logEvent("PurchaseFailed_" + error, false);
	}
	
	public void LogPurchaseComplete(int id)
	{
		FlurryAnalytics.logEvent("PurchaseCompleted_" + id, false);
	}
	
	public void LogStartedWatchingAdvert()
	{
		FlurryAnalytics.logEvent("PressedAdvert", false);
	}
	
	/// <summary>
	/// No separator is added here or in LogPrestige: entity "Orc" gives "GemOrc", and level 3 gives
	/// "Prestige3".
	/// </summary>
	public void LogGem(string entityName)
	{
		FlurryAnalytics.logEvent("Gem" + entityName, false);
	}
	
	public void LogPrestige(int level)
	{
		FlurryAnalytics.logEvent("Prestige" + level, false);
	}
}
