using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game's shared state: one asset that every script holds in its Vars field. It keeps the
/// in-memory race state across scenes, the player's progress, the season and the championship,
/// saves them through PlayerPrefs and reads them back, and holds the store and ad settings.
/// </summary>
public class Vars : ScriptableObject
{
	//==========================
	//STATE (memory only)
	//==========================
	public bool Pause = false;
	public bool PopOpen = false;
	public bool Failed = false;
	public bool Finish = false;
	// 1 single race, 2 season, 3 championship.
	public int GameMode = 1;
	// 1 sprint, 2 time attack.
	public int RaceType = 1;
	public int CurrentLevel = 1;
	// 1 steering wheel, 2 arrow buttons; the controls pop-up sets it at the start of a race.
	public int SteeringControls = 1;
	public bool OnFoot = false;

	//==========================
	//PROGRESS
	//==========================
	public int Money = 0;
	public int ClassesUnlocked = 1;
	public int SelectedCar = 1;
	// Car 1 is owned from the start. CustomizeMenu reads these by name ("Bought_Car_" + n), so
	// they stay public fields named this way.
	public bool Bought_Car_1 = true;
	public bool Bought_Car_2 = false;
	public bool Bought_Car_3 = false;
	public bool Bought_Car_4 = false;
	public bool Bought_Car_5 = false;
	public bool Bought_Car_6 = false;
	public bool Bought_Car_7 = false;
	public bool Bought_Car_8 = false;
	public bool Bought_Car_9 = false;
	public bool Bought_Car_10 = false;
	public bool Bought_Car_11 = false;
	public bool Bought_Car_12 = false;
	public bool Bought_Car_13 = false;
	public bool Bought_Car_14 = false;
	public bool Bought_Car_15 = false;
	public bool Bought_Car_16 = false;
	public bool Bought_Car_17 = false;
	public bool Bought_Car_18 = false;
	public bool Bought_Car_19 = false;
	public bool Bought_Car_20 = false;
	// A single-race win per track and race type: _S sprint, _T time attack. MainScript and
	// PopUpLevelSelect read them by name ("Track_" + n + "_S").
	public bool Track_1_S, Track_1_T;
	public bool Track_2_S, Track_2_T;
	public bool Track_3_S, Track_3_T;
	public bool Track_4_S, Track_4_T;
	public bool Track_5_S, Track_5_T;
	public bool Track_6_S, Track_6_T;
	public bool Track_7_S, Track_7_T;
	public bool Track_8_S, Track_8_T;
	public bool Track_9_S, Track_9_T;
	public bool Track_10_S, Track_10_T;
	public bool Track_11_S, Track_11_T;
	public bool Track_12_S, Track_12_T;
	public bool Track_13_S, Track_13_T;
	public bool Track_14_S, Track_14_T;
	public bool Track_15_S, Track_15_T;
	public bool Track_16_S, Track_16_T;
	public bool Track_17_S, Track_17_T;
	public bool Track_18_S, Track_18_T;
	public bool Track_19_S, Track_19_T;
	public bool Track_20_S, Track_20_T;
	public bool Track_21_S, Track_21_T;
	public bool Track_22_S, Track_22_T;
	public bool Track_23_S, Track_23_T;
	public bool Track_24_S, Track_24_T;
	public int LevelsUnlocked = 1;
	public int PreviousLevelsUnlocked = 1;
	public bool CanShowSpecialOffer = false;
	public string PlayerName = "Player";
	public bool PlayerNameUnlocked = false;
	public string RaceClass = "E";

	//==========================
	//SEASON
	//==========================
	public bool HasSeason = false;
	public int S_AtRace = 0;
	public int S_TotalRaces = 13;
	public int S_AiAmmount = 9;
	public int RacePoints = 0;
	public float PlayerRaceTime = 0;
	// The nine season rivals. MainScript.LoadAI reads them by name ("S_AI_" + n + "_Name").
	public string S_AI_1_Name = "AI_1";
	public int S_AI_1_Points = 0;
	public string S_AI_2_Name = "AI_2";
	public int S_AI_2_Points = 0;
	public string S_AI_3_Name = "AI_3";
	public int S_AI_3_Points = 0;
	public string S_AI_4_Name = "AI_4";
	public int S_AI_4_Points = 0;
	public string S_AI_5_Name = "AI_5";
	public int S_AI_5_Points = 0;
	public string S_AI_6_Name = "AI_6";
	public int S_AI_6_Points = 0;
	public string S_AI_7_Name = "AI_7";
	public int S_AI_7_Points = 0;
	public string S_AI_8_Name = "AI_8";
	public int S_AI_8_Points = 0;
	public string S_AI_9_Name = "AI_9";
	public int S_AI_9_Points = 0;

	//Single race
	public int SR_AiAmmount = 9;

	//==========================
	//CHAMPIONSHIP
	//==========================
	public bool HasChampionship = false;
	public int CH_AtRace = 0;
	public int CH_TotalRaces = 3;
	public int CH_AiAmmount = 9;
	public int Ch_RacesWon = 0;
	// Championships played per class, 1 to 3; each picks the prize table of the next one.
	public int ChampionshipE = 1;
	public int ChampionshipD = 1;
	public int ChampionshipC = 1;
	public int ChampionshipB = 1;
	public int ChampionshipA = 1;
	public int ChampionshipTickets = 0;
	// What AddMoney has paid since this was last set to 0 (the championship prize label).
	public int RewardedMoney = 0;

	//==========================
	//SETTINGS
	//==========================
	public bool ForAmazon = false;
	// The banner id houseadnew asks the house-ads server for.
	public string HouseAds = "YOUR_BANNER_ID";
	public string MoreGamesURL = "https://play.google.com/store/apps/developer?id=YOUR_DEVELOPER_ID";
	// The game's own store page is this address followed by its bundle id.
	public string RateURL = "https://play.google.com/store/apps/details?id=";

	/// <summary>
	/// The wheel of fortune's spins. They live in PlayerPrefs under "SpinsLeft", where
	/// WheelOfFortune counts them, so both always see the same number.
	/// </summary>
	public int SpinsLeft
	{
		get { return PlayerPrefs.GetInt ("SpinsLeft"); }
	}

	//==========================
	//SAVE AND LOAD
	//==========================

	/// <summary>
	/// The fields SaveGame writes and LoadGame reads. Each is stored under its own field name as
	/// the PlayerPrefs key, e.g. "Money", "Bought_Car_3", "Track_5_T", "S_AI_2_Points".
	/// </summary>
	List<string> SavedFields ()
	{
		List<string> Fields = new List<string> ();

		//Progress
		Fields.Add ("Money");
		Fields.Add ("ClassesUnlocked");
		Fields.Add ("SelectedCar");
		for (int i = 1; i <= 20; i++) {
			Fields.Add ("Bought_Car_" + i);
		}
		for (int i = 1; i <= 24; i++) {
			Fields.Add ("Track_" + i + "_S");
			Fields.Add ("Track_" + i + "_T");
		}
		Fields.Add ("LevelsUnlocked");
		Fields.Add ("PreviousLevelsUnlocked");
		Fields.Add ("CanShowSpecialOffer");
		Fields.Add ("PlayerName");
		Fields.Add ("PlayerNameUnlocked");
		Fields.Add ("RaceClass");

		//Season
		Fields.Add ("HasSeason");
		Fields.Add ("S_AtRace");
		Fields.Add ("S_TotalRaces");
		Fields.Add ("S_AiAmmount");
		Fields.Add ("RacePoints");
		Fields.Add ("PlayerRaceTime");
		for (int i = 1; i <= 9; i++) {
			Fields.Add ("S_AI_" + i + "_Name");
			Fields.Add ("S_AI_" + i + "_Points");
		}

		//Championship
		Fields.Add ("HasChampionship");
		Fields.Add ("CH_AtRace");
		Fields.Add ("CH_TotalRaces");
		Fields.Add ("CH_AiAmmount");
		Fields.Add ("Ch_RacesWon");
		Fields.Add ("ChampionshipE");
		Fields.Add ("ChampionshipD");
		Fields.Add ("ChampionshipC");
		Fields.Add ("ChampionshipB");
		Fields.Add ("ChampionshipA");
		Fields.Add ("ChampionshipTickets");

		return Fields;
	}

	/// <summary>
	/// Reads back what SaveGame wrote. A key that was never saved leaves the field at the asset's
	/// value, so a first start plays with the defaults above. MainScript calls this once, before
	/// it reads the rivals.
	/// </summary>
	public void LoadGame ()
	{
		foreach (string Field in SavedFields ()) {
			if (PlayerPrefs.HasKey (Field)) {
				System.Reflection.FieldInfo Info = GetType ().GetField (Field);

				// Bools are stored as 1 and 0, like the cars' Bought_ flags.
				if (Info.FieldType == typeof(int)) {
					Info.SetValue (this, PlayerPrefs.GetInt (Field));
				} else if (Info.FieldType == typeof(bool)) {
					Info.SetValue (this, PlayerPrefs.GetInt (Field) == 1);
				} else if (Info.FieldType == typeof(float)) {
					Info.SetValue (this, PlayerPrefs.GetFloat (Field));
				} else if (Info.FieldType == typeof(string)) {
					Info.SetValue (this, PlayerPrefs.GetString (Field));
				}
			}
		}
	}

	/// <summary>
	/// Writes progress, season and championship state to PlayerPrefs and flushes it to disk, so
	/// it survives a restart. The in-memory race state (Pause, GameMode, ...) is not saved.
	/// </summary>
	public void SaveGame ()
	{
		foreach (string Field in SavedFields ()) {
			object Value = GetType ().GetField (Field).GetValue (this);

			if (Value is int) {
				PlayerPrefs.SetInt (Field, (int)Value);
			} else if (Value is bool) {
				PlayerPrefs.SetInt (Field, (bool)Value ? 1 : 0);
			} else if (Value is float) {
				PlayerPrefs.SetFloat (Field, (float)Value);
			} else if (Value is string) {
				PlayerPrefs.SetString (Field, (string)Value);
			}
		}
		PlayerPrefs.Save ();
	}

	public void SaveName (string Name)
	{
		PlayerName = Name;
		PlayerPrefs.SetString ("PlayerName", Name);
		PlayerPrefs.Save ();
	}

	//==========================
	//MONEY, TICKETS, SPINS AND ITEMS
	//==========================

	/// <summary>
	/// Pays the player. RewardedMoney adds up every payment since it was last set to 0, which is
	/// how the results pop-up shows a championship's prize. Saved at once, so a prize is kept even
	/// if the scene is left before the next save.
	/// </summary>
	public void AddMoney (int Ammount)
	{
		Money += Ammount;
		RewardedMoney += Ammount;
		SaveGame ();
	}

	/// <summary>
	/// Callers check that the player has enough before they call this.
	/// </summary>
	public void DecreaseMoney (int Ammount)
	{
		Money -= Ammount;
		SaveGame ();
	}

	/// <summary>
	/// Ammount may be -1 when a championship starts. The count never drops below 0.
	/// </summary>
	public void AddChampionshipTicket (int Ammount)
	{
		ChampionshipTickets += Ammount;
		if (ChampionshipTickets < 0) {
			ChampionshipTickets = 0;
		}
		SaveGame ();
	}

	/// <summary>
	/// Adds spins to the wheel of fortune's count under "SpinsLeft".
	/// </summary>
	public void AddSpin (int Ammount)
	{
		// The wheel gives one spin when it finds no "SpinsLeft" key at all. That first spin is
		// counted here too, so a spin won before the wheel was ever opened is not swallowed by it.
		if (!PlayerPrefs.HasKey ("SpinsLeft")) {
			PlayerPrefs.SetInt ("SpinsLeft", 1);
		}
		PlayerPrefs.SetInt ("SpinsLeft", PlayerPrefs.GetInt ("SpinsLeft") + Ammount);
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Marks an item owned. Only cars live on Vars ("Car", the car's id, and the car it belongs
	/// to, which for a car is itself); paint, wheels and the other parts are kept per car by
	/// CarUserControl.UnlockItem. An id outside 1..20 changes nothing. CustomizeMenu saves after.
	/// </summary>
	public void UnlockItem (string Type, int ID, int CarID)
	{
		if (Type == "Car") {
			System.Reflection.FieldInfo Info = GetType ().GetField ("Bought_Car_" + ID);
			if (Info != null) {
				Info.SetValue (this, true);
			}
		}
	}

	//==========================
	//STORE PAGES
	//==========================

	public void MoreGames ()
	{
		Application.OpenURL (MoreGamesURL);
	}

	/// <summary>
	/// Opens the game's own store page, found by its bundle id.
	/// </summary>
	public void RateGame ()
	{
		Application.OpenURL (RateURL + vg_interstitial.GBundleId);
	}
}
