/*
 * Shows the title screen: one random background, music, then after about 1.5 seconds the shade,
 * indicator and load-percent sprites fade out. When the fade ends, the tapped flag is cleared. A
 * mouse press, or StartGame called elsewhere, then shakes the camera and drops the title. It then
 * goes to character selection on first boot, or the main menu otherwise.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OpeningScreenController : MonoBehaviour {
	public static OpeningScreenController instance;
	public List<GameObject> backgroundList = new List<GameObject>();
	public GameObject spicyMangos;
	public GameObject loadingScreen;
	public GameObject title;

	public UI2DSprite shade;
	public UI2DSprite indicator;
	public UI2DSprite loadPercent;
	
	private PlayerDataController _pdataController;
	protected PlayerDataController pdataController { get { return _pdataController ?? (_pdataController = PlayerDataController.instance); } }
	/// <summary>
	/// Starts true so input is ignored until FadeShadeCoroutine clears it, and set again so
	/// StartGame runs once.
	/// </summary>
	private bool tapped = true;

	// Use this for initialization
	void Start () {
		TransitionManager transitionManager = TransitionManager.instance;
		
		if (instance == null) {
			instance = this;
		}
		StartCoroutine(StartLoading());
		backgroundList[Random.Range(0, backgroundList.Count)].SetActive(true);
		AudioManager.instance.play_bgm("Audio/BGM/Gangster 3");
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetMouseButtonDown(0) && !tapped) {
			StartGame();
			AudioManager.instance.play_sfx("Audio/SFX/Face hit 8", Vector3.zero, 1, true);	
		}
	}

	IEnumerator StartLoading() {
		float timer = 0;
		// Frame time is added before the check, so the wait ends on the first frame where the
		// total passes 1.5 seconds.
		while ((timer += Time.deltaTime) <= 1.5f) {
			yield return new WaitForEndOfFrame();
		}
		StartCoroutine(FadeShadeCoroutine());
	}

	public void StartGame() {
		if (!tapped) {
			StartCoroutine(StartGameCoroutine());
			tapped = true;
		}
	}
	
	IEnumerator StartGameCoroutine() {
		tapped = true;
		iTween.ShakePosition(GetComponentInChildren<Camera>().gameObject,
		                     iTween.Hash("amount", Vector3.up * 0.05f,
		            "time", 0.7f));
		iTween.PunchScale(title, Vector3.one, 0.5f);
		yield return new WaitForSeconds(0.1f);
		// Hands the title to physics for one downward impulse, then freezes it again 0.1 seconds
		// later.
		title.GetComponent<Rigidbody>().isKinematic = false;
		title.GetComponent<Rigidbody>().AddForce(Vector3.down * 5f, ForceMode.Impulse);
		yield return new WaitForSeconds(0.1f);
		title.GetComponent<Rigidbody>().isKinematic = true;
		yield return new WaitForSeconds(0.75f);
		// A gangIndex of -1 is treated as no saved gang, which routes to character selection.
		bool isFirstBoot = pdataController.gangIndex == -1;
		TransitionManager.instance.TransitionTo(isFirstBoot ? "characterselect" : "mainmenu");
	}

	IEnumerator FadeShadeCoroutine() {
		// Only the shade's alpha ends the loop, and each sprite loses about one alpha unit per
		// second.
		while (shade.alpha > 0) {
			float deltaTime = Time.deltaTime;
			shade.alpha -= deltaTime;
			indicator.alpha -= deltaTime;
			loadPercent.alpha -= deltaTime;
			yield return new WaitForEndOfFrame();
		}
		tapped = false;
	}
}
