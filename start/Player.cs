// The start: what the player does to the running scene (frames, taps, controls, drags, pinches, keys).
using System;
using System.Diagnostics;
using UnityEngine;

public static class Player
{
	public const float Step = 1.0f / 30.0f;

	/// <summary>Frames keep pace with the clock (the game's own timers use real time).</summary>
	public static bool realTime;

	/// <summary>Called after every frame.</summary>
	public static Action frameDone;

	public static void Run(float seconds)
	{
		Stopwatch clock = Stopwatch.StartNew();
		int frames = Math.Max(1, (int)Math.Round(seconds / Step));
		for (int i = 1; i <= frames; i++)
		{
			PlayerLoop.Frame(Step);
			if (frameDone != null) frameDone();
			int ahead = (int)(i * Step * 1000 - clock.ElapsedMilliseconds);
			if (realTime && ahead > 0) System.Threading.Thread.Sleep(ahead);
		}
	}

	public static void Tap(float x, float y)
	{
		Input.Click(new Vector2(x, y));
		Run(0.1f);
	}

	public static void Key(KeyCode key)
	{
		Input.PressKey(key);
		Run(0.1f);
	}

	/// <summary>Taps the active control with that name (a copy's "(Clone)" may be left out), or the one of them holding that data.</summary>
	public static bool Press(string name, string data)
	{
		foreach (AutoSpriteControlBase control in Controls<AutoSpriteControlBase>(name, data))
		{
			POINTER_INFO ptr = new POINTER_INFO();
			ptr.evt = POINTER_INFO.INPUT_EVENT.TAP;
			control.OnInput(ref ptr);
			Run(0.1f);
			return true;
		}
		return false;
	}

	public static bool Slide(string name, float value)
	{
		foreach (UISlider slider in Controls<UISlider>(name, null))
		{
			slider.Value = value;
			Run(0.1f);
			return true;
		}
		return false;
	}

	static System.Collections.Generic.IEnumerable<T> Controls<T>(string name, string data) where T : Component
	{
		foreach (T control in Scene.All<T>())
		{
			string own = control.gameObject.name;
			if (own != name && own != name + "(Clone)") continue;
			AutoSpriteControlBase c = control as AutoSpriteControlBase;
			if (data == null || (c != null && c.Data != null && c.Data.ToString() == data)) yield return control;
		}
	}

	/// <summary>One finger from one point to another over a third of a second.</summary>
	public static void Drag(Vector2 from, Vector2 to)
	{
		const int frames = 10;
		for (int i = 0; i <= frames; i++)
		{
			Touch t = new Touch();
			t.position = from + (to - from) * ((float)i / frames);
			t.deltaPosition = i == 0 ? Vector2.zero : (to - from) / frames;
			t.phase = i == 0 ? TouchPhase.Began : i == frames ? TouchPhase.Ended : TouchPhase.Moved;
			Input.SetTouches(t);
			Run(Step);
		}
		Input.SetTouches();
	}

	/// <summary>Two fingers about the centre of the screen, their distance going from one length to another.</summary>
	public static void Pinch(float from, float to)
	{
		const int frames = 10;
		Vector2 centre = new Vector2(Screen.width / 2, Screen.height / 2);
		for (int i = 0; i <= frames; i++)
		{
			float half = Mathf.Lerp(from, to, (float)i / frames) / 2;
			Touch a = new Touch(), b = new Touch();
			a.position = centre - new Vector2(half, 0);
			b.position = centre + new Vector2(half, 0);
			b.fingerId = 1;
			a.phase = b.phase = i == 0 ? TouchPhase.Began : TouchPhase.Moved;
			Input.SetTouches(a, b);
			Run(Step);
		}
		Input.SetTouches();
	}
}
