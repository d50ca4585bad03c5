/*
 * Drives scenes frame by frame through PlayerLoop and checks small visual effects: the opening
 * title's jolt, the upgrade panel's glitch sprites, a label pinned to a fighter's viewport point,
 * a status bar over the hips, a probe's per-frame log, a sliced fill meter, the MonoSingleton
 * lookup and a strict tolerance check. Each test loads its own scene with Run and reaches objects
 * by hierarchy path, and the two glitch tests share OpenUpgrades, which must set up a gang before
 * the main menu loads.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The small effects, each run by Unity's messages where its scene places it.
public class EffectsTests : GameTest
{
	/// <summary>
	/// The result is dereferenced at once, so a path with no active object throws
	/// NullReferenceException here instead of returning null.
	/// </summary>
	static Transform Find(string path)
	{
		return GameObject.Find(path).transform;
	}

	[Fact]
	public void TitleFlickersLeftThenRight()
	{
		Run("scene OpeningScreen");
		Transform title = Find("OpeningScreen/Title");
		float start = title.localPosition.x;

		// Punched left at once and back within 0.15 s, then right 0.75 s later, between two lefts.
		float left = 0f, right = 0f;
		// The first 40 frames keep the most negative offset seen, the later ones the most
		// positive, so one loop measures both punches.
		for (int frame = 0; frame < 85; frame++)
		{
			float dx = title.localPosition.x - start;
			if (frame < 40)
				left = Math.Min(left, dx);
			else
				right = Math.Max(right, dx);
			// By frame 80 the title must sit exactly at its start again, so the effect leaves no
			// drift.
			if (frame == 80)
				Assert.Equal(start, title.localPosition.x);
			PlayerLoop.Frame();
		}
		Assert.InRange(left, -0.05f, -0.02f);
		Assert.InRange(right, 0.01f, 0.03f);
	}

	// The main menu of a new gang with nothing in the way, with the upgrade panel open (the stats
	// panel with the glitch sprites).
	static void OpenUpgrades()
	{
		// The gift is marked received, the new-feature panel switched off and the promotion timer
		// restarted, so the daily reward is the only popup on the way to the footer.
		PlayerDataController pdata = PlayerDataController.instance;
		pdata.gangIndex = 0;
		pdata.AddMemberDefaultGang("Tester");
		pdata.didReceiveMechaBugmanSet = true;
		SaveData.instance.SetInt("NewFeatureCanShowAgain", 0);
		PromotionManager.instance.ResetTimer();
		Run("scene MainMenu");
		Assert.True(PlayerLoop.RunUntil(() => GameObject.Find("DailyRewardManager/DailyRewardPopup/OK") != null, 30f));
		Run("click DailyRewardManager/DailyRewardPopup/OK");
		// The footer is clicked only once canSetFocus is true, the point this code treats as the
		// end of the opening chain.
		Assert.True(PlayerLoop.RunUntil(() => MainMenuManager.instance.canSetFocus, 30f));
		Run("click MainMenu/Footer/UpgradeButton", "wait 0.5");
	}

	[Fact]
	public void GlitchSpriteIsDimmedAndPunchedForATenthOfASecond()
	{
		OpenUpgrades();
		UI2DSprite sprite = Find("UpgradesPopup/Glitch/Sprite1").GetComponent<UI2DSprite>();

		// Waits up to 30 s for the first dip; an iTween component is driving it, and 0.15 s later
		// alpha is back at exactly 1.
		Assert.True(PlayerLoop.RunUntil(() => sprite.alpha < 1f, 30f));
		Assert.InRange(sprite.alpha, 0.5f, 0.8f);
		Assert.NotNull(sprite.GetComponent<iTween>());
		PlayerLoop.Run(0.15f);
		Assert.Equal(1f, sprite.alpha);
	}

	[Fact]
	public void GlitchTestFlickersScaleAndTint()
	{
		OpenUpgrades();
		Transform sprite2 = Find("UpgradesPopup/Glitch/Sprite2");
		UI2DSprite sprite = sprite2.GetComponent<UI2DSprite>();

		int glitched = 0, plain = 0;
		// A frame with scale above the resting 0.56 counts as glitched and must stay within 0.57
		// to 0.6 with red near 1; any other frame must be exactly at rest with alpha 0.9, and
		// glitched frames must occur but be fewer.
		for (int frame = 0; frame < 200; frame++)
		{
			PlayerLoop.Frame();
			if (sprite2.localScale.x > 0.56f)
			{
				glitched++;
				Assert.InRange(sprite2.localScale.x, 0.57f, 0.6f);
				Assert.InRange(sprite.color.r, 0.85f, 1f);
			}
			else
			{
				plain++;
				Assert.Equal(new Vector3(0.56f, 0.56f, 0.56f), sprite2.localScale);
				Assert.Equal(0.9f, sprite.alpha);
			}
		}
		Assert.True(glitched > 0 && plain > glitched);
	}

	[Fact]
	public void LabelSitsAtItsFightersViewportPoint()
	{
		Run("scene effects");
		Transform fighter = Find("Fighter");

		fighter.position = new Vector3(-1f, 2f, 3f);
		PlayerLoop.Frame();

		// One frame is played first so the label's update has run; its world position is then
		// compared with the viewport point itself.
		Vector3 expected = Camera.main.WorldToViewportPoint(fighter.position);
		Assert.True(Vector3.Distance(expected, Find("Fighter/NameLabel").position) < 0.0001f);
	}

	[Fact]
	public void StatusBarStaysAboveTheHipsFacingTheCamera()
	{
		Run("scene effects");
		Camera.main.transform.rotation = Quaternion.Euler(20f, 30f, 0f);

		Find("Fighter/mixamorig:Hips").position = new Vector3(1f, 1f, 2f);
		Run("wait 0.1");

		Transform bar = Find("Fighter/StatusBar");
		// With the hips at (1, 1, 2) the bar sits at (1, 2, 0): one unit higher, with z set to 0.
		Assert.Equal(new Vector3(1f, 2f, 0f), bar.position);
		Assert.Equal(Camera.main.transform.rotation, bar.rotation);
		// The HP bar's order of -19 is above the frame's -20, so Unity draws the fill over the
		// frame.
		Assert.Equal(-20, bar.GetComponent<SpriteRenderer>().sortingOrder);
		Assert.Equal(-19, Find("Fighter/StatusBar/HPBar").GetComponent<SpriteRenderer>().sortingOrder);
	}

	[Fact]
	public void ProbeLogsItsColliderPositionEachFrame()
	{
		Run("scene effects");
		// The console is redirected for just two frames and restored in finally, so a throwing
		// frame cannot leave it redirected for later tests.
		StringWriter output = new StringWriter();
		TextWriter stdout = Console.Out;
		Console.SetOut(output);
		try
		{
			PlayerLoop.Frame();
			PlayerLoop.Frame();
		}
		finally
		{
			Console.SetOut(stdout);
		}

		string position = Find("Probe").position.ToString();
		// Splitting on the position's text counts its occurrences: two frames give three pieces,
		// and 3 - 1 = 2.
		Assert.Equal(2, output.ToString().Split(position).Length - 1);
	}

	[Fact]
	public void IndicatorShowsTheSliceForARatio()
	{
		Run("scene effects");
		SpriteRenderer indicator = Find("Indicator").GetComponent<SpriteRenderer>();
		FilledSpriteControllerLeftAlign meter = indicator.GetComponent<FilledSpriteControllerLeftAlign>();
		// The sprite starts zero wide; a ratio of 0.25 gives 50, so the full width is 200, and the
		// height stays 20.
		Assert.Equal(0f, indicator.sprite.rect.width);

		meter.UpdateFilledMeter(0.25f);
		Assert.Equal(50f, indicator.sprite.rect.width);
		Assert.Equal(20f, indicator.sprite.rect.height);

		meter.StartFillMeterCoroutine(0.5f);
		PlayerLoop.Run(0.3f);
		Assert.Equal(100f, indicator.sprite.rect.width);
	}

	[Fact]
	public void MonoSingletonFindsTheSceneInstanceOrMakesOne()
	{
		// A component already in the scene is returned as the instance.
		ProbeManager placed = new GameObject("ProbeManager").AddComponent<ProbeManager>();
		Assert.Same(placed, ProbeManager.instance);

		// Destroy takes effect at the end of the frame, so a frame is played before the next
		// lookup, which then makes a new object and returns that one on later calls.
		UnityEngine.Object.Destroy(placed.gameObject);
		PlayerLoop.Frame();
		ProbeManager made = ProbeManager.instance;

		Assert.NotSame(placed, made);
		Assert.Equal("Temp Instance of ProbeManager", made.name);
		Assert.Same(made, ProbeManager.instance);
	}

	[Fact]
	public void ToleranceIsStrict()
	{
		// -0.49 lies within a 0.5 tolerance but -0.5, on the limit, does not.
		Assert.True(MathExtension.isBetweenTolerance(-0.49f, 0.5f));
		Assert.False(MathExtension.isBetweenTolerance(-0.5f, 0.5f));
	}
}

// A manager of the MonoSingleton kind (none of the game's own managers derives from it).
public class ProbeManager : MonoSingleton<ProbeManager>
{
}
