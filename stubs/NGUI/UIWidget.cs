// Stand-in for NGUI's UIWidget: a drawn rectangle with a color (its alpha) and a size.
using UnityEngine;

public class UIWidget : UIRect
{
	Color _color = Color.white;
	int _width = 100;
	int _height = 100;
	float _aspectRatio = 1f;
	UIWidget.AspectRatioSource _keepAspectRatio = UIWidget.AspectRatioSource.Free;

	public override float alpha
	{
		get { return _color.a; }
		set { _color.a = value; }
	}

	public Color color { get { return _color; } set { _color = value; } }

	// With BasedOnHeight the width follows the height at the kept aspect ratio.
	public int height
	{
		get { return _height; }
		set
		{
			_height = value;
			if (_keepAspectRatio == UIWidget.AspectRatioSource.BasedOnHeight)
				_width = Mathf.RoundToInt(value * _aspectRatio);
		}
	}

	// Switching away from Free keeps the current width/height ratio.
	public UIWidget.AspectRatioSource keepAspectRatio
	{
		get { return _keepAspectRatio; }
		set
		{
			if (value != UIWidget.AspectRatioSource.Free && _height > 0)
				_aspectRatio = (float)_width / _height;
			_keepAspectRatio = value;
		}
	}

	// Gives the widget the native size of what it draws; a plain widget draws nothing of its own.
	public virtual void MakePixelPerfect() { }

	protected void SetSize(int width, int height)
	{
		_width = width;
		_height = height;
	}

	public enum AspectRatioSource
	{
		Free,
		BasedOnHeight,
	}
}
