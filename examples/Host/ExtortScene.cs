/*
 * Builds, when the mainmenu scene loads, the extortion map that MainMenuManager opens and the
 * hourly free cash widget, and wires each object it builds into the game script fields that expect
 * it. The map starts inactive, with its popup and every effect, label and sprite hidden, so only
 * the scripts turn them on. The districts come from a fixed table, one ExtortDistrict for each
 * row. Both builders are tagged ScenePart for mainmenu and use the Child, Label and Button helpers
 * from Scenes.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using static Scenes;

// The main menu's extortion map (its districts and the extortion popup), the extort button that opens
// it, and the hourly free cash label and button.
public static class ExtortScene
{
	// name, success rate (%), cooldown (hours), cash reward: one district opens per five stage levels,
	// so the stage listing's 40 stages open all 8.
	static readonly object[][] DISTRICTS = {
		new object[] { "Chinatown", 80f, 1f, 100 },
		new object[] { "Docks", 70f, 2f, 200 },
		new object[] { "Red Light District", 60f, 3f, 400 },
		new object[] { "Financial District", 50f, 4f, 800 },
		new object[] { "Uptown", 40f, 6f, 1600 },
		new object[] { "Harbor", 35f, 8f, 3200 },
		new object[] { "Old Town", 30f, 10f, 6400 },
		new object[] { "Casino Strip", 25f, 12f, 12800 },
	};

	[ScenePart("mainmenu")]
	static void AddExtortMap()
	{
		// FindObjectOfType gives null when the scene has no MainMenuManager, and the menu
		// assignments at the end then throw.
		MainMenuManager menu = Object.FindObjectOfType<MainMenuManager>();

		GameObject map = new GameObject("ExtortMap");
		// Deactivated before any component is added, so no script on it gets Awake or OnEnable
		// until its references are filled in.
		map.SetActive(false);
		ExtortMapController controller = map.AddComponent<ExtortMapController>();
		controller.animationDuration = 3f;
		controller.animationSmoothness = 1f;

		controller.districtsList = new List<ExtortDistrict>();
		GameObject districts = Child(map, "Districts");
		foreach (object[] values in DISTRICTS)
		{
			// Spaces are dropped only from the object name: "Red Light District" becomes
			// RedLightDistrict, while districtName keeps the spaces.
			GameObject districtObject = Child(districts, ((string)values[0]).Replace(" ", ""));
			ExtortDistrict district = districtObject.AddComponent<ExtortDistrict>();
			district.districtName = (string)values[0];
			// The casts unbox and must match the table's types exactly, so a rate written as 80
			// instead of 80f would throw InvalidCastException.
			district.successRate = (float)values[1];
			district.cooldownDuration = (float)values[2];
			district.cashReward = (int)values[3];
			// Each district's button calls that district's own OnClickExtort.
			district.extortButton = Button(districtObject, "ExtortButton", district.OnClickExtort);
			controller.districtsList.Add(district);
		}
		Button(map, "CloseMapButton", controller.CloseExtortConfirmation);

		// The extortion popup: progress bar, flashes, the district picture and the outcome.
		GameObject popup = Child(map, "ExtortPopup");
		popup.SetActive(false);
		controller.ExtortPopup = popup;
		controller.districtBG = Child(popup, "DistrictBG").AddComponent<UI2DSprite>();
		controller.progressBar = Child(popup, "ProgressBar").AddComponent<UISlider>();
		controller.failProgressBar = Child(popup, "FailProgressBar");
		controller.failProgressBar.SetActive(false);
		controller.SpritePanel = Child(popup, "SpritePanel");
		controller.sprites = new List<UI2DSprite>();
		// Six hidden slots, Sprite1 to Sprite6, added in order, so Sprite1 sits at index 0 of the
		// controller's list.
		for (int i = 1; i <= 6; i++)
		{
			UI2DSprite sprite = Child(controller.SpritePanel, "Sprite" + i).AddComponent<UI2DSprite>();
			sprite.gameObject.SetActive(false);
			controller.sprites.Add(sprite);
		}
		controller.EffectsPanel = Child(popup, "EffectsPanel").AddComponent<UIPanel>();
		controller.EffectsPanel.gameObject.SetActive(false);
		controller.CompletionEffectPanel = Child(popup, "CompletionEffectPanel").AddComponent<UIPanel>();
		controller.CompletionEffectPanel.gameObject.SetActive(false);
		controller.FailureEffectPanel = Child(popup, "FailureEffectPanel").AddComponent<UIPanel>();
		controller.FailureEffectPanel.gameObject.SetActive(false);
		UILabel completion = Label(popup, "CompletionLabel");
		completion.text = "SUCCESS";
		controller.CompletionLabel = completion.gameObject;
		controller.CompletionLabel.SetActive(false);
		UILabel failure = Label(popup, "FailureLabel");
		failure.text = "FAILED";
		controller.FailureLabel = failure.gameObject;
		controller.FailureLabel.SetActive(false);
		controller.extortionText = Label(popup, "ExtortionText");
		Button(popup, "ClosePopupButton", controller.CloseExtortPopup);

		// Sounds come from the scene's clips (missing art: blank placeholders).
		controller.SFXClips = new List<AudioClip> { Resources.Load<AudioClip>("Audio/SFX/Face hit 8") };
		controller.ambienceClips = new List<AudioClip> { Resources.Load<AudioClip>("Audio/SFX2.0/Extort ambience") };
		controller.extortionClip = Resources.Load<AudioClip>("Audio/SFX2.0/Extort");
		controller.successSFXClip = Resources.Load<AudioClip>("Audio/SFX2.0/Cash-Gold Rare");
		controller.failSFXClip = Resources.Load<AudioClip>("Audio/SFX2.0/Bet_Lose");

		// The menu's extort button goes in the footer the menu already has, and it opens the map
		// through menu.OpenExtortMap.
		menu.extortMap = map;
		GameObject extortButton = Child(menu.footer, "ExtortButton");
		menu.extortButton = Button(extortButton, menu.OpenExtortMap);
	}

	[ScenePart("mainmenu")]
	static void AddHourlyFreeCash()
	{
		GameObject freeCash = new GameObject("HourlyFreeCash");
		// Kept inactive while built and activated only at the end, so the script wakes only after
		// its label is set.
		freeCash.SetActive(false);
		HourlyFreeCash hourly = freeCash.AddComponent<HourlyFreeCash>();
		UILabel timeLabel = Label(freeCash, "Time");
		// An inspector field of the script ([SerializeField] private).
		typeof(HourlyFreeCash).GetField("timeLabel", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(hourly, timeLabel);
		Button(freeCash, "FreeCashButton", hourly.OnClickFreeCash);
		freeCash.SetActive(true);
	}
}
