// Stand-in for the ad plug-in's settings object (vg_interstitial): the push project id, the
// house-ads site and the bundle id, as plain placeholder values.


public class vg_interstitial
{
	public static string GAndroidPushNotId = "000000000000";
	public static string houseadslink = "http://mads.houseads.example";
	public static string GBundleId = "com.example.racinggame";
}
