/*
 * Runs the headquarters main menu. Start loads a gang scene prefab from an asset bundle, picked by
 * the gang leader's first name, or by a random character when that name is "Ninja". It then
 * adjusts the scene's lights and shaders, maps its numbered "Points" children to player positions,
 * places the unlockable props and starts the opening sequence. That sequence loads the active
 * members onto random free points and steps through a chain of popups before enabling the footer.
 * Each frame, Update handles the back key, pinch zoom and click selection. canSetFocus and
 * isClickingNGUI are shared gates that decide whether a click may select a member or prop. Most
 * confirmation popups use a pair of callbacks: the Yes handler sets a flag and hides the popup,
 * and the close handler acts only if that flag is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainMenuManager : MonoBehaviour {
	/// <summary>
	/// Start sets this only while it is null, so the first MainMenuManager to start keeps it.
	/// </summary>
	public static MainMenuManager instance;

	/// <summary>
	/// Start rebuilds this from the scene's "Points" children, so any array set in the Inspector is
	/// replaced.
	/// </summary>
	public Transform[] playerPositions;
	public List<MainMenuCharacter> mainMenuCharacters = new List<MainMenuCharacter>();
	/// <summary>
	/// Resting positions of the gold items, captured in Start. Both the gold and the bucks item at
	/// the same index are snapped to the position at that index.
	/// </summary>
	public List<Vector3> itemPositions = new List<Vector3>();
	/// <summary>
	/// Only the entry at greySceneIndex is used: the opening sequence deactivates it partway
	/// through its fade.
	/// </summary>
	public List<GameObject> greyScenes = new List<GameObject>();

	/// <summary>
	/// Starts as the main camera position. PinchZoom changes only z, clamped to [-5.5, -2.5], and
	/// writes it back to the camera.
	/// </summary>
	private Vector3 offset;
	private float touchDelta;
	private float speedTouch0;
	private float speedTouch1;

	/// <summary>
	/// Units of camera z per second while a pinch is detected.
	/// </summary>
	private float zoomSpeed = 10f;
	/// <summary>
	/// Each of the two touches must move faster than this many screen pixels per second for a pinch
	/// to count.
	/// </summary>
	private float minPinchSpeed = 5f;
	/// <summary>
	/// Added to the change in finger distance before it is compared with 0.5, so the spread needs
	/// to shrink by at least 4.5 pixels to count as pinching in.
	/// </summary>
	private float varianceInDistances = 5f;
	private Vector2 previousDistance = new Vector2(0f, 0f);
	private Vector2 initialTouchDistance = new Vector2(0f, 0f);

	public GameObject settingsPopUp;
	public GameObject storePopUp;

	public GameObject bgmOn;
	public GameObject bgmOff;
	public GameObject sfxOn;
	public GameObject sfxOff;

	public UILabel nameLabel;
	public UILabel nameLabel_Upgrade;

	public UISliderController attackSlider;
	public UISliderController defenseSlider;
	public UISliderController staminaSlider;
	public UISliderController healthSlider;
	public UISliderController loyaltySlider;
	public UISliderController braverySlider;

	public UILabel attackNumber;
	public UILabel defenseNumber;
	public UILabel healthNumber;
	public UILabel staminaNumber;
	public UILabel loyaltyNumber;
	public UILabel braveryNumber;

	public UILabel attackUpgrade;
	public UILabel defenseUpgrade;
	public UILabel healthUpgrade;
	public UILabel staminaUpgrade;
	public UILabel loyaltyUpgrade;
	public UILabel braveryUpgrade;

	public GameObject goldPanel;
	public GameObject bucksPanel;
	public List<GameObject> bucksItems;
	public List<GameObject> goldItems;

	/// <summary>
	/// OnCloseInsufficientCashPopup sets this to true before opening the bucks store. The store
	/// show coroutines clear it 0.2 s after they start.
	/// </summary>
	public bool isAnimating;

	public GameObject mainMenu;
	public GameObject statsFrame;

	public GameObject gameCenterButton;

	//headers and buttons
	public HeaderScript header;
	public GameObject footer;
	public UIButton settingsButton;
	public UIButton upgradeButton;
	public UIButton extortButton;
	public UIButton gambleButton;
	public UIButton fightButton;

	public PanelType panelTpye = PanelType.None;

	public GameObject extortMap;
	public GameObject shade;

	public GameObject scenePrefab;
	public GameObject upgradeBar;

	private GameObject indicator;

	/// <summary>
	/// Checked by SetFocus after its delay. It is false during the opening sequence, while the
	/// unlock purchase popup is open, and once the stage map is requested.
	/// </summary>
	public bool canSetFocus = true;

	List<int> _availablePositionIndeces;
	/// <summary>
	/// Built on first read from StaticUtilities.GetRandomNonRepeatingNumbers over
	/// 0..playerPositions.Length-1, with positionExceptions passed in. It therefore must not be
	/// read before Start has filled playerPositions. LoadModels resets it to null so each reload
	/// gets a new draw, then removes the entries it used.
	/// </summary>
	public List<int> availablePositionIndeces {
		get {
			if (_availablePositionIndeces == null) {
				_availablePositionIndeces = StaticUtilities.GetRandomNonRepeatingNumbers (0, playerPositions.Length - 1, positionExceptions);
			}
			return _availablePositionIndeces;
		}
	}

	int positionIndex;

	public GameObject grandCollider;
	public GameObject upgradesPanel;
	/// <summary>
	/// Read by OnCloseInsufficientCashPopup to decide which panel to hide before opening the store.
	/// </summary>
	public bool upgradesPanelIsActive;

	public GameObject customizePanel;
	public bool customizePanelIsActive;

	public GameObject petPanel;
	public bool petPanelIsActive;

	public GameObject editTeamPopUp;
	public bool editTeamIsActive;

	public GameObject newTroopsPopup;
	public bool newTroopsIsActive;

	public StatsUpgradeController statsUpgradeController;
	public NewFeatureManager newFeatureManager;
	public GiftsManager giftManager;

	public FBLikesEvent fbLikesEvent;
	public XmasEvent xmasEvent;
	public HalloweenEvent halloweenEvent;

	protected PlayerDataController _playerDataController;
	/// <summary>
	/// Lazily caches PlayerDataController.instance. A null result is not stored, so later reads
	/// look it up again.
	/// </summary>
	protected PlayerDataController playerDataController {
		get { return _playerDataController ?? ( _playerDataController = PlayerDataController.instance ); }
	}

	/// <summary>
	/// Set by UpgradeStats. ShowObjects reads it once to refresh the stat labels, then clears it.
	/// </summary>
	bool hasBeenUpgraded;

	public CharacterData mainMenuSelectedMember;

	public bool isClickingNGUI;

	int greySceneIndex;

	public DailyRewardManager dailyReward;

	/// <summary>
	/// Set in Start when the leader's first name is "Ninja". While it is true, unlockable points,
	/// member animations and position exceptions are keyed by ninjaSceneKey instead of the default
	/// leader.
	/// </summary>
	bool isNinjaScene;
	int ninjaSceneIndex;
	/// <summary>
	/// The first space-separated word of the randomly chosen scene character's characterName: a
	/// name "Alpha Beta" gives "Alpha".
	/// </summary>
	string ninjaSceneKey {
		get {
			return CharacterListingData.instance.GetCharacterByIndex(ninjaSceneIndex).characterName.Split(' ')[0];
		}
	}

	GameObject _loadingIndicator;
	/// <summary>
	/// Looked up once as the child "BottomLeftLoadingIndicator" of this object's parent.
	/// </summary>
	protected GameObject loadingIndicator {
		get { return _loadingIndicator ?? ( _loadingIndicator = transform.parent.Find("BottomLeftLoadingIndicator").gameObject ); }
	}

	public bool isTest;

	Dictionary<string, UnlockableCharacterData> _unlockableCharacterDataMap;
	/// <summary>
	/// Parsed on first read from a comma-separated text asset. Row 0 is the header, whose columns
	/// from index 3 onward are scene keys. Each later row becomes one entry keyed by its first
	/// column, so a repeated first column makes Dictionary.Add throw.
	/// </summary>
	public Dictionary<string, UnlockableCharacterData> unlockableCharacterDataMap {
		get {
			if (_unlockableCharacterDataMap == null) {
				_unlockableCharacterDataMap = new Dictionary<string, UnlockableCharacterData>();
				string[] rows = (Resources.Load("TextAssets/UnlockableCharactersListing") as TextAsset).text.Split('\n');
				string[] rowKey = rows[0].Split(',');
				for (int i = 1; i < rows.Length; i++) {
					string[] rowValue = rows[i].Split(',');
					UnlockableCharacterData unlockableCharacterData = new UnlockableCharacterData(rowKey, rowValue);
					_unlockableCharacterDataMap.Add(rowValue[0], unlockableCharacterData);
				}
			}
			return _unlockableCharacterDataMap;
		}
	}

	int[] _pointExceptions;
	/// <summary>
	/// One point number per unlockable, in dictionary order, for the current scene key. GetPoint
	/// gives -1 when an unlockable has no column for that key. The array is cached on first read,
	/// so isNinjaScene and ninjaSceneIndex must already be set by then; Start sets them before
	/// LoadModels first reads this.
	/// </summary>
	public int[] positionExceptions {
		get {
			if (_pointExceptions == null) {
				_pointExceptions = new int[unlockableCharacterDataMap.Count];
				int i = 0;
				foreach (var ucd in unlockableCharacterDataMap.Values) {
				    if (!isNinjaScene) {
                        _pointExceptions[i++] = ucd.GetPoint(playerDataController.GetDefaultGangLeader().modelName);
				    } else {
				        _pointExceptions[i++] = ucd.GetPoint(ninjaSceneKey);
				    }
				}
			}
			return _pointExceptions;
		}
	}

	SCAssetBundleLoader _assetBundleLoader;
	/// <summary>
	/// Found by object name "AssetBundleLoader" on first read, then cached.
	/// </summary>
	protected SCAssetBundleLoader assetBundleLoader {
		get {
			return _assetBundleLoader ?? (_assetBundleLoader = GameObject.Find("AssetBundleLoader").GetComponent<SCAssetBundleLoader>());
		}
	}

	/// <summary>
	/// Everything after the bundle load depends on OnGangSceneLoaded having set scenePrefab. The
	/// opening sequence runs only after this setup completes.
	/// </summary>
	IEnumerator Start()
	{
		if( instance == null )
		{
			instance = this;
		}

		dailyReward = GameObject.Find("DailyRewardManager").GetComponent<DailyRewardManager>();

		// Captured before any zoom, so the first pinch starts from the camera's initial z.
		offset = Camera.main.transform.position;

		// Stays visible until the opening sequence hides it while the screen is faded to black.
		loadingIndicator.SetActive(true);

		string leaderFirstName = CharacterListingData.instance.GetCharacterByIndex(playerDataController.gangIndex).characterFirstName;

		// Random.Range with ints excludes its maximum, so with 17 characters the scene character
		// index falls in 0..13.
		if (leaderFirstName == "Ninja") {
			isNinjaScene = true;
			ninjaSceneIndex = Random.Range(0, CharacterListingData.instance.characterMap.Count - 3);
			string ninjaLeaderFirstName = CharacterListingData.instance.GetCharacterByIndex(ninjaSceneIndex).characterFirstName;
            // LoadPrefab hands the loaded prefab to OnGangSceneLoaded, which instantiates it.
            // After one more frame the bundle is unloaded, because the instance now exists.
            yield return StartCoroutine(assetBundleLoader.LoadPrefab("gang-scene-" + ninjaLeaderFirstName.ToLower () + "-bundle", "Scene_" + ninjaLeaderFirstName, OnGangSceneLoaded));
            yield return new WaitForEndOfFrame ();
            AssetBundles.AssetBundleManager.UnloadAssetBundle("gang-scene-" + ninjaLeaderFirstName.ToLower() + "-bundle");
		} else {
			string gangLeaderFirstName = CharacterListingData.instance.GetCharacterByIndex(playerDataController.gangIndex).characterFirstName;
            yield return StartCoroutine(assetBundleLoader.LoadPrefab("gang-scene-" + gangLeaderFirstName.ToLower () + "-bundle", "Scene_" + gangLeaderFirstName, OnGangSceneLoaded));
            yield return new WaitForEndOfFrame ();
            AssetBundles.AssetBundleManager.UnloadAssetBundle("gang-scene-" + gangLeaderFirstName.ToLower() + "-bundle");
		}

		yield return new WaitForEndOfFrame();
		// Enabled directional lights in the loaded scene are switched off, and other enabled
		// lights stay on. A single directional light from Resources is then added in their place.
		Light[] lights = scenePrefab.GetComponentsInChildren<Light>();
		for (int i = 0; i < lights.Length; i++) {
			if (lights[i].enabled) {
				lights[i].enabled = !(lights[i].type == LightType.Directional);
			}
		}
		Light l = ( Instantiate(Resources.Load("Prefabs/MainMenuElements/SceneDirectionalLight")) as GameObject ).GetComponent<Light>();
		Transform pointTrans = scenePrefab.transform.FindChild("Points");
		// Bound only when the scene root has a LightmapLink, and waited on before the shader pass
		// below.
		LightmapLink lLink = scenePrefab.GetComponent<LightmapLink>();
		if (lLink != null) {
			yield return StartCoroutine(lLink.BindInfo());
		}
		yield return new WaitForEndOfFrame();

		// For each renderer carrying lightmap info, every shared material is switched to the
		// static mobile shader. Because the materials are shared, the change reaches every
		// renderer that uses them.
		MeshRenderer[] gangSceneRenderers = scenePrefab.GetComponentsInChildren<MeshRenderer>();
		for (int i = 0; i < gangSceneRenderers.Length; i++) {
			if (gangSceneRenderers [i] == null || gangSceneRenderers [i].sharedMaterial == null) {
				continue;
			}
			var usedShaderName = gangSceneRenderers [i].sharedMaterial.shader.name;
			for (int j = 0; j < gangSceneRenderers [i].sharedMaterials.Length; j++) {
				S3Lightmaps.LightmapInfo lightmapInfo = gangSceneRenderers [i].GetComponent<S3Lightmaps.LightmapInfo> ();
				if (lightmapInfo != null && lightmapInfo.hasInfo) {
					gangSceneRenderers [i].sharedMaterials [j].shader = Shader.Find ("FuzzyLogic Studios/Mobile AAA (Static)");
				}
			}
		}

		//assign all possible player positions
		Transform[] tplayerPositions = pointTrans.GetComponentsInChildren<Transform> (true);

		// GetComponentsInChildren includes pointTrans itself, hence Length-1 slots. Each direct
		// child is stored by its name read as a 1-based number: a child named "3" goes to index 2.
		// The names must therefore be the integers 1..N.
		playerPositions = new Transform[ tplayerPositions.Length-1 ];

		for(int i = 0; i < tplayerPositions.Length; i++ )
		{
			if (tplayerPositions [i].parent == pointTrans) {
				playerPositions [int.Parse (tplayerPositions [i].name) - 1] = tplayerPositions [i];
			}
		}

		//save all position of positions for displaying of items (gold/bucks)
		for( int i = 0; i < goldItems.Count; i++ )
		{
			// Appended on every Start, in goldItems order, so index i of itemPositions matches
			// goldItems[i] and bucksItems[i].
			itemPositions.Add( goldItems[i].transform.position );
		}

		// Entering the menu resets the stat bonus multiplier. If a multiplayer session flag is
		// still set, it is cleared and Photon is disconnected.
		playerDataController.adsStatBonusMultiplier = 1f;
		if (MultiplayerManager.isMultiplayer) {
			MultiplayerManager.isMultiplayer = false;
			PhotonNetwork.Disconnect ();
		}

		// Must run after playerPositions is filled, because each unlockable is placed on one of
		// those points.
		LoadUnlockables();

		// Started by name so it shares the string-based coroutine handling used elsewhere in this
		// class.
		StartCoroutine("OpeningSequenceCoroutine");
	}

	/// <summary>
	/// Callback for LoadPrefab. It keeps a scene instance rather than the bundle asset, so the
	/// bundle can be unloaded afterwards.
	/// </summary>
	void OnGangSceneLoaded(GameObject gangScene) {
		scenePrefab = Instantiate<GameObject> (gangScene);
	}

	void Update()
	{
		// The back key (Escape) asks for confirmation before the application quits.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			GenericPopupManager.instance.ShowExitInGamePopup("ARE YOU SURE YOU WANT TO QUIT?", OnConfirmExitGameYes, null, null);
		}
		PinchZoom();
		ChangeFocus();
	}

	public void OpenExtortMap()
	{
		extortMap.gameObject.SetActive( true );
	}

	public void closeExtortMap()
	{
		extortMap.gameObject.SetActive( false );
	}

	/// <summary>
	/// Instantiates each unlockable's prefab and restores its lock state from the saved map by
	/// name. Each one is copied onto the point it lists for the current scene key. Every unlockable
	/// therefore needs a point column for that key.
	/// </summary>
	public void LoadUnlockables() {
		string defaultGangLeaderName = playerDataController.GetDefaultGangLeader().modelName;
		foreach (var ucd in unlockableCharacterDataMap.Values) {
			GameObject go = ucd.Create();
			MainMenuUnlockable mu = go.GetComponent<MainMenuUnlockable>();
			mu.isUnlocked = playerDataController.mainmenuUnlockableCharacterMap[ucd.name];
		    if (!isNinjaScene) {
		        StaticUtilities.CopyTransformValues(go.transform, playerPositions[ucd.GetPoint(defaultGangLeaderName)]);
		    } else {
		        StaticUtilities.CopyTransformValues(go.transform, playerPositions[ucd.GetPoint(ninjaSceneKey)]);
		    }
		}
	}

	UMAMakerLegacy _umaMaker;
	/// <summary>
	/// Found by object name "UMAKit Legacy" on first read, then cached.
	/// </summary>
	public UMAMakerLegacy umaMaker {
		get {
			if (_umaMaker == null) {
				_umaMaker = GameObject.Find("UMAKit Legacy").GetComponent<UMAMakerLegacy>();
			}
			return _umaMaker;
		}
	}

	public void ReloadModels()
	{
		StartCoroutine( "LoadModels" );
	}

	/// <summary>
	/// Waits one frame, then discards the current position draw and the existing member objects.
	/// Each active member's assets are loaded and the member is built and placed. A member whose
	/// instantiation returns null is skipped, but its slot index i is still used up. With 3 members
	/// and a draw [5,1,7,2], the members stand on points 5, 1 and 7, and the list is left as [2].
	/// The draw must hold at least as many entries as there are active members.
	/// </summary>
	IEnumerator LoadModels()
	{
		yield return null;
		_availablePositionIndeces = null;
		//first destroy the main menu characters 
		for( int i = 0; i < mainMenuCharacters.Count; i++ )
		{
			Destroy( mainMenuCharacters[i].gameObject );
		}

		//clear the list to refill it up
		mainMenuCharacters.Clear();

		//load the active members
		int activeMembersCount = playerDataController.GetActiveMembersCount;

		string gangLeaderFirstName;
		if (!isNinjaScene) {
			gangLeaderFirstName = playerDataController.GetDefaultGangLeader().characterFirstName;
		} else {
			gangLeaderFirstName = ninjaSceneKey;
		}

		mainMenuCharacters = new List<MainMenuCharacter>();
		for (int i = 0; i < activeMembersCount; i++) {
			CharacterData cdata = playerDataController.GetActiveMember(i);

			// Each member's required assets are loaded before it is instantiated, so members
			// appear one at a time.
			yield return StartCoroutine(umaMaker.LoadRequiredAssets(cdata, false));
			
			GameObject go = CharacterListingData.instance.InstantiateMainMenuUMACharacter(cdata);
			
			if (go == null)
				continue;
			
			yield return StartCoroutine(CharacterListingData.instance.SetupMainMenuUMACharacter(go, cdata));

			//set position and rotation
			int positionIndex = availablePositionIndeces[i];
			go.transform.position = playerPositions[ positionIndex ].position;
			go.transform.rotation = playerPositions[ positionIndex ].rotation;

			//add it to the main menu lists
			CharacterAnimationType animation = MainMenuCharacterAnimationListingData.instance.GetCharacterAnimationType(gangLeaderFirstName, positionIndex);
			mainMenuCharacters.Add( new MainMenuCharacter( cdata.characterName, go, animation, cdata ) );

			//immediately play animations
			mainMenuCharacters[ mainMenuCharacters.Count - 1 ].PlayAnimation();
		}
		availablePositionIndeces.RemoveRange(0, activeMembersCount);
	}

	/// <summary>
	/// touchDelta is the current distance between the two fingers minus last frame's distance, so
	/// it is positive when the fingers spread. A pinch-in of at least 4.5 pixels lowers z; any
	/// other two-finger move raises it. Both branches also require each touch to be faster than
	/// minPinchSpeed. At 60 fps one frame moves z by about 0.17, so crossing the whole 3-unit range
	/// takes about 18 frames.
	/// </summary>
	void PinchZoom()
	{
		if (Input.touchCount == 2) {

			// Store both touches.
			Touch touchZero = Input.GetTouch (0);
			Touch touchOne = Input.GetTouch (1);

			// Find the position in the previous frame of each touch.
			if (touchZero.phase == TouchPhase.Moved && touchOne.phase == TouchPhase.Moved) {
				initialTouchDistance = Input.GetTouch(0).position - Input.GetTouch(1).position;
				previousDistance = ( Input.GetTouch(0).position - Input.GetTouch(0).deltaPosition ) - ( Input.GetTouch(1).position - Input.GetTouch(1).deltaPosition );
				touchDelta = initialTouchDistance.magnitude - previousDistance.magnitude;

				speedTouch0 = Input.GetTouch (0).deltaPosition.magnitude / Input.GetTouch (0).deltaTime;
				speedTouch1 = Input.GetTouch (1).deltaPosition.magnitude / Input.GetTouch (1).deltaTime;

				// If the change is less than the variance
				// and if the speed of the two touches individually is above a certain speed 
				if ((touchDelta + varianceInDistances <= .5f) && speedTouch0 > minPinchSpeed && speedTouch1 > minPinchSpeed)
				{
					offset.z = Mathf.Clamp( offset.z -= zoomSpeed * Time.deltaTime, -5.5f, -2.5f );
				}

				if ((touchDelta + varianceInDistances > .5f) && speedTouch0 > minPinchSpeed && speedTouch1 > minPinchSpeed)
				{
					offset.z = Mathf.Clamp( offset.z += zoomSpeed * Time.deltaTime, -5.5f, -2.5f );
				}
				// Only z is written back, so camera x and y tweens from other transitions are
				// kept.
				Camera.main.transform.position = new Vector3( Camera.main.transform.position.x, Camera.main.transform.position.y, offset.z );
			}

		}

	}

	Camera _uiCamera;

	/// <summary>
	/// ngui cameraのため、マウス位置に適用する特別なRaycastがあります。
	/// </summary>
	public Camera uiCamera {
		// Looked up by name "UICamera" on every read; nothing is cached.
		get {
			return GameObject.Find( "UICamera" ).GetComponent<Camera>();
		}
	}

	/// <summary>
	/// A click landing on the PlayerSensor layer, raycast from the UI camera, only marks
	/// isClickingNGUI. Otherwise a hit on layer 16 from the main camera restarts SetFocus, so only
	/// the latest click is handled. Clicks are ignored while the settings, upgrades, edit team or
	/// new troops popups are visible.
	/// </summary>
	void ChangeFocus() {
		if( Input.GetMouseButtonDown(0) )
		{
			// 設定とアップグレードのような任意のポップアップが表示された場合はreturn
			if (settingsPopUp.activeSelf || upgradesPanel.activeSelf || editTeamPopUp.activeSelf || newTroopsPopup.activeSelf)
				return;

			RaycastHit hit;
			// UI用のカメラから剥離された光線を発射
			int layerMask = 1 << 16;
			if( Physics.Raycast( uiCamera.ScreenPointToRay( Input.mousePosition ), out hit, Mathf.Infinity, 1 << LayerMask.NameToLayer("PlayerSensor") ) )
			{
				// 相互作用Nghui用
				isClickingNGUI = true;
			}
			else if( Physics.Raycast( Camera.main.ScreenPointToRay( Input.mousePosition ), out hit, Mathf.Infinity, layerMask ) )
			{

				StopCoroutine( "SetFocus" );
				StartCoroutine( "SetFocus", hit );
			}
		}

		if( Input.GetMouseButtonUp(0) )
		{
			if( isClickingNGUI ) isClickingNGUI = false; //Define isClickingNGUI only once
		}
	}

	UnlockableCharacterData _cUnlockableCharacterData;
	bool _didBuy;

	/// <summary>
	/// After 0.12 s it checks canSetFocus, isClickingNGUI and the generic popup state. It then
	/// handles either a member click, which shows that member's stats, or an unlockable click. A
	/// locked unlockable gets a purchase popup; an unlocked "Jukebox" plays a random track 6 to 8.
	/// </summary>
	IEnumerator SetFocus( RaycastHit hit )
	{
		yield return new WaitForSeconds( 0.12f );
		if (!canSetFocus || isClickingNGUI || isGenericPopupShown) {
			yield break;
		}

		if( hit.transform.CompareTag("Player") )
		{
			for( int i = 0; i < mainMenuCharacters.Count; i++ )
			{
				if( mainMenuCharacters[i].gameObject == hit.transform.gameObject )
				{
					UpdateCharStat( mainMenuCharacters[i].cdata );

					break;
				}
			}

			_cUnlockableCharacterData = null;
		} else if (hit.transform.CompareTag("MainMenuUnlockable")) {
			// The prop is looked up by object name. This works because Create names each object
			// after its entry.
			_cUnlockableCharacterData = unlockableCharacterDataMap[hit.transform.name];
			MainMenuUnlockable mmUnlockable = _cUnlockableCharacterData.mainMenuUnlockable;
			if (!mmUnlockable.isUnlocked) {
				// The price is formatted with "c0": currency, no decimals. canSetFocus stays false
				// until OnUnlockMainMenuUnlockableClosed restores it.
				GenericPopupManager.instance.ShowGenericYesNoPopup(Localization.Get("HQUnlockable"), Localization.Get("HQUnlockableConfirm") + _cUnlockableCharacterData.price.ToString("c0"), OnUnlockMainMenuUnlockableYes, OnUnlockMainMenuUnlockableNo, OnUnlockMainMenuUnlockableClosed);
				canSetFocus = false;
			} else {
				switch (mmUnlockable.name) {
				case "Jukebox":
					AudioManager.instance.play_bgm("Audio/BGM/Gangster" + Random.Range(6, 9));
					break;
				}
			}
		}
		isClickingNGUI = false; //since no arrow clicked, revert variable anyway.
	}

	/// <summary>
	/// The purchase needs cash strictly above the price: with price 500 and cash 500, nothing is
	/// bought and the bucks store opens instead. A successful buy sets the prop's state and the
	/// saved flag, then deducts the cash. The store path calls OnCloseInsufficientCashPopup
	/// directly with didClickStore set.
	/// </summary>
	private void OnUnlockMainMenuUnlockableYes() {
		isClickingNGUI = true;
		GenericPopupManager.instance.HidePopup();
		_didBuy = _cUnlockableCharacterData.price < playerDataController.cash;
		if (_didBuy) {
			_cUnlockableCharacterData.isUnlocked = true;
			playerDataController.SetUnlockMainMenuUnlockable(_cUnlockableCharacterData.name, true);
			playerDataController.cash -= _cUnlockableCharacterData.price;
			HeaderScript.instance.UpdateCash();
		} else {
			didClickStore = true;
			OnCloseInsufficientCashPopup();
		}
		_cUnlockableCharacterData = null;
	}

	/// <summary>
	/// Setting isClickingNGUI makes any pending SetFocus give up. The close callback resets the
	/// flag.
	/// </summary>
	private void OnUnlockMainMenuUnlockableNo() {
		isClickingNGUI = true;
		GenericPopupManager.instance.HidePopup();
		_cUnlockableCharacterData = null;
	}				

	private void OnUnlockMainMenuUnlockableClosed() {
		canSetFocus = true;
		isClickingNGUI = false;
	}

	/// <summary>
	/// Also records the member as mainMenuSelectedMember. Mathf.RoundToInt rounds halves to the
	/// even integer, so a stat of 12.5 shows as 12 and 13.5 shows as 14.
	/// </summary>
	public void UpdateCharStat( CharacterData cdata )
	{
		mainMenuSelectedMember = cdata;
		nameLabel.text = cdata.userName;
		AudioManager.instance.play_sfx( "Audio/SFX/StatsUp", Vector3.zero, 1.0f );

		attackNumber.text = Mathf.RoundToInt(cdata.GetComputedBaseStatFromUserLevelWithGachaAndItems (CharacterData.StatType.Attack)).ToString();
		defenseNumber.text = Mathf.RoundToInt(cdata.GetComputedBaseStatFromUserLevelWithGachaAndItems (CharacterData.StatType.Defence)).ToString();
		healthNumber.text = Mathf.RoundToInt(cdata.GetComputedBaseStatFromUserLevelWithGachaAndItems (CharacterData.StatType.Health)).ToString();
		staminaNumber.text = Mathf.RoundToInt(cdata.GetComputedBaseStatFromUserLevelWithGachaAndItems (CharacterData.StatType.Stamina)).ToString();
		loyaltyNumber.text = Mathf.RoundToInt(cdata.GetComputedBaseStatFromUserLevelWithGachaAndItems (CharacterData.StatType.Loyalty)).ToString();
		braveryNumber.text = Mathf.RoundToInt(cdata.GetComputedBaseStatFromUserLevelWithGachaAndItems (CharacterData.StatType.Bravery)).ToString();

		attackUpgrade.text = "+" + Mathf.RoundToInt(cdata.GetComputedUpgradeStat (CharacterData.StatType.Attack));
		defenseUpgrade.text = "+" + Mathf.RoundToInt(cdata.GetComputedUpgradeStat (CharacterData.StatType.Defence));
		healthUpgrade.text = "+" + Mathf.RoundToInt(cdata.GetComputedUpgradeStat (CharacterData.StatType.Health));
		staminaUpgrade.text = "+" + Mathf.RoundToInt(cdata.GetComputedUpgradeStat (CharacterData.StatType.Stamina));
		loyaltyUpgrade.text = "+" + Mathf.RoundToInt(cdata.GetComputedUpgradeStat (CharacterData.StatType.Loyalty));
		braveryUpgrade.text = "+" + Mathf.RoundToInt(cdata.GetComputedUpgradeStat (CharacterData.StatType.Bravery));
		AudioManager.instance.stop_allsfx();
	}

	/// <summary>
	/// Blocks clicks and the header, then waits for all members to load. It fades the scene from
	/// grayscale to color with members and props frozen, then slides in the footer and shows the
	/// first active member's stats. The popups run one after another; footer buttons and clicks are
	/// re-enabled only at the end.
	/// </summary>
	IEnumerator OpeningSequenceCoroutine()
	{
		canSetFocus = false;
		header.EnableHeaderItems( false );

		//preload
		yield return StartCoroutine("LoadModels");

		transform.parent.GetComponent<GrayscaleEffect>().enabled = true;

		// The screen fades to black over 0.2 s, the loading indicator is hidden while black, and
		// then it fades back.
		iTween.CameraFadeTo(1.0f, 0.2f);
		yield return new WaitForSeconds(0.2f);
		loadingIndicator.SetActive( false );

		iTween.CameraFadeTo(0.0f, 0.3f);
		yield return new WaitForSeconds(0.2f);
		yield return new WaitForEndOfFrame();

		// Members and props are frozen while the grey scene is shown, and resumed once it is
		// turned off.
		for(int i = 0; i < mainMenuCharacters.Count; i++)
		{
			mainMenuCharacters[i].PauseAnimation();
		}

		foreach (var ucd in unlockableCharacterDataMap.Values) {
			ucd.mainMenuUnlockable.isAnimEnabled = false;
		}

		AudioManager.instance.play_bgm( "Audio/BGM/Gangster" + Random.Range(6, 9) );
		yield return new WaitForSeconds(0.75f);
		// The grey scene is deactivated 0.5 s into this fade.
		TransitionManager.instance.FadeCoroutine(0.5f, 0.5f, 0.7f);
		yield return new WaitForSeconds(0.5f);

		//disable grey scene
		greyScenes[greySceneIndex].SetActive(false);

		yield return new WaitForSeconds(0.5f);
		for(int i = 0; i < mainMenuCharacters.Count; i++)
		{
			mainMenuCharacters[i].ResumeAnimation();
		}
		
		foreach (var ucd in unlockableCharacterDataMap.Values) {
			ucd.mainMenuUnlockable.isAnimEnabled = true;
		}

		transform.parent.GetComponent<GrayscaleEffect>().enabled = false;
		
		statsFrame.SetActive( true );
		header.EnableHeaderItems( true );
		header.EnableHeaderButtons( false );
		// Requires at least one active member.
		UpdateCharStat( playerDataController.GetActiveMember(0) );

		yield return new WaitForSeconds( 0.5f );
		MoveLeft( footer );

		//keep footer buttons disabled until the popups are done
		settingsButton.isEnabled = false;
		upgradeButton.isEnabled = false;
		extortButton.isEnabled = false;
		gambleButton.isEnabled = false;
		fightButton.isEnabled = false;

		yield return new WaitForSeconds(0.2f);
		// The promotion popup is checked only when no daily reward popup will show. Either one
		// adds an extra 0.5 s wait.
		if (dailyReward.WillShowDailyRewardPopup()) {
			yield return new WaitForSeconds(0.5f);
		} else {
			if (PromotionManager.instance.WillShowPromotionPopup()) {
				yield return new WaitForSeconds(0.5f);
			}
		}

		// Each popup step follows the same pattern. The popup is shown, 0.5 s passes, and then the
		// coroutine polls every frame until the daily reward, that step's popup and any generic
		// popup are all closed.
		newFeatureManager.Show();
		yield return new WaitForSeconds(0.5f);
		while (dailyReward.isShown || newFeatureManager.isActive || GenericPopupManager.instance.isActive) {
			yield return new WaitForEndOfFrame();
		}
        
		yield return StartCoroutine(fbLikesEvent.ShowEventPopup());
		yield return new WaitForSeconds(0.5f);
		while (dailyReward.isShown || fbLikesEvent.isActive || GenericPopupManager.instance.isActive) {
			yield return new WaitForEndOfFrame();
		}

		fbLikesEvent.ShowRewardClaimConfirmationPopup();
		yield return new WaitForSeconds(0.5f);
		while (dailyReward.isShown || GenericPopupManager.instance.isActive) {
			yield return new WaitForEndOfFrame();
		}
		yield return StartCoroutine (xmasEvent.ShowEventPopup ());
		yield return new WaitForSeconds(0.5f);
		while (dailyReward.isShown || xmasEvent.isActive || GenericPopupManager.instance.isActive) {
			yield return new WaitForEndOfFrame();
		}
		yield return StartCoroutine (halloweenEvent.ShowEventPopup ());
		yield return new WaitForSeconds(0.5f);
		while (dailyReward.isShown || halloweenEvent.isActive || GenericPopupManager.instance.isActive) {
			yield return new WaitForEndOfFrame();
		}

		// The gift confirmation is shown without waiting, and the buttons are enabled straight
		// after.
		if (!giftManager.didReceiveMechaBugmanSet) {
			giftManager.ShowMechaBugmanSetReceiveConfirmation();
		}

		header.EnableHeaderButtons( true );
		fightButton.isEnabled = true;
		gambleButton.isEnabled = true;
		extortButton.isEnabled = true;
		upgradeButton.isEnabled = true;
		settingsButton.isEnabled = true;
		canSetFocus = true;
	}

	/// <summary>
	/// Moves the item 0.1 units toward +x and activates it. It then tweens back to its original
	/// spot over 0.4 s, so it slides in leftward.
	/// </summary>
	void MoveLeft( GameObject item )
	{
		Vector3 newPos = item.transform.position; 
		item.transform.position = new Vector3( newPos.x + 0.1f, newPos.y, newPos.z );
		item.SetActive( true );
		iTween.MoveTo( item, newPos, 0.4f );
	}

	/// <summary>
	/// Also starts the item 0.1 units toward +x and tweens it back to its original spot over 0.4 s.
	/// </summary>
	void MoveRight( GameObject item )
	{
		Vector3 newPos = item.transform.position;
		item.transform.position = new Vector3( newPos.x + 0.1f, newPos.y, newPos.z );
		item.SetActive( true );
		iTween.MoveTo( item, newPos, 0.4f );
	}

	public void ShowBucks()
	{
		StartCoroutine( ShowBucksCoroutine() );
	}

	public void ShowGold()
	{
		StartCoroutine( ShowGoldCoroutine() );
	}

	/// <summary>
	/// Disables header and footer and opens the store. All items are pushed off to x = 2.5, then
	/// each bucks item is snapped, with a zero-duration tween, to the resting position at its index
	/// and faded up from alpha 0.25. bucksItems may not outnumber goldItems or itemPositions.
	/// </summary>
	IEnumerator ShowBucksCoroutine()
	{
		header.EnableHeaderButtons( false );
		DisableFooterItems();

		storePopUp.SetActive( true );
		MoveItemsRight();

		goldPanel.SetActive( false );
		bucksPanel.SetActive( true );

		for( int i = 0; i < bucksItems.Count; i++ )
		{
			
			bucksItems[i].GetComponent<UI2DSprite>().alpha = 0.25f;
			
			
			goldItems[i].transform.position = new Vector3( 2.5f, goldItems[i].transform.position.y, goldItems[i].transform.position.z );
			iTween.MoveTo( bucksItems[i], itemPositions[i], 0.0f );
			
			StartCoroutine( MakeOpaque( bucksItems[i].GetComponent<UI2DSprite>() ) );
		}

		yield return new WaitForSeconds( 0.2f );

		isAnimating = false;

	}

	/// <summary>
	/// Same flow as the bucks store, for gold items. When a promotion is available, gold sales are
	/// enabled one frame later.
	/// </summary>
	IEnumerator ShowGoldCoroutine()
	{
		header.EnableHeaderButtons( false );
		DisableFooterItems();

		storePopUp.SetActive( true );
		MoveItemsRight();

		bucksPanel.SetActive( false );
		goldPanel.SetActive( true );

		for( int i = 0; i < goldItems.Count; i++ )
		{
			goldItems[i].GetComponent<UI2DSprite>().alpha = 0.25f;
			
			iTween.MoveTo( goldItems[i], itemPositions[i], 0.0f );
			StartCoroutine( MakeOpaque( goldItems[i].GetComponent<UI2DSprite>() ) );
		}

		if (PromotionManager.instance.CheckPromoIfAvailable()) {
			yield return new WaitForEndOfFrame();
			StorePopupController.instance.EnableGoldSales(true);
		}

		yield return new WaitForSeconds( 0.2f );
		isAnimating = false;
	}

	/// <summary>
	/// Loops over goldItems.Count and indexes bucksItems with the same index, so both lists need at
	/// least that many entries.
	/// </summary>
	void MoveItemsRight()
	{
		for( int i = 0; i < goldItems.Count; i++ )
		{
			goldItems[i].transform.position = new Vector3( 2.5f, goldItems[i].transform.position.y, goldItems[i].transform.position.z );
			bucksItems[i].transform.position = new Vector3( 2.5f, bucksItems[i].transform.position.y, bucksItems[i].transform.position.z );
		}
	}

	//show main menu UI from	upgrades
	public void ShowMainMenuCoroutine()
	{
		StartCoroutine( ShowMainMenu() );
	}

	/// <summary>
	/// Hides the upgrade categories, then after 0.5 s reactivates the gang scene and zeroes the
	/// stat sliders. The main menu and camera then slide back to x = 0 over 1 s.
	/// </summary>
	IEnumerator ShowMainMenu()
	{
		UpgradesScreenManager.instance.HideUpgradeCategoriesCoroutine();
		yield return new WaitForSeconds( 0.5f );

		upgradesPanel.SetActive( false );

		scenePrefab.SetActive( true );

		ResetStatsDisplay();

		iTween.MoveTo( mainMenu, new Vector3( 0, mainMenu.transform.position.y, mainMenu.transform.position.z ), 1.0f );
		iTween.MoveTo( Camera.main.gameObject, new Vector3( 0, Camera.main.transform.position.y, Camera.main.transform.position.z ), 1.0f );

		yield return new WaitForSeconds( 0.5f );
	}

	//show upgrade UI from main menu
	public void ShowUpgradeScreenCoroutine()
	{
		StartCoroutine( ShowUpgradeScreen() );
	}

	/// <summary>
	/// The main menu slides to x = -4 and the camera to x = 12 over 0.5 s. The gang scene is then
	/// deactivated and the upgrades panel shown.
	/// </summary>
	IEnumerator ShowUpgradeScreen()
	{
		iTween.MoveTo( mainMenu, new Vector3( -4, mainMenu.transform.position.y, mainMenu.transform.position.z ), 0.5f );
		iTween.MoveTo( Camera.main.gameObject, new Vector3( 12, Camera.main.transform.position.y, Camera.main.transform.position.z ), 0.5f );
		yield return new WaitForSeconds( 0.5f );

		scenePrefab.SetActive( false );

		upgradesPanel.SetActive( true );
		UpgradesScreenManager.instance.ShowUpgradeCategoriesCoroutine();
	}

	public void ShowSettingsPopUp()
	{
		header.EnableHeaderItems(false);
		DisableFooterItems();
		StartCoroutine (FadeIn (settingsPopUp));
	}

	public void HideSettingsPopUp()
	{
		// GameObject.Find returns active objects only, so this must run before the settings popup
		// fades out and is deactivated.
		GameObject.Find( "SettingsPopUp" ).GetComponent<SettingsController>().SaveSettings();
		header.EnableHeaderItems(true);
		StartCoroutine (FadeOut (settingsPopUp, EnableFooterItems));
	}

	public void ShowUpgradePopUp()
	{
		upgradesPanelIsActive = true;
		DisableFooterItems();
		StartCoroutine( FadeIn( upgradesPanel ) );
	}

	public void HideUpgradePopUp()
	{
		upgradesPanelIsActive = false;
		StartCoroutine( FadeOut( upgradesPanel, EnableFooterItems ) );
	}

	/// <summary>
	/// The upgrades panel fades out while the customize panel fades in. The end of that fade-out
	/// re-enables the footer.
	/// </summary>
	public void ShowCharacterCustomizationPopup() {
		customizePanelIsActive = true;
		HideUpgradePopUp();
		StartCoroutine( FadeIn( customizePanel ) );
	}

	/// <summary>
	/// Reloads the members so that customization changes show on the menu.
	/// </summary>
	public void HideCharacterCustomizationPopup() {
		ShowUpgradePopUp();
		StartCoroutine( FadeOut( customizePanel ) );
		ReloadModels();
	}

	/// <summary>
	/// Ignored while the customization manager is loading.
	/// </summary>
	public void ShowPetStorePopup()
	{
		if( CharacterCustomizationManager.instance != null )
		{
			if( CharacterCustomizationManager.instance.isLoading )
			{
				return;
			}
		}

		AudioManager.instance.play_sfx( "Audio/SFX/Button1", Vector3.zero, 1.0f );
		DisableFooterItems();
		
		PetManager.instance.ShowPetPanel();
	}

	public void HidePetStorePopup()
	{
		EnableFooterItems();
		PetManager.instance.HidePetPanel();
	}

	public void ShowEditTeamPopUp()
	{
		editTeamIsActive = true;
		StartCoroutine( FadeIn( editTeamPopUp ) );
	}

	public void HideEditTeamPopUp()
	{
		editTeamIsActive = false;
		StartCoroutine( FadeOut( editTeamPopUp ) );
	}

	public void ShowNewTroopsPopup()
	{
		newTroopsIsActive = true;
		StartCoroutine( FadeIn( newTroopsPopup ) );
	}

	public void HideNewTroopsPopup()
	{
		newTroopsIsActive = false;
		StartCoroutine( FadeOut( newTroopsPopup ) );
	}

	/// <summary>
	/// During a promotion, closing the store first needs confirmation. The store closes only when
	/// that popup closes after Yes was pressed.
	/// </summary>
	public void HideStorePopUp()
	{
		// 任意のプロモ時に、アイテムを削除してもらうかどうか尋ねます。
		if (PromotionManager.instance.CheckPromoIfAvailable()) {
			GenericPopupManager.instance.ShowExitInGamePopup(Localization.Get("ConfirmPromotionExit"), OnClickCloseStoreYes, null, OnCloseStoreConfirmationPopupClose);
			return;
		} else {
			_HideStorePopUp();
		}
	}

	/// <summary>
	/// Restores header and footer, hides the store and clears the promotion: gold sales off and
	/// current promotion set to null.
	/// </summary>
	void _HideStorePopUp() {
		header.EnableHeaderButtons(true);
		EnableFooterItems();
		storePopUp.SetActive(false);

		ClearPromotion();
	}

	void ClearPromotion() {
		StorePopupController.instance.EnableGoldSales(false);
		PromotionManager.currentPromotion = null;
	}

	/// <summary>
	/// Set by the Yes button and read, then reset, by the close callback.
	/// </summary>
	private bool didClickCloseStoreYes;
	private void OnClickCloseStoreYes() {
		didClickCloseStoreYes = true;
		GenericPopupManager.instance.HidePopup();
	}

	private void OnCloseStoreConfirmationPopupClose() {
		if (didClickCloseStoreYes) {
			didClickCloseStoreYes = false;
			_HideStorePopUp();
		}
	}

	/// <summary>
	/// Runs once per item, started by the store show coroutines.
	/// </summary>
	IEnumerator MakeOpaque( UI2DSprite sprite )
	{
		while( sprite.alpha < 0.99f)
		{
			// At 60 fps each frame closes about 4% of the gap: 0.25 becomes about 0.28 after one
			// frame. Frames of 0.4 s or longer jump straight to 1. The lerp never quite reaches 1,
			// so the last step is set.
			sprite.alpha = Mathf.Lerp( sprite.alpha, 1, Time.deltaTime * 2.5f  );
			yield return new WaitForEndOfFrame();
		}
		sprite.alpha = 1;
	}

	void ResetStatsDisplay()
	{
		attackSlider.SetValue( 0, false, -1, 0.3f );
		defenseSlider.SetValue( 0, false, -1, 0.3f );
		healthSlider.SetValue( 0, false, -1, 0.3f );
		staminaSlider.SetValue( 0, false, -1, 0.3f );
		loyaltySlider.SetValue( 0, false, -1, 0.3f );
		braverySlider.SetValue( 0, false, -1, 0.3f );
	}

	/// <summary>
	/// Clicks and every button are disabled and nothing in this class re-enables them. The
	/// coroutine ends in a scene change.
	/// </summary>
	public void ShowStageMapCoroutine()
	{
		canSetFocus = false;
		fightButton.GetComponent<UIButton>().isEnabled = false;
		gambleButton.GetComponent<UIButton>().isEnabled = false;
		extortButton.GetComponent<UIButton>().isEnabled = false;
		upgradeButton.GetComponent<UIButton>().isEnabled = false;
		settingsButton.GetComponent<UIButton>().isEnabled = false;
		header.EnableHeaderButtons( false );
		StartCoroutine( ShowStageMap() );
	}

	/// <summary>
	/// Header, footer and stats frame slide to x = -4 over 2 s. The camera fades to black over 1 s
	/// and moves to x = 5. About 1.2 s after the start, the "stageselect" transition begins, before
	/// the slides finish.
	/// </summary>
	IEnumerator ShowStageMap()
	{
		iTween.MoveTo( header.gameObject, new Vector3( -4, header.transform.position.y, header.transform.position.z ), 2.0f );
		iTween.MoveTo( footer.gameObject, new Vector3( -4, footer.transform.position.y, footer.transform.position.z ), 2.0f );
		
		iTween.MoveTo( statsFrame.gameObject, new Vector3( -4, statsFrame.transform.position.y, statsFrame.transform.position.z ), 2.0f );

		yield return new WaitForSeconds( 0.1f );

		iTween.CameraFadeTo( iTween.Hash("amount", 1, "time", 1.0f ) );
		yield return new WaitForSeconds( 0.1f );

		iTween.MoveTo( Camera.main.gameObject, new Vector3( 5, Camera.main.transform.position.y, Camera.main.transform.position.z ), 1.0f );

		yield return new WaitForSeconds( 1.0f );

		TransitionManager.instance.TransitionTo( "stageselect" );
	}

	public void ShowFightClubCoroutine()
	{
		StartCoroutine( ShowFightClub() );
	}
	
	/// <summary>
	/// Main menu and camera slide out over 0.5 s before the "fightclub" transition.
	/// </summary>
	IEnumerator ShowFightClub()
	{
		iTween.MoveTo( mainMenu, new Vector3( -4, mainMenu.transform.position.y, mainMenu.transform.position.z ), 0.5f );
		iTween.MoveTo( Camera.main.gameObject, new Vector3( 12, Camera.main.transform.position.y, Camera.main.transform.position.z ), 0.5f );
		yield return new WaitForSeconds( 0.5f );
		
		TransitionManager.instance.TransitionTo( "fightclub" );
	}

	/// <summary>
	/// grandCollider stays active for the whole fade. Alpha rises linearly over 0.15 s: with 0.05 s
	/// frames it reads 0.33, 0.67, then 1. Child colliders are enabled and OnFinish runs once the
	/// item is fully visible. The item needs a UIWidget on its root.
	/// </summary>
	IEnumerator FadeIn( GameObject item, System.Action OnFinish = null ) {

		grandCollider.SetActive( true );
		item.SetActive(true);
		UIWidget widget = item.GetComponent<UIWidget>();
		widget.alpha = 0;
		float t = 0f;
		float dur = 0.15f;
		while( (t += Time.deltaTime) < dur ) {
			widget.alpha = t/dur;
			yield return null;
		}
		widget.alpha = 1;

		BoxCollider[] cols = item.GetComponentsInChildren<BoxCollider>(true);
		for (int i = 0; i < cols.Length; i++) {
			cols[i].enabled = true;
		}

		if (OnFinish != null) OnFinish();

		grandCollider.SetActive( false );
	}

	/// <summary>
	/// Child colliders are disabled before the fade, so the item cannot be clicked while it fades
	/// over 0.15 s. The item is deactivated before OnFinish runs.
	/// </summary>
	IEnumerator FadeOut( GameObject item, System.Action OnFinish = null ) {

		grandCollider.SetActive( true );
		// first disable collider
		BoxCollider[] cols = item.GetComponentsInChildren<BoxCollider>(true);
		for (int i = 0; i < cols.Length; i++) {
			cols[i].enabled = false;
		}

		UIWidget widget = item.GetComponent<UIWidget>();
		widget.alpha = 1;
		float t = 0f;
		float dur = 0.15f;
		while( (t += Time.deltaTime) < dur ) {
			widget.alpha = (1-t/dur);
			yield return null;
		}
		widget.alpha = 0;

		item.SetActive(false);

		if (OnFinish != null) OnFinish();

		grandCollider.SetActive( false );
	}

	/// <summary>
	/// The price is rounded first. Unlike the unlock purchase, cash equal to the price is enough
	/// here. With price 1200 and cash 1000, the popup reports 200 more needed. didClickStore is
	/// cleared so that the popup's close opens the store only if Store is pressed.
	/// </summary>
	public void UpgradeStats( CharacterData.StatType type ) {
		CharacterData cdata = statsUpgradeController.currentCharacter;
		int _buyPrice = Mathf.RoundToInt( cdata.GetStatUpgradePricePartition( type ) );
		if ( playerDataController.cash < _buyPrice ) {
			didClickStore = false;
			GenericPopupManager.instance.ShowInsufficientCashPopup(Localization.Get("YouNeed") + " " + ( _buyPrice - playerDataController.cash ).ToString("C0") + " " + Localization.Get("MoreToUpgrade"), OnClickInsufficientCashOK, OnClickInsufficientCashStore, OnCloseInsufficientCashPopup);
		} else {
			if (cdata.IsStatUpgradeAvailable( type )) {
                // Each successful upgrade logs the stat's previous upgrade value as a warning.
                Debug.LogWarning(cdata.GetStatUpgrade( type ));
                playerDataController.cash -= _buyPrice;
				cdata.AddStatUpgrade(type, 1);
                statsUpgradeController.UpdateElement( type );

				HeaderScript.instance.UpdateCash();
				hasBeenUpgraded = true;
			} else {
				GenericPopupManager.instance.ShowGenericOKPopup( Localization.Get("UpgradeMaxed"), Localization.Get("UpgradeMaxedDesc"), Color.red);
			}
		}
	}

	public bool isGenericPopupShown {
		get { return GenericPopupManager.instance.isShown; }
	}

	bool didClickStore;

	/// <summary>
	/// Hides the popup and sets isClickingNGUI, so any pending SetFocus aborts.
	/// </summary>
	public void OnClickInsufficientCashOK() {
		isClickingNGUI = true;
		GenericPopupManager.instance.HidePopup();
	}

	/// <summary>
	/// Only sets didClickStore. The store itself opens when the popup's close callback runs.
	/// </summary>
	public void OnClickInsufficientCashStore() {
		isClickingNGUI = true;
		GenericPopupManager.instance.HidePopup();
		didClickStore = true;
	}

	/// <summary>
	/// If Store was chosen, it hides edit team, then upgrades or new troops, and opens the bucks
	/// store. Otherwise it restores canSetFocus, which also ends the wait started by the unlock
	/// purchase popup.
	/// </summary>
	public void OnCloseInsufficientCashPopup() {
		isClickingNGUI = false;
		if (didClickStore) {
			isAnimating = true;

			if (editTeamIsActive) {
				editTeamPopUp.SetActive( false );
			}
			if (upgradesPanelIsActive) {
				upgradesPanel.SetActive( false );
			} else if (newTroopsIsActive) {
				newTroopsPopup.SetActive (false);
			}
			storePopUp.SetActive( true );
			ShowBucks();
		
			didClickStore = false;
		} else {
			canSetFocus = true;
		}
	}

	public void EnableFooterItems()
	{
		fightButton.isEnabled = true;
		gambleButton.isEnabled = true;
		extortButton.isEnabled = true;
		upgradeButton.isEnabled = true;
		settingsButton.isEnabled = true;
	}

	public void DisableFooterItems()
	{
		fightButton.isEnabled = false;
		gambleButton.isEnabled = false;
		extortButton.isEnabled = false;
		upgradeButton.isEnabled = false;
		settingsButton.isEnabled = false;
	}

	/// <summary>
	/// Header, footer and stats frame are all hidden. The upgrade popup variant below leaves the
	/// header visible.
	/// </summary>
	public void HideObjects()
	{
		header.EnableHeaderItems( false );
		footer.SetActive( false );
		statsFrame.SetActive( false );
	}

	public void HideObjectsForUpgradePopup() {
		footer.SetActive( false );
		statsFrame.SetActive( false );
	}

	/// <summary>
	/// Refreshes the stat labels with the main member once after an upgrade.
	/// </summary>
	public void ShowObjects()
	{
		header.EnableHeaderItems( true );
		footer.SetActive( true );
		statsFrame.SetActive( true );
		if (hasBeenUpgraded) {
			UpdateCharStat( playerDataController.GetMainMember );
			hasBeenUpgraded = false;
		}
	}

	public void DeleteDataConfirmation() {
		GenericPopupManager.instance.ShowGenericYesNoPopup(Localization.Get("Warning"), Localization.Get("DeleteDataConfirm"), OnClickDeleteDataYes, null, OnDeleteDataConfirmationClosed);
	}

	/// <summary>
	/// Set by Yes and consumed by the close callback.
	/// </summary>
	bool didClickDeleteData;
	public void OnClickDeleteDataYes() {
		didClickDeleteData = true;
		GenericPopupManager.instance.HidePopup();
	}

	/// <summary>
	/// On confirmation, saved data and all PlayerPrefs are wiped. The static instances of the
	/// listed data and manager classes are cleared before returning to "OpeningScreen".
	/// </summary>
	public void OnDeleteDataConfirmationClosed() {
		if (didClickDeleteData) {
			didClickDeleteData = false;
			playerDataController.ResetData();
			PlayerPrefs.DeleteAll();

			PlayerDataController.instance = null;
			CharacterListingData.instance = null;
			StageListingData.instance = null;
			AttackListingData.instance = null;
			DialogListingData.instance = null;
			NameListingData.instance = null;
			GameListingData.instance = null;
			MainMenuCharacterAnimationListingData.instance = null;
			RandomCharacterStatListingData.instance = null;
			PromotionManager.instance = null;
			HourlyFreeCash.instance = null;

			TransitionManager.instance.TransitionTo( "OpeningScreen" );
		}
	}

	void OnConfirmExitGameYes() {
		Application.Quit();
	}

	public void GoToArena() {
		AudioManager.instance.play_sfx( "Audio/SFX/Button1", Vector3.zero, 1.0f );
		TransitionManager.instance.TransitionTo( "Arena" );
	}

	void EnablePrestige() {
		PlayerDataController.instance.EnablePrestige ();
	}

	/// <summary>
	/// Same Yes-flag pattern as data deletion. Confirming enables prestige and returns to the
	/// opening screen.
	/// </summary>
	bool didClickPrestigeYes;
	public void ShowPrestigeConfirmationPopup() {
		GenericPopupManager.instance.ShowPrestigeConfirmationPopup(Localization.Get("PrestigeMode"), Localization.Get("PrestigeConfirm"), OnClickPrestigeYes, null, OnPrestigePopupClosed);
	}

	void OnClickPrestigeYes() {
		didClickPrestigeYes = true;
		GenericPopupManager.instance.HidePopup();
	}

	void OnPrestigePopupClosed() {
		if (didClickPrestigeYes) {
			didClickPrestigeYes = false;
			EnablePrestige();
			ReturnToOpening ();
		}
	}

	void ReturnToOpening() {
		TransitionManager.instance.TransitionTo ("OpeningScreen");
	}

	/// <summary>
	/// Sets user level 50 and stage 39, clears the stage-0 flag, refreshes the header and logs at
	/// error level.
	/// </summary>
	void CheatSetToLastStage() {
		playerDataController.userLevel = 50;
		playerDataController.stageLevel = 39;
		playerDataController.isStage0 = false;
		HeaderScript.instance.UpdateHeaderDisplay ();
		Debug.LogError("CheatSetToLastStage");
	}

	/// <summary>
	/// For character indices 0 to 13, creates a level-1 character, applies two random base stat
	/// upgrades, saves it and adds it. It does the same for defaultMinionCount male minions of that
	/// character, numbered from 1. The menu members are then reloaded.
	/// </summary>
	void CheatAddAllCharacters() {
		for (int i = 0; i < 14; i++) {
			CharacterData cdata = CharacterListingData.instance.CreateRandomEnemyCharacter(CharacterListingData.instance.GetCharacterByIndex(i).modelName, 1);
			CharacterListingData.instance.SetCharacterRandomBaseStatUpgrade( cdata );
			CharacterListingData.instance.SetCharacterRandomBaseStatUpgrade( cdata );
			cdata.autoSave = true;
			cdata.Save ();
			PlayerDataController.instance.AddMember (cdata);
			for (int j = 0; j < CharacterListingData.instance.defaultMinionCount; j++) {
				CharacterData cdataMinion = CharacterListingData.instance.CreateRandomEnemyCharacter (CharacterListingData.instance.GetCharacterByIndex (i).modelName, 1, j + 1, DBGender.Male);
				CharacterListingData.instance.SetCharacterRandomBaseStatUpgrade( cdataMinion );
				CharacterListingData.instance.SetCharacterRandomBaseStatUpgrade( cdataMinion );
				cdataMinion.autoSave = true;
				cdataMinion.Save ();
				PlayerDataController.instance.AddMember (cdataMinion);
			}
		}
		instance.ReloadModels ();
		Debug.LogError("CheatAddAllCharacters");
	}

	public void OnClickCheatPopulateMinions() {
		CheatAddAllCharacters ();
	}

	bool didClickCheat;
	/// <summary>
	/// Only the first click adds characters, jumps to the last stage and grants 100 gold and 100000
	/// cash. Every click sets each active member to level 2, one experience point short of that
	/// level's requirement.
	/// </summary>
	public void OnClickCheatAllInOne() {
		if (!didClickCheat) {
			didClickCheat = true;
			CheatAddAllCharacters ();
			CheatSetToLastStage ();
			playerDataController.gold += 100;
			playerDataController.cash += 100000;
			HeaderScript.instance.UpdateHeaderDisplay ();
		}
		for (int i = 0; i < playerDataController.GetActiveMembersCount; i++) {
			Debug.LogError("Adjusting Level");
			playerDataController.GetActiveMember (i).level = 2;
			playerDataController.GetActiveMember (i).exp = playerDataController.GetActiveMember (i).currentLevelRequiredExp - 1;
		}
	}

	/// <summary>
	/// One row of the unlockables listing. Column 0 is the name, column 1 the Resources prefab path
	/// and column 2 the price; each later column is the point number for the scene key in the
	/// header. With header "n,p,c,A,B" and row "X,Path,500,4,7", GetPoint("B") returns 7 and
	/// GetPoint("C") returns -1.
	/// </summary>
	public class UnlockableCharacterData {
		public string name;
		public int price;
		Dictionary<string, int> _scenePointMap;
		public string prefabPath;
		MainMenuUnlockable _mainMenuUnlockable;

		public UnlockableCharacterData(string[] rowKey, string[] rowValue) {
			name = rowValue[0];
			prefabPath = rowValue[1];
		price = int.Parse(rowValue[2]);
			_scenePointMap = new Dictionary<string, int>();
			for (int i = 3; i < rowKey.Length; i++) {
				_scenePointMap.Add(rowKey[i], int.Parse(rowValue[i]));
			}
		}

		/// <summary>
		/// Null until Create runs. Until then isUnlocked reads false and its setter does nothing.
		/// </summary>
		public MainMenuUnlockable mainMenuUnlockable {
			get {
				return _mainMenuUnlockable;
			}
		}

		public bool isUnlocked {
			get {
				if (mainMenuUnlockable != null) return mainMenuUnlockable.isUnlocked;
				return false;
			}
			set {
				if (mainMenuUnlockable != null) mainMenuUnlockable.isUnlocked = value;
			}
		}

		public int GetPoint(string sceneKey) {
			if (_scenePointMap.ContainsKey(sceneKey)) {
				return _scenePointMap[sceneKey];
			} else return -1;
		}

		/// <summary>
		/// The instance is named after the entry so that SetFocus can map a clicked object back to
		/// it.
		/// </summary>
		public GameObject Create() {
			GameObject go = (GameObject)Instantiate(Resources.Load(prefabPath));
			go.name = name;
			_mainMenuUnlockable = go.GetComponent<MainMenuUnlockable>();
			return go;
		}
	}

	/// <summary>
	/// The numeric value is what PlayAnimation sends as "animIndex": Idle is 0 and WarmingUp is 17.
	/// Reordering the members changes the values sent.
	/// </summary>
	public enum CharacterAnimationType
	{
		Idle,
		Kneel,
		Lean,
		Music,
		Phone,
		RubShoulder,
		SadIdle,
		Sit1,
		Sit2,
		Sit3,
		SitAndDrink,
		SitOnGround,
		Smoking,
		StretchArms,
		StretchLegs,
		StretchNeck,
		TapFoot,
		WarmingUp
	}

	/// <summary>
	/// Wraps one spawned member: its object, Animator, chosen pose and data. The constructor
	/// records the local pose and sets every skinned renderer, including inactive ones, to
	/// four-bone quality with no received shadows.
	/// </summary>
	[System.Serializable]
	public class MainMenuCharacter
	{
		public string name;
		public GameObject gameObject;
		public Animator animator;
		public CharacterAnimationType animationType;
		
		public CharacterData cdata;
		
		public Vector3 mainMenuPos;
		public Quaternion mainMenuRot;

		public MainMenuCharacter( string name, GameObject gameObject, CharacterAnimationType animationType, CharacterData cdata )
		{
			this.name = name;
			this.gameObject = gameObject;
			this.animator = gameObject.GetComponent<Animator>();
			this.animationType = animationType;
			this.cdata = cdata;
			
			this.mainMenuPos = this.gameObject.transform.localPosition;
			this.mainMenuRot = this.gameObject.transform.localRotation;

			for (int i = 0; i < renderers.Length; i++) {
				//low quality for performance
				renderers [i].quality = SkinQuality.Bone4;
				//no shadow for performance
				renderers [i].receiveShadows = false;
			}
		}

		SkinnedMeshRenderer[] _renderers;
		public SkinnedMeshRenderer[] renderers {
			get {
				return _renderers ?? ( _renderers = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>(true) );
			}
		}

		public void PlayAnimation()
		{
			PlayAnimation( this.animationType );
		}
		
		/// <summary>
		/// Sets the index before firing the trigger, so the transition reads the new value.
		/// </summary>
		public void PlayAnimation( CharacterAnimationType animation )
		{
			animator.SetInteger( "animIndex", (int)animation );
			animator.SetTrigger( "startAnim" );
		}
		
		/// <summary>
		/// -1 is the value GetCurrentAnimation maps back to Idle.
		/// </summary>
		public void StopAnimation()
		{
			animator.SetInteger( "animIndex", -1 );
			animator.SetTrigger( "stopAnim" );
		}

		/// <summary>
		/// Freezes the Animator in place. ResumeAnimation restores normal speed.
		/// </summary>
		public void PauseAnimation() {
			animator.speed = 0;
		}

		public void ResumeAnimation() {
			animator.speed = 1;
		}
		
		/// <summary>
		/// Reports the last requested index stored in the Animator parameter, not the state
		/// actually playing.
		/// </summary>
		public CharacterAnimationType GetCurrentAnimation()
		{
			int animIndex = animator.GetInteger("animIndex");
			if (animIndex == -1) {
				return CharacterAnimationType.Idle;
			}

			return (CharacterAnimationType)animIndex;
		}
	}
}
