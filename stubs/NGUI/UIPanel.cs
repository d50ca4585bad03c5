// Stand-in for NGUI's UIPanel: the container of widgets; its alpha is kept within 0..1.
using UnityEngine;

public class UIPanel : UIRect
{
	float _alpha = 1f;

	public override float alpha { get { return _alpha; } set { _alpha = Mathf.Clamp01(value); } }
}
