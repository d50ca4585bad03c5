using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UMA;
using RootMotion.FinalIK;
using Object = UnityEngine.Object;

public class RandomCharacterStatListingData
{
	public static RandomCharacterStatListingData instance { get; set; }
	public float GetCharacterStatInfoPercentage(CharacterStatType characterStatType, CharacterData.StatType type) { throw new NotImplementedException(); }
}
