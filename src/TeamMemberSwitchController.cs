using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Swaps the fighting member of the team for the next one still standing, in team order. The
/// controls are refused while the swap runs.
/// </summary>
public class TeamMemberSwitchController : MonoBehaviour
{
	const float SWITCH_TIME = 0.5f;

	public static TeamMemberSwitchController instance { get; private set; }

	public bool isSwitching { get; private set; }

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// False when a swap is already running or nobody else is standing.
	/// </summary>
	public bool SwitchFrom(CPController from)
	{
		if (isSwitching) {
			return false;
		}
		List<CPController> players = CBattleManager.GetInstance().players;
		int index = players.IndexOf(from);
		for (int i = 1; i < players.Count; i++) {
			CPController next = players[(index + i) % players.Count];
			if (next.currentHealthRatio > 0f) {
				StartCoroutine(SwitchCoroutine(from, next));
				return true;
			}
		}
		return false;
	}

	private IEnumerator SwitchCoroutine(CPController from, CPController to)
	{
		isSwitching = true;

		from.StopMove();
		from.StopSpecialAttackElements();
		from.onBlock = false;
		to.transform.position = from.transform.position;
		to.transform.rotation = from.transform.rotation;
		from.gameObject.SetActive(false);
		to.gameObject.SetActive(true);
		CBattleManager.GetInstance().SetActivePlayer(to);

		for (float t = 0f; (t += Time.deltaTime) < SWITCH_TIME; ) {
			yield return null;
		}
		isSwitching = false;
	}
}
