// The start: builds in code the scene that Unity would load (engine scenes are not written): every object that the scripts
// find by name or get through their inspector fields, with blank placeholders for art, the prefabs that Resources.Load
// asks for, and the ParameterEditor's values from ParameterEditor.json.
using System;
using System.IO;
using System.Reflection;
using System.Text.Json;
using UnityEngine;

public static partial class Scene
{
	/// <summary>
	/// Handles that code outside the scene reads, such as View, which uses gui and kuma. BuildWorld
	/// sets sound and shop, and BuildBear sets kuma.
	/// </summary>
	public static GUIController gui;
	public static SoundManager sound;
	public static KumaActionManager kuma;
	public static ItemShop shop;
	/// <summary>
	/// BuildWorld sets this and Build then passes it to BuildGUI, so BuildWorld has to run first.
	/// </summary>
	static Spawner spawner;

	/// <summary>
	/// Build is handed over as a delegate rather than called here, so PlayerLoop.Load decides when
	/// the scene objects get made.
	/// </summary>
	public static void Load()
	{
		PlayerLoop.Reset();
		PlayerLoop.Load(Build);
	}

	/// <summary>
	/// FindObjectsOfType returns Object[], and each entry is cast to T. When nothing matches, the
	/// result is an empty array.
	/// </summary>
	public static T[] All<T>() where T : Component
	{
		return Array.ConvertAll(UnityEngine.Object.FindObjectsOfType(typeof(T)), o => (T)o);
	}

	/// <summary>
	/// The position is local. Under a parent it is an offset from the parent's transform; with no
	/// parent it is the world position. The parent is assigned before the position so the offset is
	/// taken in the parent's space.
	/// </summary>
	static GameObject Make(string name, GameObject parent, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	/// <summary>
	/// Returns the object it deactivates so it can wrap Make inline, as it does for the bear's Love
	/// object.
	/// </summary>
	static GameObject Hidden(GameObject go)
	{
		go.active = false;
		return go;
	}

	static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

	static BoxCollider Box(GameObject go, float x, float y, float z, bool trigger)
	{
		BoxCollider box = Add<BoxCollider>(go);
		box.size = new Vector3(x, y, z);
		box.isTrigger = trigger;
		return box;
	}

	/// <summary>
	/// Reuses an existing Animation component, so several clips share one, as with the bear's Wait,
	/// Eat, Baloon and 25 dances. Each clip is a blank that carries only a name, a length and a
	/// wrap mode, and it is added under that name.
	/// </summary>
	static Animation Anim(GameObject go, string clip, float length, WrapMode mode)
	{
		Animation a = go.animation ?? Add<Animation>(go);
		a.AddClip(new AnimationClip { name = clip, length = length, wrapMode = mode }, clip);
		return a;
	}

	/// <summary>
	/// The control calls method on script by name when tapped; AutoSpriteControlBase.OnInput does
	/// this by reflection.
	/// </summary>
	static T Control<T>(string name, GameObject parent, MonoBehaviour script, string method) where T : AutoSpriteControlBase
	{
		T c = Add<T>(Make(name, parent));
		c.scriptWithMethodToInvoke = script;
		c.methodToInvoke = method;
		return c;
	}

	static UIStateToggleBtn Toggle(string name, GameObject parent, MonoBehaviour script, string method, params string[] states)
	{
		UIStateToggleBtn t = Control<UIStateToggleBtn>(name, parent, script, method);
		t.states = states;
		return t;
	}

	static SpriteText Text(string name, GameObject parent) { return Add<SpriteText>(Make(name, parent)); }

	/// <summary>
	/// A clip with only a length, which is enough for code that times playback.
	/// </summary>
	static AudioClip Clip(float length) { return new AudioClip { length = length }; }

	// A sound effect: Sound plays its clip once and goes.
	static GameObject SoundPrefab(string name)
	{
		GameObject p = PlayerLoop.Prefab(name);
		Add<AudioSource>(p);
		Add<Sound>(p).Source = Clip(0.5f);
		return p;
	}

	static GameObject UISoundPrefab(string name)
	{
		GameObject p = PlayerLoop.Prefab(name);
		// Unlike SoundPrefab, the 0.3 s clip goes on the AudioSource itself, and UISound is given
		// nothing.
		Add<AudioSource>(p).clip = Clip(0.3f);
		Add<UISound>(p);
		return p;
	}

	// A picture that shows for a while and goes away.
	static GameObject Flash(string name, float length)
	{
		GameObject p = PlayerLoop.Prefab(name);
		// The one clip carries the prefab's name and the given length, so LevelUp lasts 2 s and
		// ParticleEnd lasts 1 s.
		Anim(p, name, length, WrapMode.Once);
		Add<AnimationEndDestroy>(p);
		return p;
	}

	// A coin: a body tagged with its kind, and a child collider tagged childCollider.
	static GameObject Coin(string name, string tag, bool prefab = true)
	{
		// With prefab false the coin becomes a plain scene object; this is used for the special
		// coins placed on the board.
		GameObject p = prefab ? PlayerLoop.Prefab(name) : Make(name, null);
		p.tag = tag;
		Add<Rigidbody>(p);
		// The body gets no collider of its own. Its shape comes from the flat, solid 1.5 by 0.2 by
		// 1.5 box on this child.
		GameObject c = Make("collider", p);
		c.tag = "childCollider";
		Box(c, 1.5f, 0.2f, 1.5f, false);
		return p;
	}

	/// <summary>
	/// Order matters here. ParameterEditor is made and filled first, then GameStateManager with its
	/// big-hit effects, then the world, which assigns spawner before BuildGUI receives it.
	/// RegisterResources comes last.
	/// </summary>
	static void Build()
	{
		ParameterEditor parameter = Add<ParameterEditor>(Make("ParameterEditor", null));
		LoadData(parameter);
		GameStateManager state = Add<GameStateManager>(Make("GameStateManager", null));
		state.p_ParticleBigHit = PlayerLoop.Prefab("ParticleBigHit");
		Add<ParticleEmitter>(state.p_ParticleBigHit);
		state.p_SoundBigHit = SoundPrefab("SoundBigHit");
		state.p_SoundRegister = SoundPrefab("SoundRegister");

		BuildWorld();
		BuildBear(state);
		BuildGUI(parameter, spawner);
		RegisterResources();
	}

	// The scene's data, loaded into the component's fields as Unity's serialization would.
	static void LoadData(ParameterEditor parameter)
	{
		// Reads ParameterEditor.json from the program's directory. If the file is absent,
		// File.ReadAllText throws and nothing further is built.
		string path = Path.Combine(AppContext.BaseDirectory, "ParameterEditor.json");
		using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
		{
			Fill(parameter, doc.RootElement);
		}
		// The JSON supplies prizes without objects. Each one gets a prefab named from its Index
		// padded to two digits (Index 3 gives sweets03), plus a body and a solid 1.2 by 0.6 by 1.2
		// box.
		foreach (Prize p in parameter.PrizeList)
		{
			p.PrizeObject = PlayerLoop.Prefab("sweets" + p.Index.ToString("00"));
			Add<Rigidbody>(p.PrizeObject);
			Box(p.PrizeObject, 1.2f, 0.6f, 1.2f, false);
		}
		foreach (Dance d in parameter.DanceList) d.DanceTexture = new Texture2D();
	}

	/// <summary>
	/// Copies each JSON property into the public field of the same name on target. Every JSON name
	/// has to match such a field exactly, since GetField is case-sensitive and sees only public
	/// instance fields. Arrays of classes other than string are built element by element, and each
	/// element is filled by this same method.
	/// </summary>
	static void Fill(object target, JsonElement json)
	{
		JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
		foreach (JsonProperty p in json.EnumerateObject())
		{
			FieldInfo f = target.GetType().GetField(p.Name);
			// GetElementType is non-null only for array fields. String arrays and arrays of value
			// types go to the plain deserialize branch.
			Type element = f.FieldType.GetElementType();
			if (element != null && element.IsClass && element != typeof(string))
			{
				Array items = Array.CreateInstance(element, p.Value.GetArrayLength());
				int i = 0;
				foreach (JsonElement e in p.Value.EnumerateArray())
				{
					// Each element type needs a parameterless constructor for Activator.
					object item = Activator.CreateInstance(element);
					Fill(item, e);
					items.SetValue(item, i++);
				}
				f.SetValue(target, items);
			}
			else
			{
				// Numbers, strings and value arrays are deserialized straight to the field's type.
				// IncludeFields lets nested objects fill public fields as well as properties.
				f.SetValue(target, p.Value.Deserialize(f.FieldType, options));
			}
		}
	}

	static void BuildWorld()
	{
		GameObject main = Make("Main Camera", null, 0, 10, -14);
		main.tag = "MainCamera";
		// The look direction is the exact reverse of the position, so the camera aims straight at
		// the origin.
		main.transform.rotation = Quaternion.LookRotation(new Vector3(0, -10, 14));
		Add<Camera>(main);
		// View.Hud keeps the HUD hidden while this 3 s intro clip plays.
		Anim(main, "Camera", 3.0f, WrapMode.Once);
		GameObject game = Make("GameCamera", null, 0, 10, -14);
		game.transform.rotation = main.transform.rotation;
		Make("PreViewCamera", null, 0, 3, 3).transform.rotation = Quaternion.LookRotation(new Vector3(0, -1.5f, 6));

		// The board is 1 unit tall and centred at y -0.5, so its top sits at y 0. In z it spans -5
		// to 4.5. The stage at z 9 is also level with y 0.
		Box(Make("Board", null, 0, -0.5f, -0.25f), 10, 1, 9.5f, false);
		Box(Make("Stage", null, 0, -0.5f, 9), 12, 1, 6, false);
		GameObject pusher = Make("Pusher", null, 0, 0.5f, 5.25f);
		Add<Pusher>(pusher);
		Anim(pusher, "DancePusher", 4.0f, WrapMode.Loop);

		GameObject sweetsPoint = Make("SweetsSpawnPoint", null, 0, 3, 2);
		spawner = Add<Spawner>(Make("Spawner", null));
		spawner.coinPrefab = Coin("coin", "coin").transform;
		spawner.coinPrefabSound = Coin("coinSound", "coin").transform;
		// Only the coinSound variant gets an AudioSource.
		Add<AudioSource>(spawner.coinPrefabSound.gameObject);
		spawner.coinSilverPrefab = Coin("coinSilver", "coinSilver").transform;
		spawner.coinBigPrefab = Coin("coinBig", "coinBig").transform;
		spawner.coinFeverPrefab = Coin("coinFever", "coinFever").transform;
		spawner.coinBoxPrefab = Coin("coinBox", "coinBox").transform;
		spawner.sweetSpawnPoint = sweetsPoint;
		spawner.BaseRayOffSet = spawner.TopRayOffSet = new Vector3(0, 0.5f, 0);
		string[] points = { "Base", "Left", "Right", "Top", "TopLeft", "TopRight" };
		for (int i = 0; i < points.Length; i++)
		{
			// i % 3 chooses the column: 0 is centre at x 0, 1 is left at -4 and 2 is right at 4. i
			// < 3 puts the point in the low row (y 1, z 3); otherwise it goes in the high row (y
			// 2.5, z 4). For example, i = 4 (TopLeft) lands at (-4, 2.5, 4). Centre triggers are 4
			// wide and side triggers 3.
			GameObject p = Make("SpawnerPoint" + points[i], null, i % 3 == 0 ? 0 : i % 3 == 1 ? -4 : 4, i < 3 ? 1 : 2.5f, i < 3 ? 3 : 4);
			p.tag = "spawnerPoint";
			p.layer = 8;
			Box(p, i % 3 == 0 ? 4 : 3, 1, 1, true);
		}
		// Special coins on the board as the scene places them.
		string[] special = { "coinBlue", "coinRed", "coinBox", "coinFever" };
		float[,] at = { { -1, 1.8f }, { 1, 1.8f }, { 0, -0.3f }, { 0, 4.2f } };
		// These special coins stay in the scene, tagged with their own names, at y 1. For example,
		// coinRed sits at (1, 1, 1.8).
		for (int i = 0; i < special.Length; i++) Coin(special[i], special[i], false).transform.position = new Vector3(at[i, 0], 1, at[i, 1]);

		// This trigger lies just past the board's front edge at z -5, 1.5 below its top. Remover,
		// further down at y -4 and twice as wide, sits under it.
		RemoverOK hole = Add<RemoverOK>(Make("RemoverOK", null, 0, -1.5f, -5.6f));
		Box(hole.gameObject, 6, 1, 1.2f, true);
		hole.ExplosionSound = SoundPrefab("ExplosionSound").transform;
		hole.actionCoinCh = SoundPrefab("ActionCoinCh").transform;
		hole.actionCoinCenter4 = SoundPrefab("ActionCoinCenter4").transform;
		hole.lvUpImage = Flash("LevelUp", 2.0f).transform;
		Box(Add<Remover>(Make("Remover", null, 0, -4, -5.6f)).gameObject, 12, 1, 3, true);
		RemoverStage stage = Add<RemoverStage>(Make("RemoverStage", null, 0, 0, 9));
		Box(stage.gameObject, 12, 2, 6, true);
		stage.particlEnd = Flash("ParticleEnd", 1.0f);
		Add<ParticleEmitter>(stage.particlEnd);
		Box(Add<RemoverWall>(Make("RemoverWall", null, 0, -6, 9)).gameObject, 14, 2, 8, true);

		ProductionManager production = Add<ProductionManager>(Make("ProductionManager", null));
		Add<Light>(production.p_DirectionalLight = PlayerLoop.Prefab("DirectionalLight"));
		production.p_SpotLight = PlayerLoop.Prefab("SpotLight");
		production.p_SpotLight.transform.position = new Vector3(0, 14, 6);
		// The spot light starts disabled; View prints its on/off state. The beam below shares its
		// position at (0, 14, 6).
		Add<Light>(production.p_SpotLight).enabled = false;
		Add<SpotLightCtrl>(production.p_SpotLight);
		production.p_SpotLineRender = PlayerLoop.Prefab("SpotLineRender");
		production.p_SpotLineRender.transform.position = new Vector3(0, 14, 6);
		Renderer beam = Add<Renderer>(production.p_SpotLineRender);
		beam.enabled = false;
		// The beam starts hidden and is tinted white at half alpha.
		beam.material.color = new Color(1, 1, 1, 0.5f);
		Add<SpotLineRenderCtrl>(production.p_SpotLineRender);
		Add<ParticleEmitter>(production.p_ParticleEruption = PlayerLoop.Prefab("ParticleEruption"));
		Add<ParticleEmitter>(production.p_ParticleDragOn = PlayerLoop.Prefab("ParticleDragOn"));
		production.p_BombSound = SoundPrefab("BombSound");
		production.m_SpotLightAlphaSpeed = 8.0f;
		production.m_LightColor = new Color(1, 0.9f, 0.6f);
		production.m_AmbientNormal = new Color(0.5f, 0.5f, 0.5f);
		production.m_AmbientFever = new Color(0.2f, 0.1f, 0.3f);
		production.m_SpotLightAngle = 30.0f;
		production.m_AmbientLightSpeed = 0.02f;

		WallManager wall = Add<WallManager>(Make("Wall", null));
		wall.m_Height = 2.0f;
		wall.m_Time = 1.5f;
		// Both walls start at local y -1. View reports walls as up only once WallLeft rises above
		// that.
		Make("WallLeft", wall.gameObject, -5.2f, -1, 0);
		Make("WallRight", wall.gameObject, 5.2f, -1, 0);

		SpeakerCtrl speakers = Add<SpeakerCtrl>(Make("Speakers", null, 0, 0, 9));
		foreach (string s in new[] { "FR", "FL", "BR", "BL" })
		{
			// The second letter picks the side (R gives x 5, L gives -5) and the first picks depth
			// (F gives z -2, B gives 2). So SpeakerBL sits at (-5, 0, 2) under Speakers, which is
			// world z 11.
			GameObject speaker = Make("Speaker" + s, speakers.gameObject, s[1] == 'R' ? 5 : -5, 0, s[0] == 'F' ? -2 : 2);
			// playAutomatically is false, so the beat clip waits until something plays it.
			Anim(speaker, "SpeakerBeat", 1.0f, WrapMode.Loop).playAutomatically = false;
		}
		speakers.p_Smoke = Make("Smoke", speakers.gameObject);
		Add<ParticleEmitter>(speakers.p_Smoke);

		sound = Add<SoundManager>(Make("SoundManager", null));
		foreach (string tune in new[] { "BGMFever", "BGMTuiDawn" })
		{
			GameObject music = PlayerLoop.Prefab(tune);
			AudioSource source = Add<AudioSource>(music);
			source.clip = Clip(60.0f);
			source.loop = true;
			// Each tune is a 60 s looping clip. Its prefab is routed to a SoundManager field by
			// name.
			if (tune == "BGMFever") sound.g_BGMFever = music; else sound.g_BGMTuiDawn = music;
		}
		shop = Add<ItemShop>(Make("ItemShop", null));
		Add<HungryTimer>(Make("HungryIntervalTimer", null));
	}

	static void BuildBear(GameStateManager state)
	{
		GameObject bear = Make("Kuma", null, 0, 0, 9);
		bear.tag = "kuma";
		// The bear is kinematic, so physics does not move it. Its 2-unit box is centred 1 up, so
		// the bottom of the box rests on the bear's origin.
		Add<Rigidbody>(bear).isKinematic = true;
		Box(bear, 2, 2, 2, false).center = new Vector3(0, 1, 0);
		Add<KumaCheck>(bear);
		Anim(bear, "Wait", 2.0f, WrapMode.Loop);
		Anim(bear, "Eat", 2.0f, WrapMode.Once);
		Anim(bear, "Baloon", 1.0f, WrapMode.Loop);
		// i.ToString("00") names the clips Dance01 through Dance25, each lasting 8 s and playing
		// once.
		for (int i = 1; i <= 25; i++) Anim(bear, "Dance" + i.ToString("00"), 8.0f, WrapMode.Once);
		GameObject mouth = Make("EatLocator", bear, 0, 1.2f, 0.5f);
		GameObject body = Make("kuma_body", bear);
		SkinnedMeshRenderer skin = Add<SkinnedMeshRenderer>(body);
		skin.bones = new Transform[7];
		// Seven bones are stacked 0.3 apart under the body, so bone6 sits 1.8 up.
		for (int i = 0; i < 7; i++) skin.bones[i] = Make("bone" + i, body, 0, 0.3f * i, 0).transform;
		Add<ProjectorShadowCtrl>(Make("KumaShadow", null));

		kuma = Add<KumaActionManager>(Make("KumaAction", null));
		kuma.p_Kuma = bear;
		kuma.p_EatLocator = mouth.transform;
		kuma.m_BaloonTime = 2.0f;
		kuma.m_BaloonHeight = 3.0f;

		FeelingManager feeling = Add<FeelingManager>(Make("FeelingManager", null));
		// Love starts inactive. GameObject.Find skips inactive objects, so View shows "(in love)"
		// only once Love is activated.
		GameObject love = Hidden(Make("Love", feeling.gameObject));
		FeelingObjectCtrl loveCtrl = Add<FeelingObjectCtrl>(love);
		loveCtrl.m_Offset = new Vector3(0, 2.5f, 0);
		Anim(love, "Love", 3.0f, WrapMode.Once);
		feeling.p_Feeling = new[] { loveCtrl };

		KumaCameraCtrl camera = Add<KumaCameraCtrl>(Make("KumaCameraCtrl", null, 0, 0, 9));
		// These anchors are children of KumaCameraCtrl at the bear's position (z 9), so each one
		// is an offset from the bear.
		Make("CamFront", camera.gameObject, 0, 2, -4);
		Make("CamLeftUp", camera.gameObject, -3, 4, -3);
		Make("CamLeftDown", camera.gameObject, -3, 1, -3);
		Make("CamRightUp", camera.gameObject, 3, 4, -3);
		Make("CamRightDown", camera.gameObject, 3, 1, -3);
		camera.p_KumaCamera = Make("KumaCamera", camera.gameObject);
		// The bear camera draws into a RenderTexture rather than to the screen.
		Add<Camera>(camera.p_KumaCamera).targetTexture = new RenderTexture();
		camera.p_KumaRender = Make("KumaRender", null);
		camera.p_Screen = Make("Screen", null, 0, 5, 0);
		GameObject filter = Make("pPlane816", camera.p_Screen);
		Anim(filter, "ScreenFilterOpen", 0.5f, WrapMode.Once).playAutomatically = false;
		Anim(filter, "ScreenFilterClose", 0.5f, WrapMode.Once);
		camera.KumaWidth = camera.KumaHeight = 1.0f;
		camera.ScreenBackPos = new Vector3(0, 5, 5);
		camera.ScreenFrontPos = new Vector3(0, 5, 0);
		camera.KumaCutTime = 1.5f;
	}
}
