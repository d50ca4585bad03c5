using System.Collections;
using UnityEngine;

/// <summary>
/// The dialogue before a stage: the first enemy's line, or the leader's on a leader stage. A line
/// stays until Next is clicked or its time is up.
/// </summary>
public class DialogManager : MonoBehaviour
{
	const float LINE_TIME = 3f;

	public static DialogManager instance { get; private set; }

	public GameObject root;
	public UILabel speakerLabel;
	public UILabel lineLabel;

	public bool didFinishBossDialog { get; private set; }
	public bool didFinishIntroDialog { get; private set; }

	private bool didClickNext;

	void Awake()
	{
		instance = this;
	}

	public void StartBossDialog(string characterFirstName)
	{
		didFinishBossDialog = false;
		StartCoroutine(DialogCoroutine(characterFirstName, "BattleBossDialog", true));
	}

	public void StartIntroDialog(string characterFirstName)
	{
		didFinishIntroDialog = false;
		StartCoroutine(DialogCoroutine(characterFirstName, "BattleIntroDialog", false));
	}

	public void SetRootActive(bool active)
	{
		root.SetActive(active);
	}

	public void OnClickNext()
	{
		didClickNext = true;
	}

	private IEnumerator DialogCoroutine(string speaker, string lineKey, bool isBoss)
	{
		root.SetActive(true);
		speakerLabel.text = speaker;
		lineLabel.text = Localization.Get(lineKey);

		didClickNext = false;
		for (float t = 0f; !didClickNext && (t += Time.deltaTime) < LINE_TIME; ) {
			yield return null;
		}

		if (isBoss) {
			didFinishBossDialog = true;
		} else {
			didFinishIntroDialog = true;
		}
	}
}
