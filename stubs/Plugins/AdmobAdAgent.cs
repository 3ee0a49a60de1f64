// Stand-in for the AdMob ad plug-in (no ad network here): AdmobAdAgent keeps the one ad listener
// alive across scenes and carries the plug-in's events. Only the interstitial events are raised
// (by AdmobAd); no banner is ever requested and the blank ad never fails or leaves the game.
using UnityEngine;
using System;

#pragma warning disable 67	// events the listener subscribes but the blank ad never raises


public static class AdmobAdAgent
{
	static GameObject _retained;

	// Banner events
	public static event Action OnReceiveAd;
	public static event Action<string> OnFailedToReceiveAd;
	public static event Action OnPresentScreen;
	public static event Action OnDismissScreen;
	public static event Action OnLeaveApplication;

	// Interstitial events
	public static event Action OnReceiveAdInterstitial;
	public static event Action<string> OnFailedToReceiveAdInterstitial;
	public static event Action OnPresentScreenInterstitial;
	public static event Action OnDismissScreenInterstitial;
	public static event Action OnLeaveApplicationInterstitial;
	public static event Action OnAdShown;
	public static event Action OnAdHidden;

	// Keeps one listener alive across scenes (see RetainedListener).
	public static void RetainGameObject( ref bool instanceFound, GameObject go )
	{
		RetainedListener.Keep( ref _retained, ref instanceFound, go );
	}

	internal static void RaiseReceiveAdInterstitial()
	{
		if( OnReceiveAdInterstitial != null )
			OnReceiveAdInterstitial();
	}

	internal static void RaisePresentScreenInterstitial()
	{
		if( OnPresentScreenInterstitial != null )
			OnPresentScreenInterstitial();
	}

	internal static void RaiseAdShown()
	{
		if( OnAdShown != null )
			OnAdShown();
	}

	internal static void RaiseDismissScreenInterstitial()
	{
		if( OnDismissScreenInterstitial != null )
			OnDismissScreenInterstitial();
	}

	internal static void RaiseAdHidden()
	{
		if( OnAdHidden != null )
			OnAdHidden();
	}
}
