using UnityEngine;

/// <summary>
/// An enemy fighter. While its update state runs it walks to the player's fighting member and hits
/// back; SpawnManager stops it during intros and walks it in (ghost mode) from a transition point.
/// At zero health it reports to SpawnManager and leaves.
/// </summary>
public class CAIEnemy : MonoBehaviour
{
	const float REACH = 1.5f;
	const float ATTACK_INTERVAL = 1f;
	const float MOVE_SPEED = 3f;
	const float CRITICAL_DAMAGE_MULTIPLIER = 2f;

	private CharacterData _cdata;
	public CharacterData cdata { get { return _cdata; } }

	private bool _isLeader;
	public bool isLeader { get { return _isLeader; } }

	private float attack;
	private float _defence;
	public float defence { get { return _defence; } }
	private float maxHealth;
	private float health;
	private float criticalChance;

	// Enemies stay still until SpawnManager resets their update state.
	private bool isUpdateStopped = true;
	private float attackTimer;

	private bool _ghostMode;
	public bool ghostMode { get { return _ghostMode; } }
	private Vector3 ghostTarget;

	// 1..6 plays "Taunts.Taunt N"; -1 is no taunt.
	private int _tauntIndex = -1;
	public int tauntIndex { set { _tauntIndex = value; } }

	/// <summary>
	/// There is no animation here: the state is the taunt being played, or idle.
	/// </summary>
	public int currentAnimatorStateInfoNameHash {
		get { return Animator.StringToHash(_tauntIndex > 0 ? "Taunts.Taunt " + _tauntIndex : "Idle"); }
	}

	public float currentHealthRatio { get { return health / maxHealth; } }

	public Vector3 position {
		get { return transform.position; }
		set { transform.position = value; }
	}

	/// <summary>
	/// Base stats at the enemy's own level; SpawnManager scales them by area and prestige.
	/// </summary>
	public void Initialize(CharacterData cdata, bool isLeader)
	{
		_cdata = cdata;
		_isLeader = isLeader;
		attack = cdata.GetTotalComputedStat(CharacterData.StatType.Attack, cdata.level);
		_defence = cdata.GetTotalComputedStat(CharacterData.StatType.Defence, cdata.level);
		maxHealth = health = System.Math.Max(1f, cdata.GetTotalComputedStat(CharacterData.StatType.Health, cdata.level));
		criticalChance = cdata.GetCriticalChance();
	}

	public void ApplyStatsMultiplier(float multiplier)
	{
		attack *= multiplier;
		_defence *= multiplier;
		maxHealth *= multiplier;
		health *= multiplier;
	}

	/// <summary>
	/// Only attack, defence and health are fought with; the other stats have nothing to scale.
	/// </summary>
	public void ApplyStatsMultiplier(CharacterData.StatType type, float multiplier)
	{
		switch (type) {
		case CharacterData.StatType.Attack:
			attack *= multiplier;
			break;
		case CharacterData.StatType.Defence:
			_defence *= multiplier;
			break;
		case CharacterData.StatType.Health:
			maxHealth *= multiplier;
			health *= multiplier;
			break;
		}
	}

	public void StopUpdateState()
	{
		isUpdateStopped = true;
	}

	public void ResetUpdateState()
	{
		isUpdateStopped = false;
		attackTimer = ATTACK_INTERVAL;
	}

	public void LookAt(Vector3 position)
	{
		position.y = transform.position.y;
		transform.LookAt(position);
	}

	public void LookAt(Transform target)
	{
		LookAt(target.position);
	}

	/// <summary>
	/// Walks to the position whatever the update state; ghostMode holds until it arrives.
	/// </summary>
	public void GhostMoveTo(Vector3 position)
	{
		ghostTarget = position;
		_ghostMode = true;
	}

	/// <summary>
	/// The enemy's attack elements are its fist and foot senders.
	/// </summary>
	public void SetSpecialAttackElementsLayer(int layer)
	{
		Collider[] colliders = GetComponentsInChildren<Collider>();
		for (int i = 0; i < colliders.Length; i++) {
			if (colliders[i].gameObject.name.Contains("FistCollider") || colliders[i].gameObject.name.Contains("FootCollider")) {
				colliders[i].gameObject.layer = layer;
			}
		}
	}

	/// <summary>
	/// A hit from the player: shown on the life display; at zero health the crowd cheers, SpawnManager
	/// counts the enemy dead and it leaves the fight.
	/// </summary>
	public void TakeDamage(float damage)
	{
		if (health <= 0f) {
			return;
		}
		float previousRatio = currentHealthRatio;
		health = Mathf.Clamp(health - damage, 0f, maxHealth);
		LifeDisplay.instance.UpdateEnemyHP(this, previousRatio, currentHealthRatio, isLeader ? cdata.alterName : cdata.userName);

		if (health <= 0f) {
			CBattleManager.GetInstance().gameAmbience.StartDynamicCrowdCheer();
			CBattleManager.GetInstance().spawnManager.EnemyDead(this);
			gameObject.SetActive(false);
		}
	}

	void Update()
	{
		if (_ghostMode) {
			_ghostMode = !MoveTowards(ghostTarget, 0f);
			return;
		}
		if (isUpdateStopped || health <= 0f) {
			return;
		}

		CPController player = CBattleManager.GetInstance().spawnManager.targetPlayerController;
		if (!player.isAlive) {
			return;
		}
		if (MoveTowards(player.position, REACH) && (attackTimer -= Time.deltaTime) <= 0f) {
			attackTimer = ATTACK_INTERVAL;
			bool critical = Random.value < criticalChance;
			player.TakeDamage(CPController.Damage(attack, player.defence) * (critical ? CRITICAL_DAMAGE_MULTIPLIER : 1f), critical);
		}
	}

	/// <summary>
	/// One frame's walk toward the point, stopping within reach of it; true once within reach.
	/// </summary>
	private bool MoveTowards(Vector3 point, float reach)
	{
		point.y = transform.position.y;
		float distance = Vector3.Distance(transform.position, point);
		if (distance > 0f) {
			LookAt(point);
		}
		if (distance <= reach) {
			return true;
		}
		float step = MOVE_SPEED * Time.deltaTime;
		if (distance - step <= reach) {
			transform.position = point + (transform.position - point) * (reach / distance);
			return true;
		}
		transform.position = transform.position + (point - transform.position) * (step / distance);
		return false;
	}
}
