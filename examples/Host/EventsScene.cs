/*
 * Adds scene parts to the main menu scene: two seasonal event objects under a GameEventsManager, a
 * GiftsManager, and the new-feature popup. Each is handed to the MainMenuManager already in the
 * scene. Both parts find that manager with FindObjectOfType, so the main menu must be built before
 * them.
 */
using UnityEngine;
using static Scenes;

// The main menu's seasonal events (each under the GameEventsManager that hands it its details), the
// free gift set, and the new-feature panel with its "don't show again" checkbox.
public static class EventsScene
{
	[ScenePart("mainmenu")]
	static void AddEvents()
	{
		// FindObjectOfType returns null when no active MainMenuManager exists, and the assignments
		// below would then throw.
		MainMenuManager menu = Object.FindObjectOfType<MainMenuManager>();

		GameObject events = new GameObject("GameEvents");
		events.AddComponent<GameEventsManager>();
		XmasEvent xmas = Child(events, "XmasEvent").AddComponent<XmasEvent>();
		AddPoster(xmas.gameObject, xmas.OnClickCloseButton);
		menu.xmasEvent = xmas;
		HalloweenEvent halloween = Child(events, "HalloweenEvent").AddComponent<HalloweenEvent>();
		AddPoster(halloween.gameObject, halloween.OnClickCloseButton);
		menu.halloweenEvent = halloween;

		menu.giftManager = new GameObject("GiftsManager").AddComponent<GiftsManager>();
	}

	// An event's poster, EventPanel/CenterAnchor/EventPoster, hidden until the event shows it.
	static void AddPoster(GameObject eventObject, EventDelegate.Callback onClose)
	{
		GameObject panel = Child(eventObject, "EventPanel");
		panel.SetActive(false);
		// The panel and the poster both start hidden, so showing an event means activating both.
		GameObject poster = Child(Child(panel, "CenterAnchor"), "EventPoster");
		poster.SetActive(false);
		Button(poster, "Close", onClose);
	}

	[ScenePart("mainmenu")]
	static void AddNewFeaturePanel()
	{
		MainMenuManager menu = Object.FindObjectOfType<MainMenuManager>();

		GameObject managerObject = new GameObject("NewFeatureManager");
		NewFeatureManager manager = managerObject.AddComponent<NewFeatureManager>();
		manager.panel = Child(managerObject, "NewFeaturePopup");
		manager.panel.SetActive(false);
		manager.centerAnchor = Child(manager.panel, "CenterAnchor");
		GameObject checkbox = Child(manager.centerAnchor, "DontShowAgain");
		// NGUI hit-tests colliders, so the checkbox needs one to be clicked.
		checkbox.AddComponent<BoxCollider>();
		manager.dontShowAgainCheckbox = checkbox.AddComponent<UIToggle>();
		// The manager's handler runs on every value change of the toggle.
		manager.dontShowAgainCheckbox.onChange.Add(new EventDelegate(manager.OnDontShowAgainCheckboxValueChange));
		Button(manager.centerAnchor, "Close", manager.OnClickCloseButton);
		menu.newFeatureManager = manager;
	}
}
