/*
 * Registers the device for push messages and reports the registration id to a web server. Awake
 * hands the game object to NativeGCMAgent together with a static flag. Start initialises NativeGCM
 * with one project id and the house-ads link, then requests registration. The agent's static
 * events are subscribed in OnEnable and removed in OnDisable. A successful registration starts a
 * web request that carries the id; the other handlers only log, and only when _debug is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


// This NativeGCMListener.cs sample shows how to register for and handle notifications.
// In your real project, you can use Simple Native Google Cloud Message in any class with this simple call: NativeGCM.Instance();

public class NativeGCMListener : MonoBehaviour
{
	// Set to true for more verbose logging
	private bool _debug = true;
	
	// Make sure we only have one instance of this object; keeper of the singleton
	static bool _instanceFound = false;

	
	void Awake()
	{
		// _instanceFound is passed by ref, so the agent can read and update the one flag shared by
		// every instance of this listener.
		NativeGCMAgent.RetainGameObject( ref _instanceFound, gameObject );
		NativeGCM.Instance();	// initialize NativeGCM object
	}
	
	
	void Start()
	{
		string[] projectIds = new string[] { vg_interstitial.GAndroidPushNotId };
         Debug.Log("startup "+projectIds[0]);
		// initialize with project ids then register device
		NativeGCM.Instance().Init( projectIds, true, vg_interstitial.houseadslink);
		// Init runs first, so registration starts with the project ids and link set above.
		NativeGCM.Instance().RegisterDevice( );
 
	}
	
	
	void OnEnable()
	{
		// Static events hold a reference to this listener. Each += here is therefore paired with a
		// -= in OnDisable, so a disabled or destroyed listener stops receiving callbacks.
		NativeGCMAgent.OnDeviceRegistered += OnDeviceRegistered;
		NativeGCMAgent.OnFailedToRegisterDevice += OnFailedToRegisterDevice;
		NativeGCMAgent.OnDeviceUnregistered += OnDeviceUnregistered;
		NativeGCMAgent.OnFailedToUnregisterDevice += OnFailedToUnregisterDevice;
		NativeGCMAgent.OnMessageSentToCloud += OnMessageSentToCloud;
		NativeGCMAgent.OnFailedToSendMessageToCloud += OnFailedToSendMessageToCloud;
		NativeGCMAgent.OnDeviceRegistrationIdPosted += OnDeviceRegistrationIdPosted;
		NativeGCMAgent.OnFailedToPostDeviceRegistrationId += OnFailedToPostDeviceRegistrationId;
		NativeGCMAgent.OnNotificationReceived += OnNotificationReceived;
	}
	

	void OnDisable()
	{
		NativeGCMAgent.OnDeviceRegistered -= OnDeviceRegistered;
		NativeGCMAgent.OnFailedToRegisterDevice -= OnFailedToRegisterDevice;
		NativeGCMAgent.OnDeviceUnregistered -= OnDeviceUnregistered;
		NativeGCMAgent.OnFailedToUnregisterDevice -= OnFailedToUnregisterDevice;
		NativeGCMAgent.OnMessageSentToCloud -= OnMessageSentToCloud;
		NativeGCMAgent.OnFailedToSendMessageToCloud -= OnFailedToSendMessageToCloud;
		NativeGCMAgent.OnDeviceRegistrationIdPosted -= OnDeviceRegistrationIdPosted;
		NativeGCMAgent.OnFailedToPostDeviceRegistrationId -= OnFailedToPostDeviceRegistrationId;
		NativeGCMAgent.OnNotificationReceived -= OnNotificationReceived;
	}


	// Implement the following delegates in your listener to update your UI

	void OnDeviceRegistered( string registrationId )
	{
		// The upload runs as a coroutine, so this callback returns at once. The request continues
		// only while this listener's GameObject stays active.
		StartCoroutine(savecodenow(registrationId));
		if( _debug )
			Debug.Log( GetType().ToString() + "::OnDeviceRegistered fired. registrationId -> " + registrationId );
	}

	

	IEnumerator savecodenow(string code)
	{
         
		// The query carries the registration id, the bundle id and the device's unique identifier.
		// Yielding the WWW suspends the coroutine until the request completes, and nothing reads
		// the response.
		WWW www = new WWW(vg_interstitial.houseadslink + "/androidpush.php?savedevicecode=" + code + "&bid="+ vg_interstitial.GBundleId+ "&deviceid="+SystemInfo.deviceUniqueIdentifier);                        
        yield return www;
	}

	void OnFailedToRegisterDevice( string err )
	{
		if( _debug )
			Debug.Log( GetType().ToString() + "::OnFailedToRegisterDevice fired. Error -> " + err );
	}


	void OnDeviceUnregistered()
	{
		if( _debug )
			Debug.Log( GetType().ToString() + "::OnDeviceUnregistered fired." );
	}


	void OnFailedToUnregisterDevice( string err )
	{
		if( _debug )
			Debug.Log( GetType().ToString() + "::OnFailedToUnregisterDevice fired. Error -> " + err );
	}


	void OnMessageSentToCloud( string msgId )
	{
		if( _debug )
			Debug.Log( GetType().ToString() + "::OnMessageSentToCloud fired. msgId -> " + msgId );
	}


	void OnFailedToSendMessageToCloud( string msgId, string err )
	{
		if( _debug )
			Debug.Log( GetType().ToString() + "::OnFailedToSendMessageToCloud fired. msgId -> " + msgId + ", Error -> " + err );
	}


	void OnDeviceRegistrationIdPosted( string registrationId, string response )
	{
		if( _debug )
			Debug.Log( GetType().ToString() + "::OnDeviceRegistrationIdPosted fired. registrationId -> " + registrationId + ", response -> " + response );
	}


	void OnFailedToPostDeviceRegistrationId( string registrationId, string err )
	{
		if( _debug )
			Debug.Log( GetType().ToString() + "::OnFailedToPostDeviceRegistrationId fired. registrationId -> " + registrationId + ", Error -> " + err );
	}


	void OnNotificationReceived( Dictionary<string,string> notification )
	{
		if( _debug )
		{	
			Debug.Log( GetType().ToString() + "::OnNotificationReceived fired. notification.fields -> " + notification.Count );			
			
			// loop over our notification fields and log them to the console
			var list = new List<string>( notification.Keys );
			for( var i = 0; i < list.Count; i++ )
			{
				var key = list[i];
				if( key != null )
				{
					var value = notification[key];
					if( value != null )
						Debug.Log( "notification[\"" + key + "\"] -> " + value );	
				}
			}
		}					
	}			


}
