using System.Collections;
using UnityEngine;

/// <summary>
/// The call to fight at the end of the first wave's intro. Its object stays active with the call
/// hidden, and deactivates itself when the call has gone.
/// </summary>
public class StageEntrance : MonoBehaviour
{
	const float OUT_TIME = 0.5f;

	public GameObject entranceObjects;
	public UILabel fightLabel;

	public void StartTransitionIn()
	{
		fightLabel.text = Localization.Get("Fight");
		entranceObjects.SetActive(true);
	}

	public void StartTransitionOut()
	{
		StartCoroutine(TransitionOutCoroutine());
	}

	private IEnumerator TransitionOutCoroutine()
	{
		for (float t = 0f; (t += Time.deltaTime) < OUT_TIME; ) {
			yield return null;
		}

		entranceObjects.SetActive(false);
		gameObject.SetActive(false);
	}
}
