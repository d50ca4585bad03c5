using UnityEngine;

public class OpeningScreenButtonController : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// NGUI sends OnClick; only objects whose name contains "Skip" react.
	/// </summary>
	void OnClick() {
		if (gameObject.name.Contains("Skip")) {
			OpeningScreenController.instance.StartGame();
		}
	}
}
