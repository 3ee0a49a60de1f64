// Stand-in for the native notification plug-in (no phone here): keeps the one notification
// listener alive across scenes, and raises OnNotificationClicked when the host delivers a clicked
// notification through NotificationClicked(action, actionInfo).
using UnityEngine;
using System;
using System.Collections.Generic;


public static class NativeNotificationAgent
{
	static GameObject _retained;

	public static event Action<Dictionary<string, string>> OnNotificationClicked;

	// Keeps one listener alive across scenes (see RetainedListener).
	public static void RetainGameObject( ref bool instanceFound, GameObject go )
	{
		RetainedListener.Keep( ref _retained, ref instanceFound, go );
	}

	// The phone hands over a clicked notification: its fields are "action" and "actioninfo".
	public static void NotificationClicked( string action, string actionInfo )
	{
		Dictionary<string, string> notification = new Dictionary<string, string>();
		notification["action"] = action;
		notification["actioninfo"] = actionInfo;
		if( OnNotificationClicked != null )
			OnNotificationClicked( notification );
	}
}
