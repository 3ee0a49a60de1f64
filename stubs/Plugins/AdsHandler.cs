// Stand-in for the game's ad handler plug-in (no ad network here): asks the AdMob stand-in for an
// interstitial and shows it when the listener reports it received (SwitchAdmobState(true)).
using UnityEngine;


public class AdsHandler
{
	static AdsHandler _instance;

	bool admobLoaded = false;

	public static AdsHandler Instance
	{
		get
		{
			if( _instance == null )
				_instance = new AdsHandler();
			return _instance;
		}
	}

	// Called by the ad listener: true when an interstitial has arrived, false when it failed.
	public void SwitchAdmobState( bool loaded )
	{
		admobLoaded = loaded;
	}

	public void LoadAd()
	{
		AdmobAd.Instance().LoadInterstitialAd();
		if( admobLoaded && AdmobAd.Instance().IsInterstitialAdReady() )
		{
			admobLoaded = false;
			AdmobAd.Instance().ShowInterstitialAd();
		}
		else
			Debug.Log( "AdsHandler: no interstitial to show" );
	}
}
