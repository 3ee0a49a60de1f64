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

	// Keeps one listener: a second one is destroyed while the first lives. The flag alone can't
	// tell, because the engine may be started again in the same process.
	public static void RetainGameObject( ref bool instanceFound, GameObject go )
	{
		if( _retained != null && _retained != go )
		{
			UnityEngine.Object.Destroy( go );
			return;
		}
		_retained = go;
		instanceFound = true;
		UnityEngine.Object.DontDestroyOnLoad( go );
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
