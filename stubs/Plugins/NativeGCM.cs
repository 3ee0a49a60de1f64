// Stand-in for the native Google Cloud Messaging push plug-in (no push service here): NativeGCM
// takes the project ids and registers the device at once, answering through
// NativeGCMAgent.OnDeviceRegistered with an id made from the first project id and the device id.
using UnityEngine;


public class NativeGCM
{
	static NativeGCM _instance;

	string[] projectIds;

	public static NativeGCM Instance()
	{
		if( _instance == null )
			_instance = new NativeGCM();
		return _instance;
	}

	// Only the project ids matter here: no notification is ever shown, and the game posts the
	// registration id to the server itself.
	public void Init( string[] projectIds, bool showNotifications, string serverUrl )
	{
		this.projectIds = projectIds;
	}

	public void RegisterDevice()
	{
		if( projectIds == null || projectIds.Length == 0 || string.IsNullOrEmpty( projectIds[0] ) )
		{
			NativeGCMAgent.RaiseFailedToRegisterDevice( "no project id: call Init first" );
			return;
		}
		NativeGCMAgent.RaiseDeviceRegistered( "reg-" + projectIds[0] + "-" + SystemInfo.deviceUniqueIdentifier );
	}
}
