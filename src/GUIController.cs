/*
 * Drives the in-game heads-up display and its menus from one persistent MonoBehaviour. Awake keeps
 * the first instance, pauses time and loads localized textures; Start builds the collection list
 * and seeds cached values; Update then polls the static state classes (coins, level, hunger,
 * collections) each frame and redraws only what changed. Other code queues popups through the
 * static Set* methods, which push onto a stack that Update drains one message at a time whenever
 * no message item is showing. The collection, help, option and shop panels open only from the FACE
 * state through startMenu, which pauses the game, and close through finishMenu. Textures and list
 * items loaded when a panel opens are released by transition callbacks once that panel has become
 * inactive.
 */
using UnityEngine;
using System.Collections;

public class GUIController : MonoBehaviour
{
	/// <summary>
	/// Size of each of the three coin popup pools built in Start; GetMessageCoin returns null once
	/// all 14 instances of one kind are active.
	/// </summary>
	public  const int MessageCoinMax = 14;
	
	/// <summary>
	/// Set by the first instance to run Awake; every static method below dereferences it, so none
	/// of them may be called before that Awake.
	/// </summary>
	private static GUIController sInstance;
	
	/// <summary>
	/// Current menu screen. Menus open only from FACE, and the collection, shop and prize handlers
	/// return early unless their own state is current.
	/// </summary>
	public  GUISTATE state;
	public  ParameterEditor ParamEditor; 
	public  Material LocalizeMaterial;
	public  Material CoinLocalizeMaterial;
	public  Material HelpMaterial;
	public  Material UraMaterial;
	public  Material ShopMaterial;
	/// <summary>
	/// Fixed at five slots but filled once per entry of HelpItem, so HelpItem must not hold more
	/// than five elements.
	/// </summary>
	private GameObject[] HelpItemPrefab = new GameObject[5];
	private Texture2D    HelpTexture2D;
	private Texture2D    CoinTexture2D;
	private Texture2D    ShopTexture2D;
	private GameObject   ShopCandyPrefab;
	private GameObject   ShopSpeakerPrefab;
	private GameObject   ShopAdsPrefab;
	public  UIPanelManager PanelManager;
	public  Spawner spawner;
	public  UIScrollList   HelpScrollList;
	public	UIScrollList   ShopScrollList;
	public  GameObject BlankListItem;

	public  GameObject DanceHeaderPrefab;
	public  GameObject PrizeHeaderPrefab;
	public  SpriteText mDancePercent;
	public  SpriteText mPrizePercent;

	public  GameObject SoundGetLevel3;
	public  GameObject SoundFeverStart;
	public  GameObject SoundNewDance;
	public  GameObject SoundConti3;
	public  GameObject SoundWallGet;
	public  GameObject SoundSpecialCoinGet;
	public  GameObject SoundButton000;
	public  GameObject DanceName;
	public  SoundManager m_SoundMan;

	public  GameObject[] HelpItem;
	
	public  UIScrollList MenuScrollList;
	public  UIProgressBar DanceCollectionGauge;
	public  UIProgressBar PrizeCollectionGauge;
	public  GameObject	 CollectionMenu;
	public  GameObject	 DebugPanel;
	public  GameObject	 FacePanel;
	public  GameObject   PrizeDetailPanel;
	public  GameObject	 HelpPanel;
	public  GameObject	 OptionPanel;
	public  GameObject	 CollectionPanel;
	public  GameObject	 ShopPanel;
	public  GameObject   DanceItemList;
	public  int          DanceItemListButtonRowCount;
	public  float        DanceItemListButtonOffsetX;  
	public  float        DanceItemListButtonDeltaX;
	public  GameObject   DanceItemButton;
	public  string       prizeCaption;
	public	string       prizeCaptionEn;
	public  GameObject   PrizeListItemPrefab;
	public	Camera		 PrizeDetailCamera;
	public	PinchZoom	 PrizeDetailPinchZoom;
	public	SpriteText	 PrizeDetailName;
	public  SpriteText   PrizeDetailDescription;
	public  UIProgressBar PrizeDetailRarelity; 
	public  GameObject   PrizeItemLocator;

	public	GameObject	 CoinBg;
	public	SpriteText   TextCoinNum;
	public	SpriteText   TextCoinUpCounter;
	public	SpriteText   TextPlayerLevel;
	public	SpriteText   TextPlayerExp;
	public	UIProgressBar GaugePlayerExp;

	public 	GameObject[] TopPanelCoins;
	/// <summary>
	/// Last allowed-coin count applied to TopPanelCoins; Update redraws the row only when CoinState
	/// reports a different value.
	/// </summary>
	private int mTopPanelCoinCount;
	/// <summary>
	/// Start sets this to -1 so the first main-state Update refreshes the coin text, whatever the
	/// stored count is.
	/// </summary>
	private int mCoinNum;
	private int mPlayerLevel;
	/// <summary>
	/// Starting at -1 makes the first checkExpGauge call, from Start, fill the text and gauge,
	/// unless LvState.getNowPoint itself returns -1.
	/// </summary>
	private int mExp = -1;

	/// <summary>
	/// The meter angle is HungryMetorOffsetZ - HungryMetorRotationRange * ratio. With the defaults
	/// 54 and 108, that is 54 degrees at ratio 0, 0 at 0.5 and -54 at 1.
	/// </summary>
	public  float HungryMetorOffsetZ = 54.0f;
	public  float HungryMetorRotationRange = 108.0f;
	public 	float HungryAnimationInterval = 2.0f;
	public  UIStateToggleBtn HungryFace;
	public  UIButton HungryMetor;
	public  UIButton HungryEmpty;
	public  UIButton HungryFill;
	/// <summary>
	/// Ratio currently drawn by the meter, eased toward HungryState's ratio in Update. It starts at
	/// 0, so a non-zero ratio is animated up from empty during the first frames.
	/// </summary>
	private float    mLastHungryRate = 0;
	/// <summary>
	/// Non-generic Stack, used last-in-first-out: when several messages are waiting, the most
	/// recently pushed one is shown first.
	/// </summary>
	private Stack    mMessageList;
	private GameObject    mMessage;
	/// <summary>
	/// Indexed by casting a MESSAGETYPE to int, so the array order must match that enumeration.
	/// </summary>
	public  GameObject[] MessageItems;
	/// <summary>
	/// Templates for the three coin popup pools: index 0 fills MessageCoins1, index 1 fills
	/// MessageCoins2 and index 2 fills MessageCoins5.
	/// </summary>
	public  GameObject[] MessageCoins = new GameObject[3];
	public  GameObject   PrizeMessage;
	public  GameObject   PrizeMessageText;
	public  GameObject   FeverMessage;
	public  UIManager    GUIManager;
	public  GameObject   FeverCandy;
	public  GameObject   FeverCandyDialog;

	public	UIStateToggleBtn OptionSEButton;
	public	UIStateToggleBtn OptionBGMButton;
	public	UIStateToggleBtn OptionVibeButton;
	public	UIStateToggleBtn OptionWakeLockButton;
	private PrizeListItem[] PrizeListItemList;
	private DanceListItemButton[] DanceListItemButtonList;
	
	public  GameObject TutorialController;
	public  GameObject NoCoin;
	public  GameObject TouchHere;
	public  GameObject TutRule;
	public  GameObject TutCollection;
	public  GameObject TutFever;
	public  GameObject TutPrize;
	private bool	   mTutCollection = false;
	private bool       mTutFever = false;
	private bool       mTutRule = false;
	
	public  GameObject FeverEnd;
	public  GameObject FeverEndNum;

	public  GameObject FeverComboComponet;
	public  GameObject EndingPrefab;
	/// <summary>
	/// Set once the ending entry is in the collection list, so assignAchieveList adds it only once
	/// and afterwards only retargets its button.
	/// </summary>
	public	bool       isEnding = false;
	public  GameObject EndingMessage;
	public  GameObject UraEndingMessage;
	public  GameObject UraEndingPrefab;

	public 	GameObject UraModePrefab;
	public 	GameObject UraHeaderPrefab;
	/// <summary>
	/// Guards so that assignUraModeStatus inserts the ura rows, and separately the ura ending row,
	/// into the menu list only once each.
	/// </summary>
	public 	bool       isUraModeCreated = false;
	public 	bool       isUraModeCompCreated = false;
	private UraModeStatus uraModeStatusRef;
	private float  uraModeSpeedVal;
	public  SpriteText mUraDanceLvText;
	/// <summary>
	/// Set by whichever ending button was pressed; ShowEndingGUI and HideEndingGUI use it to pick
	/// which ending message object to toggle.
	/// </summary>
	public  bool showNormalEnd = true;

	public	GameObject[] MessageCoins1;
	public	GameObject[] MessageCoins2;
	public	GameObject[] MessageCoins5;
	private UIButton	endButton;

	/// <summary>
	/// Keeps only the first instance. A later copy destroys its own GameObject and returns before
	/// touching time scale or the static reference. The surviving instance persists across scene
	/// loads and loads the base localized textures. The ura texture is loaded only when the
	/// URA_MODE preference equals 1.
	/// </summary>
	private void Awake()
	{
		if (sInstance != null)
		{
			Destroy(gameObject);
			return;
		}

		// NOTE! : Global Pauses the game.
		Time.timeScale = 0.0f;
		
		sInstance = this;
		DontDestroyOnLoad(gameObject);

		loadLocalizedMaterial();
		loadCoinLocalizedMaterial();
		
		if (PlayerPrefs.GetInt("URA_MODE", 0) == 1)
		{
			loadUraModeMaterial();
		}
	}

	// Use this for initialization
	public void Start()
	{
		mMessageList = new Stack();
		DeployCollectionListItem();
		
		// Set Percent
		float RotationAngle	= HungryMetorOffsetZ - (HungryMetorRotationRange * HungryState.getHungryRatio());
		// Places the meter directly at the live ratio, without the easing that Update applies
		// afterwards.
		HungryMetor.transform.localEulerAngles = new Vector3(0, 0, RotationAngle);

		// Set Prize Collection Ratio
		PrizeCollectionGauge.Value = SweetsState.getAchievementRate();
		// Set Kuma's Dance Collection Ratio
		DanceCollectionGauge.Value = KumaLvState.getAchievementRate();

		mPlayerLevel = LvState.getLv();
		TextPlayerLevel.Text = "LV " + mPlayerLevel;
		mCoinNum = -1;

		mTopPanelCoinCount = CoinState.getAllowCoinNum();
		// Walks the row from the last coin down. active flips to true at index count-1 and stays
		// true, so indices 0 to count-1 are drawn. With 5 coins and a count of 3, indices 4 and 3
		// are hidden and 2, 1 and 0 are shown. A count of 0, or one above the array length, leaves
		// every coin hidden.
		bool active = false;
		for (int i = TopPanelCoins.Length - 1; i >= 0; i--)
		{	
			if (i == mTopPanelCoinCount - 1)
			{
				active = true;	
			}
			
			TopPanelCoins[i].gameObject.renderer.enabled = active;
		}

		// The candy badge shows "x" followed by the owned count, and only while that count is
		// positive.
		if (PurchasedItemState.getFeverCandyNum() > 0)
		{	
			FeverCandy.SetActiveRecursively(true);
			FeverCandy.GetComponentInChildren<SpriteText>().Text = "x" + PurchasedItemState.getFeverCandyNum();
		}
		else
		{		
			FeverCandy.SetActiveRecursively(false);
			FeverCandy.active = false;	
		}
		// NoCoin starts hidden and non-interactive; Update and ShowFaceGUI later activate it
		// according to the coin count.
		NoCoin.GetComponent<UIButton>().controlIsEnabled = false;
		NoCoin.SetActiveRecursively(false);

		// Tutorial flags are stored per save version. A stored 1 means the hint was already shown,
		// so Update and checkCollectionRatioGauge will not show it again.
		if (PlayerPrefs.GetInt(Property.SaveVersion() + "TutorialCollection", 0) == 0)
		{
			mTutCollection = false;
		}
		else
		{
			mTutCollection = true;
		}
		
		if (PlayerPrefs.GetInt(Property.SaveVersion() + "TutorialFever", 0) == 0)
		{
			mTutFever = false;
		}
		else
		{
			mTutFever = true;
		}
		
		TutFever.GetComponent<UIButton>().controlIsEnabled = false;
		TutCollection.GetComponent<UIButton>().controlIsEnabled = false;
		
		checkExpGauge();

		// Builds three pools of MessageCoinMax popups each by instantiating the matching template;
		// GetMessageCoin later hands out whichever instance is inactive.
		MessageCoins1 = new GameObject[MessageCoinMax];
		MessageCoins2 = new GameObject[MessageCoinMax];
		MessageCoins5 = new GameObject[MessageCoinMax];

		for(int i = 0; i < MessageCoinMax; i++)
		{
			MessageCoins1[i] = (GameObject)Instantiate(MessageCoins[0]);
			MessageCoins2[i] = (GameObject)Instantiate(MessageCoins[1]);
			MessageCoins5[i] = (GameObject)Instantiate(MessageCoins[2]);			
		}

		// Sets the face scale and position for the current hunger ratio before the first Update
		// runs.
		asjustHungryFace();
	}

	/// <summary>
	/// Swaps the texture on the shared GUI material. The En-suffixed texture is used when
	/// Property.language differs from Property.targetLanguage, and the other texture otherwise.
	/// Every renderer using this material changes at once.
	/// </summary>
	public void loadLocalizedMaterial()
	{
		if (Property.language != Property.targetLanguage)
		{
			Texture2D tex = (Texture2D)Resources.Load("LocalizeResource/GUILocalizedEnMaterial", typeof(Texture2D));
			LocalizeMaterial.mainTexture = tex;
		}
		else
		{
			Texture2D tex = (Texture2D)Resources.Load("LocalizeResource/GUILocalizedJpMaterial", typeof(Texture2D));
			LocalizeMaterial.mainTexture = tex;
		}

	}
	
	/// <summary>
	/// Same language choice as loadLocalizedMaterial, for the coin material. The loaded texture is
	/// also kept in CoinTexture2D.
	/// </summary>
	public void loadCoinLocalizedMaterial()
	{
		if (Property.language != Property.targetLanguage)
		{
			CoinTexture2D = (Texture2D)Resources.Load("LocalizeResource/outUV2_e", typeof(Texture2D));
			CoinLocalizeMaterial.mainTexture = CoinTexture2D;
		}
		else
		{
			CoinTexture2D = (Texture2D)Resources.Load("LocalizeResource/outUV2", typeof(Texture2D));
			CoinLocalizeMaterial.mainTexture = CoinTexture2D;
		}
	}

	/// <summary>
	/// Called each time the help panel opens. It sets the help texture, loads one prefab per
	/// HelpItem entry, instantiates each into HelpScrollList in order, and appends a blank item.
	/// releaseHelpLocalizedMaterial empties the list again when the panel hides.
	/// </summary>
	public void loadHelpLocalizedMaterial()
	{
		if (Property.language != Property.targetLanguage)
		{
			HelpTexture2D = (Texture2D)Resources.Load("LocalizeResource/GUIHelpEnMaterial", typeof(Texture2D));
			HelpMaterial.mainTexture = HelpTexture2D;
		}
		else
		{
			HelpTexture2D = (Texture2D)Resources.Load("LocalizeResource/GUIHelpJpMaterial", typeof(Texture2D));
			HelpMaterial.mainTexture = HelpTexture2D;
		}		
		
		for(int i=0; i<HelpItem.Length; i++)
		{
			if (Property.language != Property.targetLanguage)
			{
				// i + 1 makes the resource names 1-based: index 0 loads Help/Help1en here, or
				// Help/Help1 in the other branch.
				HelpItemPrefab[i] = (GameObject)Resources.Load("Help/" + "Help" + (i + 1) + "en", typeof(GameObject));
			}
			else
			{
				HelpItemPrefab[i] = (GameObject)Resources.Load("Help/" + "Help" + (i + 1), typeof(GameObject));
			}
		}
		
		for(int i=0; i<HelpItem.Length; i++)
		{
			HelpScrollList.AddItem((GameObject)Instantiate(HelpItemPrefab[i]));
		}

		// blank
		HelpScrollList.AddItem((GameObject)Instantiate(BlankListItem));
	}

	/// <summary>
	/// Empties the help list and drops the prefab and texture references. This lets the
	/// Resources.UnloadUnusedAssets call that onHideHelpMenu makes right after it reclaim them.
	/// </summary>
	public void releaseHelpLocalizedMaterial()
	{
		HelpScrollList.ClearList(true);
		
		for(int i=0; i<HelpItem.Length; i++)
		{
			HelpItemPrefab[i] = null;
		}

		HelpMaterial.mainTexture = null;
		HelpTexture2D = null;
	}
	
	
	/// <summary>
	/// Builds the shop list on every opening. For each of the candy, speaker and ads entries it
	/// instantiates the language variant, hooks every button in its ShopListItem.ShopButtonList to
	/// onPressShopItem, and appends the entry. A blank item ends the list. An entry whose
	/// ShopButtonList is null is still appended, but without tap handlers.
	/// </summary>
	public void loadShopLocalizedMaterial()
	{
		if (Property.language != Property.targetLanguage)
		{
			ShopTexture2D = (Texture2D)Resources.Load("LocalizeResource/GUIShopEnMaterial", typeof(Texture2D));
			ShopMaterial.mainTexture = ShopTexture2D;
		}
		else
		{
			ShopTexture2D = (Texture2D)Resources.Load("LocalizeResource/GUIShopMaterial", typeof(Texture2D));
			ShopMaterial.mainTexture = ShopTexture2D;
		}		
		
		if (Property.language != Property.targetLanguage)
		{
			ShopCandyPrefab = (GameObject)Instantiate(Resources.Load("Shop/" + "ShopItemCandyEn", typeof(GameObject)));
		}
		else
		{
			ShopCandyPrefab = (GameObject)Instantiate(Resources.Load("Shop/" + "ShopItemCandy", typeof(GameObject)));
		}
		
		UIButton[] buttons = ShopCandyPrefab.transform.GetComponent<ShopListItem>().ShopButtonList;
		
		if (buttons != null)
		{
			for (int i = 0; i < buttons.Length; i++)
			{
				buttons[i].SetInputDelegate(onPressShopItem);
			}
		}

		ShopScrollList.AddItem(ShopCandyPrefab);
		
		
		if (Property.language != Property.targetLanguage)
		{
			ShopSpeakerPrefab = (GameObject)Instantiate(Resources.Load("Shop/" + "ShopItemSpeakerEn", typeof(GameObject)));
		}
		else
		{
			ShopSpeakerPrefab = (GameObject)Instantiate(Resources.Load("Shop/" + "ShopItemSpeaker", typeof(GameObject)));
		}
		
		buttons = ShopSpeakerPrefab.transform.GetComponent<ShopListItem>().ShopButtonList;
		
		if (buttons != null)
		{
			for (int i = 0; i < buttons.Length; i++)
			{
				buttons[i].SetInputDelegate(onPressShopItem);
			}
		}

		ShopScrollList.AddItem(ShopSpeakerPrefab);
		
		
		if (Property.language != Property.targetLanguage)
		{
			ShopAdsPrefab = (GameObject)Instantiate(Resources.Load("Shop/" + "ShopItemAdsEn", typeof(GameObject)));
		}
		else
		{
			ShopAdsPrefab = (GameObject)Instantiate(Resources.Load("Shop/" + "ShopItemAds", typeof(GameObject)));
		}
		
		buttons = ShopAdsPrefab.transform.GetComponent<ShopListItem>().ShopButtonList;
		
		if (buttons != null)
		{
			for (int i = 0; i < buttons.Length; i++)
			{
				buttons[i].SetInputDelegate(onPressShopItem);
			}
		}

		ShopScrollList.AddItem(ShopAdsPrefab);
		
		// blank
		ShopScrollList.AddItem((GameObject)Instantiate(BlankListItem));
	}

	/// <summary>
	/// Counterpart of loadShopLocalizedMaterial, run by onHideShopMenu. It empties the list and
	/// clears the entry and texture references so they can be unloaded.
	/// </summary>
	public void releaseShopLocalizedMaterial()
	{
		ShopScrollList.ClearList(true);
		
		ShopCandyPrefab = null;
		ShopSpeakerPrefab = null;
		ShopAdsPrefab = null;
	
		ShopMaterial.mainTexture = null;
		ShopTexture2D = null;
	}
	
	/// <summary>
	/// Called from Awake when URA_MODE is 1, and from other code through the static
	/// LoadUraModeMaterial.
	/// </summary>
	public void loadUraModeMaterial()
	{
		if (Property.language != Property.targetLanguage)
		{
			Texture2D tex = (Texture2D)Resources.Load("LocalizeResource/GUIUraModeMaterialEn", typeof(Texture2D));
			UraMaterial.mainTexture = tex;
		}
		else
		{
			Texture2D tex = (Texture2D)Resources.Load("LocalizeResource/GUIUraModeMaterial", typeof(Texture2D));
			UraMaterial.mainTexture = tex;
		}
	}
	
	
	/// <summary>
	/// Scans the pool for kind 0, 1 or 2, then activates and returns the first inactive popup. Any
	/// other kind, or a pool with all MessageCoinMax popups active, returns null after an optional
	/// warning, so callers must check for null.
	/// </summary>
	private GameObject GetMessageCoin(int kind)
	{
		for(int i = 0; i < MessageCoinMax; i++)
		{
			if(kind == 0 && !MessageCoins1[i].active)
			{
				MessageCoins1[i].SetActiveRecursively(true);
				return MessageCoins1[i];
			}
			else if(kind == 1 && !MessageCoins2[i].active)
			{
				MessageCoins2[i].SetActiveRecursively(true);
				return MessageCoins2[i];
			}
			else if(kind == 2 && !MessageCoins5[i].active)
			{
				MessageCoins5[i].SetActiveRecursively(true);
				return MessageCoins5[i];
			}
		}

		if (Property.logging)
		{
			Debug.LogWarning("None Message Coins !!");
		}
		
		return null;
	}

	/// <summary>
	/// Builds the collection menu once, from Start. The order is: dance header with percentage,
	/// rows of dance buttons, prize header, rows of three prize thumbnails, and a trailing blank
	/// item. Each button's Data holds its running index into ParamEditor.DanceList or PrizeList,
	/// which the tap handlers read back. Images are not set here; LoadDanceImage and LoadPrizeImage
	/// attach them when the menu opens.
	/// </summary>
	private void DeployCollectionListItem()
	{
		// ダンスコレクション
		GameObject danceHeader = (GameObject)Instantiate(DanceHeaderPrefab);
		KumaLvState.updateKumaLv();
		mDancePercent = danceHeader.GetComponentInChildren<SpriteText>();
		// The rate is multiplied by 100 and formatted with one decimal place, so a rate of 0.375
		// shows as 37.5%.
		mDancePercent.Text = (KumaLvState.getAchievementRate() * 100).ToString("f1")+"%";
		MenuScrollList.AddItem(danceHeader);

		int btnIndex = 0;
		DanceListItemButtonList = new DanceListItemButton[ParamEditor.DanceList.Length];

		// Row count uses integer division. For example, 12 dances with 4 buttons per row give 3
		// rows, and any remainder gets no button.
		for (int i = 0; i < ParamEditor.DanceList.Length / DanceItemListButtonRowCount; i++)
		{
			GameObject prefab = (GameObject)Instantiate(DanceItemList);
			UIListItemContainer container = prefab.GetComponent<UIListItemContainer>();

			for (int j = 0; j < DanceItemListButtonRowCount; j++)
			{
				GameObject button = (GameObject)Instantiate(DanceItemButton);
				UIButton   uibutton = button.GetComponent<UIButton>();
				uibutton.SetInputDelegate(onPressDanceItem);
				uibutton.Data = btnIndex;
				// Buttons are spaced along x as OffsetX + j * DeltaX. With an offset of -3 and a
				// delta of 2, four buttons sit at -3, -1, 1 and 3.
				uibutton.transform.position = new Vector3(DanceItemListButtonOffsetX + (j * DanceItemListButtonDeltaX), 0, 0);

				DanceListItemButton script = button.GetComponent<DanceListItemButton>();

				DanceListItemButtonList[btnIndex] = script;
				DanceListItemButtonList[btnIndex].SetCharacterSpacing(1.03f);

				container.MakeChild(button);
				btnIndex++;
			}

			MenuScrollList.AddItem(container);
		}

		// 景品コレクション
		GameObject prizeHeader = (GameObject)Instantiate(PrizeHeaderPrefab);
		mPrizePercent = prizeHeader.GetComponentInChildren<SpriteText>();
		mPrizePercent.Text = (SweetsState.getAchievementRate() * 100).ToString("f1")+"%";
		MenuScrollList.AddItem(prizeHeader);
		int btnIndex2 = 0;
		// Prize rows hold three items each, so PrizeList.Length / 3 rows are made and a remainder
		// of one or two prizes gets no thumbnail.
		PrizeListItemList = new PrizeListItem[ParamEditor.PrizeList.Length / 3];

		for (int i = 0; i < PrizeListItemList.Length; i++)
		{
			GameObject prefab = (GameObject)Instantiate(PrizeListItemPrefab);
			
			for(int j = 0; j < 3; j++)
			{
				UIButton uibutton = prefab.GetComponent<PrizeListItem>().thumb[j];
				uibutton.SetInputDelegate(onPressPrizeItem);
				uibutton.Data = btnIndex2;
				// Reading renderer.material gives this button its own material copy, so the
				// texture scale reset affects only this button.
				uibutton.renderer.material.SetTextureScale("_MainTex", new Vector2(1, 1));
				
				SpriteText text = prefab.GetComponent<PrizeListItem>().label[j];
				text.multiline = true;
				text.Text = ParamEditor.PrizeList[btnIndex2].PrizeName;
				
				prefab.GetComponent<UIListItemContainer>().MakeChild(uibutton.gameObject);
				
				btnIndex2++;
			}
			
			PrizeListItemList[i] = prefab.GetComponent<PrizeListItem>();
			
			MenuScrollList.AddItem(prefab);
		}
		
		// blank
		MenuScrollList.AddItem((GameObject)Instantiate(BlankListItem));
	}

	/// <summary>
	/// Run when the collection menu opens. Slot i gets DanceList[i].DanceTexture through
	/// SetPixelToUV and then SetTexture. ReleaseDanceImage clears the same thumbnails when the menu
	/// hides.
	/// </summary>
	public void LoadDanceImage()
	{
		for (int i = 0; i < DanceListItemButtonList.Length; i++)
		{
			DanceListItemButtonList[i].thumb.SetPixelToUV(ParamEditor.DanceList[i].DanceTexture);
			DanceListItemButtonList[i].thumb.SetTexture(ParamEditor.DanceList[i].DanceTexture);
		}	
	}

	public void ReleaseDanceImage()
	{
		for (int i = 0; i < DanceListItemButtonList.Length; i++)
		{
			DanceListItemButtonList[i].thumb.SetPixelToUV((Texture)null);
			DanceListItemButtonList[i].thumb.SetTexture((Texture2D)null);
		}
	}

	/// <summary>
	/// Thumbnail j of row i shows prize i*3+j, so row 2, column 1 is prize 7. Textures are loaded
	/// lazily through PrizeTexture.Load and cached on the Prize entry until ReleasePrizeImage nulls
	/// them.
	/// </summary>
	public void LoadPrizeImage()
	{
		for (int i = 0; i < PrizeListItemList.Length; i++)
		{
			for (int j = 0; j < 3; j++)
			{
				int index = i * 3 + j;
				UIButton uibutton = PrizeListItemList[i].GetComponent<PrizeListItem>().thumb[j];
				if (ParamEditor.PrizeList[index].PrizeTexture == null)
				{
					ParamEditor.PrizeList[index].PrizeTexture = PrizeTexture.Load(index);
				}
				
				uibutton.SetPixelToUV(ParamEditor.PrizeList[index].PrizeTexture);
				uibutton.SetTexture(ParamEditor.PrizeList[index].PrizeTexture);
			}
		}		
	}
	
	/// <summary>
	/// Clears each thumbnail and the cached Prize texture, so the next LoadPrizeImage or
	/// mSetPrizeID call loads it again.
	/// </summary>
	public void ReleasePrizeImage()
	{
		for (int i = 0; i < PrizeListItemList.Length; i++)
		{
			for (int j = 0; j < 3; j++)
			{
				int index = i * 3 + j;
				UIButton uibutton = PrizeListItemList[i].GetComponent<PrizeListItem>().thumb[j];
				uibutton.SetPixelToUV((Texture)null);
				uibutton.SetTexture((Texture2D)null);
				ParamEditor.PrizeList[index].PrizeTexture = null;
			}
		}		
	}

	/// <summary>
	/// Does nothing unless ura mode is enabled. The first call creates the speed slider row and the
	/// level header; later calls only refresh stars, description and level text. The ura ending row
	/// is added separately, once isUraModeCompleted reports true.
	/// </summary>
	public void assignUraModeStatus()
	{
		if (!LvState.getUraModeEnable())
		{
			return;
		}
			
		if (isUraModeCreated)
		{
			if (uraModeStatusRef != null)
			{
				updateUraModeStars(uraModeStatusRef);
				updateUraModeDescription(uraModeStatusRef);
				// The level text is 1-based: an ura level of 0 shows as Lv 1.
				mUraDanceLvText.Text = "Lv " + (LvState.getUraModeLv(LvState.getLv()) + 1);
			}
		}
		else
		{
			GameObject prefab = (GameObject)Instantiate(UraModePrefab);
			UraModeStatus stat = prefab.GetComponent<UraModeStatus>();
			uraModeStatusRef = stat;
			updateUraModeStars(uraModeStatusRef);
			updateUraModeDescription(uraModeStatusRef);
			stat.slider.scriptWithMethodToInvoke = this;
			// The slider calls back by method name, so renaming onChangeSliderValue silently
			// disconnects it.
			stat.slider.methodToInvoke = "onChangeSliderValue";

			// A missing stored speed falls back to the first entry of getUraModeDanceSpeed.
			float val = PlayerPrefs.GetFloat("URA_DANCE_SPEED", ParameterEditor.getUraModeDanceSpeed()[0]);
			stat.text.Text = val.ToString("f1");
			// Both rows are inserted at position 0, the header after the status row, so the header
			// ends up above it.
			MenuScrollList.InsertItem(prefab.GetComponent<UIListItemContainer>(), 0);
			
			GameObject uraHeader = (GameObject)Instantiate(UraHeaderPrefab);
			mUraDanceLvText = uraHeader.GetComponentInChildren<SpriteText>();
			mUraDanceLvText.Text = "Lv " + (LvState.getUraModeLv(LvState.getLv()) + 1);
			MenuScrollList.InsertItem(uraHeader.GetComponentInChildren<UIListItem>(), 0);
			isUraModeCreated = true;
		}

		// ウラモードエンディング有効化
		if (LvState.isUraModeCompleted() && !isUraModeCompCreated)
		{
			GameObject prefab = (GameObject)Instantiate(UraEndingPrefab);
			MenuScrollList.InsertItem(prefab.GetComponent<UIListItem>(), 0);
			isUraModeCompCreated = true;
		}
	}

	/// <summary>
	/// Maps the slider to a dance speed capped by the ura level. The slider's usable range is v,
	/// which is 0.05 at level 0 and lv / 9 above that; any value past v is pulled back to v. Speed
	/// s runs linearly from 1 at slider 0 to the level's table speed at slider v. For example, at
	/// level 3, v is about 0.333, and a slider of 0.1667 gives s = 1 + 0.5 * (speed[3] - 1). A
	/// negative level forces slider 0 and s = 1, then uses table entry 0 as the cap.
	/// </summary>
	public void onChangeSliderValue()
	{
		int lv = LvState.getUraModeLv(LvState.getLv());
		float v;
		float s;

		if (lv < 0)
		{
			lv = 0;
			uraModeStatusRef.slider.Value = 0;
			v = 0;
			s = 1.0f;
		}
		else
		{
			if (lv == 0)
			{
				v = 0.05f;
			}
			else
			{
				v = lv / 9.0f;
			}
			if (uraModeStatusRef.slider.Value >= v)
			{
				uraModeStatusRef.slider.Value = v;
			}
			s = 1.0f + (uraModeStatusRef.slider.Value / v) * (ParameterEditor.getUraModeDanceSpeed()[lv] - 1.0f);
		}
		if (s >= ParameterEditor.getUraModeDanceSpeed()[lv])
		{
			s = ParameterEditor.getUraModeDanceSpeed()[lv];
		}
		// The result is shown with two decimals and saved immediately under URA_DANCE_SPEED.
		uraModeSpeedVal = s;
		uraModeStatusRef.text.Text = "x" + s.ToString("f2");
		PlayerPrefs.SetFloat("URA_DANCE_SPEED", uraModeSpeedVal);
	}
	
	/// <summary>
	/// The description switches to On only when the ura level is above 1.
	/// </summary>
	private void updateUraModeDescription(UraModeStatus ums)
	{
		if (LvState.getUraModeLv(LvState.getLv()) > 1)
		{
			ums.sliderDesc.SetToggleState("On");
		}
		else
		{
			ums.sliderDesc.SetToggleState("Off");
		}
	}
	
	/// <summary>
	/// Star i is lit when i &lt;= level, so level 2 lights stars 0, 1 and 2. A negative level turns
	/// every star off.
	/// </summary>
	private void updateUraModeStars(UraModeStatus ums)
	{
		int v = LvState.getUraModeLv(LvState.getLv());
		for (int i = 0; i < ums.stars.Length; i++)
		{
			if (v < 0)
			{
				ums.stars[i].SetToggleState("Off");
			}
			else if (i <= v)
			{	
				ums.stars[i].SetToggleState("On");	
			}
			else
			{
				ums.stars[i].SetToggleState("Off");	
			}
		}
	}

	/// <summary>
	/// Refreshes the collection menu each time it opens. The ending entry is added once both
	/// achievement rates are exactly 1.0; its handler is re-picked on every call from
	/// isUraModeCompleted. Then each dance and prize cell is redrawn from the current state and
	/// language.
	/// </summary>
	public void assignAchieveList()
	{	
		if (!isEnding)
		{
			if (KumaLvState.getAchievementRate() == 1.0f && SweetsState.getAchievementRate() == 1.0f)
			{
				GameObject prefab = (GameObject)Instantiate(EndingPrefab);
				// The handler is bound by method name, so renaming onPressStartUraEnding or
				// onPressStartEnding breaks this button without a compile error.
				UIButton button = prefab.transform.Find("EndingButton").GetComponentInChildren<UIListItem>();
				string funcName = LvState.isUraModeCompleted() ? "onPressStartUraEnding" : "onPressStartEnding";
				button.methodToInvoke = funcName;
				button.scriptWithMethodToInvoke = this;
				endButton = button;
				MenuScrollList.InsertItem(prefab.GetComponent<UIListItem>(), 0);
				isEnding = true;
			}
		}
		else
		{
			if (endButton != null)
			{
				string funcName = LvState.isUraModeCompleted() ? "onPressStartUraEnding" : "onPressStartEnding";
				endButton.methodToInvoke = funcName;
			}
		}
		mDancePercent.Text = (KumaLvState.getAchievementRate() * 100).ToString("f1")+"%";
		
		for (int i = 0; i < DanceListItemButtonList.Length; i++)
		{
			DanceListItemButton script = DanceListItemButtonList[i];

			// When isDanceUnlocked returns true, the thumbnail is tinted black at 60% alpha and
			// the name is shown as ???. Otherwise the full-colour thumbnail and the name in the
			// current language are shown.
			if (KumaLvState.isDanceUnlocked(i))
			{
				script.thumb.SetColor(new Color(0, 0, 0, 0.6f));
				script.SetName("???");
			}
			else
			{
				script.thumb.SetColor(Color.white);

				// 日本かどうか
				if (Property.language != Property.targetLanguage)
				{
					script.SetName(ParamEditor.DanceList[i].DanceNameEnglish);
					script.SetCharacterSize(0.57f);
				}
				else
				{
					script.SetName(ParamEditor.DanceList[i].DanceName);
				}
			}
		}
		
		mPrizePercent.Text = (SweetsState.getAchievementRate() * 100).ToString("f1")+"%";
		int btnIndex = 0;
		
		for (int i = 0; i < PrizeListItemList.Length; i++)
		{
			PrizeListItem script = PrizeListItemList[i];
			
			int collectionNum = 0;
			
			for (int j = 0; j < 3; j++)
			{
				// A prize with a count of 0 is dimmed, its count text is emptied and its label is
				// ???. An owned prize shows "x" followed by its count.
				if (SweetsState.getSweetsNum(btnIndex) == 0)
				{
					UIButton uibutton = script.GetComponent<PrizeListItem>().thumb[j].GetComponent<UIButton>();
					uibutton.SetColor(new Color(0, 0, 0, 0.6f));
					
					SpriteText count = script.GetComponent<PrizeListItem>().count[j].GetComponent<SpriteText>();
					count.Text = string.Empty;
					SpriteText label = script.GetComponent<PrizeListItem>().label[j].GetComponent<SpriteText>();
					label.Text = "???";
				}
				else
				{
					UIButton uibutton = script.GetComponent<PrizeListItem>().thumb[j].GetComponent<UIButton>();
					uibutton.SetColor(Color.white);
					
					SpriteText count = script.GetComponent<PrizeListItem>().count[j].GetComponent<SpriteText>();
					count.Text = "x" + SweetsState.getSweetsNum(btnIndex);
					SpriteText label = script.GetComponent<PrizeListItem>().label[j].GetComponent<SpriteText>();
					
					if (Property.language != Property.targetLanguage)
					{
						label.Text = ParamEditor.PrizeList[btnIndex].PrizeNameEnglish;
						label.SetCharacterSize(0.55f);
						label.SetLineSpacing(0.9f);
						label.SetAlignment(SpriteText.Alignment_Type.Center);
					}
					else
					{
						label.Text = ParamEditor.PrizeList[btnIndex].PrizeName;
					}
					
					collectionNum++;
				}
				
				// The check sits inside the column loop, so the star and description are rewritten
				// for every column. Only the write at j = 2 remains, and collectionNum reaches 3
				// there only when all three prizes in the row are owned.
				if (collectionNum == 3)
				{
					script.GetComponent<PrizeListItem>().star.SetToggleState("On");
					
					if (Property.language != Property.targetLanguage)
					{
						script.GetComponent<PrizeListItem>().description.Text = ParamEditor.PrizeRewardEnDescription[i];
					}
					else
					{
						script.GetComponent<PrizeListItem>().description.Text = ParamEditor.PrizeRewardDescription[i];
					}
					
					script.GetComponent<PrizeListItem>().description.Color = new Color(0.14f, 0.0f, 0.0f, 1.0f);
				}
				else
				{
					script.GetComponent<PrizeListItem>().star.SetToggleState("Off");
					
					if (Property.language != Property.targetLanguage)
					{
						script.GetComponent<PrizeListItem>().description.SetCharacterSize(0.55f);
						script.GetComponent<PrizeListItem>().description.Text = ParamEditor.PrizeRewardEnDescription[i];
					}
					else
					{
						// Only this branch prefixes prizeCaption; the English description is shown
						// as it is.
						script.GetComponent<PrizeListItem>().description.Text = prizeCaption + ParamEditor.PrizeRewardDescription[i];
					}
					
					script.GetComponent<PrizeListItem>().description.Color = Color.gray;
				}
				
				btnIndex++;
			}
		}
	}
	
	// Update is called once per frame
	public void Update ()
	{
		// Unity also reports the Android back button as Escape.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Native.applicationQuit();
		}
		
		Common.CustomTouch t;
		bool ret = Common.GetTouch(out t);
		
		// This runs before the state checks, so a touch outside MAIN still reaches
		// onPressTutorialRule, which then returns without acting.
		if(ret)
		{
			if(TutRule != null)
			{
				if(!TutRule.animation.IsPlaying("TutorialRule"))
				{
					onPressTutorialRule();
				}
			}
		}
		
		if (GameStateManager.getInstance().GetState() != GameStateManager.STATE.MAIN)
		{
			return;
		}
		if (GameStateManager.getInstance().IsPreview())
		{
			return;
		}
		
		// The coin background animation plays only when the count rises. NoCoin is shown whenever
		// the count is zero or below.
		if(mCoinNum != CoinState.get())
		{	
			if(CoinState.get() > mCoinNum)
			{
				CoinBg.animation.Play();
			}

			mCoinNum = CoinState.get();
			TextCoinNum.Text = string.Empty + mCoinNum;
			
			if(mCoinNum <= 0)
			{	
				NoCoin.active = true;	
			}
			else
			{		
				NoCoin.active = false;	
			}
		}

		if(GameStateManager.getInstance().m_MainGameState.IsFever(false) ||
		   GameStateManager.getInstance().GetState() != GameStateManager.STATE.MAIN)
		{
			NoCoin.active = false;
		}
		
		// Compares the displayed string with the fresh one, so the text is reassigned only when
		// the countdown text actually changes.
		if(TextCoinUpCounter.text != CoinState.getCoinUpSec())
		{
			TextCoinUpCounter.Text = CoinState.getCoinUpSec();
		}
		
		if(mPlayerLevel != LvState.getLv())
		{
			mPlayerLevel = LvState.getLv();
			TextPlayerLevel.Text = "LV " + mPlayerLevel;
		}
		
		if(mTopPanelCoinCount != CoinState.getAllowCoinNum())
		{
			mTopPanelCoinCount = CoinState.getAllowCoinNum();
			bool active = false;
			for(int i = TopPanelCoins.Length - 1; i >= 0; i --)
			{
				if(i == mTopPanelCoinCount-1)
				{
					active = true;
				}
				
				TopPanelCoins[i].gameObject.renderer.enabled = active;
			}
		}

		// 空腹トメーター****************************************
		float nowHungryRatio = HungryState.getHungryRatio();
		
		// の値が更新されてたら
		if (mLastHungryRate != nowHungryRatio)
		{
			asjustHungryFace();
			HungryState.setRatioValueChanged(false);
			
			// 最低更新値
			float tempAdd = 0.01f;		
			
			// 入れ替え差が0ではないなら
			float mathAbs = Mathf.Abs(mLastHungryRate - nowHungryRatio);
			if (mathAbs > 0)
			{
				// 前の値を現在の値に変化させる
				tempAdd += mathAbs * 0.1f;
			}
			
			if (mLastHungryRate > nowHungryRatio)
			{
				mLastHungryRate -= tempAdd;
				if (mLastHungryRate <= nowHungryRatio)
				{
					mLastHungryRate = nowHungryRatio;
				}
			}
			else
			{
				mLastHungryRate += tempAdd;
				if (mLastHungryRate >= nowHungryRatio)
				{
					mLastHungryRate = nowHungryRatio;
				}
			}
			
			float RotationAngle = HungryMetorOffsetZ - HungryMetorRotationRange * mLastHungryRate;
			HungryMetor.transform.rotation = Quaternion.Euler(0, 0, RotationAngle);

			//表情を決める
			if (mLastHungryRate <= 0)
			{
				HungryFace.SetToggleState("Empty");
			}
			else if (mLastHungryRate >= 1)
			{
				HungryFace.SetToggleState("Full");
			}
			else
			{
				// ノーマル状態では無いなら変更
				if (HungryFace.StateName != "Normal")
				{
					HungryFace.SetToggleState("Normal");
				}
			}
		}

		// 空腹アニメーション
		if (nowHungryRatio == 0.0f)
		{
			// アニメーションとめてない
			if (!HungryEmpty.Animating)
			{
				HungryEmpty.animation.Play();
			}
		}
		else
		{
			HungryEmpty.animation.Stop();	
		}
		
		if (nowHungryRatio == 1.0f)
		{
			// アニメーションとめてない
			if (!HungryFill.Animating)
			{
				HungryFill.animation.Play();
			}
		}
		else
		{
			HungryFill.animation.Stop();	
		}

		// フィバーアイコンのアニメーション
		if (!mTutFever && nowHungryRatio > 0.5f)
		{
			TutFever.SetActiveRecursively(true);
			TutFever.GetComponent<AnimationEndDestroy>().enabled = true;
			mTutFever = true;
			PlayerPrefs.SetInt(Property.SaveVersion() + "TutorialFever", 1);
		}

		// プレゼント所有数表示*********************************
		if (PurchasedItemState.getFeverCandyNum() > 0)
		{	
			FeverCandy.SetActiveRecursively(true);		
			FeverCandy.GetComponentInChildren<SpriteText>().Text = "x" + PurchasedItemState.getFeverCandyNum();
		}
		else if (FeverCandy.active)
		{		
			FeverCandy.SetActiveRecursively(false);	
		}

		// レベルアップアイコンの値が更新されてたら
		checkExpGauge();

		// コレクションアイコンが更新されてたら
		checkCollectionRatioGauge();

		// ダンスコレクションが更新されてたら
		checkDanceRatioGauge();


		// Stops counting at the first active message item, so the result is 0 or 1 and simply
		// tells whether any message is on screen.
		int messageCounter = 0;
		for (int i = 0; i < MessageItems.Length; i++)
		{
			// 表示中のもの確認
			if (MessageItems[i].active)
			{
				messageCounter++;
				break;
			}
		}

		// Shows at most one queued message per frame, and only when no message item is visible.
		// Each type plays its own sound object before showing its item.
		if (mMessageList.Count > 0 && messageCounter == 0)
		{
			GUIMessage message = (GUIMessage)mMessageList.Pop();

			if(message.MessageId == MESSAGETYPE.PRIZEGET)
			{
				Instantiate(SoundGetLevel3);
				PrizeMessage.GetComponent<MessageBg>().Show();
				mSetPrizeID(message.AttributeId);
			}
			else if(message.MessageId == MESSAGETYPE.FEVER)
			{
				Instantiate(SoundFeverStart);
				// A fever after the first uses the count-up presentation instead of the plain one.
				if (GameStateManager.getInstance().GetFeverCount() > 1)
				{
					FeverMessage.GetComponent<MessageFeverBg>().ShowCountUp();
				}
				else
				{
					FeverMessage.GetComponent<MessageFeverBg>().Show();
				}
			}
			else if(message.MessageId == MESSAGETYPE.NEWDANCE)
			{
				Instantiate(SoundNewDance);
				MessageItems[(int)message.MessageId].GetComponent<MessageBg>().Show();
			}
			else if(message.MessageId == MESSAGETYPE.FEVERSU)
			{
				ShowFeverCombo(true);
			}
			else if(message.MessageId == MESSAGETYPE.FEVERFA)
			{
				ShowFeverCombo(false);
			}
			else if(message.MessageId == MESSAGETYPE.COIN3)
			{
				Instantiate(SoundConti3);
				// During fever, these types spawn the item's prizeEvent object, if one is set,
				// instead of showing the banner.
				if (GameStateManager.getInstance().m_MainGameState.IsFever(false))
				{
					if (MessageItems[(int)message.MessageId].GetComponent<MessageBg>().prizeEvent != null)
					{
						Instantiate(MessageItems[(int)message.MessageId].GetComponent<MessageBg>().prizeEvent);
					}
				}
				else
				{
					MessageItems[(int)message.MessageId].GetComponent<MessageBg>().Show();
				}
			}
			else if(message.MessageId == MESSAGETYPE.WALL || message.MessageId == MESSAGETYPE.LVUPWALL)
			{
				Instantiate(SoundWallGet);
				if (GameStateManager.getInstance().m_MainGameState.IsFever(false))
				{
					if (MessageItems[(int)message.MessageId].GetComponent<MessageBg>().prizeEvent != null)
					{
						Instantiate(MessageItems[(int)message.MessageId].GetComponent<MessageBg>().prizeEvent);
					}
				}
				else
				{
					MessageItems[(int)message.MessageId].GetComponent<MessageBg>().Show();
				}
			}
			else if(message.MessageId == MESSAGETYPE.MANY || message.MessageId == MESSAGETYPE.LVUPCHANGE || message.MessageId == MESSAGETYPE.LVUPBIG)
			{
				Instantiate(SoundWallGet);
				MessageItems[(int)message.MessageId].GetComponent<MessageBg>().Show();
			}
			else if(message.MessageId == MESSAGETYPE.URAMODERULE)
			{
				Instantiate(SoundGetLevel3);
				MessageItems[(int)message.MessageId].GetComponent<MessageBg>().Show();
			}
			else if(message.MessageId == MESSAGETYPE.URAMODELVUP)
			{
				Instantiate(SoundNewDance);
				// At ura level 9 the URAMODELVMAX item is shown in place of the level-up item.
				if (LvState.getUraModeLv(LvState.getLv()) == 9)
				{
					MessageItems[(int)MESSAGETYPE.URAMODELVMAX].GetComponent<MessageBg>().Show();
				}
				else
				{
					MessageItems[(int)message.MessageId].GetComponent<MessageBg>().Show();
				}
			}
			else
			{
				Instantiate(SoundSpecialCoinGet);
				if (GameStateManager.getInstance().m_MainGameState.IsFever(false))
				{
					if (MessageItems[(int)message.MessageId].GetComponent<MessageBg>().prizeEvent != null)
					{
						Instantiate(MessageItems[(int)message.MessageId].GetComponent<MessageBg>().prizeEvent);
					}
				}
				else
				{
					MessageItems[(int)message.MessageId].GetComponent<MessageBg>().Show();
				}
			}
		}
		
	}
	
	/// <summary>
	/// Picks one of three face layouts: empty at ratio 0 or below, full at 1 or above, and normal
	/// in between. Only the normal layout sets the y position; the other two keep whatever y the
	/// face already has.
	/// </summary>
	private void asjustHungryFace()
	{
		float ratio = HungryState.getHungryRatio();
		Vector3 scale = HungryFace.transform.localScale;
		Vector3 pos = HungryFace.transform.localPosition;
		
		if (ratio <= 0.0f)
		{
			scale.x = 0.90f;
			scale.y = 0.80f;
			pos.x = -2.70f;
		}
		else if (ratio >= 1.0f)
		{
			scale.x = 1.10f;
			scale.y = 1.05f;
			pos.x = -2.75f;
		}
		else
		{
			scale.x = 0.80f;
			scale.y = 0.80f;
			pos.x = -2.70f;
			pos.y = -3.0f;
		}
		
		HungryFace.transform.localScale = scale;
		HungryFace.transform.localPosition = pos;
	}

	private void checkCollectionRatioGauge()
	{
		// The changed flag is consumed here, so the gauge updates once per change reported by
		// SweetsState.
		if (SweetsState.getRatioValueChanged())
		{
			SweetsState.setRatioValueChanged(false);

			PrizeCollectionGauge.Value = SweetsState.getAchievementRate();
			
			// The collection hint appears once per save when the rate first exceeds 0.05, and
			// Destroy removes it 10 seconds later.
			if(!mTutCollection && SweetsState.getAchievementRate() > 0.05f && TutCollection != null)
			{
				TutCollection.SetActiveRecursively(true);
				Destroy(TutCollection, 10);
				mTutCollection = true;
				PlayerPrefs.SetInt(Property.SaveVersion() + "TutorialCollection", 1);
			}
		}
	}

	private void checkDanceRatioGauge()
	{
		if (KumaLvState.getRarioValueChanged())
		{
			KumaLvState.setRatioValueChanged(false);

			DanceCollectionGauge.Value = KumaLvState.getAchievementRate();
		}
	}

	/// <summary>
	/// Updates only when LvState's point total changes. The text reads "points/next", for example
	/// 40/100, and the gauge takes LvState.getLvPer.
	/// </summary>
	private void checkExpGauge()
	{
		if (mExp != LvState.getNowPoint())
		{
			mExp = LvState.getNowPoint();
			int exp = mExp;
			int next = LvState.getNextPoint();
			string ss = exp + "/" + next;

			if (TextPlayerExp.text != ss)
			{
				TextPlayerExp.Text = exp + "/" + next;
			}
			
			float value = LvState.getLvPer();

			if (GaugePlayerExp.Value != value)
			{
				GaugePlayerExp.Value = value;
			}
		}

	}

	/// <summary>
	/// Queues a message for Update to show. MESSAGETYPE values that index MessageItems must have a
	/// matching entry there.
	/// </summary>
	public static void SetMessage(MESSAGETYPE message)
	{
		GUIMessage guiMessage = new GUIMessage();
		guiMessage.MessageId = message;

		sInstance.mMessageList.Push(guiMessage);
	}

	/// <summary>
	/// AttributeId carries the PrizeList index that mSetPrizeID uses for the prize's name and
	/// image.
	/// </summary>
	public static void SetPrizeMessage(int PrizeID)
	{
		GUIMessage guiMessage = new GUIMessage();
		guiMessage.MessageId = MESSAGETYPE.PRIZEGET;
		guiMessage.AttributeId = PrizeID;

		sInstance.mMessageList.Push(guiMessage);
	}

	public static void SetMessageCoin(int num)
	{
		sInstance.mSetMessageCoin(num);
	}

	public static bool GetActiveFeverMessage()
	{
		return sInstance.FeverMessage.active;
	}

	public static void HideFeverMessage()
	{
		sInstance.FeverMessage.GetComponent<MessageFeverBg>().Hide();
	}

	public static void FeverCountUp()
	{
		sInstance.FeverMessage.GetComponent<MessageFeverBg>().ShowCountUp();
	}

	public static void HideFaceGUI()
	{
		sInstance.FacePanel.SetActiveRecursively(false);
	}

	/// <summary>
	/// Shows the ura ending message when showNormalEnd is false, and the normal one otherwise.
	/// </summary>
	public static void ShowEndingGUI()
	{
		if (!sInstance.showNormalEnd)
		{
			sInstance.UraEndingMessage.SetActiveRecursively(true);
		}
		else
		{
			sInstance.EndingMessage.SetActiveRecursively(true);
		}
	}

	public static void HideEndingGUI()
	{
		if (!sInstance.showNormalEnd)
		{
			sInstance.UraEndingMessage.SetActiveRecursively(false);
		}
		else
		{
			sInstance.EndingMessage.SetActiveRecursively(false);
		}
	}

	/// <summary>
	/// Restores the face panel and re-applies the NoCoin and candy visibility, which reactivating
	/// the whole panel would otherwise leave as they were.
	/// </summary>
	public static void ShowFaceGUI()
	{
		sInstance.FacePanel.SetActiveRecursively(true);

		if (sInstance.TouchHere != null)
		{
			sInstance.TouchHere.SetActiveRecursively(false);
		}

		if (CoinState.get() > 0)
		{
			sInstance.NoCoin.gameObject.SetActiveRecursively(false);
		}
		else
		{
			sInstance.NoCoin.gameObject.SetActiveRecursively(true);
		}
		
		if (PurchasedItemState.getFeverCandyNum() > 0)
		{	
			sInstance.FeverCandy.SetActiveRecursively(true);		
			sInstance.FeverCandy.GetComponentInChildren<SpriteText>().Text = "x" + PurchasedItemState.getFeverCandyNum();
		}
		else
		{		
			sInstance.FeverCandy.SetActiveRecursively(false);	
		}

	}

	/// <summary>
	/// Sets the success or failure result before activating the combo object. When the object has
	/// no FeverCombo component, it is still shown.
	/// </summary>
	public static void ShowFeverCombo(bool result)
	{
		FeverCombo combo = sInstance.FeverComboComponet.GetComponent<FeverCombo>();

		if(combo != null)
		{
			combo.SetResult(result);
		}
		
		sInstance.FeverComboComponet.SetActiveRecursively(true);
	}

	public static bool GetActiveFeverCombo()
	{
		return sInstance.FeverComboComponet.active;
	}

	public static void ShowDanceName()
	{
		sInstance.DanceName.SetActiveRecursively(true);
	}

	public static void HideDanceName()
	{
		sInstance.DanceName.SetActiveRecursively(false);
	}

	public static void HideTutorial()
	{
		sInstance.TutorialController.gameObject.SetActiveRecursively(false);
	}

	public static void ShowTutorial()
	{
		sInstance.TutorialController.gameObject.active = true;
	}

	public static void ShowTouchHere()
	{
		sInstance.TouchHere.gameObject.SetActiveRecursively(true);
	}

	/// <summary>
	/// The rule tutorial appears only if its stored flag is 0; otherwise the touch prompt is shown
	/// directly.
	/// </summary>
	public static void ShowRule()
	{
		if (PlayerPrefs.GetInt(Property.SaveVersion() + "tutorialRule", 0) == 0)
		{
			sInstance.TutRule.gameObject.active = true;
		}
		else
		{
			ShowTouchHere();
		}
	}
	
	/// <summary>
	/// Plays the prize tutorial once per save, only while TutPrize still exists, and stores the
	/// flag immediately.
	/// </summary>
	public static void ShowTutorialPrize()
	{
		// プレゼント画面初回チュートリアル
		if (PlayerPrefs.GetInt(Property.SaveVersion() + "tutorialPrize", 0) == 0 && sInstance.TutPrize != null)
		{
			sInstance.TutPrize.gameObject.active = true;
			sInstance.TutPrize.GetComponent<AnimationEndDestroy>().enabled = true;
			sInstance.TutPrize.animation.Play();
			PlayerPrefs.SetInt(Property.SaveVersion() + "tutorialPrize", 1);
		}
	}

	public static void ShowFeverEnd(int getCount)
	{
		sInstance.FeverEnd.SetActiveRecursively(true);
		sInstance.FeverEndNum.GetComponent<SpriteText>().Text = string.Empty + getCount;
	}
	
	public static void ShowUraModeRule()
	{
		SetMessage(MESSAGETYPE.URAMODERULE);
	}

	public static void LoadUraModeMaterial()
	{
		sInstance.loadUraModeMaterial();
	}

	/// <summary>
	/// Ignored during preview. A num of 1 uses pool 0 and 2 uses pool 1; any other value uses pool
	/// 2. When a popup is available, it is re-parented under this object.
	/// </summary>
	private void mSetMessageCoin(int num)
	{
		if (GameStateManager.getInstance().IsPreview())
		{
			return;
		}

		GameObject coin;
		
		if(num == 1)
			coin = GetMessageCoin(0);
		else if(num == 2)
			coin = GetMessageCoin(1);
		else
			coin = GetMessageCoin(2);

		if (coin != null)
		{
			coin.transform.parent = transform;
		}
	}

	/// <summary>
	/// Fills the prize popup with the name in the current language and the prize image. The texture
	/// is loaded lazily, as in LoadPrizeImage, and stays cached until ReleasePrizeImage clears it.
	/// </summary>
	private void mSetPrizeID(int PrizeID)
	{
		string prizeName;
		
		if (Property.language != Property.targetLanguage)
		{
			prizeName = ParamEditor.PrizeList[PrizeID].PrizeNameEnglish;
		}
		else
		{
			prizeName = ParamEditor.PrizeList[PrizeID].PrizeName;
		}

		SpriteText prizeText = PrizeMessageText.GetComponent<SpriteText>();
		prizeText.Text = prizeName;
		prizeText.CharacterSpacing = 0.82f;
		
		GameObject image = PrizeMessage.transform.Find("PrizeImage").gameObject;
		
		if (ParamEditor.PrizeList[PrizeID].PrizeTexture == null)
		{
			ParamEditor.PrizeList[PrizeID].PrizeTexture = PrizeTexture.Load(PrizeID);
		}
		
		image.GetComponent<UIButton>().SetPixelToUV(ParamEditor.PrizeList[PrizeID].PrizeTexture);
		
		image.GetComponent<UIButton>().SetTexture(ParamEditor.PrizeList[PrizeID].PrizeTexture);
	}

	/// <summary>
	/// Every menu opening goes through startMenu, which requests the PRIZE game state and pauses.
	/// finishMenu reverses this and returns the GUI to FACE.
	/// </summary>
	private void startMenu()
	{
		GameStateManager.getInstance().SetNextState(GameStateManager.STATE.PRIZE);	
		GameStateManager.getInstance().pauseGame();
	}
	
	private void finishMenu()
	{
		GameStateManager.getInstance().SetNextState(GameStateManager.STATE.MAIN);
		GameStateManager.getInstance().resumeGame();
		state = GUISTATE.FACE;
	}

	/// <summary>
	/// Order matters here. Memory is freed before the menu's images load. The state becomes
	/// COLLECTION before assignAchieveList and assignUraModeStatus insert rows. Thumbnails are
	/// loaded last, just before the panel slides in.
	/// </summary>
	public void onPressCollectionMenu()
	{
		if (GUISTATE.FACE != state)
		{
			return;
		}

		// Unloads unreferenced assets and forces a garbage collection before this menu loads its
		// own textures.
		Resources.UnloadUnusedAssets();
		System.GC.Collect();

		onClickSound();
		
		if(TutCollection != null)
		{
			Destroy(TutCollection);
		}
		
		startMenu();

		state = GUISTATE.COLLECTION;
		assignAchieveList();
		assignUraModeStatus();
		LoadDanceImage();
		LoadPrizeImage();
		PanelManager.BringIn("GUICollection");
	}

	public void onPressHelpButton()
	{
		if (GUISTATE.FACE != state)
		{
			return;
		}

		Resources.UnloadUnusedAssets();
		System.GC.Collect();

		loadHelpLocalizedMaterial();
		onClickSound();
		startMenu();
		
		state = GUISTATE.HELP;
		HelpScrollList.ScrollToItem(0, 0.0f);
		PanelManager.BringIn("GUIHelp");
	}

	public void onPressOptionButton()
	{
		if (GUISTATE.FACE != state)
		{
			return;
		}
		
		Resources.UnloadUnusedAssets();
		System.GC.Collect();

		onClickSound();
		startMenu();

		// A stored 1 means the setting is off or muted, so the toggle is shown as Off; any other
		// value shows On.
		int sound_se = PlayerPrefs.GetInt(Property.SaveVersion() + "SOUND_SE_MUTE", 0);
		int sound_bgm = PlayerPrefs.GetInt(Property.SaveVersion() + "SOUND_BGM_MUTE", 0);
		int vibe = PlayerPrefs.GetInt(Property.SaveVersion() + "SOUND_VIBE_MUTE", 0);
		int wake_lock = PlayerPrefs.GetInt(Property.SaveVersion() + "WAKE_LOCK", 0);
		
		if (sound_se == 1)
		{
			OptionSEButton.SetToggleState("Off");	
		}
		else
		{
			OptionSEButton.SetToggleState("On");
		}
		
		if (sound_bgm == 1)
		{
			OptionBGMButton.SetToggleState("Off");	
		}
		else
		{
			OptionBGMButton.SetToggleState("On");
		}
		
		if (vibe == 1)
		{
			OptionVibeButton.SetToggleState("Off");	
		}
		else
		{
			OptionVibeButton.SetToggleState("On");
		}
		
		if (wake_lock == 1)
		{
			OptionWakeLockButton.SetToggleState("Off");	
		}
		else
		{
			OptionWakeLockButton.SetToggleState("On");
		}
		
		state = GUISTATE.OPTION;
		PanelManager.BringIn("GUIOption");
	}

	public void onPressTouchHere()
	{
		if(TouchHere != null)
		{
			Destroy(TouchHere);
		}
	}
	
	/// <summary>
	/// Outside MAIN this does nothing. Otherwise it stores the rule flag, shows the touch prompt
	/// and destroys the rule tutorial.
	/// </summary>
	public void onPressTutorialRule()
	{	
		if (GameStateManager.getInstance().GetState() != GameStateManager.STATE.MAIN)
		{
			return;
		}
		
		PlayerPrefs.SetInt(Property.SaveVersion() + "tutorialRule", 1);
		ShowTouchHere();
		Destroy(TutRule.gameObject);
	}

	/// <summary>
	/// Rewrites all four settings from the toggle states on every press, storing 1 for Off. BGM is
	/// stopped or resumed, and wake lock is applied through Native at once. Everything is then
	/// saved to disk.
	/// </summary>
	public void onPressOptionToggleButton()
	{
		onClickSound();

		if (OptionSEButton.StateName == "On")
		{
			PlayerPrefs.SetInt(Property.SaveVersion() + "SOUND_SE_MUTE", 0);
		}
		else
		{
			PlayerPrefs.SetInt(Property.SaveVersion() + "SOUND_SE_MUTE", 1);
		}
		
		if (OptionBGMButton.StateName == "On")
		{
			PlayerPrefs.SetInt(Property.SaveVersion() + "SOUND_BGM_MUTE", 0);
			m_SoundMan.ResumeBGM();
		}
		else
		{
			PlayerPrefs.SetInt(Property.SaveVersion() + "SOUND_BGM_MUTE", 1);
			m_SoundMan.StopBGM();
		}
		
		if (OptionVibeButton.StateName == "On")
		{
			PlayerPrefs.SetInt(Property.SaveVersion() + "SOUND_VIBE_MUTE", 0);
		}
		else
		{
			PlayerPrefs.SetInt(Property.SaveVersion() + "SOUND_VIBE_MUTE", 1);
		}
		
		if (OptionWakeLockButton.StateName == "On")
		{
			PlayerPrefs.SetInt(Property.SaveVersion() + "WAKE_LOCK", 0);
			Native.setScreenLockMode(true);
		}
		else
		{
			PlayerPrefs.SetInt(Property.SaveVersion() + "WAKE_LOCK", 1);
			Native.setScreenLockMode(false);
		}
		
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Releases the menu's images and reclaims memory only once the panel's GameObject is inactive
	/// after its transition.
	/// </summary>
	public void onHideCollectionMenu(UIPanelBase panel, EZTransition transition)
	{
		if (!panel.gameObject.active)
		{
			ReleaseDanceImage();
			ReleasePrizeImage();

			Resources.UnloadUnusedAssets();
			System.GC.Collect();
		}
	}
	
	public void onHideHelpMenu(UIPanelBase panel, EZTransition transition)
	{
		if (!panel.gameObject.active)
		{
			releaseHelpLocalizedMaterial();

			Resources.UnloadUnusedAssets();
			System.GC.Collect();
		}
	}
	
	public void onHideShopMenu(UIPanelBase panel, EZTransition transition)
	{
		if (!panel.gameObject.active)
		{
			releaseShopLocalizedMaterial();
			
			Resources.UnloadUnusedAssets();
			System.GC.Collect();
		}
	}

	/// <summary>
	/// Maps button names to purchase indices. can_N requests N - 1, so can_2 gives 1. sp_N requests
	/// N + 3, so sp_1 gives 4. A button named koukoku requests 8. A suffix that is not an integer
	/// makes int.Parse throw.
	/// </summary>
	public void onPressShopItem(ref POINTER_INFO ptr)
	{
		if (state != GUISTATE.SHOP)
		{
			return;
		}

		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		onClickSound();

		UIButton button = (UIButton)ptr.targetObj;
				
		if (button.name.StartsWith("can_"))
		{
			string tag = button.name.Replace("can_", string.Empty);

			Native.RequestPurchase(int.Parse(tag) - 1);
		}
		else if (button.name.StartsWith("sp_"))
		{
			string tag = button.name.Replace("sp_", string.Empty);

			Native.RequestPurchase(int.Parse(tag) + 3);
		}
		else if (button.name == "koukoku")
		{
			Native.RequestPurchase(8);
		}
	}

	
	/// <summary>
	/// Starts a preview of the tapped dance from the collection menu. Taps are ignored during fever
	/// and for dances where isDanceUnlocked returns true. Any eating action is cancelled first. The
	/// dance action id is the button's Data plus 1, so Data 0 requests action value 1.
	/// </summary>
	public void onPressDanceItem(ref POINTER_INFO ptr)
	{
		if (state != GUISTATE.COLLECTION)
		{
			return;
		}
		
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}

		if (GameStateManager.getInstance().m_MainGameState.IsFever(false))
		{
			return;
		}

		if (GameStateManager.getInstance().p_KumaActionManager.IsEating())
		{
			GameStateManager.getInstance().p_KumaActionManager.deleteEatingObject();
			GameStateManager.getInstance().p_KumaActionManager.FinishEatMode();
		}
		
		onClickSound();

		UIButton button = (UIButton)ptr.targetObj;
		
		KumaActionManager.DanceActions actionId = (KumaActionManager.DanceActions)((int)button.Data + 1);

		if (KumaLvState.isDanceUnlocked((int)button.Data))
		{
			return;
		}
		
		if (Property.language != Property.targetLanguage)
		{
			DanceName.GetComponent<UIButton>().Text = ParamEditor.DanceList[(int)button.Data].DanceNameEnglish;
		}
		else
		{
			DanceName.GetComponent<UIButton>().Text = ParamEditor.DanceList[(int)button.Data].DanceName;
		}

		HideFaceGUI();
		
		// Message banners are hidden so none are left on screen during the preview.
		for (int i = 0; i < MessageItems.Length; i++)
		{
			MessageItems[i].gameObject.SetActiveRecursively(false);
		}

		finishMenu();

		GameStateManager.getInstance().ReqPreView(actionId);
		PanelManager.Dismiss();
	}

	/// <summary>
	/// Guards match onPressStartUraEnding. showNormalEnd is set before StartEnding, so
	/// ShowEndingGUI picks the normal message.
	/// </summary>
	public void onPressStartEnding()
	{
		if (state != GUISTATE.COLLECTION)
		{
			return;
		}
		
		if (GameStateManager.getInstance().m_MainGameState.IsFever(false))
		{
			return;
		}

		if (GameStateManager.getInstance().p_KumaActionManager.IsEating())
		{
			return;
		}
		
		Native.TrackPageView("/Ending/");

		showNormalEnd = true;
		HideFaceGUI();
		finishMenu();
		GameStateManager.getInstance().m_MainGameState.StartEnding();
		PanelManager.Dismiss();
	}

	public void onPressStartUraEnding()
	{
		if (state != GUISTATE.COLLECTION)
		{
			return;
		}
		
		if (GameStateManager.getInstance().m_MainGameState.IsFever(false))
		{
			return;
		}
		
		if (GameStateManager.getInstance().p_KumaActionManager.IsEating())
		{
			return;
		}

		Native.TrackPageView("/UraEnding/");

		showNormalEnd = false;
		HideFaceGUI();
		finishMenu();
		GameStateManager.getInstance().m_MainGameState.StartEnding();
		PanelManager.Dismiss();
	}
	
	public void onPressFinishEnding()
	{	
		GameStateManager.getInstance().m_MainGameState.FinishEnding();
	}

	/// <summary>
	/// Opens the 3D detail view of an owned prize. Taps on a Data of -1 or on a prize with a count
	/// of 0 are ignored.
	/// </summary>
	public void onPressPrizeItem(ref POINTER_INFO ptr)
	{
		if (state != GUISTATE.COLLECTION)
		{
			return;
		}
		
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		
		UIButton button = (UIButton)ptr.targetObj;
		int index = (int)button.Data;
		
		if (index == -1)
		{
			return;
		}
		
		if (SweetsState.getSweetsNum(index) == 0)
		{
			return;
		}
		
		onClickSound();
		
		state = GUISTATE.DETAIL;
		MenuScrollList.touchScroll = false;
		RenderSettings.ambientLight = new Color(196.0f / 255.0f, 196.0f / 255.0f, 196.0f / 255.0f, 255.0f / 255.0f);
		this.PrizeDetailCamera.gameObject.SetActiveRecursively(true);
		
		Prize prize = ParamEditor.PrizeList[index];
		
		PrizeDetailPinchZoom.StartAnimation();
		
		// Destroy takes effect at the end of the frame, so the child count stays stable while this
		// loop runs over the previous prize objects.
		if(PrizeItemLocator.transform.GetChildCount() > 0)
		{
			for(int i = 0; i < PrizeItemLocator.transform.GetChildCount(); i++)
			{
				Destroy(PrizeItemLocator.transform.GetChild(i).gameObject);
			}
		}
		
		GameObject prizeObj = (GameObject)Instantiate(prize.PrizeObject, PrizeItemLocator.transform.position, Quaternion.identity);
		// The Rigidbody is removed so the copy stays at the locator instead of being simulated.
		Destroy(prizeObj.GetComponent<Rigidbody>());
		prizeObj.transform.parent = PrizeItemLocator.transform;
		prizeObj.transform.Translate(prize.DetailOffset);
		prizeObj.transform.Rotate(prize.DetailRotation);
		
		PrizeDetailPanel.GetComponent<UIPanel>().BringIn();
		this.PrizeDetailCamera.camera.enabled = true;

		if (Property.language != Property.targetLanguage)
		{
			PrizeDetailName.Text = prize.PrizeNameEnglish;
			PrizeDetailName.SetCharacterSize(0.75f);
			PrizeDetailName.SetLineSpacing(0.9f);
			PrizeDetailDescription.Text = prize.PrizeDescriptionEnglish;
			PrizeDetailDescription.SetCharacterSize(0.75f);
			PrizeDetailDescription.SetLineSpacing(1.1f);
			SpriteText Explain = GameObject.Find("Explain").GetComponent<SpriteText>();
			Explain.Text = "Drag to spin";
		}
		else
		{
			PrizeDetailName.Text = prize.PrizeName;
			PrizeDetailDescription.Text = prize.PrizeDescription;
		}
	}

	/// <summary>
	/// Outside fever, and only while candies are owned, this opens the confirmation dialog and
	/// turns off the spawner's rays until the dialog closes.
	/// </summary>
	public void onPressFeverCandyButton()
	{
		if (!GameStateManager.getInstance().m_MainGameState.IsFever(false))
		{
			if (PurchasedItemState.getFeverCandyNum() > 0)
			{	
				FeverCandyDialog.SetActiveRecursively(true);
				spawner.RayEnabled = false;
			}
		}
	}

	public void onPressDialogNo()
	{	
		FeverCandyDialog.SetActiveRecursively(false);
		spawner.RayEnabled = true;
	}

	/// <summary>
	/// The candy is spent only when fever is still not running and one is owned. The dialog always
	/// closes and the spawner's rays are always restored.
	/// </summary>
	public void onPressDialogYes()
	{
		if (!GameStateManager.getInstance().m_MainGameState.IsFever(false))
		{
			if (PurchasedItemState.getFeverCandyNum() > 0)
			{	
				PurchasedItemState.subFeverCandyNum();
				GameStateManager.getInstance().SetFeverCoin(Vector3.zero, true);
				HungryState.addHungryPoint(1000000000.0f);
			}
		}

		spawner.RayEnabled = true;
		FeverCandyDialog.SetActiveRecursively(false);
	}

	/// <summary>
	/// Besides the FACE guard shared by the other menu buttons, this records a page view before
	/// building the shop list.
	/// </summary>
	public void onPressShopButton()
	{
		if (GUISTATE.FACE != state)
		{
			return;
		}

		Native.TrackPageView("/shop");

		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		
		loadShopLocalizedMaterial();
		onClickSound();
		startMenu();

		ShopScrollList.ScrollToItem(0, 0.0f);
		state = GUISTATE.SHOP;
		PanelManager.BringIn("GUIShop");
	}


	/// <summary>
	/// Returns from prize detail to the collection list, restoring touch scrolling and hiding the
	/// detail camera.
	/// </summary>
	public void onPressPrizeDetailBackButton()
	{
		onClickSound();
		state = GUISTATE.COLLECTION;
		MenuScrollList.touchScroll = true;
		RenderSettings.ambientLight = new Color(196.0f / 255.0f, 196.0f / 255.0f, 196.0f / 255.0f, 255.0f / 255.0f);
		PrizeDetailPanel.GetComponent<UIPanel>().Dismiss();
		this.PrizeDetailCamera.gameObject.SetActiveRecursively(false);
	}

	/// <summary>
	/// Closes whichever menu is open and registers the release callbacks on all three panels. Each
	/// callback acts only once its own panel's GameObject is inactive.
	/// </summary>
	public void onPressBackButton()
	{
		onClickSound();
		PanelManager.Dismiss();
		finishMenu();
		
		CollectionPanel.GetComponent<UIPanel>().AddTempTransitionDelegate(onHideCollectionMenu);
		HelpPanel.GetComponent<UIPanel>().AddTempTransitionDelegate(onHideHelpMenu);
		ShopPanel.GetComponent<UIPanel>().AddTempTransitionDelegate(onHideShopMenu);
	}

	/// <summary>
	/// Each click spawns a new instance of the SoundButton000 prefab.
	/// </summary>
	private void onClickSound()
	{
		Instantiate(SoundButton000);
	}
}
