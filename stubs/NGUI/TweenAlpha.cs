// Stand-in for NGUI's TweenAlpha: fades the UIWidget or UIPanel on its object.
using UnityEngine;

public class TweenAlpha : UITweener
{
	float _from;
	float _to;
	UIRect _rect;

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha tween = go.GetComponent<TweenAlpha>() ?? go.AddComponent<TweenAlpha>();
		tween._rect = go.GetComponent<UIRect>();
		tween._from = tween._rect != null ? tween._rect.alpha : alpha;
		tween._to = alpha;
		tween.Play(duration);
		return tween;
	}

	protected override void Apply(float factor)
	{
		if (_rect != null)
			_rect.alpha = factor >= 1f ? _to : Mathf.Lerp(_from, _to, factor);
	}
}
