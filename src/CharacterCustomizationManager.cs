using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UMA;
using RootMotion.FinalIK;
using Object = UnityEngine.Object;

public class CharacterCustomizationManager
{
	public static CharacterCustomizationManager instance { get; set; }
	public Camera characterCustomizationViewCamera { get; set; }
	public CharacterData currentCharacterData { get; set; }
	public bool isLoading { get; set; }
}
