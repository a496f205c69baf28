// The start: a console host that does what Unity and the scene would. It builds the scene, runs the frames in real time,
// takes the player's input as typed lines and prints what the player would see.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	const string Usage =
		"Type a line: tap X Y | press CONTROL [DATA] | slide CONTROL VALUE | drag X1 Y1 X2 Y2 | pinch FROM TO | key Escape | wait SECONDS | quit";

	public static int Main()
	{
		bool quit = false;
		Application.quitting += () => quit = true;
		Console.OutputEncoding = System.Text.Encoding.UTF8;
		Player.realTime = true;
		Scene.Load();
		View view = new View();
		Player.frameDone = view.Frame;
		Player.Run(0.2f);
		Console.WriteLine(Usage);
		view.Hud();
		string line;
		while (!quit && (line = Console.ReadLine()) != null)
		{
			string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) continue;
			if (w[0] == "quit") break;
			bool done;
			try { done = Do(w); } catch (FormatException) { done = false; }
			if (!done) Console.WriteLine(Usage);
			view.Hud();
		}
		PlayerPrefs.Save();
		return 0;
	}

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static bool Do(string[] w)
	{
		switch (w[0] + w.Length)
		{
		case "tap3": Player.Tap(F(w[1]), F(w[2])); return true;
		case "wait2": Player.Run(F(w[1])); return true;
		case "key2":
			KeyCode key;
			if (!Enum.TryParse(w[1], out key)) return false;
			Player.Key(key); return true;
		case "drag5": Player.Drag(new Vector2(F(w[1]), F(w[2])), new Vector2(F(w[3]), F(w[4]))); return true;
		case "pinch3": Player.Pinch(F(w[1]), F(w[2])); return true;
		case "slide3":
			if (!Player.Slide(w[1], F(w[2]))) Console.WriteLine("no slider " + w[1] + " on screen");
			return true;
		case "press2":
		case "press3":
			if (!Player.Press(w[1], w.Length > 2 ? w[2] : null)) Console.WriteLine("no control " + w[1] + " on screen");
			return true;
		}
		return false;
	}
}
