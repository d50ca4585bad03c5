using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A fighter of the player's team. The fighting one takes the controls: an attack hits the nearest
/// enemy in reach (or walks to the nearest one), guard makes hits cost stamina instead of health,
/// the special hits every enemy around on full stamina, and switch brings in the next member
/// standing. A fighter at zero health is out; the team lives while one of its fighters does.
/// </summary>
public class CPController : MonoBehaviour
{
	const float ATTACK_REACH = 2f;
	const float ATTACK_INTERVAL = 0.3f;
	const float SPECIAL_REACH = 3f;
	const float SPECIAL_DAMAGE_MULTIPLIER = 2f;
	const float SPECIAL_DURATION = 1f;
	const float CRITICAL_DAMAGE_MULTIPLIER = 2f;
	const float MOVE_SPEED = 4f;
	// Share of full stamina regained per second while not guarding.
	const float STAMINA_REGEN = 0.1f;
	const float KNOCKDOWN_TIME = 2f;

	private CharacterData _cdata;
	public CharacterData cdata { get { return _cdata; } }

	private float attack;
	private float _defence;
	public float defence { get { return _defence; } }
	private float maxHealth;
	private float health;
	private float maxStamina;
	private float stamina;
	private float criticalChance;

	private bool controllersEnabled = true;
	private float attackTimer;
	private CAIEnemy chaseTarget;
	private bool isKnockedDown;
	private float knockdownTimer;

	// Guard takes effect only while the fighter can act (not during the intros or a knockdown).
	private bool _onBlock;
	public bool onBlock { get { return _onBlock; } set { _onBlock = value && canAct; } }
	public bool onSpecialAttackPattern { get; private set; }

	public bool isAlive {
		get { return CBattleManager.GetInstance().players.Exists(p => p.health > 0f); }
	}

	public float currentHealthRatio { get { return health / maxHealth; } }
	public float currentStaminaRatio { get { return stamina / maxStamina; } }

	public Vector3 position { get { return transform.position; } }
	public Transform playerTransformLink { get { return transform; } }

	/// <summary>
	/// Takes the member's stats as the stats panel shows them (user level, gacha and items).
	/// </summary>
	public void Initialize(CharacterData cdata)
	{
		_cdata = cdata;
		attack = cdata.GetTotalComputedStatFromUserLevelWithGachaAndItem(CharacterData.StatType.Attack);
		_defence = cdata.GetTotalComputedStatFromUserLevelWithGachaAndItem(CharacterData.StatType.Defence);
		maxHealth = health = System.Math.Max(1f, cdata.GetTotalComputedStatFromUserLevelWithGachaAndItem(CharacterData.StatType.Health));
		maxStamina = stamina = System.Math.Max(1f, cdata.GetTotalComputedStatFromUserLevelWithGachaAndItem(CharacterData.StatType.Stamina));
		criticalChance = cdata.GetCriticalChance();
	}

	/// <summary>
	/// Attack against defence: equal values give half the attack; never less than 1.
	/// </summary>
	public static float Damage(float attack, float defence)
	{
		return attack + defence > 0f ? System.Math.Max(1f, attack * attack / (attack + defence)) : 1f;
	}

	private bool canAct {
		get { return controllersEnabled && health > 0f && !isKnockedDown; }
	}

	public void AttackPattern()
	{
		// A tap while knocked down stands the fighter up instead.
		if (isKnockedDown) {
			StandUp();
			return;
		}
		if (!canAct || onBlock || attackTimer > 0f) {
			return;
		}

		CAIEnemy target = GetNearestEnemy();
		if (target == null) {
			return;
		}
		LookAt(target.transform);
		if (FlatDistance(target.position) > ATTACK_REACH) {
			chaseTarget = target;
			return;
		}

		attackTimer = ATTACK_INTERVAL;
		Hit(target, 1f);
	}

	public void SpecialAttackPattern()
	{
		if (!canAct || onSpecialAttackPattern || stamina < maxStamina) {
			return;
		}
		SetStamina(0f);
		StartCoroutine("SpecialAttackCoroutine");
	}

	private IEnumerator SpecialAttackCoroutine()
	{
		onSpecialAttackPattern = true;
		List<CAIEnemy> enemies = CBattleManager.GetInstance().enemies;
		for (int i = 0; i < enemies.Count; i++) {
			if (IsFightable(enemies[i]) && FlatDistance(enemies[i].position) <= SPECIAL_REACH) {
				Hit(enemies[i], SPECIAL_DAMAGE_MULTIPLIER);
			}
		}
		for (float t = 0f; (t += Time.deltaTime) < SPECIAL_DURATION; ) {
			yield return null;
		}
		onSpecialAttackPattern = false;
	}

	public void SwitchMember()
	{
		if (canAct) {
			TeamMemberSwitchController.instance.SwitchFrom(this);
		}
	}

	public void SetControllersEnabled(bool enabled)
	{
		controllersEnabled = enabled;
		if (enabled) {
			JoyStickController.instance.ShowJoyStick();
		} else {
			StopMove();
			JoyStickController.instance.FadeJoyStick(0f);
		}
	}

	public void StopSpecialAttackElements()
	{
		StopCoroutine("SpecialAttackCoroutine");
		onSpecialAttackPattern = false;
	}

	public void LookAt(Transform target)
	{
		Vector3 p = target.position;
		p.y = transform.position.y;
		transform.LookAt(p);
	}

	public void StopMove()
	{
		chaseTarget = null;
	}

	/// <summary>
	/// There is no nav mesh here: moving is the straight walk to an enemy, which this drops.
	/// </summary>
	public void ResetNavMesh()
	{
		StopMove();
	}

	/// <summary>
	/// Pets are not brought into battle: an equipped pet only adds its stats (CharacterData's item
	/// and pet bonuses), so there is no pet to start.
	/// </summary>
	public void StartPetAI()
	{
	}

	/// <summary>
	/// The aura is an effect with no art here; prestige itself acts through the enemies' stats.
	/// </summary>
	public void EnablePrestigeAura(bool enable)
	{
	}

	/// <summary>
	/// The indicators are screen arrows with no art here: nothing to place.
	/// </summary>
	public void UpdateEnemyIndicators(List<CAIEnemy> enemies)
	{
	}

	public void HideEnemyIndicators()
	{
	}

	/// <summary>
	/// A hit from an enemy. Guarding takes it from stamina while stamina lasts; a critical hit on a
	/// standing fighter knocks it down. At zero health the fighter is out (Update brings in the next
	/// one standing).
	/// </summary>
	public void TakeDamage(float damage, bool critical)
	{
		if (health <= 0f) {
			return;
		}
		if (onBlock) {
			float blocked = Mathf.Min(stamina, damage);
			SetStamina(stamina - blocked);
			damage -= blocked;
		}
		health = Mathf.Clamp(health - damage, 0f, maxHealth);
		if (IsShownOnLifeDisplay()) {
			LifeDisplay.instance.UpdatePlayerHealth(currentHealthRatio);
		}

		if (health <= 0f) {
			onBlock = false;
			StopMove();
			StopSpecialAttackElements();
			StandUp();
		} else if (critical && !onBlock && !isKnockedDown) {
			isKnockedDown = true;
			knockdownTimer = KNOCKDOWN_TIME;
			StopMove();
			CBattleManager.GetInstance().tapToStandUp.SetActive(true);
		}
	}

	private void StandUp()
	{
		if (isKnockedDown) {
			isKnockedDown = false;
			CBattleManager.GetInstance().tapToStandUp.SetActive(false);
		}
	}

	private void Hit(CAIEnemy enemy, float multiplier)
	{
		bool critical = Random.value < criticalChance;
		enemy.TakeDamage(Damage(attack, enemy.defence) * multiplier * (critical ? CRITICAL_DAMAGE_MULTIPLIER : 1f));
	}

	private CAIEnemy GetNearestEnemy()
	{
		CAIEnemy nearest = null;
		List<CAIEnemy> enemies = CBattleManager.GetInstance().enemies;
		for (int i = 0; i < enemies.Count; i++) {
			if (IsFightable(enemies[i]) && (nearest == null || FlatDistance(enemies[i].position) < FlatDistance(nearest.position))) {
				nearest = enemies[i];
			}
		}
		return nearest;
	}

	private static bool IsFightable(CAIEnemy enemy)
	{
		return enemy.gameObject.activeInHierarchy && enemy.currentHealthRatio > 0f && !enemy.ghostMode;
	}

	private float FlatDistance(Vector3 p)
	{
		p.y = transform.position.y;
		return Vector3.Distance(transform.position, p);
	}

	private void SetStamina(float value)
	{
		stamina = Mathf.Clamp(value, 0f, maxStamina);
		if (IsShownOnLifeDisplay()) {
			LifeDisplay.instance.UpdatePlayerStamina(currentStaminaRatio, false);
		}
	}

	private bool IsShownOnLifeDisplay()
	{
		return LifeDisplay.instance != null && LifeDisplay.instance.gameObject.activeInHierarchy;
	}

	void Update()
	{
		// An out fighter hands over as soon as no switch is running.
		if (health <= 0f) {
			TeamMemberSwitchController.instance.SwitchFrom(this);
			return;
		}
		if (attackTimer > 0f) {
			attackTimer -= Time.deltaTime;
		}
		if (!onBlock && stamina < maxStamina) {
			SetStamina(stamina + maxStamina * STAMINA_REGEN * Time.deltaTime);
		}
		if (isKnockedDown && ((knockdownTimer -= Time.deltaTime) <= 0f || Input.GetMouseButtonDown(0))) {
			StandUp();
		}

		if (chaseTarget != null) {
			if (!IsFightable(chaseTarget) || !canAct) {
				StopMove();
			} else if (FlatDistance(chaseTarget.position) > ATTACK_REACH * 0.8f) {
				LookAt(chaseTarget.transform);
				transform.position = transform.position + transform.TransformDirection(Vector3.forward) * (MOVE_SPEED * Time.deltaTime);
			} else {
				StopMove();
			}
		}

		// The camera follows the fighting member while the controls are its.
		if (controllersEnabled && MyCamera.instance != null) {
			MyCamera.instance.UpdatePosition();
			MyCamera.instance.MyUpdate();
		}
	}
}
