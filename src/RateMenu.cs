/*
 * Runs a rating prompt that pauses the game while open and stores the answer under PlayerPrefs key
 * AskForRating: 1 after rating, 0 after a reminder request, 2 to stop asking, which makes Awake
 * destroy the prompt. Each answer handler then calls Close to clear the pause flags and destroy
 * it.
 */
using UnityEngine;

public class RateMenu : MonoBehaviour {

	public Vars Vars;
	public MainScript MS;
	
	// Use this for initialization
	void Awake ()
	{
		if (PlayerPrefs.GetInt("AskForRating") == 2)
		{
			Destroy(gameObject);
		}
	}

	void Start ()
	{
		MS = GameObject.Find ("MainObject").GetComponent<MainScript>();
		
		Vars.Pause = true;
		Vars.PopOpen = true;
	}

	public void Close()
	{
		Vars.Pause = false;
		Vars.PopOpen = false;
		Destroy(gameObject);
	}

	public void RateNow()
	{
		
		PlayerPrefs.SetInt("AskForRating", 1);
		if (Application.loadedLevelName == "Garage") //If in Garage
		{
			GameObject.Find ("CustomizeMenuScript").GetComponent<CustomizeMenu>().enabled = true; //Enable Garage Scrits
		}

		// From an unset key, read as 0, the count goes 3, 6, 9, 12, so the fourth rating passes 9.
		PlayerPrefs.SetInt("TimesInGarageBeforeAskForRating", PlayerPrefs.GetInt("TimesInGarageBeforeAskForRating") + 3);	//Ask later again
		if (PlayerPrefs.GetInt("TimesInGarageBeforeAskForRating") > 9)
		{
			PlayerPrefs.SetInt("AskForRating", 2);	//Stop asking at all
		}
		Vars.RateGame();
		Close();
	}

	public void RemindMe()
	{
		PlayerPrefs.SetInt("AskForRating", 0);
		PlayerPrefs.SetInt("TimesInGarage", 0);
		if (Application.loadedLevelName == "Garage") //If in Garage
		{
			GameObject.Find ("CustomizeMenuScript").GetComponent<CustomizeMenu>().enabled = true; //Enable Garage Scrits
		}
		Close();
	}

	public void NoThanks()
	{
		PlayerPrefs.SetInt("AskForRating", 2);
		if (Application.loadedLevelName == "Garage") //If in Garage
		{
			GameObject.Find ("CustomizeMenuScript").GetComponent<CustomizeMenu>().enabled = true; //Enable Garage Scrits
		}
		Close();
	}

	public void MoreGames()
	{
		Vars.MoreGames();
	}
}
