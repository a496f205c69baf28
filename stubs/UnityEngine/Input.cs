// Stand-in for the Unity engine (not the engine itself): Time, and the Input and Screen that the host feeds from the player.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale = 1.0f;

		internal static void Advance(float dt)
		{
			deltaTime = dt * timeScale;
			time += deltaTime;
			frameCount++;
		}

		internal static void Reset()
		{
			deltaTime = time = 0;
			frameCount = 0;
			timeScale = 1.0f;
		}
	}

	public static class Screen
	{
		public static int width = 480;
		public static int height = 800;
	}

	public enum TouchPhase { Began, Moved, Ended }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	public enum KeyCode { None = 0, Escape = 27 }

	public static class Input
	{
		static readonly List<Touch> touches = new List<Touch>();
		static bool clicked;
		static KeyCode keyDown;

		/// <summary>Where the mouse is; the host sets it with each click.</summary>
		public static Vector3 mousePosition;

		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetButtonDown(string buttonName) { return buttonName == "Fire1" && clicked; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && clicked; }
		public static bool GetKeyDown(KeyCode key) { return key != KeyCode.None && key == keyDown; }

		/// <summary>The host: a click at a screen point, for the next frame.</summary>
		public static void Click(Vector2 position)
		{
			mousePosition = position;
			clicked = true;
		}

		/// <summary>The host: a key pressed, for the next frame.</summary>
		public static void PressKey(KeyCode key) { keyDown = key; }

		/// <summary>The host: the fingers on the screen from now on.</summary>
		public static void SetTouches(params Touch[] current)
		{
			touches.Clear();
			touches.AddRange(current);
		}

		internal static void EndFrame()
		{
			clicked = false;
			keyDown = KeyCode.None;
		}
	}
}
