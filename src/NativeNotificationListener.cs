using UnityEngine;
using System.Collections.Generic;


public class NativeNotificationListener : MonoBehaviour
{
	public bool debug = true;
	
	static bool _instanceFound = false;
		
	
	// Awake with static field and attach to scene
	void Awake()
	{
		NativeNotificationAgent.RetainGameObject( ref _instanceFound, gameObject );
	}
	
	
	void OnEnable()
	{		
		// Listen to all notification clicked events
		NativeNotificationAgent.OnNotificationClicked += OnNotificationClicked;
	}
	
	
	void OnDisable()
	{
		// Remove all event listeners
		NativeNotificationAgent.OnNotificationClicked -= OnNotificationClicked;
	}
	
	
	
	
	// Notification events
	void OnNotificationClicked( Dictionary<string,string> notification )
	{
		// A notification without "action" throws KeyNotFoundException. Any action other than the
		// two below is ignored.
		if (notification["action"] == "opengame")
		{
			// actioninfo is the store package id here and a full URL below.
			Application.OpenURL("market://details?id=" + notification["actioninfo"]);
		} else
		if (notification["action"] == "openurl")
		{
			Application.OpenURL(notification["actioninfo"]);
		}
	}
	
}
