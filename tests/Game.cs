// Test helper: starts the game through the start's own scene, with fresh saved prefs, one test at a time.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
	public static void Start(Action seed = null)
	{
		PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "kuma-tests-prefs.txt");
		PlayerPrefs.Reload();
		PlayerPrefs.DeleteAll();
		if (seed != null) seed();
		Player.realTime = false;
		Player.frameDone = null;
		Scene.Load();
		Player.Run(3.5f);
	}
}
