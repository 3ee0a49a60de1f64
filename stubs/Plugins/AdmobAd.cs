// Stand-in for the AdMob ad plug-in (no ad network here): AdmobAd is the plug-in's entry point.
// An interstitial request is answered at once with a blank ad, and showing it raises the
// AdmobAdAgent interstitial events the way the plug-in would: presented, shown, dismissed, hidden.
using UnityEngine;


public class AdmobAd
{
	static AdmobAd _instance;

	bool interstitialReady = false;

	public static AdmobAd Instance()
	{
		if( _instance == null )
			_instance = new AdmobAd();
		return _instance;
	}

	// The blank ad always arrives.
	public void LoadInterstitialAd()
	{
		interstitialReady = true;
		AdmobAdAgent.RaiseReceiveAdInterstitial();
	}

	public bool IsInterstitialAdReady()
	{
		return interstitialReady;
	}

	// Shows the loaded interstitial and closes it again straight away: there is nothing to look at.
	public void ShowInterstitialAd()
	{
		if( !interstitialReady )
			return;
		interstitialReady = false;
		AdmobAdAgent.RaisePresentScreenInterstitial();
		AdmobAdAgent.RaiseAdShown();
		Debug.Log( "AdmobAd: a blank stand-in interstitial was shown" );
		AdmobAdAgent.RaiseDismissScreenInterstitial();
		AdmobAdAgent.RaiseAdHidden();
	}
}
