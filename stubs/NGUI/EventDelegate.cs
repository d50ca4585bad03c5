// Stand-in for NGUI's EventDelegate: a callback list entry run by buttons, toggles and inputs.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	Callback _call;

	public EventDelegate(EventDelegate.Callback call)
	{
		_call = call;
	}

	// Runs the callback unless its component has been destroyed.
	public void Execute()
	{
		if (_call == null)
			return;
		if (_call.Target is Object && (Object)_call.Target == null)
			return;
		_call();
	}

	// Runs every entry; a callback may change the list (e.g. Clear it) while it runs.
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
			return;
		for (int i = 0; i < list.Count; i++)
		{
			EventDelegate d = list[i];
			if (d != null)
				d.Execute();
		}
	}
}
