/*
 * Moves a UI2DSprite backdrop to a focus transform and fades it to full or zero alpha over half a
 * second, with isTransitioning true until the fade ends. A new fade stops the running one and
 * starts from the current alpha.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// The backdrop faded in behind a fighter for the intros' camera animations, and out after.
/// </summary>
public class CinematicBackground : MonoBehaviour
{
	const float FADE_TIME = 0.5f;

	public UI2DSprite background;

	public bool isTransitioning { get; private set; }

	public void StartTransitionInFade(Transform focus)
	{
		StartFade(focus, 1f);
	}

	public void StartTransitionOut(Transform focus)
	{
		StartFade(focus, 0f);
	}

	private void StartFade(Transform focus, float alpha)
	{
		transform.position = focus.position;
		isTransitioning = true;
		// Stopping by the string name is what cancels a fade that was started through the string
		// overload.
		StopCoroutine("FadeCoroutine");
		StartCoroutine("FadeCoroutine", alpha);
	}

	private IEnumerator FadeCoroutine(float alpha)
	{
		background.gameObject.SetActive(true);
		float from = background.alpha;
		for (float t = 0f; (t += Time.deltaTime) < FADE_TIME; ) {
			background.alpha = Mathf.Lerp(from, alpha, t / FADE_TIME);
			yield return null;
		}
		background.alpha = alpha;
		// The backdrop stays active only when it ends above zero alpha.
		background.gameObject.SetActive(alpha > 0f);
		isTransitioning = false;
	}
}
