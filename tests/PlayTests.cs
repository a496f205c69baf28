/*
 * Drives whole scenes through Game.Start, Player.Tap and Player.Run, then checks the state holders
 * (CoinState, LvState, HungryState, SweetsState, SpawnedObjectManager) and the HUD after each
 * step. Most tests pass Game.Start a callback of Game.Seed calls whose saved values the new scene
 * reads. Game.ClearBoard gives spawn counts a known baseline. Shown messages and effects are read
 * back from Game.shown, and Game.Restart reloads saved progress to prove it persisted.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Play: the start, throwing, winning coins and sweets, the removers, levels, hunger and the fever.
public class PlayTests
{
	/// <summary>
	/// Counts only entries whose GameObject still compares non-null; Unity's overloaded == makes
	/// destroyed objects equal null, so coins destroyed but still keyed in the list are not
	/// counted.
	/// </summary>
	static int LiveCoins() { return SpawnedObjectManager.getCoinList().Values.Count(go => go != null); }

	/// <summary>
	/// A default start gives 50 coins, level 1 at 0 of 10 points and an empty meter face, shows the
	/// rule tutorial instead of the touch hint, and records no player-loop errors.
	/// </summary>
	[Fact]
	public void TheSceneWakesUnpausesAndShowsTheHudWithTheRuleTutorial()
	{
		Game.Start();
		GUIController g = Scene.gui;
		Assert.Equal(1.0f, Time.timeScale);
		Assert.Equal("50", g.TextCoinNum.Text);
		Assert.Equal("LV 1", g.TextPlayerLevel.Text);
		Assert.Equal("0/10", g.TextPlayerExp.Text);
		Assert.Equal("Empty", g.HungryFace.StateName);
		Assert.True(g.TutRule.active);
		Assert.False(g.TouchHere.active);
		Assert.Equal(0, PlayerLoop.errors);
	}

	[Fact]
	public void AfterTheRulesWereReadTheTouchHereHintShowsInstead()
	{
		// Seeding "tutorialRule" as 1 marks the rules as read, so the hint replaces the tutorial.
		Game.Start(() => Game.Seed("tutorialRule", 1));
		Assert.False(Scene.gui.TutRule.active);
		Assert.True(Scene.gui.TouchHere.active);
	}

	[Fact]
	public void TappingASpawnerPointDropsACoinAndTheFirstThrowBringsASweet()
	{
		Game.Start();
		Game.ClearBoard();
		int coins = LiveCoins(), sweets = SpawnedObjectManager.getPrizeList().Values.Count(go => go != null);
		// (240, 490) lies on a spawner point; one throw costs a coin and an allowance unit, earns
		// one level point and one hunger point, and drops one coin plus, on the first throw, one
		// sweet.
		Player.Tap(240, 490);
		Assert.Equal(49, CoinState.get());
		Assert.Equal(CoinState.ALLOW_COIN_MAX - 1, CoinState.getAllowCoinNum());
		Assert.Equal(1, LvState.getNowPoint());
		Assert.Equal(1.0f, HungryState.getHungryPoint());
		Assert.Equal(coins + 1, LiveCoins());
		Assert.Equal(sweets + 1, SpawnedObjectManager.getPrizeList().Values.Count(go => go != null));
		Assert.False(Scene.gui.TutRule != null && Scene.gui.TutRule.active);

		// Throws 2 through the sweets frequency add no sweet; the throw after them brings the
		// second one.
		for (int i = 2; i <= ParameterEditor.getSweetsSpawningFrequency(); i++) Player.Tap(240, 490);
		Assert.Equal(sweets + 1, SpawnedObjectManager.getPrizeList().Values.Count(go => go != null));
		Player.Tap(240, 490);
		Assert.Equal(sweets + 2, SpawnedObjectManager.getPrizeList().Values.Count(go => go != null));

		int left = CoinState.get();
		// (10, 10) hits no spawner point, so no coin is spent.
		Player.Tap(10, 10);
		Assert.Equal(left, CoinState.get());
	}

	[Fact]
	public void ThrowsUseUpTheAllowanceWhichRefillsWithTime()
	{
		Game.Start();
		Game.ClearBoard();
		// Alternates the spawner points at x 240 and 94. After ALLOW_COIN_MAX + 2 taps the last
		// two find no allowance, and only successful throws earn a point, so coins left equal 50
		// minus the points.
		for (int i = 0; i < CoinState.ALLOW_COIN_MAX + 2; i++) Player.Tap(i % 2 == 0 ? 240 : 94, 490);
		Assert.Equal(0, CoinState.getAllowCoinNum());
		Assert.Equal(50 - LvState.getNowPoint(), CoinState.get());
		// One second refills two allowance units.
		Player.Run(1.0f);
		Assert.Equal(2, CoinState.getAllowCoinNum());
	}

	[Fact]
	public void WithNoCoinsNothingDropsAndTheNoCoinSignShows()
	{
		// With one seeded coin, the first tap spends it and the second drops nothing, so only one
		// coin is on the board.
		Game.Start(() => Game.Seed("coin", 1));
		Game.ClearBoard();
		Player.Tap(240, 490);
		Player.Tap(94, 490);
		Assert.Equal(0, CoinState.get());
		Assert.Equal(1, LiveCoins());
		Assert.True(Scene.gui.NoCoin.active);
		// Game.Seconds reads the countdown text; the next free coin is due within a minute.
		Assert.InRange(Game.Seconds(CoinState.getCoinUpSec()), 1, 60);
	}

	[Fact]
	public void CoinsInTheFrontHoleAreCreditedWithTheirMessages()
	{
		Game.Start();
		Game.ClearBoard();
		int coins = CoinState.get();
		Game.DropAtFront(Game.spawner.coinSilverPrefab);
		Game.DropAtFront(Game.spawner.coinBigPrefab);
		Game.DropAtFront(Game.spawner.coinPrefab);
		Player.Run(1.5f);
		// Silver, big and plain coins credit 2, 5 and 1, and three coins together show the
		// three-coin message.
		Assert.Equal(coins + 2 + 5 + 1, CoinState.get());
		Assert.Contains("MessageCOIN3", Game.shown);

		// Plain coins retagged blue, red and box each bring their own message, and the final total
		// shows they add 2 between them to the earlier 8.
		foreach (string kind in new[] { "coinBlue", "coinRed", "coinBox" })
		{
			GameObject coin = Game.DropAtFront(Game.spawner.coinPrefab);
			coin.tag = kind;
			Player.Run(1.0f);
		}
		Player.Run(8.0f);
		Assert.Contains("MessageLONG", Game.shown);
		Assert.Contains("MessageBIG", Game.shown);
		Assert.Contains("MessageWALL", Game.shown);
		Assert.Equal(coins + 10, CoinState.get());
	}

	[Fact]
	public void ASweetInTheHoleJoinsTheCollectionAndTheBearEatsIt()
	{
		Game.Start();
		Game.ClearBoard();
		// Spawns one sweet, then waits up to 20 seconds for it to reach the hole and be counted.
		SweetsState.CreateSweets();
		Assert.True(Game.RunUntil(() => SweetsState.getAchievement() == 1, 20));
		// The collected sweet is the single one of the 60 slots whose count is 1.
		int index = Enumerable.Range(0, 60).First(i => SweetsState.getSweetsNum(i) == 1);
		// An "eating" object named with that slot index exists only while the bear is in the
		// Eating state.
		Assert.True(Game.RunUntil(() => Scene.kuma.getState() == KumaActionManager.State.Eating, 2));
		Assert.NotNull(GameObject.Find("eating" + index));
		Assert.True(Game.RunUntil(() => Scene.kuma.getState() == KumaActionManager.State.Normal, 5));
		Assert.Null(GameObject.Find("eating" + index));
		Player.Run(4);
		Assert.Contains("MessagePRIZEGET", Game.shown);
		// The prize message names the English name of the sweet just collected.
		Assert.Equal(ParameterEditor.getPrizeList()[index].PrizeNameEnglish, Scene.gui.PrizeMessageText.GetComponent<SpriteText>().Text);
	}

	[Fact]
	public void CoinsOffTheSideAreRemovedAndTheBearFloatsBackWhenItFalls()
	{
		Game.Start();
		Game.ClearBoard();
		// The coin and sweet are dropped off to either side and registered by hand, so their
		// removal from both lists can be checked by instance ID.
		GameObject side = Game.DropAtFront(Game.spawner.coinPrefab, 4.0f);
		GameObject sweet = Game.DropAtFront(ParameterEditor.getPrizeList()[0].PrizeObject, -4.0f);
		SpawnedObjectManager.addCoinList(side);
		SpawnedObjectManager.addPrizeList(sweet);
		int coinId = side.GetInstanceID(), sweetId = sweet.GetInstanceID();
		Player.Run(2);
		Assert.True(side == null && sweet == null);
		Assert.False(SpawnedObjectManager.getCoinList().ContainsKey(coinId));
		Assert.False(SpawnedObjectManager.getPrizeList().ContainsKey(sweetId));
		// Falling off the side credits nothing, so the balance stays at 50.
		Assert.Equal(50, CoinState.get());

		GameObject bear = GameObject.Find("Kuma");
		Vector3 home = bear.transform.position;
		// Below the board the bear starts rising within half a second and is home two seconds
		// later.
		bear.transform.position = new Vector3(0, -6, 9);
		Player.Run(0.5f);
		Assert.True(bear.transform.position.y > -6);
		Player.Run(2);
		Assert.Equal(home, bear.transform.position);

		// Far off to the side it is returned home within a single step.
		bear.transform.position = new Vector3(30, 0, 0);
		Player.Run(Player.Step);
		Assert.Equal(home, bear.transform.position);
	}

	[Fact]
	public void ExperienceRaisesTheLevelAndOpensDancesAndTheProgressIsKept()
	{
		Game.Start();
		// Ten throws give the ten points level 2 needs, and the gauge restarts from zero.
		for (int i = 0; i < 10; i++) Player.Tap(240, 490);
		Assert.Equal(2, LvState.getLv());
		Player.Run(0.2f);
		Assert.Equal("LV 2", Scene.gui.TextPlayerLevel.Text);
		Assert.Equal(0.0f, Scene.gui.GaugePlayerExp.Value);
		Assert.Contains("LevelUp", Game.shown);
		Assert.False(KumaLvState.isDanceUnlocked(1));
		Player.Run(3);
		Assert.Contains("MessageNEWDANCE", Game.shown);

		// The points stay cumulative across the restart: 10, not 0.
		Game.Restart();
		Assert.Equal(2, LvState.getLv());
		Assert.Equal(10, LvState.getNowPoint());
	}

	[Fact]
	public void ALevelUpRaisesTheHungerMaxKeepingTheMetersShare()
	{
		// The hunger key carries the save-version prefix. The seeded 39 points at level 4 sit one
		// short of level 5.
		Game.Start(() =>
		{
			Game.Seed("lv", 4);
			Game.Seed("point", 39);
			PlayerPrefs.SetFloat(Property.SaveVersion() + "hungry", 10.0f);
		});
		Player.Tap(240, 490);
		Assert.Equal(5, LvState.getLv());
		Assert.Equal(25.0f, HungryState.getHungryMax());
		// The old 10 is scaled by 25/20 and the throw adds 1: 10 * 25 / 20 + 1 = 13.5.
		Assert.Equal(10.0f * 25 / 20 + 1, HungryState.getHungryPoint());
	}

	[Fact]
	public void ThrowsFillTheMeterItsFaceFollowsAndRealTimeEmptiesIt()
	{
		Game.Start();
		GUIController g = Scene.gui;
		// Eleven throws move the face to Normal and bring up the fever tutorial; nine more fill
		// the meter.
		for (int i = 0; i < 11; i++) Player.Tap(i % 2 == 0 ? 240 : 94, 490);
		Player.Run(1);
		Assert.Equal("Normal", g.HungryFace.StateName);
		Assert.True(g.TutFever.active);
		Player.Run(5);
		for (int i = 0; i < 9; i++) Player.Tap(i % 2 == 0 ? 240 : 94, 490);
		Player.Run(2);
		Assert.True(HungryState.getFullFlag());
		Assert.Equal("Full", g.HungryFace.StateName);

		HungryState.save();
		// Backdating the saved hunger time by 2.5 hours makes the restart drain 2 * 5 from the
		// full 20, leaving 10.
		Game.Seed("hungryTime", System.DateTime.Now.AddHours(-2.5).Ticks.ToString());
		Game.Restart();
		Assert.Equal(20.0f - 2 * 5, HungryState.getHungryPoint());
	}

	[Fact]
	public void AFeverCoinOnAFullMeterStartsAFeverThatDrainsItAndEnds()
	{
		// Level 24 is seeded, the meter is forced full, and a fever coin is dropped at the front.
		Game.Start(() => Game.Seed("lv", 24));
		Game.ClearBoard();
		HungryState.addHungryPoint(1000000000.0f);
		Game.DropAtFront(Game.spawner.coinFeverPrefab);
		Assert.True(Game.RunUntil(() => Game.main.IsFever(false), 2));
		Assert.True(Game.RunUntil(() => Game.main.IsFever(true), 10));
		Assert.Contains("MessageFEVER", Game.shown);
		// During the fever the left wall rises above -1, the bear dances, fever music and a
		// spotlight start, and the bear camera becomes main.
		Assert.True(GameObject.Find("WallLeft").transform.localPosition.y > -1);
		Assert.Equal(KumaActionManager.State.Dancing, Scene.kuma.getState());
		Assert.NotNull(GameObject.Find("BGMFever(Clone)"));
		Assert.True(GameObject.Find("SpotLight(Clone)").light.enabled);
		Assert.True(GameObject.Find("KumaCameraCtrl").GetComponent<KumaCameraCtrl>().IsMain());

		Player.Run(5);
		Assert.True(HungryState.getHungryPoint() < HungryState.getHungryMax());
		// Fixing the random seed makes the next SetFeverCoin outcome repeatable. With false it
		// fails and shows Failure; with true it succeeds and shows Success.
		UnityEngine.Random.seed = 1;
		Assert.False(GameStateManager.getInstance().SetFeverCoin(Vector3.zero, false));
		Player.Run(0.1f);
		Assert.True(Scene.gui.FeverComboComponet.transform.Find("Failure").gameObject.active);
		Player.Run(1);
		Assert.True(GameStateManager.getInstance().SetFeverCoin(Vector3.zero, true));
		Player.Run(1);
		Assert.True(Scene.gui.FeverComboComponet.transform.Find("Success").gameObject.active);
		Assert.True(Game.RunUntil(() => GameStateManager.getInstance().GetFeverCount() == 2, 40));
		// Once the fever count reaches 2, the meter is back at its maximum.
		Assert.Equal(HungryState.getHungryMax(), HungryState.getHungryPoint(), 0);

		// When the fever ends the meter is empty, the wall returns to -1 and the normal music
		// plays.
		Assert.True(Game.RunUntil(() => !Game.main.IsFever(false), 40));
		Assert.Equal(0.0f, HungryState.getHungryPoint());
		Player.Run(2.5f);
		Assert.Contains("FeverEnd", Game.shown);
		Assert.Equal(-1, GameObject.Find("WallLeft").transform.localPosition.y, 3);
		Assert.NotNull(GameObject.Find("BGMTuiDawn(Clone)"));

		// In real time, a review request follows within 12 seconds.
		Player.realTime = true;
		Assert.True(Game.RunUntil(() => Game.Calls("AppHelper.goReview()"), 12));
	}
}
