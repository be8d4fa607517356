// Test helper: each test launches the game afresh through example/'s host, with its own save file.
using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	protected readonly string SaveFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", SaveFile);
		Debug.Echo = false;
		AppStore.Clear();
		UnityEngine.Random.InitState(1);
	}

	/// <summary>Launches, presses the Loading button and lets the Main scene start.</summary>
	protected static void StartGame()
	{
		Host.Launch();
		Host.Press("Loading", "LoadLevel");
		Host.Wait(0.1f);
	}

	protected static T Get<T>() where T : Component { return (T)Host.Find(typeof(T).Name); }

	protected static GameManager Game { get { return GameManager.gameManager; } }

	/// <summary>Opens the Travel tab, presses the place and waits out the transition.</summary>
	protected static void TravelTo(LocationID id)
	{
		Host.Press("CoreUI", "PressTravelTab");
		Host.Press(id.ToString(), "Travel");
		Host.Wait(2.2f);
	}

	public void Dispose() { File.Delete(SaveFile); }
}
