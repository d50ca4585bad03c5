using System.Collections;
using UnityEngine;

/// <summary>
/// Moves between scenes: its shade fades to black, the scene loads, and the shade fades back.
/// Created on first use and kept across scene loads, so a transition outlives the scene that
/// started it.
/// </summary>
public class TransitionManager : MonoBehaviour
{
	const float TRANSITION_FADE_TIME = 0.5f;

	private static TransitionManager _instance;
	public static TransitionManager instance {
		get {
			if (_instance == null) {
				_instance = new GameObject("TransitionManager").AddComponent<TransitionManager>();
			}
			return _instance;
		}
	}

	// Covers the screen; alpha 0 is clear, 1 is black.
	private UI2DSprite shade;
	// Set from the start of a transition until its scene has loaded; a second request meanwhile is
	// dropped.
	private bool isTransitioning;

	void Awake() {
		DontDestroyOnLoad(gameObject);
		GameObject shadeObject = new GameObject("Shade");
		shadeObject.transform.SetParent(transform);
		shade = shadeObject.AddComponent<UI2DSprite>();
		shade.alpha = 0f;
	}

	public void TransitionTo(string sceneKey) {
		TransitionTo(sceneKey, false);
	}

	/// <summary>
	/// The flag (LoginManager passes true) selects nothing the callers show, so both forms
	/// transition the same way.
	/// </summary>
	public void TransitionTo(string sceneKey, bool flag) {
		if (isTransitioning) {
			Debug.LogWarning("TransitionManager: already loading a scene; " + sceneKey + " ignored");
			return;
		}
		StartCoroutine(TransitionCoroutine(sceneKey));
	}

	/// <summary>
	/// Fades to black over fadeInTime, holds for holdTime, then clears over fadeOutTime. Called as
	/// a plain statement, so it starts the fade itself.
	/// </summary>
	public void FadeCoroutine(float fadeInTime, float holdTime, float fadeOutTime) {
		StartCoroutine(FadeInOutCoroutine(fadeInTime, holdTime, fadeOutTime));
	}

	IEnumerator TransitionCoroutine(string sceneKey) {
		isTransitioning = true;
		yield return StartCoroutine(FadeToCoroutine(1f, TRANSITION_FADE_TIME));
		Application.LoadLevel(sceneKey);
		isTransitioning = false;
		yield return StartCoroutine(FadeToCoroutine(0f, TRANSITION_FADE_TIME));
	}

	IEnumerator FadeInOutCoroutine(float fadeInTime, float holdTime, float fadeOutTime) {
		yield return StartCoroutine(FadeToCoroutine(1f, fadeInTime));
		for (float t = 0; t < holdTime; t += Time.unscaledDeltaTime) {
			yield return null;
		}
		yield return StartCoroutine(FadeToCoroutine(0f, fadeOutTime));
	}

	// Unscaled time, so a paused game (timeScale 0) still transitions.
	IEnumerator FadeToCoroutine(float alpha, float time) {
		float from = shade.alpha;
		for (float t = 0; t < time; t += Time.unscaledDeltaTime) {
			shade.alpha = Mathf.Lerp(from, alpha, t / time);
			yield return null;
		}
		shade.alpha = alpha;
	}
}
