// Test helper: starts the game through the start's own scene, with fresh saved prefs, one test at a time.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
	/// <summary>Names of the messages, panels and pictures that showed since the start.</summary>
	public static readonly HashSet<string> shown = new HashSet<string>();

	/// <summary>The tests expect the game in English, whatever the machine's language.</summary>
	static Game()
	{
		Application.systemLanguage = SystemLanguage.English;
		// Keeps "12.0%" and parsed floats independent of the machine's culture.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
	}

	public static void Start(Action seed = null)
	{
		// Every test shares one fixed prefs file, which is why the assembly turns off parallel
		// test runs.
		PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "kuma-tests-prefs.txt");
		PlayerPrefs.Reload();
		PlayerPrefs.DeleteAll();
		if (seed != null) seed();
		Restart();
	}

	/// <summary>A new run on the saved prefs, past the opening camera.</summary>
	public static void Restart()
	{
		// Saving before the reload carries seeds, and prefs set mid-test, into the new run.
		PlayerPrefs.Save();
		PlayerPrefs.Reload();
		AndroidJavaClass.calls.Clear();
		shown.Clear();
		Player.realTime = false;
		// Record runs after every frame, so a name shown for a single frame still lands in shown.
		Player.frameDone = Record;
		Scene.Load();
		Player.Run(3.5f);
	}

	static void Record()
	{
		foreach (GameObject go in Scene.gui.MessageItems) { if (go.active) shown.Add(go.name); }
		foreach (GameObject go in new[] { Scene.gui.FeverEnd, Scene.gui.EndingMessage, Scene.gui.UraEndingMessage, Scene.gui.DanceName })
		{
			if (go.active) shown.Add(go.name);
		}
		if (GameObject.Find("LevelUp(Clone)") != null) shown.Add("LevelUp");
	}

	/// <summary>
	/// Keys get the same SaveVersion prefix the game uses. URA_MODE is set without it.
	/// </summary>
	public static void Seed(string key, int value) { PlayerPrefs.SetInt(Property.SaveVersion() + key, value); }

	public static void Seed(string key, string value) { PlayerPrefs.SetString(Property.SaveVersion() + key, value); }

	public static bool RunUntil(Func<bool> done, float seconds)
	{
		// Checks before each step and once more after the last. It is true at once if the
		// condition already holds.
		for (float t = 0; t < seconds; t += Player.Step)
		{
			if (done()) return true;
			Player.Run(Player.Step);
		}
		return done();
	}

	/// <summary>Takes the scene's coins off the board, for a test that drops its own.</summary>
	public static void ClearBoard()
	{
		foreach (Rigidbody body in Scene.All<Rigidbody>())
		{
			if (body.tag.StartsWith("coin")) UnityEngine.Object.Destroy(body.gameObject);
		}
		Player.Run(Player.Step);
	}

	/// <summary>Drops a copy of a prefab just past the front edge, over the hole (x 0) or a side gutter.</summary>
	public static GameObject DropAtFront(UnityEngine.Object prefab, float x = 0)
	{
		UnityEngine.Object copy = UnityEngine.Object.Instantiate(prefab, new Vector3(x, 0.3f, -5.3f), Quaternion.identity);
		// Instantiate returns a Transform when the prefab is a Transform component.
		return copy is Transform ? ((Transform)copy).gameObject : (GameObject)copy;
	}

	public static Spawner spawner { get { return GameObject.Find("Spawner").GetComponent<Spawner>(); } }

	public static cMainGameState main { get { return GameStateManager.getInstance().m_MainGameState; } }

	/// <summary>The seconds left in a "m:ss" countdown.</summary>
	public static int Seconds(string countdown)
	{
		string[] parts = countdown.Split(':');
		// "1:05" gives 65. Text without a colon throws.
		return int.Parse(parts[0]) * 60 + int.Parse(parts[1]);
	}

	public static bool Calls(string call) { return AndroidJavaClass.calls.Contains(call); }
}
