using UnityEngine;

/// <summary>
/// A hideout item of the main menu (a jukebox, ...) that the player buys once with cash. The menu
/// sets isUnlocked from the saved unlock map and freezes the item's animation during its intro.
/// </summary>
public class MainMenuUnlockable : MonoBehaviour
{
	public bool isUnlocked { get; set; }

	/// <summary>
	/// Pauses (false) or resumes (true) the animators of the item.
	/// </summary>
	public bool isAnimEnabled {
		set {
			Animator[] animators = GetComponentsInChildren<Animator>(true);
			for (int i = 0; i < animators.Length; i++) {
				animators[i].speed = value ? 1f : 0f;
			}
		}
	}
}
