// The start: prints what the player would see. Messages, panels, music, the bear and the lights as they change; the HUD
// after each typed line.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Polls a list of text probes and prints only the lines whose text changed; Hud prints the status
/// line separately. The constructor reads Scene.gui, so that field must be set before a View is
/// made.
/// </summary>
public class View
{
	/// <summary>
	/// Each probe returns the line to show, or null when there is nothing to show.
	/// </summary>
	readonly List<Func<string>> watched = new List<Func<string>>();
	/// <summary>
	/// Keyed by a probe's index in watched, and holds the text it returned on the previous Frame.
	/// </summary>
	readonly Dictionary<int, string> last = new Dictionary<int, string>();
	string lastHud;

	public View()
	{
		GUIController g = Scene.gui;
		// Distinct keeps an object that appears twice in MessageItems from getting two probes and
		// printing twice.
		foreach (GameObject m in g.MessageItems.Distinct())
		{
			GameObject shown = m;
			// The checks run in order: combo, prize, then fever while its count-up clip plays.
			// Otherwise a generic line strips "Message" from the object's name, so a name like
			// XMessage prints "message: X".
			watched.Add(() => !shown.active ? null
				: shown == g.FeverComboComponet ? "combo: " + (shown.transform.Find("Success").gameObject.active ? "success" : "failure")
				: shown == g.PrizeMessage ? "message: PRIZEGET " + g.PrizeMessageText.GetComponent<SpriteText>().Text
				: shown == g.FeverMessage && shown.animation.IsPlaying("MessageFeverCountUp") ? "message: FEVER x" + GameStateManager.getInstance().GetFeverCount()
				: "message: " + shown.name.Replace("Message", string.Empty));
		}
		watched.Add(() => Shown(g.FeverEnd, () => "fever over: coins won " + g.FeverEndNum.GetComponent<SpriteText>().Text));
		watched.Add(() => Shown(g.DanceName, () => "dance: " + g.DanceName.GetComponent<UIButton>().Text + " (tap to end)"));
		watched.Add(() => Shown(g.EndingMessage, () => "ending (press EndingMessage to finish)"));
		watched.Add(() => Shown(g.UraEndingMessage, () => "ura ending (press UraEndingMessage to finish)"));
		watched.Add(() => Shown(g.FeverCandyDialog, () => "dialog: use a fever candy? (press DialogYes or DialogNo)"));
		watched.Add(() => Shown(g.TutRule, () => "tutorial: how to play (tap anywhere when it has shown)"));
		watched.Add(() => Shown(g.TouchHere, () => "hint: touch here to drop coins"));
		watched.Add(() => Shown(g.TutFever, () => "hint: fill the bear up, then a fever coin starts a fever"));
		watched.Add(() => Shown(g.TutCollection, () => "hint: see your collection"));
		// The LevelUp flash is instantiated under Unity's "(Clone)" name and found only while it
		// exists.
		watched.Add(() => GameObject.Find("LevelUp(Clone)") != null ? "level up!" : null);
		watched.Add(() => Shown(g.CollectionPanel, () => Collection(g)));
		watched.Add(() => Shown(g.HelpPanel, () => "panel: help\n  " + Items(g.HelpScrollList.transform)));
		watched.Add(() => Shown(g.ShopPanel, () => "panel: shop\n  " + Items(g.ShopScrollList.transform)));
		watched.Add(() => Shown(g.OptionPanel, () => "panel: options  sound effects " + g.OptionSEButton.StateName + ", music " + g.OptionBGMButton.StateName
			+ ", vibration " + g.OptionVibeButton.StateName + ", screen lock " + g.OptionWakeLockButton.StateName));
		watched.Add(() => Shown(g.PrizeDetailPanel, () => "panel: sweet  " + g.PrizeDetailName.Text + ": " + g.PrizeDetailDescription.Text
			+ " (" + GameObject.Find("Explain").GetComponent<SpriteText>().Text + ")"));
		// If both tunes exist, fever is reported.
		watched.Add(() => "music: " + (GameObject.Find("BGMFever(Clone)") != null ? "fever" : GameObject.Find("BGMTuiDawn(Clone)") != null ? "home" : "none"));
		watched.Add(() => "bear: " + Scene.kuma.getState() + (GameObject.Find("Love") != null ? " (in love)" : string.Empty));
		watched.Add(() =>
		{
			string on = string.Join(" ", Scene.All<Animation>().Where(a => a.name.StartsWith("Speaker")).Select(a => a.name));
			return "speakers: " + (on.Length > 0 ? on : "none");
		});
		// Walls count as down at their start height of y -1 and as up at any point above it.
		watched.Add(() => "walls: " + (GameObject.Find("WallLeft").transform.localPosition.y > -1 ? "up" : "down"));
		watched.Add(() => "bear camera: " + (GameObject.Find("KumaCameraCtrl").GetComponent<KumaCameraCtrl>().IsMain() ? "on" : "off"));
		watched.Add(() => "spot light: " + (GameObject.Find("SpotLight(Clone)").light.enabled ? "on" : "off"));
	}

	/// <summary>
	/// Returns null for a missing or inactive object, so the text is built only while the object is
	/// visible.
	/// </summary>
	static string Shown(GameObject go, Func<string> text) { return go != null && go.active ? text() : null; }

	static string Items(Transform list)
	{
		var names = new List<string>();
		// Strips Unity's "(Clone)" suffix so instantiated list items print under their prefab
		// names.
		for (int i = 0; i < list.childCount; i++) names.Add(list.GetChild(i).name.Replace("(Clone)", string.Empty));
		return string.Join(", ", names);
	}

	static string Collection(GUIController g)
	{
		var dances = Scene.All<DanceListItemButton>().Select(d => d.label.Text);
		// Each row shows its three labels, adds a count only where the count text is non-empty,
		// then shows its star state and description.
		var rows = g.MenuScrollList.GetComponentsInChildren<PrizeListItem>().Select(r =>
			string.Join(", ", Enumerable.Range(0, 3).Select(j => r.label[j].Text + (r.count[j].Text.Length > 0 ? " " + r.count[j].Text : string.Empty)))
			+ " [" + r.star.StateName + ": " + r.description.Text + "]");
		string text = "panel: collection\n  dances " + g.mDancePercent.Text + ": " + string.Join(", ", dances)
			+ "\n  sweets " + g.mPrizePercent.Text + ":\n    " + string.Join("\n    ", rows);
		UraModeStatus ura = g.MenuScrollList.GetComponentInChildren<UraModeStatus>();
		if (ura != null)
		{
			text += "\n  ura " + g.mUraDanceLvText.Text + " stars " + ura.stars.Count(s => s.StateName == "On") + ", dance speed " + ura.text.Text;
		}
		if (GameObject.Find("EndingButton") != null) text += "\n  all collected: press EndingButton";
		return text;
	}

	/// <summary>
	/// A probe prints only when its text is non-null and differs from the previous frame. Nulls are
	/// stored too, so a message that hides and reappears prints again. For example, "combo:
	/// success", then null, then "combo: success" prints twice.
	/// </summary>
	public void Frame()
	{
		for (int i = 0; i < watched.Count; i++)
		{
			string now = watched[i]();
			string before;
			// On a probe's first call there is no entry, so before stays null and any non-null
			// text prints.
			last.TryGetValue(i, out before);
			last[i] = now;
			if (now != null && now != before) Console.WriteLine(now);
		}
	}

	public void Hud()
	{
		GUIController g = Scene.gui;
		string hud = "HUD hidden";
		// The HUD stays hidden while the face panel is off or the intro "Camera" clip from
		// Scene.BuildWorld is still playing.
		if (g.FacePanel.active && !Camera.main.animation.IsPlaying("Camera"))
		{
			float angle = g.HungryMetor.transform.eulerAngles.z;
			// eulerAngles.z runs from 0 to 360 and is folded into -180 to 180. For example, with
			// an offset of 0 and a range of 90, an angle of 315 becomes -45, giving (0 - (-45)) /
			// 90 = 0.5, or 50%.
			float hunger = (g.HungryMetorOffsetZ - (angle > 180 ? angle - 360 : angle)) / g.HungryMetorRotationRange;
			hud = "coins " + g.TextCoinNum.Text + (g.NoCoin.active ? " (no coins!)" : string.Empty)
				+ " | free coin in " + (g.TextCoinUpCounter.Text.Length > 0 ? g.TextCoinUpCounter.Text : "-")
				+ " | throws " + g.TopPanelCoins.Count(c => c.renderer.enabled)
				+ " | " + g.TextPlayerLevel.Text + " exp " + g.TextPlayerExp.Text
				+ " | hunger " + Mathf.RoundToInt(hunger * 100) + "% " + g.HungryFace.StateName
				+ (g.FeverCandy.active ? " | fever candy " + g.FeverCandy.GetComponentInChildren<SpriteText>().Text : string.Empty)
				+ "\n  " + string.Join(" ", new[] { "Score", "Lv", "Point", "KumaLv", "KumaPoint" }.Select(n => n + " " + GameObject.Find(n).guiText.text));
		}
		// The HUD prints only when its whole text differs from the last one printed.
		if (hud != lastHud) Console.WriteLine(hud);
		lastHud = hud;
	}
}
