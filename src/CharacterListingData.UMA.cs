using System.Collections;
using UnityEngine;

/// <summary>
/// The main-menu characters: built by the scene's UMA maker, then made tappable and dressed.
/// </summary>
public partial class CharacterListingData
{
	public GameObject InstantiateMainMenuUMACharacter(CharacterData cdata)
	{
		return UMAMakerLegacy.instance.CreateCharacter(cdata);
	}

	/// <summary>
	/// Dresses the character and waits until UMACharacterMainMenu has set it up (layer 16, tag
	/// Player, capsule), which it does at the end of its first frame.
	/// </summary>
	public IEnumerator SetupMainMenuUMACharacter(GameObject go, CharacterData cdata)
	{
		UMACharacterMainMenu character = go.AddComponent<UMACharacterMainMenu>();
		UMAMakerLegacy.instance.DressCharacter(character, cdata);
		while (go != null && go.GetComponent<CapsuleCollider>() == null)
			yield return null;
	}
}
