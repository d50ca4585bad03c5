/*
 * Turns one line of host input into a simulated player action and returns any message text, which
 * is empty on success. Each command finds its target with GameObject.Find and acts on it through
 * SendMessage, a UIInput or the Input simulation. It then steps PlayerLoop one or more frames, so
 * scripts react before the next command runs. The dump command reads the resulting screen back as
 * text.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

// The host's commands: each drives the engine stand-in the way a player's input would.
public static class Commands
{
	public static string Execute(string line)
	{
		// Splits at the first space only, so "type NameInput John Smith" gives the command "type"
		// and the argument "NameInput John Smith"; a blank line gives parts[0] == "" and returns
		// nothing.
		string[] parts = line.Trim().Split(new[] { ' ' }, 2);
		string arg = parts.Length > 1 ? parts[1].Trim() : "";
		switch (parts[0])
		{
			case "":
				return "";
			case "click":
				{
					GameObject go = GameObject.Find(arg);
					if (go == null)
						return "no active object " + arg + "\n";
					UIButton button = go.GetComponent<UIButton>();
					Collider collider = go.GetComponent<Collider>();
					// The object counts as disabled if either its UIButton or its Collider is off;
					// an object with neither is still clicked.
					if ((button != null && !button.isEnabled) || (collider != null && !collider.enabled))
						return arg + " is disabled\n";
					// The frame after OnClick lets whatever the click started run once before the
					// command returns.
					go.SendMessage("OnClick");
					PlayerLoop.Frame();
					return "";
				}
			case "tap":
				{
					GameObject go = GameObject.Find(arg);
					if (go == null)
						return "no active object " + arg + "\n";
					if (Camera.main == null)
						return "no main camera in this scene\n";
					Collider collider = go.GetComponentInChildren<Collider>();
					// Aims at the collider's centre when a child has one, else at the transform
					// position; pressing and releasing each take a frame, so scripts see one frame
					// with the button down and one with it up.
					Vector3 point = Camera.main.WorldToScreenPoint(collider != null ? collider.bounds.center : go.transform.position);
					Input.SimulateMouse(0, true, point);
					PlayerLoop.Frame();
					Input.SimulateMouse(0, false, point);
					PlayerLoop.Frame();
					return "";
				}
			case "key":
				// Enum.Parse is case-sensitive and throws for a name that is not a KeyCode member,
				// so a misspelt key leaves Execute as an exception.
				Input.SimulateKeyDown((KeyCode)Enum.Parse(typeof(KeyCode), arg));
				PlayerLoop.Frame();
				return "";
			case "type":
				{
					string[] nameText = arg.Split(new[] { ' ' }, 2);
					GameObject go = GameObject.Find(nameText[0]);
					UIInput input = go != null ? go.GetComponent<UIInput>() : null;
					if (input == null)
						return "no active input " + nameText[0] + "\n";
					// Clearing first makes the typed text replace what the field held; with no
					// text after the name the field is left empty.
					input.value = "";
					foreach (char c in nameText.Length > 1 ? nameText[1] : "")
						input.TypeCharacter(c);
					PlayerLoop.Frame();
					return "";
				}
			case "pinch":
				{
					// Two fingers about the screen's centre, closing (in) or spreading (out) by 10 pixels a
					// frame each, for half a second.
					if (arg != "in" && arg != "out")
						return "pinch in or pinch out\n";
					float step = arg == "in" ? -10f : 10f;
					for (int i = 1; i <= 30; i++)
					{
						// For "in" the step is -10, so at i = 1 the fingers are at 640 ± 290 and
						// at i = 30 both reach 640; for "out" they end at 640 ± 600, that is 40
						// and 1240.
						float half = 300f + step * i;
						Input.SimulateTouches(Finger(640f - half, -step), Finger(640f + half, step));
						PlayerLoop.Frame();
					}
					return "";
				}
			case "wait":
				// The invariant culture makes "0.5" mean half a second under any locale.
				PlayerLoop.Run(float.Parse(arg, CultureInfo.InvariantCulture));
				return "";
			case "dump":
				return Dump();
			case "scene":
				Application.LoadLevel(arg);
				PlayerLoop.Frame();
				return "";
			case "quit":
				Application.Quit();
				return "";
			default:
				return "unknown command " + parts[0] + "\n";
		}
	}

	/// <summary>
	/// A moving touch at height 360 that moves dx pixels sideways per frame; deltaTime is the
	/// unscaled frame time.
	/// </summary>
	static Touch Finger(float x, float dx)
	{
		return new Touch { phase = TouchPhase.Moved, position = new Vector2(x, 360f), deltaPosition = new Vector2(dx, 0f), deltaTime = Time.unscaledDeltaTime };
	}

	// The screen: the loaded scene, the open popups and event posters, every active label with its text and every active
	// slider or progress bar with its value.
	public static string Dump()
	{
		StringBuilder sb = new StringBuilder();
		sb.Append("scene: ").Append(Application.loadedLevelName).Append('\n');
		foreach (GameObject go in PlayerLoop.SceneObjects().Where(g => g != null && g.activeInHierarchy))
		{
			// Any active object whose name ends in Popup or Poster, in any letter case, is listed
			// as a popup, whatever components it has.
			if (go.name.EndsWith("Popup", StringComparison.OrdinalIgnoreCase) || go.name.EndsWith("Poster", StringComparison.OrdinalIgnoreCase))
				sb.Append("popup: ").Append(PathOf(go.transform)).Append('\n');
			UILabel label = go.GetComponent<UILabel>();
			if (label != null && label.enabled && !string.IsNullOrEmpty(label.text))
				sb.Append(PathOf(go.transform)).Append(": ").Append(label.text.Replace("\n", "\\n")).Append('\n');
			UIProgressBar bar = go.GetComponent<UIProgressBar>();
			if (bar != null)
				sb.Append(PathOf(go.transform)).Append(": ").Append(bar.value.ToString("0.##", CultureInfo.InvariantCulture)).Append('\n');
		}
		return sb.ToString();
	}

	public static string PathOf(Transform t)
	{
		// Recurses up to the root, so Label under Popup under Canvas gives Canvas/Popup/Label.
		return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
	}
}
