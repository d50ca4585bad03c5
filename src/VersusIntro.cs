/*
 * Shows the player's gang name against the current stage's rival gang for 1.5 seconds, then hides
 * both and calls the given callback. Names come from the Localization keys "Gang" plus a gang
 * index, and the rival's index is looked up from the stage's gangModelName.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The player's gang against the stage's rival gang, shown for a moment before the first wave.
/// </summary>
public class VersusIntro : MonoBehaviour
{
	const float SHOW_TIME = 1.5f;

	public static VersusIntro instance { get; private set; }

	public GameObject versusObjects;
	public UILabel playerGangLabel;
	public UILabel enemyGangLabel;

	void Awake()
	{
		instance = this;
	}

	public void StartIntro(Action onFinished)
	{
		StartCoroutine(IntroCoroutine(onFinished));
	}

	private IEnumerator IntroCoroutine(Action onFinished)
	{
		Stage stage = StageListingData.instance.GetCurrentStage();
		playerGangLabel.text = Localization.Get("Gang" + PlayerDataController.instance.gangIndex);
		enemyGangLabel.text = Localization.Get("Gang" + CharacterListingData.instance.GetCharacterByModelName(stage.gangModelName).index);
		versusObjects.SetActive(true);

		for (float t = 0f; (t += Time.deltaTime) < SHOW_TIME; ) {
			yield return null;
		}

		versusObjects.SetActive(false);
		onFinished();
	}
}
