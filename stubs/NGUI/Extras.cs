// Stand-in for NGUI (Tasharen's UI kit): the base classes the used NGUI components derive from.
using UnityEngine;

// NGUI's base of widgets and panels: everything with an alpha.
public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }
}

// NGUI's base of sprites drawn by a widget.
public class UIBasicSprite : UIWidget { }

// NGUI's base of controls built from widgets (buttons, toggles, sliders).
public class UIWidgetContainer : MonoBehaviour { }

// NGUI's base of tweens: runs from the current value to a target over a duration through Update.
public abstract class UITweener : MonoBehaviour
{
	float _duration;
	float _elapsed;
	bool _playing;

	// Restarts the tween; a duration of zero or less puts the target at once.
	protected void Play(float duration)
	{
		_duration = duration;
		_elapsed = 0f;
		_playing = true;
		enabled = true;
		if (duration <= 0f)
			Finish();
	}

	protected void Update()
	{
		if (!_playing)
			return;
		_elapsed += Time.deltaTime;
		if (_elapsed >= _duration)
			Finish();
		else
			Apply(_elapsed / _duration);
	}

	void Finish()
	{
		_playing = false;
		Apply(1f);
		enabled = false;
	}

	// Puts the value for factor 0..1; factor 1 puts the target exactly.
	protected abstract void Apply(float factor);
}
