/*
 * Accepts distance and prestige scores in two methods with empty bodies.
 */
using UnityEngine;

public class GameCenter : GameClass 
{
	public void ReportDistanceScore(long score)
	{
	
	}
	
	public void ReportPrestigeScore(long score)
	{
	}

}
