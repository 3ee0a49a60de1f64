// Stand-in for the native Google Cloud Messaging push plug-in (no push service here):
// NativeGCMAgent keeps the one push listener alive across scenes and carries the plug-in's events.
// Only the registration answers are raised (by NativeGCM); no message ever arrives from a cloud.
using UnityEngine;
using System;
using System.Collections.Generic;

#pragma warning disable 67	// events the listener subscribes but nothing here raises


public static class NativeGCMAgent
{
	static GameObject _retained;

	public static event Action<string> OnDeviceRegistered;					// registrationId
	public static event Action<string> OnFailedToRegisterDevice;			// error
	public static event Action OnDeviceUnregistered;
	public static event Action<string> OnFailedToUnregisterDevice;			// error
	public static event Action<string> OnMessageSentToCloud;				// msgId
	public static event Action<string, string> OnFailedToSendMessageToCloud;		// msgId, error
	public static event Action<string, string> OnDeviceRegistrationIdPosted;		// registrationId, response
	public static event Action<string, string> OnFailedToPostDeviceRegistrationId;	// registrationId, error
	public static event Action<Dictionary<string, string>> OnNotificationReceived;	// notification fields

	// Keeps one listener alive across scenes (see RetainedListener).
	public static void RetainGameObject( ref bool instanceFound, GameObject go )
	{
		RetainedListener.Keep( ref _retained, ref instanceFound, go );
	}

	internal static void RaiseDeviceRegistered( string registrationId )
	{
		if( OnDeviceRegistered != null )
			OnDeviceRegistered( registrationId );
	}

	internal static void RaiseFailedToRegisterDevice( string err )
	{
		if( OnFailedToRegisterDevice != null )
			OnFailedToRegisterDevice( err );
	}
}
