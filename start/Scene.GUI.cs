// The start: the scene's GUI (EZ GUI panels, HUD, messages, tutorials, list prefabs), the legacy HUD texts and the
// prefabs registered for Resources.Load.
using UnityEngine;

public static partial class Scene
{
	/// <summary>
	/// Builds a panel under the panel manager, with a back button wired to the controller's
	/// onPressBackButton.
	/// </summary>
	static GameObject Panel(string name, GameObject manager, GUIController g)
	{
		GameObject panel = Make(name, manager);
		Add<UIPanel>(panel);
		Control<UIButton>("BackButton", panel, g, "onPressBackButton");
		return panel;
	}

	/// <summary>
	/// Message object whose MessageBg turns it off when its one-shot clip of the given length
	/// finishes.
	/// </summary>
	static GameObject Message(string name, GameObject parent, float length)
	{
		GameObject m = Hidden(Make(name, parent));
		Add<MessageBg>(m);
		Anim(m, name, length, WrapMode.Once);
		return m;
	}

	/// <summary>
	/// List header prefab with a text child named after it, such as DanceHeaderText. Headers built
	/// for a list also get a UIListItem.
	/// </summary>
	static GameObject Header(string name, bool listItem)
	{
		GameObject p = PlayerLoop.Prefab(name);
		if (listItem) Add<UIListItem>(p);
		Text(name + "Text", p);
		return p;
	}

	/// <summary>
	/// Tutorial button; with a clip it also gets a 3-second one-shot animation and a disabled
	/// AnimationEndDestroy.
	/// </summary>
	static UIButton Tutorial(string name, GameObject parent, string clip)
	{
		UIButton b = Add<UIButton>(Hidden(Make(name, parent)));
		if (clip == null) return b;
		Anim(b.gameObject, clip, 3.0f, WrapMode.Once);
		// While enabled, AnimationEndDestroy destroys the object on any frame its clip is not
		// playing, including before the clip starts.
		Add<AnimationEndDestroy>(b.gameObject).enabled = false;
		return b;
	}

	static void BuildGUI(ParameterEditor parameter, Spawner spawner)
	{
		GameObject root = Make("GUICamera", null, 0, 100, 0);
		Add<Camera>(root).orthographicSize = 5.0f;
		// The controller is kept in the gui field as well as g, and every panel and prefab below
		// is wired into it.
		GUIController g = gui = Add<GUIController>(Make("GUIController", root));
		g.ParamEditor = parameter;
		g.LocalizeMaterial = new Material();
		g.CoinLocalizeMaterial = new Material();
		g.HelpMaterial = new Material();
		g.UraMaterial = new Material();
		g.ShopMaterial = new Material();
		g.spawner = spawner;
		g.m_SoundMan = sound;
		g.SoundGetLevel3 = UISoundPrefab("SoundGetLevel3");
		g.SoundFeverStart = UISoundPrefab("SoundFeverStart");
		g.SoundNewDance = UISoundPrefab("SoundNewDance");
		g.SoundConti3 = UISoundPrefab("SoundConti3");
		g.SoundWallGet = UISoundPrefab("SoundWallGet");
		g.SoundSpecialCoinGet = UISoundPrefab("SoundSpecialCoinGet");
		g.SoundButton000 = UISoundPrefab("SoundButton000");
		// Five help slots, matching the five help pages registered per language in
		// RegisterResources.
		g.HelpItem = new GameObject[5];
		g.BlankListItem = PlayerLoop.Prefab("BlankListItem");
		g.DanceHeaderPrefab = Header("DanceHeader", false);
		g.PrizeHeaderPrefab = Header("PrizeHeader", false);
		// Japanese and English versions of the same prize-row caption.
		g.prizeCaption = "3つ集めると ";
		g.prizeCaptionEn = "Collect all 3: ";

		g.DanceItemList = PlayerLoop.Prefab("DanceItemList");
		Add<UIListItemContainer>(g.DanceItemList);
		g.DanceItemListButtonRowCount = 5;
		g.DanceItemListButtonOffsetX = -2.0f;
		g.DanceItemListButtonDeltaX = 1.0f;
		g.DanceItemButton = PlayerLoop.Prefab("DanceItemButton");
		// The button component and its Name label are set here so that SetName and the size
		// setters have a target.
		DanceListItemButton danceButton = Add<DanceListItemButton>(g.DanceItemButton);
		danceButton.thumb = Add<UIButton>(g.DanceItemButton);
		danceButton.label = Text("Name", g.DanceItemButton);

		g.PrizeListItemPrefab = PlayerLoop.Prefab("PrizeListItem");
		Add<UIListItemContainer>(g.PrizeListItemPrefab);
		PrizeListItem row = Add<PrizeListItem>(g.PrizeListItemPrefab);
		row.label = new SpriteText[3];
		row.count = new SpriteText[3];
		row.thumb = new UIButton[3];
		// Each prize row holds three prizes, each with a thumbnail, label and count at the same
		// index.
		for (int j = 0; j < 3; j++)
		{
			row.thumb[j] = Add<UIButton>(Make("PrizeThumb", g.PrizeListItemPrefab));
			Add<Renderer>(row.thumb[j].gameObject);
			row.label[j] = Text("Label" + j, g.PrizeListItemPrefab);
			row.count[j] = Text("Count" + j, g.PrizeListItemPrefab);
		}
		row.description = Text("Description", g.PrizeListItemPrefab);
		// Star toggle with Off and On states.
		row.star = Toggle("Star", g.PrizeListItemPrefab, null, string.Empty, "Off", "On");

		// The HUD.
		GameObject face = g.FacePanel = Make("FacePanel", root);
		g.CoinBg = Make("CoinBg", face);
		// CoinBg gets a one-shot clip of half a second.
		Anim(g.CoinBg, "CoinBg", 0.5f, WrapMode.Once);
		g.TextCoinNum = Text("TextCoinNum", face);
		g.TextCoinUpCounter = Text("TextCoinUpCounter", face);
		g.TextPlayerLevel = Text("TextPlayerLevel", face);
		g.TextPlayerExp = Text("TextPlayerExp", face);
		g.GaugePlayerExp = Add<UIProgressBar>(Make("GaugePlayerExp", face));
		g.DanceCollectionGauge = Add<UIProgressBar>(Make("DanceCollectionGauge", face));
		g.PrizeCollectionGauge = Add<UIProgressBar>(Make("PrizeCollectionGauge", face));
		// One coin icon per throw slot, sized by CoinState.ALLOW_COIN_MAX so the icons cover
		// getAllowCoinNum's whole range.
		g.TopPanelCoins = new GameObject[CoinState.ALLOW_COIN_MAX];
		for (int i = 0; i < g.TopPanelCoins.Length; i++)
		{
			g.TopPanelCoins[i] = Make("TopPanelCoin" + i, face);
			Add<Renderer>(g.TopPanelCoins[i]);
		}
		g.HungryFace = Toggle("HungryFace", face, null, string.Empty, "Empty", "Normal", "Full");
		g.HungryMetor = Add<UIButton>(Make("HungryMetor", face));
		g.HungryEmpty = Add<UIButton>(Make("HungryEmpty", face));
		// Turning playAutomatically off keeps this looping clip still until it is played.
		Anim(g.HungryEmpty.gameObject, "HungryEmpty", 1.0f, WrapMode.Loop).playAutomatically = false;
		g.HungryFill = Add<UIButton>(Make("HungryFill", face));
		Anim(g.HungryFill.gameObject, "HungryFill", 1.0f, WrapMode.Loop).playAutomatically = false;
		Control<UIButton>("CollectionButton", face, g, "onPressCollectionMenu");
		Control<UIButton>("HelpButton", face, g, "onPressHelpButton");
		Control<UIButton>("OptionButton", face, g, "onPressOptionButton");
		Control<UIButton>("ShopButton", face, g, "onPressShopButton");
		// The FeverCandy button is kept as a GameObject, and its count text is built as a child of
		// it.
		g.FeverCandy = Control<UIButton>("FeverCandy", face, g, "onPressFeverCandyButton").gameObject;
		Text("FeverCandyNum", g.FeverCandy);
		g.NoCoin = Add<UIButton>(Make("NoCoin", face)).gameObject;

		// The fever candy dialog and its yes and no buttons are hidden.
		GameObject dialog = g.FeverCandyDialog = Hidden(Make("FeverCandyDialog", root));
		Hidden(Control<UIButton>("DialogYes", dialog, g, "onPressDialogYes").gameObject);
		Hidden(Control<UIButton>("DialogNo", dialog, g, "onPressDialogNo").gameObject);

		// Tutorials.
		GameObject tutorials = g.TutorialController = Make("TutorialController", root);
		g.TutRule = Hidden(Make("TutRule", tutorials));
		Anim(g.TutRule, "TutorialRule", 2.0f, WrapMode.Once);
		g.TouchHere = Hidden(Control<UIButton>("TouchHere", tutorials, g, "onPressTouchHere").gameObject);
		// The spawner is given the same TouchHere object the controller holds.
		spawner.TutTouch = g.TouchHere;
		g.TutCollection = Tutorial("TutCollection", tutorials, null).gameObject;
		g.TutFever = Tutorial("TutFever", tutorials, "TutorialFever").gameObject;
		g.TutPrize = Tutorial("TutPrize", tutorials, "TutorialPrize").gameObject;

		// Messages, indexed by MESSAGETYPE.
		g.PrizeMessage = Message("MessagePRIZEGET", root, 2.0f);
		Add<UIButton>(Make("PrizeImage", g.PrizeMessage));
		g.PrizeMessageText = Text("PrizeMessageText", g.PrizeMessage).gameObject;
		// The fever message uses MessageFeverBg rather than MessageBg. It carries two clips: the
		// 3-second main one and a 2-second count-up.
		GameObject fever = g.FeverMessage = Hidden(Make("MessageFEVER", root));
		MessageFeverBg feverBg = Add<MessageFeverBg>(fever);
		feverBg.color = Color.white;
		feverBg.Message = Make("Message", fever);
		feverBg.ComboBg = Make("ComboBg", fever);
		feverBg.comboBgButton = Add<UIButton>(feverBg.ComboBg);
		feverBg.comboText = Text("ComboText", fever);
		feverBg.ComboText = feverBg.comboText.gameObject;
		Anim(fever, "MessageFever", 3.0f, WrapMode.Once);
		Anim(fever, "MessageFeverCountUp", 2.0f, WrapMode.Once);
		Add<ParticleEmitter>(fever);
		// One combo object serves both the success and the failure messages; FeverCombo decides
		// which child shows.
		GameObject combo = g.FeverComboComponet = Hidden(Make("FeverCombo", root));
		FeverCombo comboCtrl = Add<FeverCombo>(combo);
		comboCtrl.Success = Make("Success", combo);
		comboCtrl.Failure = Make("Failure", combo);
		Anim(combo, "FeverCombo", 1.5f, WrapMode.Once);
		// Seventeen slots, for indices 0 to 16 cast to MESSAGETYPE, filled in index order.
		g.MessageItems = new GameObject[17];
		for (int i = 0; i < g.MessageItems.Length; i++)
		{
			MESSAGETYPE type = (MESSAGETYPE)i;
			// The prize, fever and combo types reuse shared objects. Every other type gets its own
			// 2-second message named Message plus the type name, such as MessageNEWDANCE.
			if (type == MESSAGETYPE.PRIZEGET) g.MessageItems[i] = g.PrizeMessage;
			else if (type == MESSAGETYPE.FEVER) g.MessageItems[i] = fever;
			else if (type == MESSAGETYPE.FEVERSU || type == MESSAGETYPE.FEVERFA) g.MessageItems[i] = combo;
			else g.MessageItems[i] = Message("Message" + type, root, 2.0f);
			// Indices 0 to 2 plus COIN3, WALL and LVUPWALL get a 1.5-second flash, stored on the
			// item's MessageBg.
			if (i <= 2 || type == MESSAGETYPE.COIN3 || type == MESSAGETYPE.WALL || type == MESSAGETYPE.LVUPWALL)
			{
				g.MessageItems[i].GetComponent<MessageBg>().prizeEvent = Flash("PrizeEvent" + type, 1.5f);
			}
		}
		g.MessageCoins = new GameObject[3];
		string[] coinMessages = { "MessageCoin1", "MessageCoin2", "MessageCoin5" };
		for (int i = 0; i < 3; i++)
		{
			// Each coin message is a hidden prefab given a MessageBg and a 1-second one-shot clip.
			GameObject p = g.MessageCoins[i] = Hidden(PlayerLoop.Prefab(coinMessages[i]));
			Add<MessageBg>(p);
			Anim(p, coinMessages[i], 1.0f, WrapMode.Once);
		}
		g.FeverEnd = Message("FeverEnd", root, 3.0f);
		g.FeverEndNum = Text("FeverEndNum", g.FeverEnd).gameObject;
		g.DanceName = Hidden(Add<UIButton>(Make("DanceName", root)).gameObject);
		// Both ending messages close through the same onPressFinishEnding handler.
		g.EndingMessage = Hidden(Control<UIButton>("EndingMessage", root, g, "onPressFinishEnding").gameObject);
		g.UraEndingMessage = Hidden(Control<UIButton>("UraEndingMessage", root, g, "onPressFinishEnding").gameObject);

		// Collection rows that show up later.
		g.EndingPrefab = PlayerLoop.Prefab("EndingListItem");
		Add<UIListItem>(g.EndingPrefab);
		// The ending row holds a nested EndingButton list item.
		Add<UIListItem>(Make("EndingButton", g.EndingPrefab));
		g.UraEndingPrefab = PlayerLoop.Prefab("UraEndingListItem");
		Add<UIListItem>(g.UraEndingPrefab);
		g.UraModePrefab = PlayerLoop.Prefab("UraMode");
		Add<UIListItemContainer>(g.UraModePrefab);
		UraModeStatus ura = Add<UraModeStatus>(g.UraModePrefab);
		ura.slider = Add<UISlider>(Make("UraSlider", g.UraModePrefab));
		ura.text = Text("UraSpeed", g.UraModePrefab);
		ura.sliderDesc = Toggle("UraSliderDesc", g.UraModePrefab, null, string.Empty, "Off", "On");
		// Ten star toggles, named UraStar0 to UraStar9.
		ura.stars = new UIStateToggleBtn[10];
		for (int i = 0; i < 10; i++) ura.stars[i] = Toggle("UraStar" + i, g.UraModePrefab, null, string.Empty, "Off", "On");
		// Unlike the dance and prize headers, this header is also a list item.
		g.UraHeaderPrefab = Header("UraHeader", true);

		// GUIDebug finds GUIHelp at its Start, before the panel manager puts the panels away.
		GUIDebug debug = Add<GUIDebug>(Make("GUIDebug", root));
		// These two buttons route to GUIDebug's own handlers, not to the controller's.
		Control<UIButton>("DebugBack", debug.gameObject, debug, "onPressBackButton");
		Control<UIButton>("DebugFever", debug.gameObject, debug, "onPressButton1");

		GameObject manager = Make("PanelManager", root);
		g.PanelManager = Add<UIPanelManager>(manager);
		Add<PanelResizer>(manager);
		// All four panels built with Panel are children of this manager.
		g.CollectionPanel = Panel("GUICollection", manager, g);
		g.MenuScrollList = Add<UIScrollList>(Make("MenuScrollList", g.CollectionPanel));
		g.HelpPanel = Panel("GUIHelp", manager, g);
		g.HelpScrollList = Add<UIScrollList>(Make("HelpScrollList", g.HelpPanel));
		g.OptionPanel = Panel("GUIOption", manager, g);
		// The four option toggles share one handler and list On as their first state.
		g.OptionSEButton = Toggle("OptionSE", g.OptionPanel, g, "onPressOptionToggleButton", "On", "Off");
		g.OptionBGMButton = Toggle("OptionBGM", g.OptionPanel, g, "onPressOptionToggleButton", "On", "Off");
		g.OptionVibeButton = Toggle("OptionVibe", g.OptionPanel, g, "onPressOptionToggleButton", "On", "Off");
		g.OptionWakeLockButton = Toggle("OptionWakeLock", g.OptionPanel, g, "onPressOptionToggleButton", "On", "Off");
		g.ShopPanel = Panel("GUIShop", manager, g);
		g.ShopScrollList = Add<UIScrollList>(Make("ShopScrollList", g.ShopPanel));

		// The prize detail panel sits under the GUI root, outside the panel manager.
		GameObject detail = g.PrizeDetailPanel = Make("PrizeDetail", root);
		Add<UIPanel>(detail);
		g.PrizeDetailName = Text("PrizeDetailName", detail);
		g.PrizeDetailDescription = Text("PrizeDetailDescription", detail);
		Text("Explain", detail);
		Control<UIButton>("DetailBackButton", detail, g, "onPressPrizeDetailBackButton");
		GameObject view = Make("PrizeDetailView", detail);
		Add<Renderer>(view);
		Add<PrizeDetail>(view);
		// Deactivated only after all its children exist, so the whole tree starts inactive.
		detail.SetActiveRecursively(false);

		// The detail camera is a root object that renders into a texture and holds the locator
		// that FlickRotation turns.
		GameObject detailCamera = Make("GUIPrizeDetailCamera", null, 0, -50, 0);
		g.PrizeDetailCamera = Add<Camera>(detailCamera);
		g.PrizeDetailCamera.targetTexture = new RenderTexture();
		g.PrizeItemLocator = Make("Locator", detailCamera, 0, 0, 5);
		// Zoom starts at 5 and stays within 3 to 8.
		PinchZoom pinch = g.PrizeDetailPinchZoom = Add<PinchZoom>(detailCamera);
		pinch.Enable = true;
		pinch.ZoomDefault = 5.0f;
		pinch.ZoomMin = 3.0f;
		pinch.ZoomMax = 8.0f;
		pinch.ZoomSpeed = 0.01f;
		pinch.ZoomRate = 0.2f;
		pinch.AnimationDuration = 30.0f;
		Add<PrizeDetailCamera>(detailCamera);
		// Drags turn the locator about Y, and with it anything parented to the locator.
		pinch.flickRotation = Add<FlickRotation>(detailCamera);
		pinch.flickRotation.target = g.PrizeItemLocator.transform;

		// The legacy HUD texts.
		Score score = Add<Score>(Add<GUIText>(Make("Score", null)).gameObject);
		score.smallFont = new Font();
		score.smallFontMaterial = new Material();
		Add<Lv>(Add<GUIText>(Make("Lv", null)).gameObject);
		Add<Point>(Add<GUIText>(Make("Point", null)).gameObject);
		Add<KumaLv>(Add<GUIText>(Make("KumaLv", null)).gameObject);
		Add<KumaPoint>(Add<GUIText>(Make("KumaPoint", null)).gameObject);
	}

	static void RegisterResources()
	{
		// Registers Help/Help1 to Help/Help5, then Help/Help1en to Help/Help5en.
		foreach (string language in new[] { string.Empty, "en" })
		{
			for (int i = 1; i <= 5; i++)
			{
				GameObject page = PlayerLoop.Prefab("Help" + i + language);
				Text("Page", page).Text = "Help page " + i;
				Resources.Register("Help/Help" + i + language, page);
			}
		}
		// Shop items use the suffix En rather than en, which gives keys such as
		// Shop/ShopItemCandyEn.
		foreach (string language in new[] { string.Empty, "En" })
		{
			ShopItem("ShopItemCandy" + language, "can_1", "can_2", "can_3", "can_4");
			ShopItem("ShopItemSpeaker" + language, "sp_1", "sp_2", "sp_3", "sp_4");
			ShopItem("ShopItemAds" + language, "koukoku");
		}
	}

	/// <summary>
	/// Registers one shop item prefab whose ShopButtonList holds one button per given name, in the
	/// order given.
	/// </summary>
	static void ShopItem(string name, params string[] buttons)
	{
		GameObject item = PlayerLoop.Prefab(name);
		ShopListItem list = Add<ShopListItem>(item);
		list.ShopButtonList = new UIButton[buttons.Length];
		for (int i = 0; i < buttons.Length; i++) list.ShopButtonList[i] = Add<UIButton>(Make(buttons[i], item));
		Resources.Register("Shop/" + name, item);
	}
}
