using UnityEngine;
using System.Runtime.CompilerServices;


/// <summary>
/// Logs ad events when debug is set. The only handlers that do more are the two interstitial load
/// callbacks, which report availability to AdsHandler.
/// </summary>
public class AdmobAdListener : MonoBehaviour
{
	public bool debug = true;

	// keeper of the singleton
	static bool _instanceFound = false;

	void Awake( )
	{
		// _instanceFound is static, so every copy of this component shares it. It is passed by ref
		// so RetainGameObject can read and set it.
		AdmobAdAgent.RetainGameObject( ref _instanceFound, gameObject );
		// Awake runs before OnEnable, so AdmobAd exists before any agent event is subscribed
		// below.
		AdmobAd.Instance( );	// initialize AdmobAd object
	}

	void OnEnable()
	{
		// Listen to all delegate notifications
		AdmobAdAgent.OnReceiveAd += OnReceiveAd;
		AdmobAdAgent.OnFailedToReceiveAd += OnFailedToReceiveAd;
		AdmobAdAgent.OnPresentScreen += OnPresentScreen;
		AdmobAdAgent.OnDismissScreen += OnDismissScreen;
		AdmobAdAgent.OnLeaveApplication += OnLeaveApplication;	

		AdmobAdAgent.OnReceiveAdInterstitial += OnReceiveAdInterstitial;
		AdmobAdAgent.OnFailedToReceiveAdInterstitial += OnFailedToReceiveAdInterstitial;
		AdmobAdAgent.OnPresentScreenInterstitial += OnPresentScreenInterstitial;
		AdmobAdAgent.OnDismissScreenInterstitial += OnDismissScreenInterstitial;
		AdmobAdAgent.OnLeaveApplicationInterstitial += OnLeaveApplicationInterstitial;
		AdmobAdAgent.OnAdShown += OnAdShown;
		AdmobAdAgent.OnAdHidden += OnAdHidden;
	}


	/// <summary>
	/// The agent events are static and outlive this object. Each += in OnEnable needs its matching
	/// -= here, or a destroyed listener keeps being invoked.
	/// </summary>
	void OnDisable()
	{
		// Remove all delegate notifications
		AdmobAdAgent.OnReceiveAd -= OnReceiveAd;
		AdmobAdAgent.OnFailedToReceiveAd -= OnFailedToReceiveAd;
		AdmobAdAgent.OnPresentScreen -= OnPresentScreen;
		AdmobAdAgent.OnDismissScreen -= OnDismissScreen;
		AdmobAdAgent.OnLeaveApplication -= OnLeaveApplication;

		AdmobAdAgent.OnReceiveAdInterstitial -= OnReceiveAdInterstitial;
		AdmobAdAgent.OnFailedToReceiveAdInterstitial -= OnFailedToReceiveAdInterstitial;
		AdmobAdAgent.OnPresentScreenInterstitial -= OnPresentScreenInterstitial;
		AdmobAdAgent.OnDismissScreenInterstitial -= OnDismissScreenInterstitial;
		AdmobAdAgent.OnLeaveApplicationInterstitial -= OnLeaveApplicationInterstitial;
		AdmobAdAgent.OnAdShown -= OnAdShown;
		AdmobAdAgent.OnAdHidden -= OnAdHidden;
	}

	//
	// Admob Ad Events
	//


	//Ad recieved and parsed from the server
	void OnReceiveAd()
	{
		if( debug )
			Debug.Log(GetType().ToString() + " - OnReceiveAd() Fired.");
	}	

	//Ad couldn't be recieved, error is passed in the string
	void OnFailedToReceiveAd(string err)
	{
		if( debug )
			Debug.Log(GetType().ToString() + " - OnFailedToReceiveAd() Fired. Error: " + err );
	}

	//Called each time the banner is clicked
	void OnPresentScreen()
	{
		if( debug )
			Debug.Log(GetType().ToString() + " - OnPresentScreen() Fired.");
	}

	//When you presented screen has been dismissed
	void OnDismissScreen()
	{
		if( debug )
			Debug.Log(GetType().ToString() + " - OnDismissScreen() Fired.");
	}

	//When your app will get push to the background.
	void OnLeaveApplication()
	{
		if( debug )
			Debug.Log(GetType().ToString() + " - OnLeaveApplication() Fired.");
	}


	//
	// Interstitial Events
	//
	
	//Same as above
	void OnReceiveAdInterstitial()
	{
		if(debug)
		{
			Debug.Log(GetType().ToString() + " - OnReceiveAdInterstitial() Fired.");
		}
        // A loaded interstitial marks Admob as ready. The failure handler below sets it back to
        // false.
        AdsHandler.Instance.SwitchAdmobState(true);

	}	
	
	//Same as above
	void OnFailedToReceiveAdInterstitial(string err)
	{
		if(debug)
		{
			Debug.Log(GetType().ToString() + " - OnFailedToReceiveAdInterstitial() Fired. Error: " + err );
		}
        // Any failed load clears the ready state, even one that follows an earlier successful
        // load.
        AdsHandler.Instance.SwitchAdmobState(false);
	}
	
	//Same as above
	void OnPresentScreenInterstitial()
	{
		if(debug)
			Debug.Log(GetType().ToString() + " - OnPresentScreenInterstitial() Fired.");
	}
	
	//Same as above
	void OnDismissScreenInterstitial()
	{
		if(debug)
			Debug.Log(GetType().ToString() + " - OnDismissScreenInterstitial() Fired.");
	}
	
	//Same as above
	void OnLeaveApplicationInterstitial()
	{
		if(debug)
			Debug.Log(GetType().ToString() + " - OnLeaveApplicationInterstitial() Fired.");
	}

	void OnAdShown()
    {
        if(debug)
            Debug.Log(GetType().ToString() + " - OnAdShown() Fired.");
    }
    
    void OnAdHidden()
    {
        if(debug)
            Debug.Log(GetType().ToString() + " - OnAdHidden() Fired.");
    }
}
