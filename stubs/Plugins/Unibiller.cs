// Stand-in for the Unibill in-app billing plug-in (no store here): every purchase is answered
// unpaid. It prints that the purchase was not completed, and nothing is granted.
using UnityEngine;


public static class Unibiller
{
	public static void initiatePurchase( string productId, string developerPayload )
	{
		Debug.Log( "Unibiller: the purchase of " + productId + " was not completed; nothing is granted" );
	}
}
