/*
 * Drives a character stats-upgrade panel. It picks a character from whichever menu screen is
 * active and fills each StatsUpgradeElement with that character's stats, upgrade steps and prices.
 * It shows a half-body "glitch" portrait, loading every portrait sprite from an asset bundle the
 * first time one is needed. Left and right arrows step through the player's team members. While
 * the sprites load, a spinner shows, the header buttons are disabled and the arrow and customize
 * handlers do nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StatsUpgradeController : MonoBehaviour {

	public const string GLITCH_SPRITE_PATH = "Sprites/CharacterGlitchSprites/";
	public const string GLITCH_SPRITE_ALTER_PATH = "Sprites/GlitchSprites/";
	public const string GLITCH_SPRITE_PATH_MINION = "Sprites/UI3.0/VersusAndDialogSprites/Minions_Silhouette";

	/// <summary>
	/// Assigned in Awake, so the most recently awoken controller is the one other code reaches
	/// through this field.
	/// </summary>
	public static StatsUpgradeController instance;

	public UILabel name;
	public UILabel level;
	public StatsUpgradeElement[] statsUpgradeElements;
	public GlitchPrefabScript glitch;
	public List<Sprite> glitchSprites = new List<Sprite>();
	public List<Sprite> glitchSpritesMinion = new List<Sprite>();
	public GameObject leftArrow, rightArrow;
	public GameObject loadingSpinner;

	[HideInInspector] public CharacterData currentCharacter;
	/// <summary>
	/// Position of currentCharacter within the player's team member list, recomputed by
	/// UpdateArrows; -1 when it was not found.
	/// </summary>
	private int currentCharacterIndex = -1;
	/// <summary>
	/// True while LoadGlitchSpritesFromAssetbundle runs; the event handlers return early while it
	/// is set.
	/// </summary>
	[HideInInspector] public bool isLoadingGlitchSprites;

	private PlayerDataController _pdataController;
	/// <summary>
	/// Re-reads PlayerDataController.instance on each access until it is non-null, then keeps the
	/// cached reference.
	/// </summary>
	protected PlayerDataController pdataController { get { return _pdataController ?? (_pdataController = PlayerDataController.instance); } }

	private SCAssetBundleLoader _assetBundleLoader;
	/// <summary>
	/// Looks up the scene object named "AssetBundleLoader" on first use and caches its loader
	/// component.
	/// </summary>
	protected SCAssetBundleLoader assetBundleLoader { get { return _assetBundleLoader ?? (_assetBundleLoader = GameObject.Find("AssetBundleLoader").GetComponent<SCAssetBundleLoader>()); } }

	protected int userLevel { get { return pdataController.userLevel; } } 
	
	#region Initialization Methods
	void Awake() {
		if(instance == null || instance != this){
			instance = this;
		}
		InitializeElements();
	}

	/// <summary>
	/// Loads the portrait sprites one at a time, each waiting for the previous to finish, and
	/// appends them to the lists through the callbacks in the order they arrive.
	/// </summary>
	IEnumerator LoadGlitchSpritesFromAssetbundle(){
		isLoadingGlitchSprites = true;
		loadingSpinner.SetActive(true);
		HeaderScript.instance.EnableHeaderButtons(false);

		yield return StartCoroutine(assetBundleLoader.LoadSprite("char-half-body-sprite-bundle", "halfbody_alex", OnGlitchSpriteLoaded));
		yield return StartCoroutine(assetBundleLoader.LoadSprite("char-half-body-sprite-bundle", "halfbody_tyler", OnGlitchSpriteLoaded));
		yield return StartCoroutine(assetBundleLoader.LoadSprite("char-half-body-sprite-bundle", "halfbody_joey", OnGlitchSpriteLoaded));
		yield return StartCoroutine(assetBundleLoader.LoadSprite("char-half-body-sprite-bundle", "halfbody_jiro", OnGlitchSpriteLoaded));
		yield return StartCoroutine(assetBundleLoader.LoadSprite("char-half-body-sprite-bundle", "halfbody_allie", OnGlitchSpriteLoaded));
		yield return StartCoroutine(assetBundleLoader.LoadSprite("char-half-body-sprite-bundle", "halfbody_zodiac", OnGlitchSpriteLoaded));
		yield return StartCoroutine(assetBundleLoader.LoadSprite("char-half-body-sprite-bundle", "halfbody_joe", OnGlitchSpriteLoaded));
		yield return StartCoroutine(assetBundleLoader.LoadSprite("char-half-body-sprite-bundle", "halfbody_jose", OnGlitchSpriteLoaded));
		yield return StartCoroutine(assetBundleLoader.LoadSprite("char-half-body-sprite-bundle", "halfbody_oscar", OnGlitchSpriteLoaded));
		yield return StartCoroutine(assetBundleLoader.LoadSprite("char-half-body-sprite-bundle", "halfbody_jollie", OnGlitchSpriteLoaded));
		yield return StartCoroutine(assetBundleLoader.LoadSprite("char-half-body-sprite-bundle", "halfbody_patrick", OnGlitchSpriteLoaded));
		yield return StartCoroutine(assetBundleLoader.LoadSprite("char-half-body-sprite-bundle", "halfbody_mother", OnGlitchSpriteLoaded));
		yield return StartCoroutine(assetBundleLoader.LoadSprite("char-half-body-sprite-bundle", "halfbody_cat", OnGlitchSpriteLoaded));
		yield return StartCoroutine(assetBundleLoader.LoadSprite("char-half-body-sprite-bundle", "halfbody_ninja", OnGlitchSpriteLoaded));
		// Loads Minions_Silhouette1 through Minions_Silhouette12, twelve sprites, so list index 0
		// holds the first silhouette.
		for(int i = 1; i < 13; i++){
			yield return StartCoroutine(assetBundleLoader.LoadSprite("char-half-body-sprite-bundle", "Minions_Silhouette" + (i), OnGlitchSpriteMinionLoaded));
		}

		yield return new WaitForEndOfFrame();
		HeaderScript.instance.EnableHeaderButtons(true);
		loadingSpinner.SetActive(false);
		isLoadingGlitchSprites = false;
	}
	
	void OnGlitchSpriteLoaded(Sprite sprite){
		glitchSprites.Add(sprite);
	}
	
	void OnGlitchSpriteMinionLoaded(Sprite sprite){
		glitchSpritesMinion.Add(sprite);
	}
	
	void OnEnable(){
		UpdateElements();
		UpdateArrows();
	}
	
	/// <summary>
	/// Runs from Awake so each element has its child labels and slider before OnEnable pushes
	/// values into them, even if the element's own Awake has not run yet.
	/// </summary>
	void InitializeElements(){	
		int count = statsUpgradeElements.Length;
		for(int i = 0; i < count; i++){
			var element = statsUpgradeElements[i];
			element.Initialize();
		}
	}
	#endregion

	#region Update Methods
	/// <summary>
	/// Updates the UI element based on the current character.
	/// </summary>
	/// <param name="type">Type.</param>
	public void UpdateElement(CharacterData.StatType type){
		// Refreshes a single stat row after it changes, leaving maxPartition as it was; the lookup
		// gives null when no element has this type.
		var element = GetStatsUpgradeElement(type);
		element.currentStats = currentCharacter.GetTotalComputedStatFromUserLevelWithGachaAndItem(type);
		element.currentPartition = currentCharacter.GetStatUpgradePartition(type);
		element.statsAdded = currentCharacter.GetStatPerStatUpgradePartition(type);
		element.price = currentCharacter.GetStatUpgradePricePartition(type);
	}

	public void UpdateElements(){
		CharacterData cdata;
		 
		// The source character depends on the screen. Edit-team mode uses the last selected
		// member. A pending customize panel uses the customization manager's character and clears
		// the flag, so a later refresh falls back to the main menu selection. If there is no main
		// menu but a stage select screen exists, the first active member is used. With neither,
		// nothing changes.
		if(MainMenuManager.instance != null){
			if(MainMenuManager.instance.editTeamIsActive){
				cdata = TeamManager.instance.lastSelectedMember.cdata;
			} else if(MainMenuManager.instance.customizePanelIsActive){
				MainMenuManager.instance.customizePanelIsActive = false;
				cdata = CharacterCustomizationManager.instance.currentCharacterData;
			} else {
				cdata = MainMenuManager.instance.mainMenuSelectedMember;
			}
			UpdateElements(cdata);
		} else if (StageSelectScreenManagerV2.instance != null) {
			cdata = pdataController.GetActiveMember(0);
			UpdateElements(cdata);
		} 
	}

	public void UpdateElements(CharacterData cdata){
		// currentCharacter must be set before the loop and before UpdateArrows, which both read
		// it.
		currentCharacter = cdata;
		name.text = cdata.userName;
		level.text = Localization.Get("Level") + " " + cdata.level;

		// Runs as a coroutine, so the labels and stat rows below update at once while the portrait
		// may appear later, after the sprites load.
		StartCoroutine(SetGlitchSprite(cdata));
		
		int count = statsUpgradeElements.Length;
		for(int i = 0; i < count; i++){
			var element = statsUpgradeElements[i];
			// maxPartition is set before currentPartition because each setter recomputes the
			// slider fill as current divided by max.
			element.maxPartition = currentCharacter.GetMaxStatUpgradeFromCurrentLevel();
			element.currentStats = currentCharacter.GetTotalComputedStatFromUserLevelWithGachaAndItem(element.type);
			element.currentPartition = currentCharacter.GetStatUpgradePartition(element.type);
			element.statsAdded = currentCharacter.GetStatPerStatUpgradePartition(element.type);
			element.price = currentCharacter.GetStatUpgradePricePartition(element.type);
		}
	}

	/// <summary>
	/// Gets the stats upgrade element.
	/// </summary>
	/// <returns>The stats upgrade element.</returns>
	/// <param name="type">Type.</param>
	public StatsUpgradeElement GetStatsUpgradeElement(CharacterData.StatType type){
		// Linear scan that returns the first element whose type matches, or null if none does.
		int count = statsUpgradeElements.Length;
		for(int i = 0; i < count; i++){
			var element = statsUpgradeElements[i];
			if(element.type == type){
				return element;
			}
		}
		return null;
	}
	
	public IEnumerator SetGlitchSprite(CharacterData cdata){
		// An empty list means nothing has been loaded yet, so the first call triggers the full
		// bundle load and waits for it.
		if(glitchSprites.Count == 0){
			yield return StartCoroutine(LoadGlitchSpritesFromAssetbundle());
		}

		yield return new WaitForEndOfFrame();

		Sprite sprite = null;
		string modelName= CharacterListingData.instance.GetCharacterModelName(cdata);
		// Human sprites are matched by the text after the first underscore, ignoring case; a
		// sprite named halfbody_abc matches a character whose first name is "Abc".
		if(!modelName.Contains("Minion")){
			for(int i = 0; i < glitchSprites.Count; i++){
				string name = glitchSprites[i].name.Split('_')[1];
				if(name.ToLower() == cdata.characterFirstName.ToLower()){
					sprite = glitchSprites[i];
					break;
				}
			}
		} else {
			// Minions use their index clamped into the list range; with 12 sprites, an index of 15
			// picks sprite 11.
			int index = Mathf.Clamp(cdata.index, 0, glitchSpritesMinion.Count - 1);
			sprite = glitchSpritesMinion[index];
		}

		if(sprite != null){
			glitch.sprite1.sprite2D = sprite;
			glitch.sprite2.sprite2D = sprite;
			// Free aspect lets MakePixelPerfect apply the sprite's native size. Switching to
			// BasedOnHeight and setting height to 512 then scales the width so the native aspect
			// ratio is kept.
			glitch.sprite1.keepAspectRatio = UIWidget.AspectRatioSource.Free;
			glitch.sprite1.MakePixelPerfect();
			glitch.sprite1.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
			glitch.sprite1.height = 512;
			glitch.sprite2.keepAspectRatio = UIWidget.AspectRatioSource.Free;
			glitch.sprite2.MakePixelPerfect();
			glitch.sprite2.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
			glitch.sprite2.height = 512;
		}
	}
	
	public void UpdateArrows(){
		currentCharacterIndex = -1;

		// Matches by uid against the team member list to find where the shown character sits.
		for(int i = 0; i < pdataController.kTeamMembers.Count; i++){
			if(currentCharacter.uid == pdataController.kTeamMembers[i]){
				currentCharacterIndex = i;
				break;
			}
		}

		if(currentCharacterIndex == -1){
			Debug.LogError("CHARACTER NOT FOUND");
			return;
		}

		// With one member both arrows hide. Otherwise the first position hides the left arrow and
		// the last hides the right; with three members, index 2 shows only the left arrow.
		if(pdataController.kTeamMembers.Count == 1){
			leftArrow.SetActive(false);
			rightArrow.SetActive(false);
		} else {
			if(currentCharacterIndex == 0){
				leftArrow.SetActive(false);
				rightArrow.SetActive(true);
			} else if(currentCharacterIndex == pdataController.kTeamMembers.Count - 1){
				leftArrow.SetActive(true);
				rightArrow.SetActive(false);
			} else {
				leftArrow.SetActive(true);
				rightArrow.SetActive(true);
			}
		}
	}
	#endregion
	
	#region Event Handlers
	public void ChangeSelectedLeft(){
		if(isLoadingGlitchSprites){
			return;
		}

		// Uses the index stored by the last UpdateArrows call, then recomputes it for the new
		// character.
		UpdateElements(pdataController.GetMember(currentCharacterIndex - 1));
		UpdateArrows();
	}
	
	public void ChangeSelectedRight(){
		if(isLoadingGlitchSprites){
			return;
		}

		UpdateElements(pdataController.GetMember(currentCharacterIndex + 1));
		UpdateArrows();
	}
	
	public void OnClickCustomize(){
		if(isLoadingGlitchSprites){
			return;
		}

		// Opens the customization popup only in the MainMenu scene, with a button sound; elsewhere
		// the click does nothing.
		if(Application.loadedLevelName == "MainMenu"){
			AudioManager.instance.play_sfx("Audio/SFX/Button1", Vector3.zero, 1.0f);
			MainMenuManager.instance.ShowCharacterCustomizationPopup();	
		}
	}
	#endregion
}
