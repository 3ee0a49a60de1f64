using UnityEngine;

/// <summary>
/// Sells championship tickets for coins, at a price set by race class and championship stage.
/// </summary>
public class TicketShopScript : MonoBehaviour {
	
	public Vars Vars;
	
	public GameObject Item1Ammount;
	public GameObject Item2Ammount;
	public GameObject Item3Ammount;
	public UILabel PriceLabel;
	
	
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
			Moneynew = Moneynew.Insert(1,".");	//Add two "." 
			Moneynew = Moneynew.Insert(5,".");	//Add two "."
		}
		
		return Moneynew;
	}
	void Start ()
	{
		AudioSource = SetUpAudioSource(ClickSound);	//Click Sound
		AudioSource = SetUpAudioSource(BuySound);	//Buy Sound
		Item3Ammount.GetComponent<UILabel>().text = TurnIntToString(Vars.Money);
		UpdateMoneyLabels();
	}
	
	void UpdateMoneyLabels()
	{
		Item1Ammount.GetComponent<UILabel>().text = Vars.ChampionshipTickets.ToString();
		Item2Ammount.GetComponent<UILabel>().text = Vars.ChampionshipTickets.ToString();
		Item3Ammount.GetComponent<UILabel>().text = TurnIntToString(Vars.Money);
		// Refreshed with every label update, so the price follows the current class and stage.
		PriceLabel.text = TurnIntToString (GetChampionshipPrice());
	}
	
	public void CloseShop() //If close is clicked
	{
		Vars.Pause = false; //Unpause
		Vars.PopOpen = false;
		enabled = false; //disable script
	}
	
	public void BuyPack_1()
	{
		AudioSource.PlayOneShot(BuySound);
		
		Unibiller.initiatePurchase("pack_1", string.Empty);
		
		UpdateMoneyLabels();
	}
	
	public void BuyPack_2()
	{
		AudioSource.PlayOneShot(BuySound);
		
		// With too few coins nothing is deducted or added, and only the labels refresh.
		if (Vars.Money >= GetChampionshipPrice())
		{
			Vars.DecreaseMoney(GetChampionshipPrice());
			Vars.AddChampionshipTicket(1);
		}
		
		
		UpdateMoneyLabels();
	}

	/// <summary>
	/// Returns 0 when RaceClass is not E to A or that class's championship stage is not 1 to 3.
	/// Across the 15 steps prices rise by about 10% each, for example 5000, 5500, 6050, 6655, up to
	/// 18987.
	/// </summary>
	int GetChampionshipPrice()
	{
		int price = 0;

		if (Vars.RaceClass == "E" && Vars.ChampionshipE == 1)
		{
			price = 5000;
		}
		
		if (Vars.RaceClass == "E" && Vars.ChampionshipE == 2)
		{
			price = 5500;
		}
		
		if (Vars.RaceClass == "E" && Vars.ChampionshipE == 3)
		{
			price = 6050;
		}
		
		
		if (Vars.RaceClass == "D" && Vars.ChampionshipD == 1)
		{
			price = 6655;
		}
		
		if (Vars.RaceClass == "D" && Vars.ChampionshipD == 2)
		{
			price = 7321;
		}
		
		if (Vars.RaceClass == "D" && Vars.ChampionshipD == 3)
		{
			price = 8053;
		}
		
		
		if (Vars.RaceClass == "C" && Vars.ChampionshipC == 1)
		{
			price = 8855;
		}
		
		if (Vars.RaceClass == "C" && Vars.ChampionshipC == 2)
		{
			price = 9744;
		}
		
		if (Vars.RaceClass == "C" && Vars.ChampionshipC == 3)
		{
			price = 10718;
		}
		
		
		if (Vars.RaceClass == "B" && Vars.ChampionshipB == 1)
		{
			price = 11790;
		}
		
		if (Vars.RaceClass == "B" && Vars.ChampionshipB == 2)
		{
			price = 12969;
		}
		
		if (Vars.RaceClass == "B" && Vars.ChampionshipB == 3)
		{
			price = 14266;
		}
		
		
		if (Vars.RaceClass == "A" && Vars.ChampionshipA == 1)
		{
			price = 15692;
		}
		
		if (Vars.RaceClass == "A" && Vars.ChampionshipA == 2)
		{
			price = 17261;
		}
		
		if (Vars.RaceClass == "A" && Vars.ChampionshipA == 3)
		{
			price = 18987;
		}
		
		return price;
	}
	
	void Update () {
		// Escape goes to the garage, while the on-screen back button opens race select instead.
		if (Input.GetKeyDown(KeyCode.Escape)) { //Checks if back button is pressed
			AudioSource.PlayOneShot(ClickSound); //Play the click sound
			ToGarage();
		}
	}
	public void BackButton()
	{
		ToRaceSelect();
	}
	
	public void MoreGames()
	{
		Vars.MoreGames ();
	}
	
	public void ToGarage() //Goes to Garage
	{
		PlayerPrefs.SetInt("LoadSceneNumber", 2);
		
		StartCoroutine(LoadMaster.instance.LoadSceneFunction(false, true));
	}
	
	public void ToRaceSelect() //Goes to Race Select
	{
		GameObject POP_LVL = (GameObject)Instantiate(Resources.Load("Menus/POP_LVL", typeof(GameObject)));
		POP_LVL.transform.parent = GameObject.Find("UI Root").transform;
		POP_LVL.transform.localPosition = new Vector3(0,0,0);
		POP_LVL.transform.localScale = new Vector3(1,1,1);
		enabled = false;
		Destroy(gameObject);
		
	}
}
