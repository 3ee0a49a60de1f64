/*
 * Shows a downloaded banner ad on this object and opens its link when tapped. Start runs
 * loadbanner unless Vars.ForAmazon is set, and loadbanner sets bannerurl and the image. OnClick
 * then runs makeclick, which relies on bannerurl already being set.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


[AddComponentMenu("NGUI/Interaction/Button")]
public class houseadnew : MonoBehaviour
{
	public Vars Vars;
	
	string bannerid;
	
	public int  timer = 0;
	
	public bool destroyads = false;
	Texture2D bannerimg;
	string bannerurl;
	
	
	bool loadedinfo = false;
	
	public   int bwidth= 200; 
	
	
	public  int bheight= 166; 
	
	float ratioscale;
	
	
	public float bxp=0.75f;
	public float byp=0.4f;
	
	
	float newObjectWidth;
	
	float newObjectHeight;
	
	
	
	
	
	
	void Start () { 
		
		
		if(!Vars.ForAmazon)
		{
			
			
			StartCoroutine(loadbanner());
		}
	}
	
	void OnClick()
	{
		
		print("click");
		StartCoroutine(makeclick());
	}
	
	
	IEnumerator loadbanner()
	{
		bannerid=Vars.HouseAds;
		
		print(" loadhttp://mads.houseads.example/md.request.php?s="+ bannerid+"&o=YOUR_CLIENT_ID&rt=android_app&u=Mozilla&o2=null&t=0&connection_type=null&listads=&c.mraid=1&sdk=banner&u_wv=MozillaAndroid");
		
		WWW www = new WWW("http://mads.houseads.example/md.request.php?s="+ bannerid+"&o=YOUR_CLIENT_ID&rt=android_app&u=Mozilla&o2=null&t=0&connection_type=null&listads=&c.mraid=1&sdk=banner&u_wv=MozillaAndroid");
		yield return www;
		
		
		// Fields are separated by "-vg-": field 1 is the click address and field 2 the image
		// address.
		string[] arr = www.text.Split(new string[] {"-vg-"}, StringSplitOptions.None);
		
		bannerurl = arr[1];
		
		www = new WWW(arr[2]);
		
		// LoadImageIntoTexture later resizes this texture to the downloaded image.
		bannerimg = new Texture2D(300, 250, TextureFormat.RGB24, false);
		yield return www;
		www.LoadImageIntoTexture(bannerimg);
		
		
		
		print("start "+ Screen.width);
		
		
		
		
		
		
		
		newObjectWidth = bwidth;
		newObjectHeight = bheight;
		
		
		
		
		loadedinfo =true;	
		print("loadbanner");
		
		// The UITexture is added only once the image has arrived, so nothing is drawn before then.
		gameObject.AddComponent(typeof(UITexture));
		tempmat.mainTexture = bannerimg;
		this.gameObject.GetComponent<UITexture>().material = tempmat;
		this.gameObject.GetComponent<UITexture>().shader = null;
		
		
		this.gameObject.GetComponent<UITexture>().depth =11;
		
	}
	
	
	
	IEnumerator makeclick() 
	{
		// The reply's text is the destination link, which is opened as is.
		WWW www = new WWW(bannerurl+"&givelink=1");
		yield return www;
		
		Application.OpenURL(www.text);
		
	}
	
	public static UIButton current;
	public Material tempmat;
	
	public List<EventDelegate> onClick = new List<EventDelegate>();
	
	
	void OnDestroy()
	{
		print("bye ads");
	}
	
	
	
}
