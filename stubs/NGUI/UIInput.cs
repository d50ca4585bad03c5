// Stand-in for NGUI's UIInput: a text field; each typed character goes through onValidate, each
// change updates the label and runs onChange.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public UILabel label;

	string _value = "";

	public string value
	{
		get { return _value; }
		set
		{
			string v = value ?? "";
			if (v == _value)
				return;
			_value = v;
			UpdateLabel();
			EventDelegate.Execute(onChange);
		}
	}

	// Host side: one typed character, through onValidate, then onChange.
	public void TypeCharacter(char c)
	{
		if (onValidate != null)
			c = onValidate(_value, _value.Length, c);
		if (c == '\0')
			return;
		value = _value + c;
	}

	public delegate char OnValidate(string text, int charIndex, char addedChar);
	public UIInput.OnValidate onValidate;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	// Shows the value on the label.
	public void UpdateLabel()
	{
		if (label != null)
			label.text = _value;
	}
}
