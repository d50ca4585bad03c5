/*
 * Runs a stage's enemy waves from the opening dialogs to the end screen. Initialize gathers the
 * scene's enemies, hides them, picks the leader and reads the spawn and transition points. Run
 * then starts a coroutine that plays the intro dialogs and the versus intro, then loops over
 * waves: it sizes each wave from a 30/30/40 split, activates that many enemies, plays an entrance
 * or leader cinematic and waits until EnemyDead calls bring the active count to zero. Initialize
 * must come before Run, because the coroutine reads _currentStage, _sceneEnemies and the point
 * arrays. Static flags expose the current phase to other code, and the camera cinematics borrow
 * Camera.main and restore its saved parent and local pose afterwards.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

public class SpawnManager : MonoBehaviour
{
	/// <summary>
	/// Static fields outlive a scene load in Unity, so Awake clears all three; otherwise a reloaded
	/// scene could start with a phase flag still set from the previous run.
	/// </summary>
	private static bool _isEntranceTime = false;
	private static bool _isLeaderTime = false;
	private static bool _isEndingTime = false;

	public static bool isEntranceTime { get { return _isEntranceTime; } }
	public static bool isLeaderTime { get { return _isLeaderTime; } }
	public static bool isEndingTime { get { return _isEndingTime; } }
    /// <summary>
    /// True during the entrance or leader cinematic. SpawnEnemies uses it to place enemies directly
    /// instead of ghost-moving them from their transition points.
    /// </summary>
    public static bool isShowTime { get { return _isEntranceTime || _isLeaderTime; } }
    public static bool isSomethingHappening { get { return isShowTime || isEndingTime; } }
	
    void Awake(){
        _isEntranceTime = _isEndingTime = _isLeaderTime = false;
    }

    public Info info;
    //Ganti jadi Getter Setter buat target
    public Transform target{ get {return info.target; } set { info.target = value; } }

    private CPController _targetPlayerController;
    public CPController targetPlayerController {
        get {
            // Lazily cached from target, so target must be set before the first read. Changing
            // target alone does not refresh this cache, which is why ChangeActivePlayer sets both.
            return _targetPlayerController ?? (_targetPlayerController = target.GetComponent<CPController>());
        }
    }

    private CPEPlayerPathFollow _playerPathFollow;
    protected CPEPlayerPathFollow playerPathFollow{
        get{
            // The scene search runs only until it finds something; ?? treats a null result as
            // uncached, so the next read searches again.
            return _playerPathFollow ?? (_playerPathFollow = (CPEPlayerPathFollow)FindObjectOfType(typeof(CPEPlayerPathFollow)));
        }
    }

    private CBattleManager _cBattleManager;
    protected CBattleManager cBattleManager {
        get {
            return _cBattleManager ?? (_cBattleManager = CBattleManager.GetInstance());
        }
    }

    private FixCameraFollow _fixCameraFollow;
    protected FixCameraFollow fixCameraFollow{
        get{
            return _fixCameraFollow ?? (_fixCameraFollow = EndScreenManager.instance.fixCameraFollow);
        }
    }

    private IntroSequenceManager _introSequenceManager;
    public IntroSequenceManager introSequenceManager {
        get {
            return _introSequenceManager ?? (_introSequenceManager = cBattleManager.introSequenceManager);
        }
    }

    private DialogManager _dialogManager;
    public DialogManager dialogManager {
        get {
            return _dialogManager ?? (_dialogManager = DialogManager.instance);
        }
    }

    private BossWarning _bossWarning;
    public BossWarning bossWarning {
        get {
            return _bossWarning ?? (_bossWarning = (BossWarning)FindObjectOfType(typeof(BossWarning)));
        }
    }

    private StageEntrance _stageEntrance;
    public StageEntrance stageEntrance{
        get{
            return _stageEntrance ?? (_stageEntrance = (StageEntrance)FindObjectOfType(typeof(StageEntrance)));
        }
    }

    private CinematicBackground _cinematicBackground;
    public CinematicBackground cinematicBackground{
        get{
            return _cinematicBackground ?? (_cinematicBackground = (CinematicBackground)FindObjectOfType(typeof(CinematicBackground)));
        }
    }
    
    [SerializeField] private CAIEnemy _leader;
    public CAIEnemy leader{ get {return _leader;} }

    /// <summary>
    /// -1 means no taunt hash has been computed yet. EnemiesTauntCoroutine overwrites it, and
    /// PostEnemySpawnCoroutine compares the leader's animator state against it.
    /// </summary>
    private int _enemyTauntHash = -1;
    public int enemyTauntHash{ get {return _enemyTauntHash;} }

    /// <summary>
    /// Holds only the current wave. SpawnEnemies clears it before filling it, and EnemyDead removes
    /// entries from it.
    /// </summary>
    private List<CAIEnemy> _activeEnemies = new List<CAIEnemy>();
    private CAIEnemy lastActiveEnemy;

    [Serializable]
    public class Info
    {
        public Transform target;
    }

    private SpawnPoint[] _enemySpawnPoints;
    private SpawnPoint[] _enemyTransitionPoints;

    private CameraPath[] _cameraPaths;
    private int _enemyInactivityThreshold = 8;

    /// <summary>
    /// Spawn order is list order: SpawnEnemies indexes this list by _totalSpawnedEnemies, so entry
    /// n is the n-th enemy to appear.
    /// </summary>
    private List<CAIEnemy> _sceneEnemies;

    /// <summary>
    /// Counts enemies across every wave. isStageOngoing compares it with the stage's enemyCount.
    /// </summary>
    private int _totalSpawnedEnemies;
    /// <summary>
    /// Set to the wave size by SpawnEnemies and decremented by EnemyDead. WaitEnemyWaveCoroutine
    /// and StageEndCoroutine wait for it to reach zero.
    /// </summary>
    private int _currentActiveEnemyCount;

    protected Transform playerStartingPositionTrans {
        get {
            return cBattleManager.playerStartingPositionTrans;
        }
    }

    private PlayerDataController _playerDataController;
    protected PlayerDataController playerDataController {
        get {
            return _playerDataController ?? (_playerDataController = PlayerDataController.instance);
        }
    }

    private int totalEnemyDead = 0;
    private int _testEnemyIndex = 0;

    private Stage _currentStage;

    private bool _isStageFinished = false;
    public bool isStageFinished { get { return _isStageFinished; } }

    /// <summary>
    /// Turns false as soon as the last enemy has been spawned or the player dies. The final wave is
    /// still fought inside the loop's last pass, because WaitEnemyWaveCoroutine runs before the
    /// condition is checked again.
    /// </summary>
    public bool isStageOngoing { get {return _totalSpawnedEnemies < _currentStage.enemyCount && targetPlayerController.isAlive; } }

    private GlitchViaMaterial _glitchViaMaterial;

    protected GlitchViaMaterial glitchViaMaterial {
        get {
            // Reuses a GlitchViaMaterial already on this object, or adds one the first time it is
            // needed.
            return _glitchViaMaterial ?? (_glitchViaMaterial = GetComponent<GlitchViaMaterial>() ?? gameObject.AddComponent<GlitchViaMaterial>());
        }
    }

    private AudioManager _audioManager;
    public AudioManager audioManager{
        get{ return _audioManager ?? (_audioManager = AudioManager.instance); }
    }

    private GameAmbience _gameAmbience;
    public GameAmbience gameAmbience {
        get {
            return _gameAmbience ?? (_gameAmbience = cBattleManager.gameAmbience);
        }
    }

    public void EnemyDead (CAIEnemy enemy) {
        if (_activeEnemies.Contains(enemy)) {
            _activeEnemies.Remove(enemy);
        }

        // The active count and the death total change even if the enemy was not in _activeEnemies.
        // Max keeps extra calls from pushing the count below zero.
        _currentActiveEnemyCount = Mathf.Max(_currentActiveEnemyCount - 1, 0);

        // Stays 0 until the first kill, so _isEntranceTime is true only for waves spawned before
        // any enemy has died.
        totalEnemyDead++;

        lastActiveEnemy = enemy;
    }

    private GameObject cameraAnimator;
    private bool _isInitialized = false;

    private Transform cameraParent; //Prestige special start fix
    private Vector3 cameraLocalPos; //Prestige special start fix
    private Vector3 cameraLocalRot; //Prestige special start fix
	
    /// <summary>
    /// Runs its body once; later calls do nothing because of _isInitialized. The list must be
    /// non-empty, since the layer of element 0 is read below.
    /// </summary>
    public void Initialize(List<CAIEnemy> enemies)
    {
        if( ! _isInitialized )
        {
            _currentStage = StageListingData.instance.GetCurrentStage();

            _currentActiveEnemyCount = _totalSpawnedEnemies = 0;

            _sceneEnemies = enemies;

            for (int x = 0; x < _sceneEnemies.Count; x++) {
                // If several enemies are flagged as leader, the last one in the list wins.
                if (_sceneEnemies[x].isLeader) {
                    _leader = _sceneEnemies[x];
                }

                // Every enemy starts hidden; SpawnEnemies reactivates them in list order.
                StaticUtilities.SetGameObjectActive(_sceneEnemies[x], false);
            }

            GameObject tspts = GameObject.Find("TransitionPoints");
            GameObject spts = GameObject.Find("Points");
            GameObject camPathPts = GameObject.Find("CameraPathPoints");

            // The camera animation prefab is instantiated once here and reused by every cinematic
            // through StartCameraAnimation.
            cameraAnimator = Instantiate (Resources.Load("Prefabs/UI/CameraAnimation", typeof(GameObject))) as GameObject;

            // Added for Prestige Start (Camera Issue Fix)
            cameraParent = Camera.main.transform.parent;
            // EndCameraAnimation restores the camera to this saved parent and local pose after
            // each cinematic.
            cameraLocalPos = Camera.main.transform.localPosition;
            cameraLocalRot = Camera.main.transform.localEulerAngles;
            
            // Without a TransitionPoints object, the transition and spawn points are the same set,
            // so enemies appear directly at their spawn area.
            if( tspts == null )
            {
                tspts = spts;
            }
            
            _enemyTransitionPoints = tspts.GetComponentsInChildren<SpawnPoint>(true);
            _enemySpawnPoints = spts.GetComponentsInChildren<SpawnPoint>(true);

            // The loop is bounded by the transition point count and indexes the spawn points with
            // the same i. The two sets therefore pair up by child order, and there must be at
            // least as many spawn points as transition points.
            for( int i = 0; i < _enemyTransitionPoints.Length; i++ )
            {
                // A single-layer bit mask built from the first enemy's layer; for example, layer 9
                // gives 1 << 9 = 512.
                _enemyTransitionPoints[i].mask = 1 << _sceneEnemies[0].gameObject.layer;

                _enemySpawnPoints[i].mask = 1 << _sceneEnemies[0].gameObject.layer;

                _enemySpawnPoints[i].playerStartingPosition = playerStartingPositionTrans;

                _enemyTransitionPoints[i].playerStartingPosition = playerStartingPositionTrans;
            }

            if (camPathPts != null) {
                _cameraPaths = camPathPts.GetComponentsInChildren<CameraPath> (true);
            }

            _isInitialized = true;
        }
    }
    
    /// <summary>
    /// StopCoroutine by name works only on coroutines started by name. Stopping first means a
    /// repeated Run restarts the sequence instead of running two copies at once.
    /// </summary>
    public void Run()
    {
        StopCoroutine("StartSpawn2Coroutine");
        StartCoroutine("StartSpawn2Coroutine");
    }
    
	private IEnumerator StartSpawn2Coroutine()
    {
        gameAmbience.Play(_currentStage);

        // Player input stays off through the intro. The entrance or leader cinematic turns it back
        // on.
        targetPlayerController.SetControllersEnabled(false);

        // A retry skips the dialogs and the versus intro. The else branch clears the flag, so a
        // later fresh start plays them again.
        if( ! playerDataController.didRetryGameScene )
        {
            LifeDisplay.instance.gameObject.SetActive(false);
            PauseButtonController.instance.gameObject.SetActive(false);

			if( !playerDataController.isGDAPMode && !MultiplayerManager.isMultiplayer )
			{
				// Leader stages play the boss dialog, except on stage 0. Other stages play the
				// intro dialog named after the first scene enemy.
				if(_currentStage.isLeader && !playerDataController.isStage0){
                    DialogManager.instance.StartBossDialog(leader.cdata.characterFirstName);

					while( ! DialogManager.instance.didFinishBossDialog )
					{
						yield return new WaitForEndOfFrame();
					}
                }else if( ! playerDataController.didRetryGameScene )
				{
                    // The ambience is silenced while the intro dialog runs and restored to full
                    // once the dialog finishes.
                    gameAmbience.relativeVolume = 0f;

                    DialogManager.instance.StartIntroDialog(_sceneEnemies[0].cdata.characterFirstName);
					
					while(DialogManager.instance.didFinishIntroDialog == false)
					{
						yield return new WaitForEndOfFrame();
					}

                    gameAmbience.relativeVolume = 1f;
				}
			}

            VersusIntro.instance.StartIntro(OnVersusIntroFinished);

            // Polled once per frame until OnVersusIntroFinished, passed as the callback, sets the
            // flag.
            while( ! _isVersusIntroFinished )
            {
                yield return new WaitForEndOfFrame();
            }
        }
        else
        {
            playerDataController.didRetryGameScene = false;
        }

        DialogManager.instance.SetRootActive(false);

        int nextSpawnCount = 0;

        _isStageFinished = false;

        List<float> spawnDistribution = new List<float>();
        // Wave sizes are 30%, 30% and 40% of the stage's enemyCount. For enemyCount 10 the waves
        // are 3, 3 and then the remaining 4.
        StaticUtilities.Add(spawnDistribution, new float[] { 0.3f, 0.3f, 0.4f });
        int elementCounter = 0;

        CAIEnemy enemy = null;
        while( isStageOngoing )
        {
            // elementCounter advances once per wave. On the third wave it equals the list's Count,
            // which makes the check below take every remaining enemy.
            float spawnRatio = spawnDistribution [elementCounter++];

            nextSpawnCount = Mathf.Max(1, Mathf.RoundToInt(_currentStage.enemyCount * spawnRatio));

            if (playerDataController.isGDAPMode) {
                // In GDAP mode the first two waves are single enemies and the third takes the
                // rest; for enemyCount 5 the waves are 1, 1 and 3.
                nextSpawnCount = 1;
            }

            if (MultiplayerManager.isMultiplayer && MultiplayerManager.instance.selectedOpponent.team.Count == 1) {
                nextSpawnCount = 1;
            }

            // Clamps the wave to the enemies still unspawned and forces the remainder on the last
            // ratio. For enemyCount 2 the first wave is Max(1, RoundToInt(0.6)) = 1, the second is
            // 1, and the loop then ends.
            if (nextSpawnCount > _currentStage.enemyCount - _totalSpawnedEnemies || elementCounter == spawnDistribution.Count) {
                nextSpawnCount = _currentStage.enemyCount - _totalSpawnedEnemies;
            }

            // The leader appears on a leader stage's wave that reaches the stage total. For
            // example, with enemyCount 10, 6 already spawned and 4 next, 10 - (6 + 4) = 0, so this
            // is true.
            _isLeaderTime = (_currentStage.isLeader && ((_currentStage.enemyCount - (_totalSpawnedEnemies + nextSpawnCount)) <= 0));
			_isEntranceTime = (totalEnemyDead == 0);

            if (_isLeaderTime && !playerDataController.isGDAPMode) {
                targetPlayerController.StopSpecialAttackElements();

                yield return StartCoroutine("BossWarningCoroutine");
            }

            // Returns the leader on leader waves and otherwise the first active enemy. That enemy
            // becomes the focus of the cinematic and is handed to StageEndCoroutine.
            enemy = SpawnEnemies(nextSpawnCount);

            // Ghost-moving enemies must reach their spawn spots before a cinematic or the release
            // step begins.
            yield return StartCoroutine("AreEnemiesOnGhostMode");

            // When a stage has a single wave that is both the first and the leader wave, the
            // entrance cinematic is the one that plays, because it is checked first.
            if (isEntranceTime) {
                yield return StartCoroutine("StageEntranceCoroutine", enemy);
            } else if (isLeaderTime) {
                yield return StartCoroutine("StageLeaderCoroutine", enemy);
            }

            // Both show flags drop here, so isShowTime reads false once the cinematic is over.
            _isEntranceTime = _isLeaderTime = false;

            yield return StartCoroutine("PostEnemySpawnCoroutine");

            yield return StartCoroutine("WaitEnemyWaveCoroutine");
        }

        // enemy is the focus enemy of the last wave, or null if the loop never ran.
        _isEndingTime = true;

        yield return StartCoroutine("StageEndCoroutine", enemy);

        _isEndingTime = false;

        _isStageFinished = true;
	}

	private bool _isVersusIntroFinished = false;

	private void OnVersusIntroFinished(){
		_isVersusIntroFinished = true;
	}
    #region Boss Warning Animation
    private IEnumerator BossWarningCoroutine() {
        bossWarning.StartAnimation (_leader.cdata.modelName);

        while (bossWarning.gameObject.activeSelf) {
            yield return new WaitForEndOfFrame ();
        }
    }
    #endregion

    #region Enemy Spawner and Checker
    /// <summary>
    /// Linear scan over the transition points against the player's position. Ties keep the earlier
    /// index, and at least one transition point is required.
    /// </summary>
    private int GetIndexOfFarthestSpawnPoints () {
        float highestDistance = Vector3.Distance(_enemyTransitionPoints[0].position, targetPlayerController.position);
        int highestDistanceIndex = 0;

        for (int i = 1; i < _enemyTransitionPoints.Length; i++) {
            float distance = Vector3.Distance(_enemyTransitionPoints[i].position, targetPlayerController.position);

            if (distance > highestDistance) {
                highestDistanceIndex = i;
                highestDistance = distance;
            }
        }

        return highestDistanceIndex;
    }
	
    /// <summary>
    /// Each point set yields nextSpawnCount random positions. Enemies alternate between point sets
    /// 0 and 1 through sptFarIndex % 2, starting from the parity of the farthest point; if the
    /// farthest index is 3, the sets used are 1, 0, 1, and so on. sptCounter picks the k-th random
    /// position within the chosen set.
    /// </summary>
    public CAIEnemy SpawnEnemies(int nextSpawnCount)
    {
        int totalEnemiesToSpawn = nextSpawnCount;

        List<Vector3[]> transitionPositions = new List<Vector3[]>();
        List<Vector3[]> spawnPositions = new List<Vector3[]>();

        for (int i = 0; i < _enemyTransitionPoints.Length; i ++)
        {
            transitionPositions.Add(_enemyTransitionPoints[i].GetRandomPoints(totalEnemiesToSpawn));
            spawnPositions.Add(_enemySpawnPoints[i].GetRandomPoints(totalEnemiesToSpawn));
		}

        // This is the full wave size, including the leader on leader waves, because the loop below
        // spawns one fewer and the leader fills the last slot.
        _currentActiveEnemyCount = totalEnemiesToSpawn;

        int enemyFinalCount = _totalSpawnedEnemies + nextSpawnCount;

        int sptCounter = 0;
        int sptFarIndex = GetIndexOfFarthestSpawnPoints();

        _activeEnemies.Clear();

        // Adds 10% per prestige level; prestige 3 gives 1.3.
        float prestigeEnemyStatMultiplier = 1f + (playerDataController.prestigeLevel * 0.1f);

        // On leader waves the loop stops one short. With 6 already spawned and 4 next, it spawns
        // list indices 6, 7 and 8, and the leader becomes the tenth.
        while (_totalSpawnedEnemies < (isLeaderTime ? (enemyFinalCount - 1) : enemyFinalCount) && _totalSpawnedEnemies < _currentStage.enemyCount)
        {
            int enemyIndex = _totalSpawnedEnemies;
            CAIEnemy enemy = _sceneEnemies[enemyIndex];

            //Posisi spawn
            enemy.position = transitionPositions[sptFarIndex % 2][sptCounter];

            if (MultiplayerManager.isMultiplayer) {
                enemy.ApplyStatsMultiplier(1f);
            } else {
                // The stage scale grows with the area: area 3 at prestige 0 gives 0.65 + 3 × 0.05
                // = 0.8. Attack then gets its own multiplier of 0.85, scaled by prestige.
                enemy.ApplyStatsMultiplier((0.65f + (_currentStage.areaIndex * 0.05f)) * prestigeEnemyStatMultiplier);
                enemy.ApplyStatsMultiplier(CharacterData.StatType.Attack, 0.85f * prestigeEnemyStatMultiplier);
            }

			//Aktifkan gameobject
			StaticUtilities.SetGameObjectActive(enemy, true);

			// The AI stays frozen until PostEnemySpawnCoroutine calls ResetUpdateState.
			enemy.StopUpdateState();

			// During cinematics the enemy faces the player and is placed straight at its spawn
			// spot. On normal waves it ghost-walks from the transition point, which
			// AreEnemiesOnGhostMode waits for.
			if (isShowTime)
			{
                enemy.LookAt(targetPlayerController.position);
                enemy.position = spawnPositions[sptFarIndex % 2][sptCounter];
            }
            else {

                enemy.GhostMoveTo(spawnPositions[sptFarIndex % 2][sptCounter]);
            }

            _activeEnemies.Add(enemy);

            // Drops the enemy onto the ground under it, or leaves it in place if no valid ground
            // is hit.
            enemy.position = StabelizedPosition(enemy.position);

            //Enemy yg sudah di spawn
            _totalSpawnedEnemies++;
            sptCounter++;
            sptFarIndex++;
        }
        
        if (isLeaderTime) {
            // The leader takes the next slot after the regular enemies, in the same alternating
            // point set.
            _leader.position = spawnPositions[sptFarIndex % 2][sptCounter];
            _leader.ApplyStatsMultiplier(1.2f * prestigeEnemyStatMultiplier);
            StaticUtilities.SetGameObjectActive(_leader, true);
            _leader.StopUpdateState();
            _leader.LookAt(targetPlayerController.position);
            _leader.position = StabelizedPosition(_leader.position);

            _activeEnemies.Add(_leader);

            //Enemy yg sudah di spawn
            _totalSpawnedEnemies++;
            sptCounter++;
            sptFarIndex++;
        }

        // For an entrance cinematic, the focus enemy is moved into a clear spot in front of the
        // starting position, facing it.
        if (isShowTime && !isLeaderTime)
        {
            SetEnemyShowTimePositionVisibleToCamera (_activeEnemies [0]);
        }
        
        return isLeaderTime ? _leader : _activeEnemies[0];
	}

    /// <summary>
    /// Uses playerStartingPositionTrans itself as the rotator, so that transform's rotation and
    /// position are overwritten. The search starts at yaw 190 and casts a 3-unit ray forward from 1
    /// unit above the start. Each hit tries the next yaw in the order 190, 170, 200, 160, 210 and
    /// so on, until the yaw leaves the 89 to 271 range; if no direction is clear, the enemy stays
    /// where it was.
    /// </summary>
    private void SetEnemyShowTimePositionVisibleToCamera(CAIEnemy enemy) {
        Vector3 localA = new Vector3(0f, 190f, 0f);
        Vector3 globalA = playerStartingPositionTrans.position;
        globalA.y += 1f;

        Transform cameraRotator = playerStartingPositionTrans;
        cameraRotator.eulerAngles = localA;
        cameraRotator.position = globalA;

        float angleGap = 0f;
        bool sw = false;

        while (localA.y < 271 && localA.y > 89) {
            Vector3 fwd = playerStartingPositionTrans.TransformDirection(Vector3.forward);

            if (Physics.Raycast (globalA, fwd, 3f)) {
                localA.y = angleGap;

                sw = !sw;

                if (sw) {
                    angleGap += 10;

                    localA.y = 180f + angleGap;
                } else {
                    localA.y = 180f - angleGap;
                }

                cameraRotator.eulerAngles = localA;
            }
            else {
                // The first clear direction places the enemy 2.5 units ahead of the rotator and
                // then grounds it.
                enemy.position = cameraRotator.position + fwd * 2.5f;
                enemy.position = StabelizedPosition(enemy.position);

                // Turning the object off and on again re-runs the enable callbacks of its
                // components, and StopUpdateState freezes it again afterwards.
                enemy.gameObject.SetActive(false);
                enemy.gameObject.SetActive(true);
                enemy.StopUpdateState();

                break;
            }
        }
    }

    /// <summary>
    /// Polls every frame until no enemy in the current wave still has ghostMode set.
    /// </summary>
    private IEnumerator AreEnemiesOnGhostMode()
    {
        while(true)
        {
            bool isLegit = false;

            for(var i = 0; i < _activeEnemies.Count; i++)
            {
                if(_activeEnemies[i].ghostMode)
                {
                    isLegit = true;
                    break;
                }
            }
            
            if( isLegit )
            {
                yield return new WaitForEndOfFrame();
            }
            else
            {
                break;
            }
        }
    }

    //Function buat ngatur posisi enemy di saat waktu showtime / sebelum battle
    private Vector3 StabelizedPosition(Vector3 pos){
        // The ray starts 1 unit above pos and is cast down for up to 10 units against the given
        // layer mask. Hits on the audience or crowd colliders are rejected, which keeps the
        // original position.
        Ray groundRay = new Ray (pos + Vector3.up, Vector3.down);
        RaycastHit groundHit;

        if (Physics.Raycast (groundRay, out groundHit, 10, -21667841) 
			&& groundHit.collider.name != "AudienceCollider" && groundHit.collider.name != "CrowdCollider")
			
        {
            return groundHit.point;
        } else {
            return pos;
        }

    }
    #endregion

    #region Showtime Actions
    void PreShowTimeAction (CAIEnemy enemy) {
        targetPlayerController.LookAt(enemy.transform);
        targetPlayerController.SetControllersEnabled(false);
        targetPlayerController.StopMove();
    }

    void PostShowTimeAction (CAIEnemy enemy) {
        targetPlayerController.LookAt(enemy.transform);
        targetPlayerController.SetControllersEnabled(true);
        targetPlayerController.StopMove();
    }

    /// <summary>
    /// The focus enemy is given taunt 1 and the others a random taunt from 2 to 6, since the int
    /// Random.Range excludes its upper bound. The first loop waits until every enemy's animator is
    /// in its "Taunts.Taunt N" state. After tauntIndex is cleared to -1, the second loop waits
    /// until none of them is still in it.
    /// </summary>
    IEnumerator EnemiesTauntCoroutine (CAIEnemy enemy) {
        _enemyTauntHash = -1;

        int[] tauntIndeces = new int[_activeEnemies.Count];
        
        for (int i = 0; i < _activeEnemies.Count; i++) {
            _activeEnemies[i].LookAt (targetPlayerController.transform);
            _activeEnemies[i].StopUpdateState();

            int idx = (_activeEnemies[i] == enemy) ? 1 : UnityEngine.Random.Range(2,7);

            _activeEnemies[i].tauntIndex = idx;

            tauntIndeces[i] = idx;
        }

        while (true) {
            bool isLegit = false;

            for (int i = 0; i < _activeEnemies.Count; i++) {
                // The hash is rebuilt for each enemy checked, so the field ends up holding the
                // hash of the last enemy inspected.
                _enemyTauntHash = Animator.StringToHash ("Taunts.Taunt " + tauntIndeces[i]);

                if (_activeEnemies[i].currentAnimatorStateInfoNameHash != _enemyTauntHash) {
                    isLegit = true;
                    break;
                }
            }

            if (isLegit) {
                yield return new WaitForEndOfFrame ();
            } else {
                break;
            }
        }
        
        for (int i = 0; i < _activeEnemies.Count; i++) {
            _activeEnemies[i].tauntIndex = -1;
        }

        while (true) {
            bool isLegit = false;

            for (int i = 0; i < _activeEnemies.Count; i++) {
                _enemyTauntHash = Animator.StringToHash ("Taunts.Taunt " + tauntIndeces[i]);

                if (_activeEnemies[i].currentAnimatorStateInfoNameHash == _enemyTauntHash) {
                    isLegit = true;
                    break;
                }
            }
            
            if (isLegit) {
                yield return new WaitForEndOfFrame ();
            } else {
                break;
            }
        }
    }

    /// <summary>
    /// No enemies gives null, and one enemy is returned whether or not it is visible. Otherwise the
    /// result is the nearest enemy whose first child Renderer is visible, falling back to the first
    /// enemy when none is visible.
    /// </summary>
    private CAIEnemy GetNearestEnemyVisibleOnCamera () {
        if (_activeEnemies.Count == 1) {
            return _activeEnemies [0];
        } else if (_activeEnemies.Count == 0) {
            return null;
        } else {
            float closestDistance = float.MaxValue;
            CAIEnemy closestEnemyReference = _activeEnemies [0];

            for (int i = 0; i < _activeEnemies.Count; i++) {
                float distance = Vector3.Distance (targetPlayerController.transform.position, _activeEnemies [i].transform.position);

				if (distance < closestDistance && _activeEnemies [i].GetComponentInChildren<Renderer>().isVisible) {
                    closestDistance = distance;
                    closestEnemyReference = _activeEnemies [i];
                }
            }

            return closestEnemyReference;
        }
    }

    #region Showtime Animations
    /// <summary>
    /// Fades in around the player while the camera animation runs alongside it. Once the fade ends,
    /// a tap may skip the animation. After the animation, the coroutine fades out, shows the HUD
    /// and turns controls back on, waits 0.2 s, then waits for the entrance banner to hide itself
    /// before restoring the glow and the pet AI.
    /// </summary>
    private IEnumerator StageEntranceCoroutine (CAIEnemy enemy) {
        PreShowTimeAction (enemy);

        for (int x = 0; x < _activeEnemies.Count; x++) {
            _activeEnemies [x].LookAt (targetPlayerController.transform);
        }

        //Disable Special Glow
        if (cBattleManager.specialController != null) {
            cBattleManager.specialController.enableSpecialGlowEmission = false;
        }

        cinematicBackground.StartTransitionInFade(targetPlayerController.transform);

        // Update ignores taps while this is false, so the camera animation cannot be skipped
        // before the fade-in completes.
        _onPreCameraAnimFadeOutFinished = false;

        // StartCoroutine runs CameraAnimationCoroutine up to its first yield at once, so
        // _onCameraAnimation is already true when the wait loop below checks it.
        StartCoroutine ("CameraAnimationCoroutine");

        while (cinematicBackground.isTransitioning) {
            yield return new WaitForEndOfFrame ();
        }

        _onPreCameraAnimFadeOutFinished = true;

        while (_onCameraAnimation) {
            yield return new WaitForEndOfFrame ();
        }

        targetPlayerController.LookAt (enemy.transform);

        cinematicBackground.StartTransitionOut (targetPlayerController.playerTransformLink);

        stageEntrance.StartTransitionIn ();

        LifeDisplay.instance.gameObject.SetActive(true);
        PauseManager.instance.pauseButton.SetActive(true);
        JoyStickController.instance.EnableAll(true);

        targetPlayerController.SetControllersEnabled(true);

        while (cinematicBackground.isTransitioning) {
            yield return new WaitForEndOfFrame ();
        }

        float t = 0f;
        float dur = 0.2f;
        // Uses scaled time, so this short delay stretches or shrinks with the time scale.
        while ((t += Time.deltaTime) < dur) {
            yield return new WaitForEndOfFrame ();
        }

        PostShowTimeAction (enemy);

        stageEntrance.StartTransitionOut ();

        while (stageEntrance.gameObject.activeSelf) {
            yield return new WaitForEndOfFrame ();
        }

        //Enable Special Glow
        if (cBattleManager.specialController != null) {
            cBattleManager.specialController.enableSpecialGlowEmission = true;
        }

        targetPlayerController.StartPetAI();
        targetPlayerController.ResetNavMesh();
    }

    /// <summary>
    /// Same flow as the entrance cinematic, but the fade centres on the leader. Afterwards the
    /// follow camera is pointed back at the player, with no banner and no pet AI restart.
    /// </summary>
    IEnumerator StageLeaderCoroutine (CAIEnemy enemy) {
        // The comment's own claim stands as written: leaving block on while the boss strikes can
        // crash the character to the ground.
        targetPlayerController.onBlock = false; //importand, so character wont crash to ground if on when boss was hit when player is on block state
        
        PreShowTimeAction (enemy);

        for (int x = 0; x < _activeEnemies.Count; x++) {
            _activeEnemies [x].LookAt (targetPlayerController.transform);
        }

        //Disable Special Glow
        if (cBattleManager.specialController != null) {
            cBattleManager.specialController.enableSpecialGlowEmission = false;
        }

        cinematicBackground.StartTransitionInFade(enemy.transform);
        _onPreCameraAnimFadeOutFinished = false;

        StartCoroutine ("CameraAnimationCoroutine");

        while (cinematicBackground.isTransitioning) {
            yield return new WaitForEndOfFrame ();
        }

        _onPreCameraAnimFadeOutFinished = true;

        while (_onCameraAnimation) {
            yield return new WaitForEndOfFrame ();
        }

        fixCameraFollow.target = targetPlayerController.playerTransformLink;
        targetPlayerController.SetControllersEnabled(true);

        cinematicBackground.StartTransitionOut (targetPlayerController.playerTransformLink);

        float t = 0f;
        float dur = 0.2f;
        while ((t += Time.deltaTime) < dur) {
            yield return new WaitForEndOfFrame ();
        }

        PostShowTimeAction (enemy);

        while (cinematicBackground.isTransitioning) {
            yield return new WaitForEndOfFrame ();
        }

        //Enable Special Glow
        if (cBattleManager.specialController != null) {
            cBattleManager.specialController.enableSpecialGlowEmission = true;
        }
    }
    #endregion

    /// <summary>
    /// Unfreezes the wave's enemies one by one, 0.15 s apart, and skips null entries.
    /// </summary>
    private IEnumerator PostEnemySpawnCoroutine () {
        for (int i = 0; i < _activeEnemies.Count; i++) {
            if (_activeEnemies[i] != null) {
                _activeEnemies [i].ResetUpdateState ();

                float t = 0f;
                float dur = 0.15f;
                while ((t += Time.deltaTime) < dur) {
                    yield return new WaitForEndOfFrame ();
                }
            }
        }

        // Waits until the leader leaves the state matching _enemyTauntHash, then unfreezes it.
        if (isLeaderTime) {
            while (_enemyTauntHash == leader.currentAnimatorStateInfoNameHash) {
                yield return new WaitForEndOfFrame ();
            }

            leader.ResetUpdateState ();
        }
    }

    /// <summary>
    /// The win is decided by whether the player is alive at this point. The end sequence is a 1.5 s
    /// slow-motion at 0.3 speed, then 1 s at normal speed, then the win or lose screen.
    /// </summary>
    private IEnumerator StageEndCoroutine(CAIEnemy enemy){
        if( cBattleManager.specialController != null ) {
            cBattleManager.specialController.specialGlowEffect.enableEmission = false;
        }

        bool didWin = targetPlayerController.isAlive;

        EndScreenManager.instance.didWin = didWin;

        targetPlayerController.StopSpecialAttackElements();

        if (targetPlayerController.isAlive) {
            // On a win, this waits for any enemies still counted as active before the slow-motion
            // starts.
            while (_currentActiveEnemyCount > 0) {
                yield return new WaitForEndOfFrame ();
            }
        } else {
            for (int x = 0; x < _activeEnemies.Count; x++) {
                _activeEnemies [x].StopUpdateState ();
            }

            // On a loss, the frozen enemies stay where they are and the prestige aura is switched
            // off.
            if (playerDataController.prestigeLevel > 0) {
                targetPlayerController.EnablePrestigeAura(false);
            }
        }

        LifeDisplay.instance.gameObject.SetActive(false);
        PauseManager.instance.pauseButton.SetActive(false);
        JoyStickController.instance.EnableAll(false);

        float endTimeScale = 0.3f;

        gameAmbience.pitch = endTimeScale;

        cBattleManager.timeScale = endTimeScale;

        float t = 0f;
        float dur = 1.5f;
        // Counted in unscaled time, so the wait lasts 1.5 real seconds whatever the time scale is.
        while ((t += Time.unscaledDeltaTime) < dur) {
            yield return new WaitForEndOfFrame ();
        }

        cBattleManager.timeScale = 1f;
        gameAmbience.pitch = 1f;

        t = 0f;
        dur = 1f;
        while ((t += Time.unscaledDeltaTime) < dur) {
            yield return new WaitForEndOfFrame ();
        }

        fixCameraFollow.target = targetPlayerController.transform;

        if (didWin) {
            // The recruit popup replaces the normal win screen only in MainTarget matches where a
            // new troop will be recruited.
            if (playerDataController.matchType == PlayerDataController.MatchType.MainTarget && EndScreenStatsPopupManager.instance.WillRecruitNewTroop ()) {
                EndScreenStatsPopupManager.instance.StartStatsPopupAnimation ();
            } else if (MultiplayerManager.isMultiplayer) {
                EndScreenManager.instance.StartArenaWinCoroutine ();
            } else {
                EndScreenManager.instance.StartWinCoroutine ();
            }
        }
        else {
            if (MultiplayerManager.isMultiplayer) {
                EndScreenManager.instance.StartArenaLoseCoroutine ();
            } else {
                EndScreenManager.instance.StartLoseCoroutine ();
            }
        }
    }

    private IEnumerator WaitEnemyWaveCoroutine () {
        // Refreshes the enemy indicators every frame until the wave is cleared or the player dies.
        while (_currentActiveEnemyCount > 0 && targetPlayerController.isAlive) {
            targetPlayerController.UpdateEnemyIndicators (_activeEnemies);
            yield return new WaitForEndOfFrame ();
        }

        targetPlayerController.HideEnemyIndicators();
    }

    #endregion

    #region GENERAL
    /// <summary>
    /// Sets both target and the cached controller, so targetPlayerController matches the new player
    /// at once.
    /// </summary>
    public void ChangeActivePlayer(CPController activePlayer)
    {
        target = activePlayer.transform;
        _targetPlayerController = activePlayer;
    }

    public void SetActiveEnemiesSpecialAttackElementsLayer (int layer) {
        for (int i = 0; i < _activeEnemies.Count; i++) {
            _activeEnemies [i].SetSpecialAttackElementsLayer (layer);
        }
    }
    #endregion

    /// <summary>
    /// The animation runs for at most 5 s of scaled time, or until Update clears _onCameraAnimation
    /// on a tap. Either way, EndCameraAnimation restores the camera.
    /// </summary>
    private IEnumerator CameraAnimationCoroutine(){
        StartCameraAnimation ();

        _onCameraAnimation = true;

        float t = 0f;
        float dur = 5f;
        while ((t += Time.deltaTime) < dur && _onCameraAnimation) {
            yield return new WaitForEndOfFrame ();
        }

        EndCameraAnimation ();
        _onCameraAnimation = false;
    }

    private bool _onCameraAnimation = false;
    private bool _onPreCameraAnimFadeOutFinished = false;

    /// <summary>
    /// Copies the world pose of the leader (on leader waves) or the player by parenting under it
    /// with a zero offset, then moves the animator to the scene root so it keeps that pose. The
    /// follow camera is disabled and the main camera is attached at the CameraHolder child's
    /// origin.
    /// </summary>
    private void StartCameraAnimation(){
        if (_isLeaderTime) {
            cameraAnimator.transform.parent = _leader.transform;
        } else {
            cameraAnimator.transform.parent = _targetPlayerController.transform;
        }

        cameraAnimator.transform.localPosition = Vector3.zero;
        cameraAnimator.transform.localRotation = Quaternion.identity;

        cameraAnimator.transform.parent = this.transform.root;

        fixCameraFollow.enabled = false;

        Camera.main.transform.parent = cameraAnimator.transform.FindChild ("CameraHolder").transform;
        Camera.main.transform.localPosition = Vector3.zero;
        Camera.main.transform.localRotation = Quaternion.identity;

        cameraAnimator.GetComponent<Animation>().enabled = true;
        cameraAnimator.GetComponent<Animation> ().Play ();
    }

    private void EndCameraAnimation(){
        // Restores the parent and local pose saved in Initialize.
        Camera.main.transform.parent = cameraParent;
        Camera.main.transform.localPosition = cameraLocalPos;
        Camera.main.transform.localEulerAngles = cameraLocalRot;

        fixCameraFollow.enabled = true;
    }

    private void Update(){
        // A tap skips the cinematic only after the fade-in has finished. Clearing both flags ends
        // CameraAnimationCoroutine's loop and releases the cinematic's wait loop.
        if (_onCameraAnimation && _onPreCameraAnimFadeOutFinished && Input.GetMouseButtonDown (0)) {
            _onCameraAnimation = false;
            _onPreCameraAnimFadeOutFinished = false;
        }
    }
}
