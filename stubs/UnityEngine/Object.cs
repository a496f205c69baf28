// Stand-in for the Unity engine (not the engine itself): the object model, with Unity's rule that a destroyed object equals null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		internal int id = ++nextId;
		internal bool destroyed;
		string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public int GetInstanceID() { return id; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return o != null; }

		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && destroyed; }

		public override int GetHashCode() { return id; }

		public static Object Instantiate(Object original)
		{
			Transform t = original is Component ? ((Component)original).transform : ((GameObject)original).transform;
			return Instantiate(original, t.position, t.rotation);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			if (original == null) throw new ArgumentException("The thing you want to instantiate is null.");
			Component c = original as Component;
			GameObject source = c != null ? c.gameObject : (GameObject)original;
			var map = new Dictionary<Object, Object>();
			GameObject copy = Clone(source, map);
			copy.name = source.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (Object o in map.Values)
			{
				Component made = o as Component;
				if (made != null && !(made is Transform)) Remap(made, map);
			}
			PlayerLoop.Activated(copy, true);
			return map[original];
		}

		static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name);
			go.tag = source.tag;
			go.layer = source.layer;
			go.ownActive = source.ownActive;
			Transform from = source.transform, to = go.transform;
			to.localPosition = from.localPosition;
			to.localRotation = from.localRotation;
			to.localScale = from.localScale;
			map[source] = go;
			map[from] = to;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				// MemberwiseClone copies every field, private and non-serialized ones too, and a
				// List or other object is shared with the original rather than copied. Unity's
				// Instantiate copies only serialized fields.
				Component copy = (Component)c.MemberwiseClone();
				copy.id = ++nextId;
				copy.gameObject = go;
				copy.OnClone();
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in from.children.ToArray())
			{
				if (child.destroyed) continue;
				GameObject childCopy = Clone(child.gameObject, map);
				childCopy.transform.SetParent(to, false);
			}
			return go;
		}

		// Points references to objects inside the copied hierarchy at their copies, as Unity does.
		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(c);
					Object o = v as Object;
					Array a = v as Array;
					if (o != null && map.ContainsKey(o))
					{
						f.SetValue(c, map[o]);
					}
					else if (a != null)
					{
						Array copy = (Array)a.Clone();
						for (int i = 0; i < copy.Length; i++)
						{
							Object e = copy.GetValue(i) as Object;
							if ((object)e != null && map.ContainsKey(e)) copy.SetValue(map[e], i);
						}
						f.SetValue(c, copy);
					}
				}
			}
		}

		public static void Destroy(Object obj) { Destroy(obj, 0.0f); }

		public static void Destroy(Object obj, float t)
		{
			if ((object)obj != null) PlayerLoop.pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		/// <summary>
		/// This is an empty body. PlayerLoop.Reset still destroys the target, unlike Unity, where
		/// the object outlives a scene load.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { }

		/// <summary>The components of that type on the scene's active objects.</summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject go in PlayerLoop.objects)
			{
				// Only the object's own flag is checked, so a component under an inactive parent
				// is still found. Unity excludes any object that is inactive in the hierarchy.
				// GameObject.Find below has the same difference.
				if (!go.ownActive || !go.inScene) continue;
				foreach (Component c in go.components)
				{
					if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
				}
			}
			return found.ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool asset;
		internal bool ownActive = true;
		/// <summary>
		/// Any string is accepted here. Unity throws when the tag is not defined.
		/// </summary>
		public string tag = "Untagged";
		public int layer;
		readonly Transform ownTransform;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			ownTransform = new Transform();
			ownTransform.gameObject = this;
			components.Add(ownTransform);
			PlayerLoop.objects.Add(this);
		}

		internal bool inScene { get { return !destroyed && !transform.root.gameObject.asset; } }

		public Transform transform { get { return ownTransform; } }
		public GameObject gameObject { get { return this; } }

		public bool active
		{
			get { return ownActive; }
			// No OnEnable or OnDisable is called in either direction here. Only a switch to true
			// runs Awake on components that have not woken yet. Unity calls OnEnable and
			// OnDisable.
			set
			{
				bool was = ownActive;
				ownActive = value;
				if (value && !was) PlayerLoop.Activated(this, false);
			}
		}

		public void SetActiveRecursively(bool state)
		{
			active = state;
			foreach (Transform child in transform.children.ToArray()) child.gameObject.SetActiveRecursively(state);
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in PlayerLoop.objects)
			{
				if (go.ownActive && go.name == name && go.inScene) return go;
			}
			return null;
		}

		public Component AddComponent(Type componentType)
		{
			Component c = (Component)Activator.CreateInstance(componentType);
			c.gameObject = this;
			components.Add(c);
			if (!PlayerLoop.loading && ownActive && inScene) PlayerLoop.Awake(c);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public T GetComponentInChildren<T>() where T : Component
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : null;
		}

		/// <summary>
		/// Inactive children are included here. Unity's overload without includeInactive skips
		/// inactive objects.
		/// </summary>
		public T[] GetComponentsInChildren<T>() where T : Component
		{
			var found = new List<T>();
			Collect(found);
			return found.ToArray();
		}

		void Collect<T>(List<T> found) where T : Component
		{
			foreach (Component c in components)
			{
				if (!c.destroyed && c is T) found.Add((T)c);
			}
			foreach (Transform child in transform.children) child.gameObject.Collect(found);
		}

		public void SendMessage(string methodName, object value)
		{
			// The message goes to components on inactive objects too, and a missing receiver is
			// silent here. Unity does not send to inactive objects and by default logs an error
			// when nothing receives the message.
			foreach (Component c in components.ToArray())
			{
				if (c is MonoBehaviour && !c.destroyed) PlayerLoop.Call((MonoBehaviour)c, methodName, value);
			}
		}

		public Camera camera { get { return GetComponent<Camera>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		internal virtual void OnClone() { }

		public override string name { get { return gameObject.name; } }
		public string tag { get { return gameObject.tag; } }
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return gameObject.GetComponentsInChildren<T>(); }
		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
		public Camera camera { get { return gameObject.camera; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public GUIText guiText { get { return gameObject.guiText; } }
		public Animation animation { get { return gameObject.animation; } }
		public ParticleEmitter particleEmitter { get { return gameObject.particleEmitter; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public Light light { get { return gameObject.light; } }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		internal override void OnClone() { awoken = started = false; }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine(this, routine);
			PlayerLoop.coroutines.Add(c);
			c.Step();
			return c;
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		readonly IEnumerator routine;
		internal float resumeAt;
		internal int resumeFrame;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }

		internal void Step()
		{
			if (!routine.MoveNext()) { done = true; return; }
			WaitForSeconds wait = routine.Current as WaitForSeconds;
			// Any yielded value other than WaitForSeconds, including a Coroutine, waits one frame
			// here. Unity waits for a yielded Coroutine to finish.
			resumeAt = wait != null ? Time.time + wait.seconds : 0.0f;
			resumeFrame = Time.frameCount + 1;
		}
	}

	// The host's loop: what the player does around the scripts (Awake, Start, Update, coroutines, LateUpdate, OnGUI, Destroy).
	public static class PlayerLoop
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
		internal static bool loading;
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		/// <summary>Exceptions thrown by scripts: logged, and the frame goes on, as in Unity.</summary>
		public static int errors;

		/// <summary>Builds a scene: objects made inside wake (in creation order) once build returns and their fields are set.</summary>
		public static void Load(Action build)
		{
			loading = true;
			try { build(); }
			finally { loading = false; }
			foreach (GameObject go in objects.ToArray())
			{
				if (go.inScene && go.transform.parent == null) Activated(go, true);
			}
		}

		/// <summary>Makes an asset: an object outside the scene, for Instantiate and Resources.</summary>
		public static GameObject Prefab(string name)
		{
			GameObject go = new GameObject(name);
			go.asset = true;
			return go;
		}

		/// <summary>Destroys every object and forgets the frame state, for a new scene in the same process.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear();
			coroutines.Clear();
			pendingDestroy.Clear();
			Physics.Reset();
			Time.Reset();
			Input.EndFrame();
			Camera.main = null;
			errors = 0;
		}

		internal static void Activated(GameObject go, bool recursive)
		{
			if (!go.inScene || loading) return;
			if (go.ownActive)
			{
				foreach (Component c in go.components.ToArray())
				{
					if (c is MonoBehaviour && !((MonoBehaviour)c).awoken) Awake(c);
				}
				Animation a = go.animation;
				if (a != null && a.playAutomatically && a.clip != null) a.Play();
			}
			if (recursive)
			{
				foreach (Transform child in go.transform.children.ToArray()) Activated(child.gameObject, true);
			}
		}

		internal static void Awake(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || b.awoken) return;
			b.awoken = true;
			Call(b, "Awake", null);
		}

		public static void Frame(float dt)
		{
			Time.Advance(dt);
			Physics.Step(Time.deltaTime);
			var live = new List<MonoBehaviour>();
			var animations = new List<Animation>();
			var sources = new List<AudioSource>();
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.ownActive || !go.inScene) continue;
				foreach (Component c in go.components)
				{
					if (c is MonoBehaviour) live.Add((MonoBehaviour)c);
					else if (c is Animation) animations.Add((Animation)c);
					else if (c is AudioSource) sources.Add((AudioSource)c);
				}
			}
			foreach (MonoBehaviour b in live)
			{
				if (!b.started && Runs(b)) { b.started = true; Call(b, "Start", null); }
			}
			foreach (MonoBehaviour b in live) { if (b.started && Runs(b)) Call(b, "Update", null); }
			foreach (Coroutine c in coroutines.ToArray())
			{
				// A coroutine stops here only when its owner is destroyed. Unity also stops it
				// when the owner's object is deactivated.
				if (c.done || c.owner.destroyed) { coroutines.Remove(c); continue; }
				if (Time.frameCount < c.resumeFrame || Time.time < c.resumeAt) continue;
				try { c.Step(); }
				catch (Exception e) { Log(e); c.done = true; }
			}
			foreach (Animation a in animations) { if (!a.destroyed) a.Tick(Time.deltaTime); }
			foreach (AudioSource s in sources) { if (!s.destroyed) s.Tick(dt); }
			foreach (MonoBehaviour b in live) { if (b.started && Runs(b)) Call(b, "LateUpdate", null); }
			// OnGUI runs once per frame here. Unity calls it once per GUI event, so usually
			// several times a frame.
			foreach (MonoBehaviour b in live) { if (b.started && Runs(b)) Call(b, "OnGUI", null); }
			foreach (var d in pendingDestroy.ToArray())
			{
				if (d.Value > Time.time) continue;
				pendingDestroy.Remove(d);
				Kill(d.Key);
			}
			objects.RemoveAll(go => go.destroyed);
			Input.EndFrame();
		}

		static bool Runs(MonoBehaviour b)
		{
			return !b.destroyed && b.enabled && b.gameObject.ownActive && b.gameObject.inScene;
		}

		static void Kill(Object o)
		{
			GameObject go = o as GameObject;
			Component c = o as Component;
			if (go != null)
			{
				go.transform.SetParent(null, true);
				KillTree(go);
			}
			else if (c != null && !(c is Transform) && (object)c.gameObject != null)
			{
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else if (c == null)
			{
				o.destroyed = true;
			}
		}

		static void KillTree(GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.components) c.destroyed = true;
			foreach (Transform child in go.transform.children) KillTree(child.gameObject);
		}

		internal static void Call(MonoBehaviour b, string name, object arg)
		{
			MethodInfo m = Find(b.GetType(), name);
			if (m == null) return;
			try
			{
				m.Invoke(b, m.GetParameters().Length == 0 ? null : new object[] { arg });
			}
			catch (TargetInvocationException e)
			{
				Log(e.InnerException);
			}
		}

		static void Log(Exception e)
		{
			errors++;
			Console.Error.WriteLine(e);
		}

		static MethodInfo Find(Type type, string name)
		{
			string key = type.FullName + "." + name;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (candidate.Name == name && candidate.GetParameters().Length <= 1) { m = candidate; break; }
				}
			}
			methods[key] = m;
			return m;
		}
	}
}
