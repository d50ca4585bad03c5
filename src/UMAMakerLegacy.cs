using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UMA;
using RootMotion.FinalIK;
using Object = UnityEngine.Object;

public class UMAMakerLegacy : MonoBehaviour
{
	public static UMAMakerLegacy instance { get; set; }
	public void SetCloth(UMADynamicAvatar avatar, UMAData umaData, UMACharacterSlotRecipe slotRecipe, CharacterData cdata, string specialConditions, bool willUpdateAvatar) { throw new NotImplementedException(); }
	public void RemoveCloth(UMADynamicAvatar avatar, UMAData umaData, UMACharacterSlotRecipe slotRecipe, CharacterData cdata, string specialConditions, bool willUpdateAvatar) { throw new NotImplementedException(); }
	public IEnumerator LoadRequiredAssets(CharacterData cdata, bool flag) { throw new NotImplementedException(); }
}
