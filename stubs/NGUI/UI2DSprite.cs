// Stand-in for NGUI's UI2DSprite: a widget drawing a Unity Sprite.
using UnityEngine;

public class UI2DSprite : UIBasicSprite
{
	public Sprite sprite2D { get; set; }

	// The sprite's own size in pixels.
	public override void MakePixelPerfect()
	{
		if (sprite2D != null)
			SetSize(Mathf.RoundToInt(sprite2D.rect.width), Mathf.RoundToInt(sprite2D.rect.height));
	}
}
