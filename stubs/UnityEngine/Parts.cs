// Stand-in for the Unity engine (not the engine itself): saved prefs, resources, and plain parts that nothing draws or sounds.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;

		/// <summary>Where the prefs are kept: the PLAYERPREFS_PATH environment setting, else PlayerPrefs.txt here.</summary>
		public static string path = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? "PlayerPrefs.txt";

		static Dictionary<string, object> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, object>();
				if (!File.Exists(path)) return values;
				foreach (string line in File.ReadAllLines(path))
				{
					string[] f = line.Split('\t');
					if (f.Length < 3) continue;
					values[f[0]] = f[1] == "i" ? int.Parse(f[2]) : f[1] == "f" ? (object)float.Parse(f[2], CultureInfo.InvariantCulture) : f[2];
				}
				return values;
			}
		}

		/// <summary>Forgets what was read, so that the file is read again (a new run).</summary>
		public static void Reload() { values = null; }

		static T Get<T>(string key, T defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
		}

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static float GetFloat(string key) { return GetFloat(key, 0); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static void DeleteAll() { Values.Clear(); }

		public static void Save()
		{
			var lines = new List<string>();
			foreach (var v in Values)
			{
				string type = v.Value is int ? "i" : v.Value is float ? "f" : "s";
				lines.Add(v.Key + "\t" + type + "\t" + Convert.ToString(v.Value, CultureInfo.InvariantCulture));
			}
			File.WriteAllLines(path, lines);
		}
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		/// <summary>The host: what Load answers for a path.</summary>
		public static void Register(string path, Object asset) { assets[path] = asset; }

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		// Missing art is a blank placeholder.
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset;
			if (assets.TryGetValue(path, out asset)) return asset;
			// A missing path gives a blank, named Texture2D whenever the requested type could hold
			// one, including plain Object. Unity returns null.
			return systemTypeInstance.IsAssignableFrom(typeof(Texture2D)) ? new Texture2D { name = path } : null;
		}

		public static void UnloadUnusedAssets() { }
	}

	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class RenderTexture : Texture { }
	public class Font : Object { }

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		/// <summary>
		/// This is an empty body here. Unity sets the texture's tiling.
		/// </summary>
		public void SetTextureScale(string propertyName, Vector2 scale) { }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Transform[] bones = new Transform[0];
	}

	public class GUIText : Behaviour
	{
		public string text = string.Empty;
		public Material material = new Material();
		public Font font;
		public Vector2 pixelOffset;
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Rect pixelInset;
	}

	public class ParticleEmitter : Component
	{
		public int particleCount;
		public void Emit() { Emit(1); }
		public void Emit(int count) { particleCount += count; }
	}

	public class AudioClip : Object
	{
		public float length;
	}

	// Plays nothing: a clip counts as playing for its length of real time.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		float left;

		public bool isPlaying { get { return left > 0; } }
		public void Play() { left = clip == null ? 0 : loop ? float.MaxValue : clip.length; }
		public void PlayOneShot(AudioClip oneShot) { left = Math.Max(left, oneShot == null ? 0 : oneShot.length); }
		internal void Tick(float dt) { left -= dt; }
	}

	public class Light : Behaviour
	{
		public Color color = Color.white;
		public float spotAngle = 30.0f;
	}

	public static class RenderSettings
	{
		public static Color ambientLight;
	}

	public static class GUI
	{
		// GUI space has its origin at the top left.
		public static bool Button(Rect position, string text)
		{
			// True on the frame of the press. Unity's GUI.Button reports the click when the mouse
			// is released over the button.
			return Input.GetMouseButtonDown(0) && position.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
		}
	}

	// The device: a vibration is shown.
	public static class Handheld
	{
		public static void Vibrate()
		{
			Console.WriteLine("(the phone vibrates)");
		}
	}

	public enum SystemLanguage { English = 10, Japanese = 22 }

	public static class Application
	{
		/// <summary>The language of the environment (LANG): Japanese for ja, else English.</summary>
		public static SystemLanguage systemLanguage =
			(Environment.GetEnvironmentVariable("LANG") ?? string.Empty).StartsWith("ja") ? SystemLanguage.Japanese : SystemLanguage.English;

		public static event Action quitting;

		public static void Quit()
		{
			// Nothing ends here: prefs are saved and quitting is raised. Unity's Quit closes the
			// player.
			PlayerPrefs.Save();
			if (quitting != null) quitting();
		}
	}

	public static class Debug
	{
		public static bool isDebugBuild { get { return false; } }
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Log(message); }
		public static void LogWarning(object message, Object context) { Log(message); }
		public static void LogError(object message) { Log(message); }
		public static void LogError(object message, Object context) { Log(message); }
		public static void Break() { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest) { }
	}
}
