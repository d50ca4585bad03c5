// Stand-in for NGUI's UIProgressBar: a bar whose value is kept within 0..1.
using UnityEngine;

public class UIProgressBar : UIWidgetContainer
{
	float _value = 1f;

	public float value { get { return _value; } set { _value = Mathf.Clamp01(value); } }
}
