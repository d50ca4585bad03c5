// Stand-in for NGUI's UIButtonColor: the color a button shows when idle.
using UnityEngine;

public class UIButtonColor : UIWidgetContainer
{
	public Color defaultColor { get; set; } = Color.white;
}
