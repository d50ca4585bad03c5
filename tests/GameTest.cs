using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Base of every test: a fresh engine with the host's scenes, its own PlayerPrefs file and a seeded Random.
public abstract class GameTest : IDisposable
{
	protected readonly string prefsPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N") + ".playerprefs.txt");

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", prefsPath);
		Restart();
		UnityEngine.Random.InitState(1);
	}

	// A new run of the program: the engine and the game's lazy singletons start over; PlayerPrefs stay.
	protected void Restart()
	{
		PlayerLoop.Reset();
		foreach (Type type in typeof(CharacterData).Assembly.GetTypes())
		{
			PropertyInfo property = type.GetProperty("instance", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
			if (property != null && property.CanWrite && !type.ContainsGenericParameters)
				property.SetValue(null, null);
		}
		// The scripts' run-wide statics start over too.
		XmasEvent.didShowEvent = false;
		HalloweenEvent.didShowEvent = false;
		MultiplayerManager.isMultiplayer = false;
		typeof(NewFeatureManager).GetField("isFirstRun", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, true);
		Scenes.RegisterAll();
	}

	protected static string Run(params string[] commands)
	{
		string output = "";
		foreach (string command in commands)
			output += Commands.Execute(command);
		return output;
	}

	// Presses attack every quarter second until done.
	protected static void AttackUntil(Func<bool> done, float maxSeconds)
	{
		for (float t = 0f; t < maxSeconds && !done(); t += 0.25f)
			Run("click AttackButton", "wait 0.25");
		Assert.True(done());
	}

	public void Dispose()
	{
		PlayerLoop.Reset();
		File.Delete(prefsPath);
	}
}
