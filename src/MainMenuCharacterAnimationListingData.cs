using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Which animation a main-menu member plays on each point of a gang scene. Lazily created
/// singleton that reads the listing once, on first access of instance.
/// </summary>
public class MainMenuCharacterAnimationListingData
{
	private const string MAIN_MENU_CHARACTER_ANIMATION_PATH = "TextAssets/MainMenuCharacterAnimationListing"; // Inside Resources

	private Dictionary<string, List<MainMenuManager.CharacterAnimationType>> animationMap = new Dictionary<string, List<MainMenuManager.CharacterAnimationType>>();

	private MainMenuCharacterAnimationListingData()
	{
		Initialize();
	}

	private static MainMenuCharacterAnimationListingData _instance = null;
	public static MainMenuCharacterAnimationListingData instance {
		get { return _instance ?? (_instance = new MainMenuCharacterAnimationListingData()); }
		// Assigning null makes the next get read the listing again.
		set { _instance = value; }
	}

	private void Initialize()
	{
		// Line 0 is the header (Leader,1,2,...: the scene's point names). Each later line is a scene
		// key (the gang leader's first name) followed by one animation name per point, in point order.
		string[] lines = (Resources.Load(MAIN_MENU_CHARACTER_ANIMATION_PATH) as TextAsset).text.Split('\n');
		for (int lineIndex = 1; lineIndex < lines.Length; lineIndex++) {
			if (string.IsNullOrEmpty(lines[lineIndex])) continue;

			string[] cells = lines[lineIndex].Split(',');
			List<MainMenuManager.CharacterAnimationType> animations = new List<MainMenuManager.CharacterAnimationType>();
			for (int i = 1; i < cells.Length; i++) {
				animations.Add((MainMenuManager.CharacterAnimationType)Enum.Parse(typeof(MainMenuManager.CharacterAnimationType), cells[i]));
			}
			animationMap.Add(cells[0], animations);
		}
	}

	/// <summary>
	/// The animation of the point with that index (0 for the point named "1") in the scene of that
	/// key. An unknown key or point logs an error and gives Idle, the pose of a stopped character.
	/// </summary>
	public MainMenuManager.CharacterAnimationType GetCharacterAnimationType(string leaderFirstName, int positionIndex)
	{
		List<MainMenuManager.CharacterAnimationType> animations;
		if (animationMap.TryGetValue(leaderFirstName, out animations) && positionIndex >= 0 && positionIndex < animations.Count) {
			return animations[positionIndex];
		}
		Debug.LogError("Main menu animation for " + leaderFirstName + " at point " + (positionIndex + 1) + " not found");
		return MainMenuManager.CharacterAnimationType.Idle;
	}
}
