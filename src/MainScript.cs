/*
 * Runs a single race for the player's car against simulated AI times and records what the result
 * earns. Start loads saved data from Vars and copies nine AI names and point totals into
 * TrackAverages. StartRace copies the mode from Vars, spawns the track and car, and hooks up the
 * camera and position label. AddTrack sets FinalCheckpoint, and every CheckTime and AI-time lookup
 * indexes FinalCheckpoint - 1, so CheckTime and each AI list need at least that many entries.
 * Failed and Finish generate AI finishing times, rank the player, update progress counters, open a
 * result popup and, in Finish, save.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MainScript : MonoBehaviour 
{
	TrackAverages TA;
	public bool TRACKAVERAGEMODE;

	public Vars Vars;

	public int RaceType;
	public int GameMode;
	public int CurrentTrack;
	public int AiAmmount;

	public int FinalCheckpoint = 15;
	public int CheckpointBonus = 5;
	public int StartCheckpointTimer = 10;

	public CarController PlayerCarController;
	public CarControllerV2 PlayerCarControllerV2;
	public GameObject PlayerCar;

	public MotionBlur MotionBlurEffect;
	public List<float> CheckTime = new List<float> ();

	public UILabel PlayerPosLabel;


	int FrameSkip;	
	bool RaceStarted;

	[HideInInspector]
	public bool StartRaceWhenEnterScene;

	// The first main object is the one kept; Find could answer with either copy.
	static MainScript Instance;

	/// <summary>
	/// The object is kept across scene loads, so a copy that arrives with a reloaded scene destroys
	/// itself and the first one stays.
	/// </summary>
	void Awake ()
	{
		DontDestroyOnLoad (gameObject);

		if (Instance != null && Instance != this) {
			Destroy (gameObject);
		} else {
			Instance = this;
		}		
	}

	/// <summary>
	/// LoadGame runs first because LoadAI reads the AI fields it fills. TA must be fetched before
	/// LoadAI indexes it.
	/// </summary>
	void Start () 
	{
		Vars.LoadGame ();
		TA = GetComponent<TrackAverages> ();

		LoadAI ();	
	}

	/// <summary>
	/// Spawns the prefab at Levels/Track_&lt;CurrentLevel&gt; and sets FinalCheckpoint to the
	/// number of objects tagged CheckPointCount in the scene. For example, 12 tagged objects give
	/// 12, so the last checkpoint slot used elsewhere is index 11.
	/// </summary>
	public void AddTrack ()
	{
	
		Instantiate (Resources.Load ("Levels/" + "Track_" + Vars.CurrentLevel, typeof(GameObject)));
		GameObject[] Checkpoints = GameObject.FindGameObjectsWithTag ("CheckPointCount");
		FinalCheckpoint = Checkpoints.Length;
	}

	/// <summary>
	/// Skipped in the Garage scene. Spawns Cars/Car_&lt;SelectedCar&gt; at the Spawn object's pose
	/// and puts the camera 5 units behind it along world z. It then caches both controller types,
	/// enables user input and points both camera scripts at the car.
	/// </summary>
	public void AddCarToTrack ()
	{
		if (Application.loadedLevelName != "Garage") {
			PlayerCar = (GameObject)Instantiate (Resources.Load ("Cars/" + "Car_" + Vars.SelectedCar, typeof(GameObject)));

			PlayerCar.transform.position = GameObject.Find ("Spawn").transform.position;
			PlayerCar.transform.rotation = GameObject.Find ("Spawn").transform.rotation;
			GameObject.Find ("CarCameraPrefab").transform.position = new Vector3 (PlayerCar.transform.position.x, PlayerCar.transform.position.y, 
				PlayerCar.transform.position.z - 5);		

			PlayerCarController = PlayerCar.GetComponent<CarController> ();
			PlayerCarControllerV2 = PlayerCar.GetComponent<CarControllerV2> ();

			PlayerCar.GetComponent<CarUserControl> ().CarActive = true;

			GameObject.Find ("CarCameraPrefab").GetComponent<SmoothFollowCS> ().target = PlayerCar.transform;
			GameObject.Find ("CarCameraPrefab").GetComponent<AutoCam> ().SetTarget (PlayerCar.transform);
		}
	}

    /// <summary>
    /// CheckGameMode runs before the label is written, because the label uses AiAmmount. Motion
    /// blur is turned off, and the race flags in Vars are cleared, for every new race.
    /// </summary>
    public void StartRace()
    {
        if (Application.loadedLevelName != "Garage")
        {
            MotionBlurEffect = GameObject.Find("Main Camera").GetComponent<MotionBlur>();
            MotionBlurEffect.enabled = false;

            RaceStarted = true;
            Vars.Failed = false;
            Vars.Finish = false;
            CheckGameMode();
            AddTrack();
            AddCarToTrack();

            PlayerPosLabel = GameObject.Find("PlayerPositionLabel").GetComponent<UILabel>();
            // The player starts listed last. With 5 AI cars the label reads "6/6".
            PlayerPosLabel.text = "" + (AiAmmount + 1) + "/" + (AiAmmount + 1);

            Instantiate(Resources.Load("Menus/" + "POP_CONTROLS", typeof(GameObject)));
        }
    }

	/// <summary>
	/// Reads the public fields S_AI_1_Name through S_AI_9_Name and the matching _Points fields from
	/// Vars by reflection into TA.AIA[0..8]. A missing field makes GetField return null, and the
	/// GetValue call then throws.
	/// </summary>
	public void LoadAI ()
	{
		for (int i = 0; i < 9; i++) {
			TA.AIA [i].Name = (string)Vars.GetType ().GetField ("S_AI_" + (i + 1) + "_Name").GetValue (Vars);
			TA.AIA [i].Points = (int)Vars.GetType ().GetField ("S_AI_" + (i + 1) + "_Points").GetValue (Vars);
		}
	}

	/// <summary>
	/// For each of the first AiAmmount AI entries, invents a finishing time at the last checkpoint
	/// around the player's time stored in CheckTime. RaceType decides which direction counts as
	/// beating the player, matching the comparisons in UpdatePlayerPosition.
	/// </summary>
	public void CalculateLeaderboard ()
	{
		for (int i = 0; i < AiAmmount; i++) {
			float AddRange = 0;

			Debug.Log ("lojsdfkljsdfkljsdfkljsdjfsdlk" + CheckTime [FinalCheckpoint - 1]);
			// AddRange is the spread of the random window. A stored time under 4 gives a spread of
			// 5. Otherwise the spread is about a fifth of the time: for 60 it lies between about
			// 11.5 and 12.5.
			if (CheckTime [FinalCheckpoint - 1] < 4) {
				AddRange = 5;
			} else {
				AddRange = CheckTime [FinalCheckpoint - 1] / (UnityEngine.Random.Range (4.8f, 5.2f));
			}

			// In RaceType 1 a lower time ranks ahead. With t = 60 and AddRange = 12, the inner
			// draw lies in [57, 72], and the AI time lies between 60 and that draw.
			if (RaceType == 1) {
				TA.AIA [i].AI [FinalCheckpoint - 1] = UnityEngine.Random.Range (
					CheckTime [FinalCheckpoint - 1], 
					(UnityEngine.Random.Range (CheckTime [FinalCheckpoint - 1] - (AddRange / 4), CheckTime [FinalCheckpoint - 1] + AddRange)));	
				// A time at or below the player's, which would put this AI ahead, is drawn once
				// more with the same bounds. A second such result stands.
				if (TA.AIA [i].AI [FinalCheckpoint - 1] <= CheckTime [FinalCheckpoint - 1]) {
					TA.AIA [i].AI [FinalCheckpoint - 1] = UnityEngine.Random.Range (
						CheckTime [FinalCheckpoint - 1], 
						(UnityEngine.Random.Range (CheckTime [FinalCheckpoint - 1] - (AddRange / 4), CheckTime [FinalCheckpoint - 1] + AddRange)));
				}
				// Non-positive times are redrawn with the upper end narrowed to t + AddRange/2, at
				// most twice.
				if (TA.AIA [i].AI [FinalCheckpoint - 1] <= 0) {
					TA.AIA [i].AI [FinalCheckpoint - 1] = UnityEngine.Random.Range (
						CheckTime [FinalCheckpoint - 1], 
						(UnityEngine.Random.Range (CheckTime [FinalCheckpoint - 1] - (AddRange / 4), CheckTime [FinalCheckpoint - 1] + (AddRange / 2))));
				}
				if (TA.AIA [i].AI [FinalCheckpoint - 1] <= 0) {
					TA.AIA [i].AI [FinalCheckpoint - 1] = UnityEngine.Random.Range (
						CheckTime [FinalCheckpoint - 1], 
						(UnityEngine.Random.Range (CheckTime [FinalCheckpoint - 1] - (AddRange / 4), CheckTime [FinalCheckpoint - 1] + (AddRange / 2))));
				}
			}
			// In RaceType 2 a higher time ranks ahead, so the window leans below the player's
			// time: the inner draw lies in [t - AddRange, t + AddRange/4].
			if (RaceType == 2) {
				TA.AIA [i].AI [FinalCheckpoint - 1] = UnityEngine.Random.Range (
					CheckTime [FinalCheckpoint - 1], 
					(UnityEngine.Random.Range (CheckTime [FinalCheckpoint - 1] - (AddRange), CheckTime [FinalCheckpoint - 1] + (AddRange / 4))));	
				// A time at or above the player's, which would put this AI ahead, gets one more
				// draw.
				if (TA.AIA [i].AI [FinalCheckpoint - 1] >= CheckTime [FinalCheckpoint - 1]) {
					TA.AIA [i].AI [FinalCheckpoint - 1] = UnityEngine.Random.Range (
						CheckTime [FinalCheckpoint - 1], 
						(UnityEngine.Random.Range (CheckTime [FinalCheckpoint - 1] - (AddRange), CheckTime [FinalCheckpoint - 1] + (AddRange / 4))));
				}
				// A non-positive time is replaced by a value between 0 and AddRange/2, tried
				// twice.
				if (TA.AIA [i].AI [FinalCheckpoint - 1] <= 0) {
					TA.AIA [i].AI [FinalCheckpoint - 1] = UnityEngine.Random.Range (
						0,
						(AddRange / 2));
				}
				if (TA.AIA [i].AI [FinalCheckpoint - 1] <= 0) {
					TA.AIA [i].AI [FinalCheckpoint - 1] = UnityEngine.Random.Range (
						0,
						(AddRange / 2));
				}			
			}									
		}
	}

	/// <summary>
	/// Stores the player's current race time as the last-checkpoint time, then ranks it against the
	/// AI times there. The player starts at last place and moves up one place for every AI beaten.
	/// </summary>
	public void UpdatePlayerPosition ()
	{
		CheckTime [FinalCheckpoint - 1] = PlayerCarController.RaceTime;

		// Example: with 5 AI and 3 of them beaten, Position = 6 - 3 = 3.
		int Position = AiAmmount + 1;

		for (int j = 0; j < AiAmmount; j++) {

			if (RaceType == 1) {
				if (PlayerCarController.RaceTime < TA.AIA [j].AI [FinalCheckpoint - 1]) {					
					Position--;
				}
			} else if (RaceType == 2) {
				if (PlayerCarController.RaceTime > TA.AIA [j].AI [FinalCheckpoint - 1]) {					
					Position--;
				}
			}
		}

		// With 10 or more cars, single-digit places are zero-padded, so place 3 of 10 shows as
		// "03/10".
		if (AiAmmount >= 9 && Position <= 9) {
			PlayerPosLabel.text = "0" + Position + "/" + (AiAmmount + 1);
		} else {
			PlayerPosLabel.text = Position + "/" + (AiAmmount + 1);
		}

		Debug.Log ("PLAYER POSITION: " + Position);
		PlayerCarController.RacePosition = Position;


	
	}

	/// <summary>
	/// Draws AI times from whatever CheckTime holds for the last checkpoint, silences the engine
	/// and detaches both camera scripts from the car. Only GameMode 1 opens a popup here.
	/// </summary>
	public void Failed ()
	{
		Vars.Failed = true;

		CalculateLeaderboard ();


		PlayerCarControllerV2.engineAudio.audio.volume = 0;

		GameObject.Find ("CarCameraPrefab").GetComponent<SmoothFollowCS> ().target = null;
		GameObject.Find ("CarCameraPrefab").GetComponent<AutoCam> ().SetTarget (null);

		if (GameMode == 1) {
			Instantiate (Resources.Load ("Menus/" + "POP_SR", typeof(GameObject)));
		}
	}

	/// <summary>
	/// Marks the race finished, ranks the player and then applies rewards and progress for the
	/// current GameMode before saving.
	/// </summary>
	public void Finish ()
	{
		StartCoroutine(LoadMaster.instance.ShowAdvertisement());

		Vars.Finish = true;

		PlayerCarControllerV2.engineAudio.audio.volume = 0;

		// The first call writes the player's time into CheckTime, which CalculateLeaderboard uses
		// as its base. The second call ranks the player against the freshly drawn AI times.
		UpdatePlayerPosition ();
		CalculateLeaderboard ();
		UpdatePlayerPosition ();

		GameObject.Find ("CarCameraPrefab").GetComponent<SmoothFollowCS> ().target = null;
		GameObject.Find ("CarCameraPrefab").GetComponent<AutoCam> ().SetTarget (null);

		Debug.Log ("Player Finished: " + PlayerCarController.RacePosition);

		// In single-race mode a win sets the flag for the current level and race type: _S for
		// RaceType 1, _T for RaceType 2.
		if (GameMode == 1) {					//SR
			if (PlayerCarController.RacePosition == 1) {
				if (Vars.CurrentLevel == 1) {
					if (RaceType == 1) {					//SS
						Vars.Track_1_S = true;
					}
					if (RaceType == 2) {					//TTA
						Vars.Track_1_T = true;
					}
				}
				if (Vars.CurrentLevel == 2) {
					if (RaceType == 1) {					//SS
						Vars.Track_2_S = true;
					}
					if (RaceType == 2) {					//TTA
						Vars.Track_2_T = true;
					}
				}
				if (Vars.CurrentLevel == 3) {
					if (RaceType == 1) {					//SS
						Vars.Track_3_S = true;
					}
					if (RaceType == 2) {					//TTA
						Vars.Track_3_T = true;
					}
				}
				if (Vars.CurrentLevel == 4) {
					if (RaceType == 1) {					//SS
						Vars.Track_4_S = true;
					}
					if (RaceType == 2) {					//TTA
						Vars.Track_4_T = true;
					}
				}
				if (Vars.CurrentLevel == 5) {
					if (RaceType == 1) {					//SS
						Vars.Track_5_S = true;
					}
					if (RaceType == 2) {					//TTA
						Vars.Track_5_T = true;
					}
				}
				if (Vars.CurrentLevel == 6) {
					if (RaceType == 1) {					//SS
						Vars.Track_6_S = true;
					}
					if (RaceType == 2) {					//TTA
						Vars.Track_6_T = true;
					}
				}
				if (Vars.CurrentLevel == 7) {
					if (RaceType == 1) {					//SS
						Vars.Track_7_S = true;
					}
					if (RaceType == 2) {					//TTA
						Vars.Track_7_T = true;
					}
				}
				if (Vars.CurrentLevel == 8) {
					if (RaceType == 1) {					//SS
						Vars.Track_8_S = true;
					}
					if (RaceType == 2) {					//TTA
						Vars.Track_8_T = true;
					}
				}
				if (Vars.CurrentLevel == 9) {
					if (RaceType == 1) {					//SS
						Vars.Track_9_S = true;
					}
					if (RaceType == 2) {					//TTA
						Vars.Track_9_T = true;
					}
				}
				if (Vars.CurrentLevel == 10) {
					if (RaceType == 1) {					//SS
						Vars.Track_10_S = true;
					}
					if (RaceType == 2) {					//TTA
						Vars.Track_10_T = true;
					}
				}
				if (Vars.CurrentLevel == 11) {
					if (RaceType == 1) {					//SS
						Vars.Track_11_S = true;
					}
					if (RaceType == 2) {					//TTA
						Vars.Track_11_T = true;
					}
				}
				if (Vars.CurrentLevel == 12) {
					if (RaceType == 1) {					//SS
						Vars.Track_12_S = true;
					}
					if (RaceType == 2) {					//TTA
						Vars.Track_12_T = true;
					}
				}
				if (Vars.CurrentLevel == 13) {
					if (RaceType == 1) {					//SS
						Vars.Track_13_S = true;
					}
					if (RaceType == 2) {					//TTA
						Vars.Track_13_T = true;
					}
				}
				if (Vars.CurrentLevel == 14) {
					if (RaceType == 1) {					//SS
						Vars.Track_14_S = true;
					}
					if (RaceType == 2) {					//TTA
						Vars.Track_14_T = true;
					}
				}
				if (Vars.CurrentLevel == 15) {
					if (RaceType == 1) {					//SS
						Vars.Track_15_S = true;
					}
					if (RaceType == 2) {					//TTA
						Vars.Track_15_T = true;
					}
				}
				if (Vars.CurrentLevel == 16) {
					if (RaceType == 1) {					//SS
						Vars.Track_16_S = true;
					}
					if (RaceType == 2) {					//TTA
						Vars.Track_16_T = true;
					}
				}
				if (Vars.CurrentLevel == 17) {
					if (RaceType == 1) {					//SS
						Vars.Track_17_S = true;
					}
					if (RaceType == 2) {					//TTA
						Vars.Track_17_T = true;
					}
				}
				if (Vars.CurrentLevel == 18) {
					if (RaceType == 1) {					//SS
						Vars.Track_18_S = true;
					}
					if (RaceType == 2) {					//TTA
						Vars.Track_18_T = true;
					}
				}
				if (Vars.CurrentLevel == 19) {
					if (RaceType == 1) {					//SS
						Vars.Track_19_S = true;
					}
					if (RaceType == 2) {					//TTA
						Vars.Track_19_T = true;
					}
				}
				if (Vars.CurrentLevel == 20) {
					if (RaceType == 1) {					//SS
						Vars.Track_20_S = true;
					}
					if (RaceType == 2) {					//TTA
						Vars.Track_20_T = true;
					}
				}
				if (Vars.CurrentLevel == 21) {
					if (RaceType == 1) {					//SS
						Vars.Track_21_S = true;
					}
					if (RaceType == 2) {					//TTA
						Vars.Track_21_T = true;
					}
				}
				if (Vars.CurrentLevel == 22) {
					if (RaceType == 1) {					//SS
						Vars.Track_22_S = true;
					}
					if (RaceType == 2) {					//TTA
						Vars.Track_22_T = true;
					}
				}
				if (Vars.CurrentLevel == 23) {
					if (RaceType == 1) {					//SS
						Vars.Track_23_S = true;
					}
					if (RaceType == 2) {					//TTA
						Vars.Track_23_T = true;
					}
				}
				if (Vars.CurrentLevel == 24) {
					if (RaceType == 1) {					//SS
						Vars.Track_24_S = true;
					}
					if (RaceType == 2) {					//TTA
						Vars.Track_24_T = true;
					}
				}

				// Recounted from scratch: one level plus one for each track with both flags set.
				// Tracks 1 and 2 fully won give 3.
				Vars.LevelsUnlocked = 1;
				for (int i = 1; i <= 24; i++) {
					if ((bool)Vars.GetType ().GetField ("Track_" + i + "_S").GetValue (Vars) && (bool)Vars.GetType ().GetField ("Track_" + i + "_T").GetValue (Vars)) {
						Vars.LevelsUnlocked++;
					}
				}
			}
		}
		if (GameMode == 2) {					//S
			// S_AtRace is incremented further down, so the race just finished is counted here.
			if (Vars.S_AtRace + 1 >= Vars.S_TotalRaces) {
				// Copies the AI entries and adds the player, whose 15-slot time list holds the
				// race time in its last slot. The entries are then sorted by points, highest
				// first.
				List<TrackAverages.AIAC> Standings = new List<TrackAverages.AIAC> (TA.AIA);

				TrackAverages.AIAC PlayerEntry = new TrackAverages.AIAC ();
				PlayerEntry.IsAI = false;
				PlayerEntry.Name = Vars.PlayerName;
				PlayerEntry.Points = Vars.RacePoints;
				for (int i = 0; i < 15; i++) {
					PlayerEntry.AI.Add (0);
				}
				PlayerEntry.AI [14] = PlayerCarController.RaceTime;
				Vars.PlayerRaceTime = PlayerCarController.RaceTime;

				Standings.Add (PlayerEntry);

				// Sorting ascending and then reversing gives descending points. List.Sort is not
				// stable, so entries with equal points may come out in any order.
				Standings.Sort ((x, y) => (x.Points.CompareTo (y.Points)));
				Standings.Reverse ();
					
				// First place earns a class unlock, a ticket and a spin, second a ticket and a
				// spin, third a spin.
				if (!Standings [0].IsAI) {	//FIRST
					Vars.ClassesUnlocked++;
					Vars.AddChampionshipTicket (1);
					Vars.AddSpin (1);
				}
				if (!Standings [1].IsAI) {	//SECOND
					Vars.AddChampionshipTicket (1);
					Vars.AddSpin (1);
				}
				if (!Standings [2].IsAI) {	//THIRD
					Vars.AddSpin (1);
				}
				// Only the first nine standings are searched, and the player's index plus one
				// becomes the race position.
				for (int i = 0; i < 9; i++) {
					if (!Standings [i].IsAI) {
						PlayerCarController.RacePosition = (i + 1);
						break;
					}
				}
				Debug.Log ("Finished first: " + (!Standings [0].IsAI));
			}
		}

		if (GameMode == 1) {
			Instantiate (Resources.Load ("Menus/" + "POP_SR", typeof(GameObject)));
		} else if (GameMode == 2) {
			// The counter is advanced after the test above. The final-results popup appears once
			// it reaches S_TotalRaces.
			Vars.S_AtRace++;
			if (Vars.S_AtRace < Vars.S_TotalRaces) {
				Instantiate (Resources.Load ("Menus/" + "POP_SE", typeof(GameObject)));
			} else {
				Instantiate (Resources.Load ("Menus/" + "POP_SEF", typeof(GameObject)));
			}
		} else if (GameMode == 3) {
			// Championship mode counts wins and advances the race counter. The last race opens the
			// final popup instead of the per-race one.
			if (PlayerCarController.RacePosition == 1) {
				Vars.Ch_RacesWon++;
			}
			Vars.CH_AtRace++;
			if (Vars.CH_AtRace < Vars.CH_TotalRaces) {
				Instantiate (Resources.Load ("Menus/" + "POP_CH", typeof(GameObject)));
			} else {
				Instantiate (Resources.Load ("Menus/" + "POP_CHF", typeof(GameObject)));
			}
		}



		Vars.SaveGame ();
	}


	/// <summary>
	/// Copies the race type, mode and level from Vars. AiAmmount is taken from the matching mode
	/// and left unchanged for any other GameMode value.
	/// </summary>
	public void CheckGameMode ()
	{
		RaceType = Vars.RaceType;	
		GameMode = Vars.GameMode;	
		CurrentTrack = Vars.CurrentLevel;

		if (GameMode == 1) {
			AiAmmount = Vars.SR_AiAmmount;
		} else if (GameMode == 2) {
			AiAmmount = Vars.S_AiAmmount;
		} else if (GameMode == 3) {
			AiAmmount = Vars.CH_AiAmmount;
		}
	}

	/// <summary>
	/// Stores the race time for the current track, with CurrentTrack counted from 1, at checkpoint
	/// index Checkpoint - 2. Checkpoint 3 writes slot 1, so Checkpoint must be at least 2.
	/// </summary>
	public void AddAverageToScript ()
	{
		TA.TRA [CurrentTrack - 1].TR [PlayerCarController.Checkpoint - 2] = PlayerCarController.RaceTime;
	}
}
