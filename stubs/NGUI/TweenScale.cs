// Stand-in for NGUI's TweenScale: scales its object's local scale.
using UnityEngine;

/// <summary>
/// Linear, without NGUI's animation curve, delay or looping.
/// </summary>
public class TweenScale : UITweener
{
	Vector3 _from;
	Vector3 _to;

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale tween = go.GetComponent<TweenScale>() ?? go.AddComponent<TweenScale>();
		tween._from = go.transform.localScale;
		tween._to = scale;
		tween.Play(duration);
		return tween;
	}

	protected override void Apply(float factor)
	{
		transform.localScale = factor >= 1f ? _to : Vector3.Lerp(_from, _to, factor);
	}
}
