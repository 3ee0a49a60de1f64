using UnityEngine;

public class ShopScript : MonoBehaviour {

	public Vars Vars;

	public GameObject Item1Ammount;
	public GameObject Item2Ammount;
	public GameObject Item3Ammount;
	public GameObject Item4Ammount;
	public GameObject Item5Ammount;
	public GameObject Item6Ammount;
	public GameObject Item7Ammount;
	public GameObject Item8Ammount;
	public GameObject Item9Ammount;


	GameObject MoneyLabel;

	//Audio
	public AudioClip ClickSound;
	public AudioClip BuySound;
	public AudioSource AudioSource;
	
	AudioSource SetUpAudioSource (AudioClip clip, float vol = 0.5f)	//Setup Audio like scripts also this is like a difrent void
	{
		AudioSource newAudioSource = Camera.main.gameObject.AddComponent<AudioSource>();	//Makes a AudioSorce
		newAudioSource.clip = clip;	//Set the clip to play
		newAudioSource.volume = vol;	//Set volume
		newAudioSource.loop = false;		//Set it not to loop
		newAudioSource.minDistance = 5.0f;	//Set minDistance
		newAudioSource.dopplerLevel = 0.0f;	//set dopplerLevel
		return newAudioSource;	//Then return the new AudioSorce as a variable
	}

	/// <summary>
	/// Groups digits with "." for 4 to 7 digit values, so 15625 becomes "15.625". Shorter or longer
	/// values come back ungrouped.
	/// </summary>
	string TurnIntToString (int Number)
	{
		string Moneynew = Number.ToString();	//Makes Money string
		if (Moneynew.Length == 4)	//If string is 0,000
		{
			Moneynew = Moneynew.Insert(1,".");	//Add one "."
		}
		else if (Moneynew.Length == 5)	//If string is 00,000
		{
			Moneynew = Moneynew.Insert(2,".");	//Add one "."
		}
		else if (Moneynew.Length == 6)	//If string is 000,000
		{
			Moneynew = Moneynew.Insert(3,".");	//Add one "."
		}
		else if (Moneynew.Length == 7)	//If string is 0,000,000
		{
			// The second index counts the first dot: "1250000" becomes "1.250000" and then
			// "1.250.000".
			Moneynew = Moneynew.Insert(1,".");	//Add two "." 
			Moneynew = Moneynew.Insert(5,".");	//Add two "."
		}

		return Moneynew;
	}
	void Start ()
	{
		// Both calls add a source to the main camera and the field keeps the second one.
		// PlayOneShot plays either clip on it.
		AudioSource = SetUpAudioSource(ClickSound);	//Click Sound
		AudioSource = SetUpAudioSource(BuySound);	//Buy Sound
		// MoneyLabel must exist in the scene, or Find returns null and this line throws.
		MoneyLabel = GameObject.Find("MoneyLabel");	//Find Money Label
		MoneyLabel.GetComponent<UILabel>().text = TurnIntToString(Vars.Money);
		UpdateMoneyLabels();
	}

	void UpdateMoneyLabels()
	{
		Item1Ammount.GetComponent<UILabel>().text = Vars.ChampionshipTickets.ToString();
		if (PlayerPrefs.GetInt("DisableAds") == 1)
		{
			Item2Ammount.GetComponent<UILabel>().text = "Ads Disabled";
		}
		else
		{
			Item2Ammount.GetComponent<UILabel>().text = "Ads Enabled";
		}
		// Shows the same balance text as MoneyLabel.
		Item5Ammount.GetComponent<UILabel>().text = TurnIntToString(Vars.Money);
	}

	/// <summary>
	/// Refreshes the outer money label before unpausing, since the balance may have changed while
	/// the shop was open.
	/// </summary>
	public void CloseShop() //If close is clicked
	{
		MoneyLabel = GameObject.Find("MoneyLabel");	//Find Money Label
		MoneyLabel.GetComponent<UILabel>().text = TurnIntToString(Vars.Money);
		Vars.Pause = false; //Unpause
		Vars.PopOpen = false;
		enabled = false; //disable script
	}
	
	public void BuyPack_1()
	{
		AudioSource.PlayOneShot(BuySound);
		
		// Unibill completes the purchase later, so the refresh below may still show the old
		// balance.
		Unibiller.initiatePurchase("pack_1", string.Empty);
		
		UpdateMoneyLabels();
	}
	
	public void BuyPack_2()
	{
		AudioSource.PlayOneShot(BuySound);
		
		UpdateMoneyLabels();
	}
	
	public void BuyPack_3()
	{
		AudioSource.PlayOneShot(BuySound);
		
		Unibiller.initiatePurchase("pack_3", string.Empty);
		
		UpdateMoneyLabels();
	}
	
	public void BuyPack_4()
	{
		AudioSource.PlayOneShot(BuySound);
		
		Unibiller.initiatePurchase("pack_4", string.Empty);
		
		UpdateMoneyLabels();
	}
	
	public void BuyPack_5()
	{
		AudioSource.PlayOneShot(BuySound);
		// Packs 5 to 10 store twice the coins of the pack before: 15625, 31250, 62500, 125000,
		// 250000, 500000.
		PlayerPrefs.SetInt("salecoins",15625);
		
		Unibiller.initiatePurchase("pack_5", string.Empty);
		
		UpdateMoneyLabels();
	}
	
	public void BuyPack_6()
	{
		AudioSource.PlayOneShot(BuySound);
		PlayerPrefs.SetInt("salecoins",31250);
		
		Unibiller.initiatePurchase("pack_6", string.Empty);
		
		UpdateMoneyLabels();
	}
	
	public void BuyPack_7()
	{
		AudioSource.PlayOneShot(BuySound);
		PlayerPrefs.SetInt("salecoins",62500);
		
		Unibiller.initiatePurchase("pack_7", string.Empty);
		
		UpdateMoneyLabels();
	}
	
	public void BuyPack_8()
	{
		AudioSource.PlayOneShot(BuySound);
		PlayerPrefs.SetInt("salecoins",125000);
		
		Unibiller.initiatePurchase("pack_8", string.Empty);
		
		UpdateMoneyLabels();
	}
	
	public void BuyPack_9()
	{
		AudioSource.PlayOneShot(BuySound);
		PlayerPrefs.SetInt("salecoins",250000);
		
		Unibiller.initiatePurchase("pack_9", string.Empty);
		
		UpdateMoneyLabels();
	}
	
	public void BuyPack_10()
	{
		AudioSource.PlayOneShot(BuySound);
		PlayerPrefs.SetInt("salecoins",500000);
		
		Unibiller.initiatePurchase("pack_10", string.Empty);
		
		UpdateMoneyLabels();
	}

	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) { //Checks if back button is pressed
			AudioSource.PlayOneShot(ClickSound); //Play the click sound
			ToGarage();
		}
	}
	public void BackButton()
	{
		ToGarage();
	}

	public void MoreGames()
	{
		Vars.MoreGames ();
	}
	
	public void ToGarage() //Goes to Garage
	{
		// The scene number is stored before the load coroutine starts.
		PlayerPrefs.SetInt("LoadSceneNumber", 2);
		
		StartCoroutine(LoadMaster.instance.LoadSceneFunction(false, true));
	}

	public void ToRaceSelect() //Goes to Race Select
	{
		// Setting transform.parent keeps the world transform, so local position and scale are
		// reset to sit at the UI Root origin at 1:1.
		GameObject POP_LVL = (GameObject)Instantiate(Resources.Load("Menus/POP_LVL", typeof(GameObject)));
		POP_LVL.transform.parent = GameObject.Find("UI Root").transform;
		POP_LVL.transform.localPosition = new Vector3(0,0,0);
		POP_LVL.transform.localScale = new Vector3(1,1,1);
		// Disabling first stops Update from reacting to Escape before Destroy takes effect at the
		// end of the frame.
		enabled = false;
		Destroy(gameObject);

	}
}
