/*
 * Checks the rules behind play by calling the state holders directly. Game.Start gives a fresh
 * scene, Game.Seed supplies saved values, and Player.Run is used only where time or a frame must
 * pass.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The rules that play rests on: the level table, the coin allowance and free coins, hunger, the bear's level and dances,
// sweets and their bonuses, the game state and touches.
public class RuleTests
{
	[Fact]
	public void LevelsNeedTenTwentyThenGrowingPointsAndStopAt999()
	{
		Game.Start();
		// Points are cumulative totals paired with the level reached. getPrePoint equals each
		// threshold, so it holds the points at which the current level began.
		int[] levelAt = { 10, 40, 60, 140, 180 };
		int[] expected = { 2, 5, 6, 10, 11 };
		int points = 0;
		for (int i = 0; i < levelAt.Length; i++)
		{
			while (points < levelAt[i]) { LvState.addNowPoint(); points++; }
			Assert.Equal(expected[i], LvState.getLv());
			Assert.Equal(levelAt[i], LvState.getPrePoint());
		}
		Assert.Equal(0.0f, LvState.getLvPer());
		LvState.addNowPoint();
		// One point past 180 gives 1/40, so level 12 is 40 points further on.
		Assert.Equal(1.0f / 40, LvState.getLvPer(), 4);

		// Seeded just below the caps: adding points past level 999 keeps the level at 999 and
		// stops points at 9999999, leaving the share at 1.
		Game.Start(() => { Game.Seed("lv", 998); Game.Seed("point", 9999990); });
		while (LvState.getLv() < 999) LvState.addNowPoint();
		LvState.addNowPoint();
		Assert.Equal(999, LvState.getLv());
		Assert.Equal(9999999, LvState.getNowPoint());
		Assert.Equal(1.0f, LvState.getLvPer());
		Player.Run(Player.Step);
		Assert.Equal(1.0f, Scene.gui.GaugePlayerExp.Value);
	}

	[Fact]
	public void TheAllowanceRefillsFasterInFeverAndNeedsCoins()
	{
		Game.Start(() => Game.Seed("coin", 1));
		// With one coin the allowance can be taken. Once the coin is spent, subAllowCoin fails
		// without taking a unit, leaving ALLOW_COIN_MAX - 1.
		Assert.True(CoinState.subAllowCoin());
		CoinState.sub();
		Assert.False(CoinState.subAllowCoin());
		Assert.Equal(CoinState.ALLOW_COIN_MAX - 1, CoinState.getAllowCoinNum());

		CoinState.add(10);
		for (int i = CoinState.getAllowCoinNum(); i > 0; i--) CoinState.subAllowCoin();
		Assert.False(CoinState.subAllowCoin());
		Assert.Equal(0, CoinState.getAllowCoinNum());
		// In fever mode 1.1 seconds refill 5 units, against 2 per second in normal play.
		CoinState.SetCoinSpawnModeFever();
		Player.Run(1.1f);
		Assert.Equal(5, CoinState.getAllowCoinNum());
	}

	[Fact]
	public void FreeCoinsComeBackEachMinuteOfRealTimeUpToFifty()
	{
		// 125 seconds since the last free coin give two whole minutes, 40 + 2 = 42, with the next
		// coin due 55 seconds later.
		Game.Start(() => { Game.Seed("coin", 40); Game.Seed("coinUpTime", DateTime.Now.AddSeconds(-125).Ticks.ToString()); });
		Assert.Equal(42, CoinState.get());
		Assert.InRange(Game.Seconds(CoinState.getCoinUpSec()), 1, 55);

		// An hour at 45 is capped at 50, and when full there is no countdown text. Spending one
		// coin restarts the countdown.
		Game.Start(() => { Game.Seed("coin", 45); Game.Seed("coinUpTime", DateTime.Now.AddHours(-1).Ticks.ToString()); });
		Assert.Equal(50, CoinState.get());
		Assert.Equal(string.Empty, CoinState.getCoinUpSec());
		Assert.Equal(string.Empty, Scene.gui.TextCoinUpCounter.Text);
		CoinState.sub();
		Player.Run(0.1f);
		Assert.InRange(Game.Seconds(Scene.gui.TextCoinUpCounter.Text), 1, 60);
	}

	[Fact]
	public void AFeverCountsOnlyTheCoinsWonWhileItLasts()
	{
		// Only additions between memoryCoinCount(true) and (false) count: 2 + 5 = 7. buy and sub
		// do not reduce it, and the 3 before and 6 after are left out.
		Game.Start();
		CoinState.add(3);
		CoinState.memoryCoinCount(true);
		CoinState.add(2);
		CoinState.buy(4);
		CoinState.sub();
		CoinState.add(5);
		CoinState.memoryCoinCount(false);
		CoinState.add(6);
		Assert.Equal(7, CoinState.getCoinCount());
	}

	[Fact]
	public void HungerStaysBetweenZeroAndAMaxThatGrowsWithTheLevel()
	{
		// Level 10 gives a maximum of 30. Points below zero clamp to 0, and overflowing points
		// clamp to the maximum.
		Game.Start(() => Game.Seed("lv", 10));
		Assert.Equal(30.0f, HungryState.getHungryMax());
		HungryState.addHungryPoint(-5);
		Assert.Equal(0.0f, HungryState.getHungryPoint());
		HungryState.addHungryPoint(1000000000.0f);
		Assert.Equal(30.0f, HungryState.getHungryPoint());
		Assert.True(HungryState.getFullFlag());
		Assert.Equal(1.0f, HungryState.getHungryRatio());
	}

	[Fact]
	public void AFeverDrainsTheMeterToZeroOverItsTimeLengthenedByTheBonus()
	{
		// Seeding sweets 12 to 14 as collected gives a 0.05 fever-time bonus.
		Game.Start(() => { Game.Seed("sweets12", 1); Game.Seed("sweets13", 1); Game.Seed("sweets14", 1); });
		Assert.Equal(0.05f, SweetsState.getBonusRatio(SweetsState.BONUS.FEVER_TIME));
		HungryTimer timer = GameObject.Find("HungryIntervalTimer").GetComponent<HungryTimer>();
		HungryState.addHungryPoint(1000000000.0f);
		Assert.True(timer.ReqFeverTime());
		// The checks fit a 21-second drain, twenty seconds lengthened by the bonus: half empty at
		// 10.5 s, above zero at 20.9 s and empty by 21.1 s.
		Player.Run(10.5f);
		Assert.Equal(10.0f, HungryState.getHungryPoint(), 1);
		Player.Run(10.4f);
		Assert.True(HungryState.getHungryPoint() > 0);
		Player.Run(0.2f);
		Assert.Equal(0.0f, HungryState.getHungryPoint());
		// After ReqNormal the meter no longer drains.
		timer.ReqNormal();
		HungryState.addHungryPoint(5);
		Player.Run(1.0f);
		Assert.Equal(5.0f, HungryState.getHungryPoint());
	}

	[Fact]
	public void TheBearsLevelFollowsThePointsAndDancesOpenWithThePlayersLevel()
	{
		// Level 4 with 65 points gives bear level 3, next at 90, share 0.375, and of the first
		// five dances only index 4 open.
		Game.Start(() => { Game.Seed("lv", 4); Game.Seed("point", 65); });
		Assert.Equal(3, KumaLvState.getKumaLv());
		Assert.Equal(90, KumaLvState.getNextPoint());
		Assert.Equal(0.375f, KumaLvState.getLvPer());
		Assert.Equal(new[] { false, false, false, false, true }, Enumerable.Range(0, 5).Select(KumaLvState.isDanceUnlocked));
		Assert.Equal(4.0f / 25, KumaLvState.getAchievementRate());

		// updateKumaLv alone shows no new-dance message. unlockAllDance raises the rate to 1 and
		// shows it, while index 24 still reads locked.
		KumaLvState.updateKumaLv();
		Player.Run(0.5f);
		Assert.DoesNotContain("MessageNEWDANCE", Game.shown);
		KumaLvState.unlockAllDance();
		Assert.Equal(1.0f, KumaLvState.getAchievementRate());
		Assert.False(KumaLvState.isDanceUnlocked(24));
		Player.Run(0.5f);
		Assert.Contains("MessageNEWDANCE", Game.shown);
	}

	[Fact]
	public void SweetsAppearByLevelAndCompletedRowsGiveGrowingBonuses()
	{
		Game.Start();
		// At level 1 only the first three sweet kinds spawn.
		for (int i = 0; i < 20; i++) SweetsState.CreateSweets();
		string[] names = Scene.All<Rigidbody>().Select(b => b.name).Where(n => n.StartsWith("sweets")).ToArray();
		Assert.Equal(20, names.Length);
		Assert.All(names, n => Assert.Contains(n, new[] { "sweets00", "sweets01", "sweets02" }));

		Assert.Equal(0.0f, SweetsState.getBonusRatio(SweetsState.BONUS.RED_COIN));
		// Filling slots 0–2 and 15–17 gives a red-coin bonus of 0.10 but no long-coin bonus, with
		// 6 of 60 collected.
		for (int i = 0; i < 3; i++) SweetsState.addSweetsNum(i, 1);
		for (int i = 15; i < 18; i++) SweetsState.addSweetsNum(i, 1);
		Assert.Equal(0.10f, SweetsState.getBonusRatio(SweetsState.BONUS.RED_COIN));
		Assert.Equal(0.0f, SweetsState.getBonusRatio(SweetsState.BONUS.LONG_COIN));
		Assert.Equal(6.0f / 60, SweetsState.getAchievementRate());
	}

	[Fact]
	public void TheMenuStateChangesAtTheNextFrameAndTouchesCountOnlyWhenTheyBegin()
	{
		Game.Start();
		GameStateManager manager = GameStateManager.getInstance();
		// The requested state applies only after a step, and in PRIZE state a tap throws nothing.
		manager.SetNextState(GameStateManager.STATE.PRIZE);
		Assert.Equal(GameStateManager.STATE.MAIN, manager.GetState());
		Player.Run(Player.Step);
		Assert.Equal(GameStateManager.STATE.PRIZE, manager.GetState());
		Player.Tap(240, 490);
		Assert.Equal(50, CoinState.get());

		Common.CustomTouch touch;
		Touch held = new Touch();
		held.position = new Vector2(5, 6);
		held.phase = TouchPhase.Began;
		// Only a touch in the Began phase is reported; the same touch once Moved is not.
		Input.SetTouches(held);
		Assert.True(Common.GetTouch(out touch));
		Assert.Equal(new Vector2(5, 6), touch.position);
		held.phase = TouchPhase.Moved;
		Input.SetTouches(held);
		Assert.False(Common.GetTouch(out touch));
		// Clears the fake touches so none linger.
		Input.SetTouches();
		// The values fit moving 80% of the way from 5 to 10, giving 9. At 95% the result, 9.75,
		// lies within 0.5 of the target and gives 10.
		Assert.Equal(9.0f, Common.RateMoveValue(5, 10, 0.8f, 0.5f));
		Assert.Equal(10.0f, Common.RateMoveValue(5, 10, 0.95f, 0.5f));
	}
}
