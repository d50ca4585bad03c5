using System.Collections;
using UnityEngine;

/// <summary>
/// The warning before the leader's wave. Its object stays active (FindObjectOfType finds only active
/// objects) with the warning hidden, and deactivates itself once the warning has been shown.
/// </summary>
public class BossWarning : MonoBehaviour
{
	const float SHOW_TIME = 2f;

	public GameObject warningObjects;
	public UILabel warningLabel;
	public UILabel bossLabel;

	public void StartAnimation(string modelName)
	{
		StartCoroutine(AnimationCoroutine(modelName));
	}

	private IEnumerator AnimationCoroutine(string modelName)
	{
		warningLabel.text = Localization.Get("BossWarning");
		bossLabel.text = CharacterListingData.instance.GetCharacterByModelName(modelName).characterName;
		warningObjects.SetActive(true);

		for (float t = 0f; (t += Time.deltaTime) < SHOW_TIME; ) {
			yield return null;
		}

		warningObjects.SetActive(false);
		gameObject.SetActive(false);
	}
}
