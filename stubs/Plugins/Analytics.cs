// Stand-in for the Google Universal Analytics plug-in (no analytics service here): Analytics.gua
// prints each event hit instead of sending it.
using UnityEngine;


public class Analytics
{
	public static Analytics gua = new Analytics();

	public void sendEventHit( string category, string action, string label, long value )
	{
		Debug.Log( "Analytics: event hit category=" + category + " action=" + action + " label=" + label + " value=" + value );
	}
}
