using System.Collections;
using UnityEngine;

/// <summary>
/// The customize panel of the main menu (absent elsewhere, where instance stays null). When the
/// panel opens it takes the character shown in the upgrade panel, switches on its view camera and
/// loads a preview of that character in front of it; isLoading holds while the preview loads.
/// </summary>
public class CharacterCustomizationManager : MonoBehaviour
{
	public static CharacterCustomizationManager instance { get; set; }

	public Camera characterCustomizationViewCamera;
	public Transform characterHolder;

	public CharacterData currentCharacterData { get; private set; }
	public bool isLoading { get; private set; }

	private GameObject preview;

	void Awake()
	{
		instance = this;
	}

	void OnEnable()
	{
		currentCharacterData = StatsUpgradeController.instance.currentCharacter;
		characterCustomizationViewCamera.gameObject.SetActive(true);
		StartCoroutine(LoadPreview());
	}

	void OnDisable()
	{
		isLoading = false;
		// The camera may already be gone when the whole scene is unloaded.
		if (characterCustomizationViewCamera != null) {
			characterCustomizationViewCamera.gameObject.SetActive(false);
		}
		if (preview != null) {
			Destroy(preview);
			preview = null;
		}
	}

	IEnumerator LoadPreview()
	{
		isLoading = true;
		yield return StartCoroutine(MainMenuManager.instance.umaMaker.LoadRequiredAssets(currentCharacterData, false));
		preview = CharacterListingData.instance.InstantiateMainMenuUMACharacter(currentCharacterData);
		if (preview != null) {
			yield return StartCoroutine(CharacterListingData.instance.SetupMainMenuUMACharacter(preview, currentCharacterData));
			StaticUtilities.CopyTransformValues(preview.transform, characterHolder);
		}
		isLoading = false;
	}
}
