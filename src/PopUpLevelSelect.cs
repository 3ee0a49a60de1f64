using UnityEngine;
using System.Collections.Generic;

public class PopUpLevelSelect : MonoBehaviour {

	public Vars Vars;
	
	//Script references
	private MainScript MS;
	private TrackAverages TA;

	//Controls that show info depending on what game mode you're in
	public UILabel Title;
	public UILabel SeasonRaceLabel;
	public UILabel ChampTickets;

	//Leaderboard info
	public UILabel Leaderboard_1;
	public UILabel Leaderboard_2;
	public UILabel Leaderboard_3;
	public UILabel Leaderboard_4;
	public UILabel Leaderboard_5;
	public UILabel Leaderboard_6;
	public UILabel Leaderboard_7;
	public UILabel Leaderboard_8;
	public UILabel Leaderboard_9;
	public UILabel Leaderboard_10;

	public UILabel Leaderboard_11;
	public UILabel Leaderboard_12;
	public UILabel Leaderboard_13;
	public UILabel Leaderboard_14;
	public UILabel Leaderboard_15;
	public UILabel Leaderboard_16;
	public UILabel Leaderboard_17;
	public UILabel Leaderboard_18;
	public UILabel Leaderboard_19;
	public UILabel Leaderboard_20;

	//Texture of button depending on the race type
	public Texture2D StartSeasonTex;
	public Texture2D ContinueSeasonTex;

	//Selected level based on centered scroll tile
	private int SelectedLevel = 0;

	//Scrollview to get the selected track
	public GameObject ScrollView;
	public GameObject LVL1BTN;
	
	//Force center of scrollview on start
	private int StartTimer = 0;
	private bool StartTimerB = true;

	//Buttons that appear depending on the selected track
	public GameObject SprintRaceBtn;
	public GameObject TimeAttackBtn;
	public GameObject ChampionshipBtn;
	public GameObject PreviousTimeAttackBtn;
	public GameObject PreviousSprintBtn;
	public GameObject SpecialOffer;

	//Sorting Leaderboard
	public List<TrackAverages.AIAC> AiList = new List<TrackAverages.AIAC>();
	
	// Use this for initialization
	void Start () 
	{
		//Find scripts
		if (GameObject.Find ("MainObject") != null)
		{
			MS = GameObject.Find ("MainObject").GetComponent<MainScript> ();
		}
		TA = GameObject.Find ("MainObject").GetComponent<TrackAverages> ();

		//Freeze the game
		Vars.Pause = true;

		//get the leader board template from track averages
		ShowLeaderboard();
		
		//Change the texture based on the gamemode
		if (Vars.HasSeason)
		{
			GameObject.Find ("StartSeasonBtn").GetComponent<UITexture>().mainTexture = ContinueSeasonTex;
		}
		else
		{
			GameObject.Find ("StartSeasonBtn").GetComponent<UITexture>().mainTexture = StartSeasonTex;
		}

		//Find out how many tracks are unlocked
		Vars.LevelsUnlocked = 1;
		for (int I = 1; I <= 24; I ++)
		{
			// A track counts only when both its sprint and its time-attack flags are set; the
			// count starts at 1, so track 1 is always open and all 24 done gives 25.
			if ((bool)Vars.GetType().GetField("Track_" + I + "_S").GetValue(Vars) && (bool)Vars.GetType().GetField("Track_" + I + "_T").GetValue(Vars))
			{
				Vars.LevelsUnlocked++;
			}
		}

		//Check for special offer
		if (Vars.PreviousLevelsUnlocked < Vars.LevelsUnlocked)
		{
			if (Vars.CanShowSpecialOffer)
			{
				SpecialOffer.SetActive(true);
			}
			else
			{
				Vars.CanShowSpecialOffer = true;
			}
		}
		// Saving the count here means the offer check only fires again after a further track is
		// unlocked.
		Vars.PreviousLevelsUnlocked = Vars.LevelsUnlocked;

		//Unlock the track tiles
		RemoveLocks();

		ChampTickets.text = "Championship tickets: " + Vars.ChampionshipTickets;
		SeasonRaceLabel.text = "Season race: " + Vars.S_AtRace + "/13";

		//Set championship back to false
		Vars.HasChampionship = false;
		Vars.CH_AtRace = 0;
	}
	
	void Update ()
	{
		//if you press escape go to the garage

		if(Input.GetKeyDown(KeyCode.Escape))
		{
			PlayerPrefs.SetInt("LoadSceneNumber", 2);
			StartCoroutine(LoadMaster.instance.LoadSceneFunction(false, true));
		}

		//Which track is currently selected
		SelectedLevel = Mathf.RoundToInt((ScrollView.transform.localPosition.x - 280f)/150f);
		SelectedLevel = Mathf.Abs (SelectedLevel);
		SelectedLevel ++;

		//Show sprint or timeattack button based on current selection
		if (SelectedLevel < 25) 
		{
			SprintRaceBtn.SetActive ((bool)Vars.GetType().GetField("Track_" + SelectedLevel + "_S").GetValue(Vars));
			TimeAttackBtn.SetActive ((bool)Vars.GetType().GetField("Track_" + SelectedLevel + "_T").GetValue(Vars));
		}

		//Show option to go back and play a previous level
		if (SelectedLevel > Vars.LevelsUnlocked)
		{
			PreviousSprintBtn.SetActive(true);
			PreviousTimeAttackBtn.SetActive(true);
		}
		else
		{
			PreviousSprintBtn.SetActive(false);
			PreviousTimeAttackBtn.SetActive(false);
		}

		//show championship button if the player has no tickets
		if (Vars.ChampionshipTickets <= 0)
		{
			ChampionshipBtn.SetActive(true);
		}
		else
		{
			ChampionshipBtn.SetActive(false);
		}

		//Force center scrollview for first few frames
		if (StartTimerB)
		{
			StartTimer ++;
			LVL1BTN.GetComponent<UICenterOnClick>().OnClick(); 
			if (StartTimer >= 10)
			{
				StartTimerB = false;
				StartTimer = 0;
			}
		}

	}
	
	//Display leaderboard
	public void ShowLeaderboard ()
	{
		//Get A I list from track averages and add the player to it
		AiList = new List<TrackAverages.AIAC>(TA.AIA);
		TrackAverages.AIAC PlayerEntry = new TrackAverages.AIAC();
		PlayerEntry.IsAI = false;
		PlayerEntry.Name = Vars.PlayerName;
		PlayerEntry.Points = Vars.RacePoints;
		// The player entry needs 15 time slots like the AI entries, with its own race time in the
		// last one, index 14.
		for (var i = 0; i < 15; i++) {
			PlayerEntry.AI.Add(0);
		}
		PlayerEntry.AI[14] = Vars.PlayerRaceTime;
		AiList.Add(PlayerEntry);
		
		//Add the AI Rivals points to the season list
		int Cycle = 0;
		// The first nine AI entries among the first ten list items are stored in order as the
		// season AI names and points; the player entry was appended last and is not reached by this loop
		// unless the list has fewer than ten AI entries.
		for (int I = 0; I < 10; I++)
		{
			if (AiList[I].IsAI)
			{
				if (Cycle == 0)
				{
					Vars.S_AI_1_Points = AiList[I].Points;
					Vars.S_AI_1_Name = AiList[I].Name;
					Cycle++;
				}
				else if (Cycle == 1)
				{
					Vars.S_AI_2_Points = AiList[I].Points;
					Vars.S_AI_2_Name = AiList[I].Name;
					Cycle++;
				}
				else if (Cycle == 2)
				{
					Vars.S_AI_3_Points = AiList[I].Points;
					Vars.S_AI_3_Name = AiList[I].Name;
					Cycle++;
				}
				else if (Cycle == 3)
				{
					Vars.S_AI_4_Points = AiList[I].Points;
					Vars.S_AI_4_Name = AiList[I].Name;
					Cycle++;
				}
				else if (Cycle == 4)
				{
					Vars.S_AI_5_Points = AiList[I].Points;
					Vars.S_AI_5_Name = AiList[I].Name;
					Cycle++;
				}
				else if (Cycle == 5)
				{
					Vars.S_AI_6_Points = AiList[I].Points;
					Vars.S_AI_6_Name = AiList[I].Name;
					Cycle++;
				}
				else if (Cycle == 6)
				{
					Vars.S_AI_7_Points = AiList[I].Points;
					Vars.S_AI_7_Name = AiList[I].Name;
					Cycle++;
				}
				else if (Cycle == 7)
				{
					Vars.S_AI_8_Points = AiList[I].Points;
					Vars.S_AI_8_Name = AiList[I].Name;
					Cycle++;
				}
				else if (Cycle == 8)
				{
					Vars.S_AI_9_Points = AiList[I].Points;
					Vars.S_AI_9_Name = AiList[I].Name;
					Cycle++;
				}
			}
		}

		//Sort the list into the highest score first
		AiList.Sort(delegate(TrackAverages.AIAC x, TrackAverages.AIAC y) {	return x.Points.CompareTo(y.Points);	});
		AiList.Reverse();
		
		//Output the sorted list to the text boxes
		Leaderboard_1.text = AiList[0].Name;
		Leaderboard_2.text = AiList[1].Name;
		Leaderboard_3.text = AiList[2].Name;
		Leaderboard_4.text = AiList[3].Name;
		Leaderboard_5.text = AiList[4].Name;
		Leaderboard_6.text = AiList[5].Name;
		Leaderboard_7.text = AiList[6].Name;
		Leaderboard_8.text = AiList[7].Name;
		Leaderboard_9.text = AiList[8].Name;
		Leaderboard_10.text = AiList[9].Name;

		Leaderboard_11.text = AiList[0].Points.ToString();
		Leaderboard_12.text = AiList[1].Points.ToString();
		Leaderboard_13.text = AiList[2].Points.ToString();
		Leaderboard_14.text = AiList[3].Points.ToString();
		Leaderboard_15.text = AiList[4].Points.ToString();
		Leaderboard_16.text = AiList[5].Points.ToString();
		Leaderboard_17.text = AiList[6].Points.ToString();
		Leaderboard_18.text = AiList[7].Points.ToString();
		Leaderboard_19.text = AiList[8].Points.ToString();
		Leaderboard_20.text = AiList[9].Points.ToString();
	}
	
	//Remove all the locks on the scrollview tiles
	public void RemoveLocks ()
	{
		for (int I = 0; I < 24; I ++)
		{
			if (Vars.LevelsUnlocked >= I + 1)
			{
				GameObject.Find ("Item " + I).transform.Find("Lock").gameObject.SetActive(false);
			}
		}
	}
	
	//Start a championship race
	public void StartChampionship ()
	{
		//Check if the player can start a championship
		if (Vars.ChampionshipTickets > 0 || Vars.HasChampionship == true)
		{
			//Set the variables ready for the race to start
			Vars.GameMode = 3;
			Vars.RaceType = 1;
			// The int overload of Random.Range excludes its upper bound, so this picks tracks 1 to
			// 23 and never 24.
			Vars.CurrentLevel = Random.Range (1, 24);
			MS.StartRaceWhenEnterScene = true;
			
			//Take a championship ticket away and set Has Championship
			if (Vars.HasChampionship == false && Vars.ChampionshipTickets > 0)
			{
				Vars.HasChampionship = true;
				Vars.CH_AtRace = 0;
				Vars.CH_AiAmmount = 9;
				Vars.Ch_RacesWon = 0;
				Vars.CH_TotalRaces = 3;
				Vars.AddChampionshipTicket (-1);
			}
			
			//Load the scene
			PlayerPrefs.SetInt("LoadSceneNumber", 5);
			StartCoroutine(LoadMaster.instance.LoadSceneFunctionAd());
		}
		else if (Vars.ChampionshipTickets <= 0)
		{
			//If the player doesn't have enough tickets show the buy tickets pop-up
			GameObject Go = (GameObject)Instantiate(Resources.Load("Menus/POP_TICKETS", typeof(GameObject)));
			Go.transform.parent = GameObject.Find ("UI Root").transform;
			Go.transform.localPosition = new Vector3(0, 0, 0);
			Go.transform.localScale = new Vector3(1, 1, 1);
			// The ticket shop replaces this pop-up, so this one is destroyed once the shop is
			// parented under the UI root.
			Destroy (gameObject);
		}
	}
	
	//Continue a season race
	public void ContinueSeason ()
	{
		//Check the player doesn't have a championship underway
		if (Vars.HasChampionship == false)
		{
			//Set the variables ready for the race to start
			Vars.GameMode = 2;
			Vars.RaceType = 1;
			// Season races pick a random track from 1 to 23, whatever track is centred in the
			// scroll view.
			Vars.CurrentLevel = Random.Range (1, 24);
			MS.StartRaceWhenEnterScene = true;
			
			//Check if it's a new season and set all relevant variables back to default
			if (Vars.HasSeason == false)
			{
				Vars.HasSeason = true;
				Vars.S_AtRace = 0;
				Vars.S_AiAmmount = 9;
				Vars.S_TotalRaces = 13;
				Vars.RacePoints = 0;
				Vars.S_AI_1_Points = 0;
				Vars.S_AI_2_Points = 0;
				Vars.S_AI_3_Points = 0;
				Vars.S_AI_4_Points = 0;
				Vars.S_AI_5_Points = 0;
				Vars.S_AI_6_Points = 0;
				Vars.S_AI_7_Points = 0;
				Vars.S_AI_8_Points = 0;
				Vars.S_AI_9_Points = 0;
				MS.LoadAI ();
			}
			
			//Load the scene
			PlayerPrefs.SetInt("LoadSceneNumber", 5);
			StartCoroutine(LoadMaster.instance.LoadSceneFunctionAd());
		}
	}
	
	//Start a sprint race
	public void StartSingleRaceSprint ()
	{
		//Check the player doesn't have a championship underway
		if (Vars.HasChampionship == false)
		{
			//Check if the player has unlocked the track before starting
			if (SelectedLevel <= Vars.LevelsUnlocked)
			{
				//Set the variables for the sprint race
				Vars.GameMode = 1;
				Vars.RaceType = 1;
				MS.StartRaceWhenEnterScene = true;
				Vars.CurrentLevel = SelectedLevel;
				
				//Load the scene
				PlayerPrefs.SetInt("LoadSceneNumber", 5);
				StartCoroutine(LoadMaster.instance.LoadSceneFunctionAd());
			}
		}
	}
	
	//Start a time attack race
	public void StartSingleRaceTimeAttack ()
	{
		//Check the player doesn't have a championship underway
		if (Vars.HasChampionship == false)
		{
			//Check if the player has unlocked the track before starting
			if (SelectedLevel <= Vars.LevelsUnlocked)
			{
				//Set the variables for the timeattack race
				Vars.GameMode = 1;
				Vars.RaceType = 2;
				MS.StartRaceWhenEnterScene = true;
				Vars.CurrentLevel = SelectedLevel;
				
				//Load scene
				PlayerPrefs.SetInt("LoadSceneNumber", 5);
				StartCoroutine(LoadMaster.instance.LoadSceneFunctionAd());
			}
		}
	}

	//Reload the current track
	public void RetryRace ()
	{
		if (SelectedLevel <= Vars.LevelsUnlocked)
		{
			//Restart the scene
			MS.StartRaceWhenEnterScene = true;
			PlayerPrefs.SetInt("LoadSceneNumber", 5);
			StartCoroutine(LoadMaster.instance.LoadSceneFunction(false, true));
		}
	}

	//Load the garage
	public void ToGarage()
	{
		PlayerPrefs.SetInt("LoadSceneNumber", 2);
		StartCoroutine(LoadMaster.instance.LoadSceneFunction(false, true));
	}

	//Load the menu
	public void ToMenu()
	{
		PlayerPrefs.SetInt("LoadSceneNumber", 1);
		StartCoroutine(LoadMaster.instance.LoadSceneFunction(false, false));
	}

	//Show more games menu
	public void MoreGames()
	{
		Vars.MoreGames();
	}

	//Make the special offer button go away
	public void RemoveSpecialOffer ()
	{
		SpecialOffer.SetActive(false);
	}

	//Start special offer purchase
	public void ClickedSpecialOffer ()
	{
		SpecialOffer.SetActive(false);
		// The coin amount is stored before the purchase starts so the purchase handler can read
		// what this offer grants.
		PlayerPrefs.SetInt ("salecoins", 250000);
		Unibiller.initiatePurchase("pack_2", string.Empty);
	}

}
