// Stand-in for NGUI's UIToggle: a checkbox; OnClick flips the value, a change runs onChange.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : UIWidgetContainer
{
	public List<EventDelegate> onChange = new List<EventDelegate>();

	bool _value;

	public bool value
	{
		get { return _value; }
		set
		{
			if (_value == value)
				return;
			_value = value;
			EventDelegate.Execute(onChange);
		}
	}

	void OnClick()
	{
		if (enabled)
			value = !value;
	}
}
