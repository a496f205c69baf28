/*
 * Checks the game's smaller parts one at a time: sound, the legacy GUIText HUD, the calls that
 * Native makes to the recording Android stub, the debug panel, easing and curve maths, Util and
 * ResolutionAdjustment, and the scene helpers. Most tests start the scene with Game.Start and
 * drive it through Player. Some call the game's static helpers directly and then run a frame so
 * that their effects land.
 */
using System;
using UnityEngine;
using Xunit;

// The parts: sound, the legacy HUD texts, the Android side, debug, and the library calls.
public class PartsTests
{
	[Fact]
	public void HomeMusicPlaysSoundEffectsEndAndMutedSettingsSilenceThem()
	{
		Game.Start();
		Assert.NotNull(GameObject.Find("BGMTuiDawn(Clone)"));
		Player.Press("HelpButton", null);
		// The button sound object exists right after the press and is gone after 0.5 s of frames.
		Assert.NotNull(GameObject.Find("SoundButton000(Clone)"));
		Player.Run(0.5f);
		Assert.Null(GameObject.Find("SoundButton000(Clone)"));
		Player.Press("BackButton", null);

		// Seeding after Start writes into the live prefs, and Restart saves and reloads them, so
		// the new run starts muted.
		Game.Seed("SOUND_SE_MUTE", 1);
		Game.Seed("SOUND_BGM_MUTE", 1);
		Game.Restart();
		Assert.Null(GameObject.Find("BGMTuiDawn(Clone)"));
		Player.Press("HelpButton", null);
		Assert.Null(GameObject.Find("SoundButton000(Clone)"));
	}

	[Fact]
	public void TheLegacyHudTextsShowCoinsLevelsAndPointsButNotDuringTheOpeningCamera()
	{
		Game.Start(() => Game.Seed("coin", 12345));
		string[] texts = Array.ConvertAll(new[] { "Score", "Lv", "Point", "KumaLv", "KumaPoint" }, n => GameObject.Find(n).guiText.text);
		// The seeded coin count of 12345 shows as "12345", and no other values were seeded.
		Assert.Equal(new[] { "12345", "Lv001", "0/10", "Lv01", "0/20" }, texts);
		Score score = GameObject.Find("Score").GetComponent<Score>();
		Assert.Same(score.smallFont, score.guiText.font);

		// Playing the opening camera clip and running one frame blanks the level and point texts.
		Camera.main.animation.Play("Camera");
		Player.Run(0.1f);
		Assert.Equal(string.Empty, GameObject.Find("Lv").guiText.text);
		Assert.Equal(string.Empty, GameObject.Find("KumaPoint").guiText.text);
	}

	[Fact]
	public void NativeReachesTheAndroidSideWhichAnswersAndTheBackKeyQuits()
	{
		Game.Start();
		Native.TrackLevelCount(3);
		Native.goReview();
		Native.goDeveloperSite();
		Native.SetShopMenuButton(true);
		Native.CallItemList();
		// The stub leaves out the questions it answers itself, so the list holds just these five
		// calls. A bool argument joins as "True".
		Assert.Equal(new[] { "AnalyticsHelper.trackPageView(/L/3)", "AppHelper.goReview()", "AppHelper.goDeveloperSite()",
			"AppHelper.setShopMode(True)", "InAppBillingHelper.showItemList()" }, AndroidJavaClass.calls);

		bool quit = false;
		Action onQuit = () => quit = true;
		// Application.quitting is static, so the handler is removed right after the press to keep
		// it out of later tests. Player.Key holds Escape for one frame, and the stub's quit call
		// then raises Application.Quit.
		Application.quitting += onQuit;
		Player.Key(KeyCode.Escape);
		Application.quitting -= onQuit;
		Assert.True(quit);
		Assert.True(Game.Calls("AppHelper.quit()"));
	}

	[Fact]
	public void GUIDebugsButtonsWorkAndTheProductionDebugPanelIsNotInTheReleaseBuild()
	{
		Game.Start();
		// At the stub's width of 480, this tap lands at (450, 30), and it must not start a fever.
		Player.Tap(Screen.width - 30, 30);
		Assert.False(Game.main.IsFever(false));

		Transform debug = GameObject.Find("GUIDebug").transform;
		float x = debug.localPosition.x;
		Player.Press("DebugBack", null);
		Assert.Equal(x - 35.0f, debug.localPosition.x);
		Player.Press("DebugFever", null);
		Assert.True(Game.main.IsFever(false));
		Assert.True(HungryState.getFullFlag());
	}

	[Fact]
	public void EasingAndCurvesRunFromStartToEnd()
	{
		// Read as time, start, change and duration: t 0 gives the start 2, t 4 gives 2 + 8 = 10,
		// and t 2, half the duration, gives 6 for the in-out forms. The quadratic ones give 2 + 8
		// × 0.25 = 4 going in and 2 + 8 × 0.75 = 8 going out.
		Assert.Equal(2.0f, Easing.Cubic.EaseIn(0, 2, 8, 4));
		Assert.Equal(10.0f, Easing.Cubic.EaseOut(4, 2, 8, 4));
		Assert.Equal(6.0f, Easing.Cubic.EaseInOut(2, 2, 8, 4));
		Assert.Equal(4.0f, Easing.Quadratic.EaseIn(2, 2, 8, 4));
		Assert.Equal(8.0f, Easing.Quadratic.EaseOut(2, 2, 8, 4));
		Assert.Equal(6.0f, Easing.Quadratic.EaseInOut(2, 2, 8, 4));
		Assert.Equal(6.0f, Easing.Exponential.EaseInOut(2, 2, 8, 4));
		Assert.Equal(10.0f, Easing.Exponential.EaseIn(4, 2, 8, 4));
		Assert.Equal(10.0f, Easing.Exponential.EaseOut(4, 2, 8, 4), 1);

		Vector3[] points = { new Vector3(0, 0, 0), new Vector3(1, 2, 0), new Vector3(2, 0, 0) };
		// The quadratic Bezier midpoint is 0.25·P0 + 0.5·P1 + 0.25·P2 = (1, 1, 0).
		Assert.Equal(new Vector3(1, 1, 0), Curve.Bezier(points, 0.5f));
		Assert.Equal(points[2], Curve.Bezier(points, 1.0f));
		Vector3 from = new Vector3(0, 0, 0), to = new Vector3(4, 2, 0);
		Assert.Equal(from, Curve.Ferguson(from, to, Vector3.up, Vector3.up, 0.0f));
		Assert.Equal(to, Curve.Ferguson(from, to, Vector3.up, Vector3.up, 1.0f));
	}

	[Fact]
	public void UtilDicesAdjustsRatesAndNamesTheLanguage()
	{
		Game.Start();
		UnityEngine.Random.seed = 7;
		int[] hits = new int[2];
		// With seed 7, weights 10 and 90 should pick index 0 about 100 times in 1000; the range 50
		// to 170 allows for chance. A weight of 0 is never picked.
		for (int i = 0; i < 1000; i++) hits[Util.dice(new[] { 10, 90 })]++;
		Assert.InRange(hits[0], 50, 170);
		Assert.Equal(0, Util.dice(new[] { 5 }));
		for (int i = 0; i < 100; i++) Assert.Equal(1, Util.dice(new[] { 0, 5 }));
		Assert.Equal(2.0f, Util.GetFrameRate(1.0f / 30.0f), 3);
		Assert.Equal("en_", Util.language());
		Application.systemLanguage = SystemLanguage.Japanese;
		Assert.Equal(string.Empty, Util.language());
		Application.systemLanguage = SystemLanguage.English;
		Assert.Equal(1.0f, Util.fixRate());
		Screen.width = 240;
		Assert.Equal(0.5f, Util.fixRate());
		// The rate is computed while the width is 240 and kept after the width goes back to 480.
		// So (0.5, 1) holds, Convert halves x (240 to 120) and Reverse doubles it (240 to 480).
		ResolutionAdjustment.CalculateScreenRate();
		Screen.width = 480;
		Assert.Equal(new Vector2(0.5f, 1.0f), ResolutionAdjustment.GetScreenRate());
		Assert.Equal(new Vector2(120, 80), ResolutionAdjustment.Convert(new Vector2(240, 80)));
		Assert.Equal(new Vector2(480, 80), ResolutionAdjustment.Reverse(new Vector2(240, 80)));
		Assert.Equal(0.3f, ResolutionAdjustment.GetAspectRate().y, 3);
		Player.Run(Player.Step);
		ResolutionAdjustment.CalculateScreenRate();
		Assert.Equal(0.6f, ResolutionAdjustment.GetAspectRate().y, 3);
		Util.logger("nothing is logged in the release build");
		Assert.False(System.IO.File.Exists(Property.logfile));
	}

	[Fact]
	public void TheSceneHelpersDoTheirPartOnTheirOwn()
	{
		Game.Start();
		Assert.Null(GameObject.Find("PanelManager").GetComponent<PanelResizer>());
		Assert.Null(GameObject.Find("KumaShadow"));
		Assert.Null(GameObject.Find("GUIPrizeDetailCamera"));

		GameObject coin = GameObject.Find("coinFever");
		SpawnedObjectManager.addCoinList(coin);
		SpawnedObjectManager.addLockCoinList(coin.GetInstanceID());
		Assert.True(SpawnedObjectManager.isLockedCoin(coin.GetInstanceID()));
		SpawnedObjectManager.removeLockCoinList(coin.GetInstanceID());
		Assert.False(SpawnedObjectManager.isLockedCoin(coin.GetInstanceID()));
		Assert.True(SpawnedObjectManager.removeAndDestroyCoin(coin.GetInstanceID()));
		// The second remove finds nothing and returns false.
		Assert.False(SpawnedObjectManager.removeAndDestroyCoin(coin.GetInstanceID()));
		// The coin compares equal to null only after a frame has run, as the destroy lands at the
		// end of the frame.
		Player.Run(Player.Step);
		Assert.True(coin == null);

		HungryState.addHungryPoint(7);
		// The hungry point is expected in the saved prefs within 4.5 s, not at once.
		Assert.True(Game.RunUntil(() => PlayerPrefs.GetFloat(Property.SaveVersion() + "hungry") == 7.0f, 4.5f));

		MessageFeverBg fever = Scene.gui.FeverMessage.GetComponent<MessageFeverBg>();
		fever.Show();
		Player.Run(0.1f);
		Assert.True(fever.gameObject.active);
		Assert.False(fever.ComboBg.active);
		// Show runs with the combo background hidden and one particle. SetNumber writes "0", and 3
		// s later the message has hidden itself.
		Assert.Equal(1, fever.particleEmitter.particleCount);
		fever.SetNumber();
		Assert.Equal("0", fever.comboText.Text);
		Player.Run(3.0f);
		Assert.False(fever.gameObject.active);
	}
}
