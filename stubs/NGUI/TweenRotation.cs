// Stand-in for NGUI's TweenRotation: turns its object's local rotation.
using UnityEngine;

public class TweenRotation : UITweener
{
	Quaternion _from;
	Quaternion _to;

	public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
	{
		TweenRotation tween = go.GetComponent<TweenRotation>() ?? go.AddComponent<TweenRotation>();
		tween._from = go.transform.localRotation;
		tween._to = rot;
		tween.Play(duration);
		return tween;
	}

	protected override void Apply(float factor)
	{
		// NGUI lerps Euler angles by default; this stub lerps quaternions.
		transform.localRotation = factor >= 1f ? _to : Quaternion.Lerp(_from, _to, factor);
	}
}
