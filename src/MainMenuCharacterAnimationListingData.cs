using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UMA;
using RootMotion.FinalIK;
using Object = UnityEngine.Object;

public class MainMenuCharacterAnimationListingData
{
	public static MainMenuCharacterAnimationListingData instance { get; set; }
	public MainMenuManager.CharacterAnimationType GetCharacterAnimationType(string leaderFirstName, int positionIndex) { throw new NotImplementedException(); }
}
