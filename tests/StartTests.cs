using UnityEngine;
using Xunit;

public class StartTests
{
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
		Assert.Equal(0, PlayerLoop.errors);
	}
}
