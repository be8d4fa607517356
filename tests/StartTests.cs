/*
 * Launches the game, presses the loading scene's LoadLevel button, checks that the main scene
 * starts at GoodMain with the hero tab open, then plays and expects progress with no logged
 * errors.
 */
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void LoadingButtonStartsTheGameAtTheMainLocationAndItPlays()
	{
		Host.Launch();
		Assert.Equal("Loading", Engine.ActiveScene);
		Host.Press("Loading", "LoadLevel");
		Assert.Equal("Main", Engine.ActiveScene);
		Assert.True(GameManager.gameManager.GameStarted());
		Assert.Equal(LocationID.GoodMain, Get<LevelManager>().activeLocation.locationID);
		Assert.Equal(Get<HeroUI>(), Get<CoreUI>().activeTab);

		// Sixty rounds of a tap followed by Wait(0.5f) must be enough play for distance, kills and
		// gold each to rise above zero.
		for (int i = 0; i < 60; i++) { Host.Tap(); Host.Wait(0.5f); }

		Assert.True(GameManager.gameManager.GetDistance() > 0);
		Assert.True(GameManager.gameManager.GetKillCount() > 0);
		Assert.True(GameManager.gameManager.GetGold() > 0);
		Assert.Empty(Debug.Errors);
	}
}
