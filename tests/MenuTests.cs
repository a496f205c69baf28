/*
 * Drives the menus end to end through Player, the same input path the console host uses. Each test
 * starts from wiped prefs through Game.Start, whose seed lambda writes saved values before the
 * scene loads. Each test then presses named controls, lets frames pass with Player.Run or
 * Game.RunUntil, and checks the GUI state, the saved prefs, the scene's objects and the Android
 * calls the stub logged in AndroidJavaClass.calls. Game.shown gathers every message seen on any
 * frame, so a message that appears and goes again between two checks still counts.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The menus: the collection, dance preview, prize detail, help, options, shop, fever candy, ending and ura mode.
public class MenuTests
{
	/// <summary>
	/// Seeds sweets from up to to - 1 with a count of 1 each, through Game.Seed, so the keys carry
	/// the save-version prefix; Collected(0, 60) marks all 60 sweets that the collection's 20 rows
	/// of three hold.
	/// </summary>
	static void Collected(int from, int to)
	{
		for (int i = from; i < to; i++) Game.Seed("sweets" + i, 1);
	}

	/// <summary>
	/// Folds the manager's states into two: MAIN counts as Main and every other state counts as
	/// Menu.
	/// </summary>
	static GameState State() { return GameStateManager.getInstance().GetState() == GameStateManager.STATE.MAIN ? GameState.Main : GameState.Menu; }

	enum GameState { Main, Menu }

	[Fact]
	public void TheCollectionShowsOpenAndClosedDancesAndSweetsAndBackReturnsToPlay()
	{
		// The lambda runs after DeleteAll and before Restart loads the scene, so the level, the
		// three single sweets and the count of 2 on sweets3 are already saved when the game reads
		// them.
		Game.Start(() => { Game.Seed("lv", 3); Collected(0, 3); Game.Seed("sweets3", 2); });
		GUIController g = Scene.gui;
		Assert.True(Player.Press("CollectionButton", null));
		Assert.Equal(GUISTATE.COLLECTION, g.state);
		Assert.Equal(GameState.Menu, State());
		// The collection pauses scaled time; Back must bring timeScale back to 1.
		Assert.Equal(0.0f, Time.timeScale);
		string[] dances = Scene.All<DanceListItemButton>().Select(d => d.label.Text).ToArray();
		Assert.Equal(new[] { "Bear Step", "Paw Clap", "Honey Shake", "???" }, dances.Take(4));
		Assert.Equal("12.0%", g.mDancePercent.Text);
		// Sweets 0 to 3 are collected, 4 of 60, and 4/60 = 6.67 shows as 6.7%.
		Assert.Equal("6.7%", g.mPrizePercent.Text);
		PrizeListItem[] rows = g.MenuScrollList.GetComponentsInChildren<PrizeListItem>();
		Assert.Equal(20, rows.Length);
		Assert.Equal(new[] { "Candy", "Cookie", "Donut" }, rows[0].label.Select(l => l.Text));
		Assert.Equal("On", rows[0].star.StateName);
		Assert.Equal("Red coin bonus +5%", rows[0].description.Text);
		Assert.Equal(new[] { "Chocolate", "???", "???" }, rows[1].label.Select(l => l.Text));
		// sweets3 was seeded with 2, so the first column of the second row shows its count, and
		// its star is off while the first row's is on.
		Assert.Equal("x2", rows[1].count[0].Text);
		Assert.Equal("Off", rows[1].star.StateName);
		Assert.NotNull(ParameterEditor.getPrizeList()[0].PrizeTexture);

		Assert.True(Player.Press("BackButton", null));
		Assert.Equal(GUISTATE.FACE, g.state);
		Assert.Equal(GameState.Main, State());
		Assert.Equal(1.0f, Time.timeScale);
		Assert.False(g.CollectionPanel.active);
		// The prize texture is loaded only while the collection is open and is released on Back.
		Assert.Null(ParameterEditor.getPrizeList()[0].PrizeTexture);
	}

	[Fact]
	public void AnOpenDanceIsPreviewedUntilATouchAndAClosedOneRefuses()
	{
		Game.Start();
		Player.Press("CollectionButton", null);
		// With data, Press matches only a DanceItemButton whose Data.ToString() is "24". A press
		// on a dance that is not open leaves the state at COLLECTION, yet Press still returns true
		// because the control was found.
		Assert.True(Player.Press("DanceItemButton", "24"));
		Assert.Equal(GUISTATE.COLLECTION, Scene.gui.state);

		Player.Press("DanceItemButton", "0");
		Assert.Equal(GUISTATE.FACE, Scene.gui.state);
		Assert.True(Game.RunUntil(() => Scene.gui.DanceName.active, 2));
		Assert.Equal("Bear Step", Scene.gui.DanceName.GetComponent<UIButton>().Text);
		Assert.True(GameObject.Find("Kuma").animation.IsPlaying("Dance01"));
		// Preview puts the main camera at PreViewCamera's position, and the closing check puts it
		// back at GameCamera, within 0.01 each.
		Assert.True(Vector3.Distance(GameObject.Find("PreViewCamera").transform.position, Camera.main.transform.position) < 0.01f);
		Assert.True(GameStateManager.getInstance().IsPreview());

		// Input.Click holds the tap for one frame, then Player.Tap runs 0.1 s. The name label
		// hides at once, while leaving preview may take longer, hence the RunUntil.
		Player.Tap(10, 10);
		Assert.False(Scene.gui.DanceName.active);
		Assert.Equal(KumaActionManager.State.Normal, Scene.kuma.getState());
		Assert.True(Game.RunUntil(() => !GameStateManager.getInstance().IsPreview(), 2));
		Assert.True(Vector3.Distance(GameObject.Find("GameCamera").transform.position, Camera.main.transform.position) < 0.01f);
		Assert.True(Scene.gui.FacePanel.active);
	}

	[Fact]
	public void ACollectedSweetShowsInDetailWithZoomAndSpinAndAnUncollectedOneRefuses()
	{
		Game.Start(() => Collected(0, 1));
		GUIController g = Scene.gui;
		Player.Press("CollectionButton", null);
		// Only sweets0 was seeded, so thumb "1" leaves the state at COLLECTION.
		Player.Press("PrizeThumb", "1");
		Assert.Equal(GUISTATE.COLLECTION, g.state);

		Player.Press("PrizeThumb", "0");
		Assert.Equal(GUISTATE.DETAIL, g.state);
		Assert.True(g.PrizeDetailPanel.active);
		Assert.Equal("Candy", g.PrizeDetailName.Text);
		Assert.Equal("A candy the bear loves.", g.PrizeDetailDescription.Text);
		Assert.Equal("Drag to spin", GameObject.Find("Explain").GetComponent<SpriteText>().Text);
		Transform locator = g.PrizeItemLocator.transform;
		Assert.Equal(1, locator.childCount);
		Assert.Same(g.PrizeDetailCamera.targetTexture, GameObject.Find("PrizeDetailView").renderer.material.mainTexture);

		Player.Run(1.5f);
		float zoom = locator.localPosition.z;
		// With the 480 by 800 screen, the centre is (240, 400), and the fingers close from x 90
		// and 390 (half of 300 is 150) to x 190 and 290 over 11 frames. No frame gets the Ended
		// phase, and then the touches are cleared.
		Player.Pinch(300, 100);
		Player.Run(0.5f);
		Assert.True(locator.localPosition.z > zoom);
		float turn = locator.localEulerAngles.y;
		// Eleven frames, each of the ten moved frames with a deltaPosition of (10, 0).
		Player.Drag(new Vector2(200, 400), new Vector2(300, 400));
		Assert.NotEqual(turn, locator.localEulerAngles.y);

		Player.Press("DetailBackButton", null);
		Assert.Equal(GUISTATE.COLLECTION, g.state);
		Assert.False(g.PrizeDetailPanel.active);
		Assert.False(g.PrizeDetailCamera.gameObject.active);
		// Leaving the detail view restores the ambient red of 196/255, which is checked to 3
		// decimals.
		Assert.Equal(196.0f / 255.0f, RenderSettings.ambientLight.r, 3);
	}

	[Fact]
	public void HelpLoadsItsPagesAndBackReleasesThem()
	{
		Game.Start();
		Player.Press("HelpButton", null);
		Assert.Equal(GUISTATE.HELP, Scene.gui.state);
		Transform list = Scene.gui.HelpScrollList.transform;
		Assert.Equal(6, list.childCount);
		// The English page name follows from Game's static constructor, which sets the system
		// language to English.
		Assert.Equal("Help1en(Clone)", list.GetChild(0).name);
		Player.Press("BackButton", null);
		Assert.Equal(0, list.childCount);
		Assert.Null(Scene.gui.HelpMaterial.mainTexture);
	}

	[Fact]
	public void OptionsAreSavedMusicStopsAndResumesAndTheScreenLockReachesThePhone()
	{
		Game.Start();
		Player.Press("OptionButton", null);
		// BGM starts On. One press of OptionBGM saves a mute of 1 and removes the music object,
		// and the second press further down brings the music back.
		Assert.Equal("On", Scene.gui.OptionBGMButton.StateName);
		Player.Press("OptionBGM", null);
		Assert.Equal(1, PlayerPrefs.GetInt(Property.SaveVersion() + "SOUND_BGM_MUTE"));
		Assert.Null(GameObject.Find("BGMTuiDawn(Clone)"));
		Player.Press("OptionSE", null);
		Player.Press("OptionVibe", null);
		Assert.Equal(1, PlayerPrefs.GetInt(Property.SaveVersion() + "SOUND_SE_MUTE"));
		Assert.Equal(1, PlayerPrefs.GetInt(Property.SaveVersion() + "SOUND_VIBE_MUTE"));
		// The stub logs its arguments with string.Join, so the string argument true shows as
		// "(true)". Only after OptionWakeLock does the stub store "false", which
		// Native.getScreenLockMode then reads back.
		Assert.True(Game.Calls("AppHelper.setScreenLockMode(true)"));
		Player.Press("OptionWakeLock", null);
		Assert.Equal(1, PlayerPrefs.GetInt(Property.SaveVersion() + "WAKE_LOCK"));
		Assert.True(Game.Calls("AppHelper.setScreenLockMode(false)"));
		Assert.False(Native.getScreenLockMode());
		Player.Press("OptionBGM", null);
		Assert.NotNull(GameObject.Find("BGMTuiDawn(Clone)"));
		Player.Press("BackButton", null);

		// Restart saves and reloads the prefs, so the run after it shows that SE stayed muted and
		// that BGM, pressed twice, is on again.
		Game.Restart();
		Player.Press("OptionButton", null);
		Assert.Equal("Off", Scene.gui.OptionSEButton.StateName);
		Assert.Equal("On", Scene.gui.OptionBGMButton.StateName);
	}

	[Fact]
	public void TheShopAsksTheStoreWhichSellsNothingAndItsCallbackAddsCandiesOrSpeakers()
	{
		Game.Start();
		Player.Press("ShopButton", null);
		Assert.True(Game.Calls("AnalyticsHelper.trackPageView(/shop)"));
		Assert.Equal(4, Scene.gui.ShopScrollList.transform.childCount);
		Player.Press("can_2", null);
		Player.Press("sp_1", null);
		Player.Press("koukoku", null);
		// Split('.')[1] keeps just "method(args)" from the "Class.method(args)" log line. The stub
		// store buys nothing, so no candies arrive.
		Assert.Equal(new[] { "requestMarket(1)", "requestMarket(4)", "requestMarket(8)" },
			AndroidJavaClass.calls.Where(c => c.StartsWith("InAppBillingHelper")).Select(c => c.Split('.')[1]));
		Assert.Equal(0, PurchasedItemState.getFeverCandyNum());
		Player.Press("BackButton", null);
		Assert.Equal(0, Scene.gui.ShopScrollList.transform.childCount);

		Assert.False(GameObject.Find("Speakers").transform.GetChild(0).gameObject.active);
		// Calling buyItem directly stands in for the store's answer. fcan5 gives 5 candies, and of
		// the two speaker items the test expects only the first child to light.
		Scene.shop.buyItem(Property.BundleIdentifier + ".fcan5");
		Scene.shop.buyItem(Property.BundleIdentifier + ".spfr");
		Scene.shop.buyItem(Property.BundleIdentifier + ".spxx");
		Assert.Equal(5, PurchasedItemState.getFeverCandyNum());
		Assert.True(GameObject.Find("Speakers").transform.GetChild(0).gameObject.active);
		Assert.False(GameObject.Find("Speakers").transform.GetChild(1).gameObject.active);
	}

	[Fact]
	public void AFeverCandyOpensADialogWhoseYesSpendsItOnAFever()
	{
		Game.Start();
		GUIController g = Scene.gui;
		// Press returns false here because, with no candies, no active FeverCandy control exists.
		Assert.False(Player.Press("FeverCandy", null));
		Scene.shop.buyItem(Property.BundleIdentifier + ".fcan1");
		// One more frame lets the label show the new count of x1.
		Player.Run(0.1f);
		Assert.Equal("x1", g.FeverCandy.GetComponentInChildren<SpriteText>().Text);
		Player.Press("FeverCandy", null);
		Assert.True(g.FeverCandyDialog.active);
		// While the dialog is open, the spawner's ray is off, and No turns it back on without
		// spending the candy.
		Assert.False(Game.spawner.RayEnabled);
		Player.Press("DialogNo", null);
		Assert.False(g.FeverCandyDialog.active);
		Assert.True(Game.spawner.RayEnabled);
		Assert.Equal(1, PurchasedItemState.getFeverCandyNum());

		Player.Press("FeverCandy", null);
		Player.Press("DialogYes", null);
		Assert.Equal(0, PurchasedItemState.getFeverCandyNum());
		Assert.True(Game.main.IsFever(false));
		Assert.False(g.FeverCandy.active);
	}

	[Fact]
	public void WithEverythingCollectedTheEndingPlaysUntilATouchAndUraModeOpens()
	{
		Game.Start(() => { Game.Seed("lv", 50); Collected(0, 60); });
		Player.Press("CollectionButton", null);
		Assert.True(Player.Press("EndingButton", null));
		Assert.True(Game.Calls("AnalyticsHelper.trackPageView(/Ending/)"));
		Assert.True(Game.RunUntil(() => Scene.gui.EndingMessage.active, 4));
		Assert.True(GameObject.Find("Kuma").animation.IsPlaying("Dance01"));
		Player.Run(3);
		// Three seconds into the ending, at least one rigidbody other than Kuma is expected beyond
		// z 6.
		Assert.Contains(Scene.All<Rigidbody>(), b => b.transform.position.z > 6 && b.name != "Kuma");
		Assert.Equal(8, GameObject.Find("Smoke").particleEmitter.particleCount);
		Assert.NotNull(GameObject.Find("BGMFever(Clone)"));

		Player.Press("EndingMessage", null);
		Assert.False(Scene.gui.EndingMessage.active);
		Assert.True(Game.RunUntil(() => !GameStateManager.getInstance().IsPreview(), 3));
		Assert.NotNull(GameObject.Find("BGMTuiDawn(Clone)"));
		Assert.False(LvState.getUraModeEnable());
		// Player notes that the game's own timers use real time, so frames must keep pace with the
		// clock until ura mode opens; real time is then turned off to run the rest quickly.
		Player.realTime = true;
		Assert.True(Game.RunUntil(() => LvState.getUraModeEnable(), 7));
		// URA_MODE is read and, in the other tests, written without the save-version prefix that
		// Game.Seed adds.
		Assert.Equal(1, PlayerPrefs.GetInt("URA_MODE"));
		Player.realTime = false;
		Assert.True(Game.RunUntil(() => Game.shown.Contains("MessageURAMODERULE"), 20));
	}

	[Fact]
	public void UraGradesFollowTheLevelAndTheSavedDanceSpeedIsUsed()
	{
		// Seeding 419 and checking 420 after one tap shows a level-up across the ura threshold.
		// The 2.5 s of frames let Game.Record catch the message in shown.
		Game.Start(() => { PlayerPrefs.SetInt("URA_MODE", 1); Game.Seed("lv", 419); Game.Seed("point", 141139); });
		Player.Tap(240, 490);
		Assert.Equal(420, LvState.getLv());
		Player.Run(2.5f);
		Assert.Contains("MessageURAMODELVUP", Game.shown);

		Player.Press("CollectionButton", null);
		UraModeStatus ura = Scene.gui.MenuScrollList.GetComponentInChildren<UraModeStatus>();
		Assert.Equal(1, ura.stars.Count(s => s.StateName == "On"));
		Assert.Equal("Lv 1", Scene.gui.mUraDanceLvText.Text);
		Player.Press("DanceItemButton", "0");
		Assert.True(Game.RunUntil(() => Scene.gui.DanceName.active, 2));
		// At ura level 1, the preview dance speed is the first entry of the ura speed table,
		// checked to 3 decimals.
		Assert.Equal(ParameterEditor.getUraModeDanceSpeed()[0], GameObject.Find("Kuma").animation["Dance01"].speed, 3);
		Player.Tap(10, 10);
		Assert.True(Game.RunUntil(() => !GameStateManager.getInstance().IsPreview(), 2));

		Player.Press("CollectionButton", null);
		// Slide returns false when no UISlider of that name is active. The test expects a value of
		// 0.025 to save 1.05 and to show "x1.05".
		Assert.True(Player.Slide("UraSlider", 0.025f));
		Assert.Equal(1.05f, PlayerPrefs.GetFloat("URA_DANCE_SPEED"), 3);
		Assert.Equal("x1.05", ura.text.Text);
		Player.Press("DanceItemButton", "0");
		Assert.True(Game.RunUntil(() => Scene.kuma.getState() == KumaActionManager.State.Dancing, 1));
		Assert.Equal(1.05f, GameObject.Find("Kuma").animation["Dance01"].speed, 3);
	}

	[Fact]
	public void TheLastUraGradeHasItsOwnMessageAndOpensTheUraEnding()
	{
		// Level 599 with these points and all 60 sweets makes the one tap complete ura mode, so
		// the ending button opens the ura ending.
		Game.Start(() => { PlayerPrefs.SetInt("URA_MODE", 1); Game.Seed("lv", 599); Game.Seed("point", 328339); Collected(0, 60); });
		Player.Tap(240, 490);
		Assert.True(LvState.isUraModeCompleted());
		Player.Run(2.5f);
		Assert.Contains("MessageURAMODELVMAX", Game.shown);
		Player.Press("CollectionButton", null);
		Player.Press("EndingButton", null);
		Assert.True(Game.Calls("AnalyticsHelper.trackPageView(/UraEnding/)"));
		Assert.True(Game.RunUntil(() => Scene.gui.UraEndingMessage.active, 4));
		Player.Press("UraEndingMessage", null);
		Assert.True(Game.RunUntil(() => !GameStateManager.getInstance().IsPreview(), 3));
	}
}
