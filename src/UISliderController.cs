using System.Collections;
using UnityEngine;

/// <summary>
/// Drives the NGUI slider on the same object: SetValue moves it to a value, at once or animated
/// over a duration from a start value (-1 starts from where it is).
/// </summary>
public class UISliderController : MonoBehaviour
{
	private UISlider _slider;
	protected UISlider slider {
		get { return _slider ?? (_slider = GetComponent<UISlider>()); }
	}

	public void SetValue(float value, bool animated, float fromValue, float duration)
	{
		StopAllCoroutines();
		float from = fromValue < 0f ? slider.value : fromValue;
		// An inactive object runs no coroutine, so it takes the value at once.
		if (!animated || duration <= 0f || !gameObject.activeInHierarchy) {
			slider.value = value;
			return;
		}
		StartCoroutine(AnimateValue(from, value, duration));
	}

	public float GetValue()
	{
		return slider.value;
	}

	IEnumerator AnimateValue(float from, float to, float duration)
	{
		slider.value = from;
		float t = 0f;
		while ((t += Time.deltaTime) < duration) {
			slider.value = Mathf.Lerp(from, to, t / duration);
			yield return null;
		}
		slider.value = to;
	}
}
