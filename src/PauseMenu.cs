/*
 * Pause popup. Start marks the game paused and Resume clears that and removes the popup. ToGarage
 * drops an active championship and loads scene 2, and RetryRace flags MainScript to start the race
 * and loads scene 5.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour 
{
	public Vars Vars;

	public MainScript MS;

	void Start ()
	{
		MS = GameObject.Find ("MainObject").GetComponent<MainScript> ();

		Vars.Pause = true;
		Vars.PopOpen = true;
	}

	public void Resume ()
	{
		Vars.Pause = false;
		Vars.PopOpen = false;
		Destroy (gameObject);
	}

	public void ToGarage ()
	{
		// The championship is ended and saved before leaving, so its race counter starts over.
		if (Vars.HasChampionship) {
			Vars.HasChampionship = false;
			Vars.CH_AtRace = 0;
			Vars.SaveGame ();
		}


		PlayerPrefs.SetInt ("LoadSceneNumber", 2);
		StartCoroutine (LoadMaster.instance.LoadSceneFunction (false, true));
	}

	public void RetryRace ()
	{
		MS.StartRaceWhenEnterScene = true;
		PlayerPrefs.SetInt ("LoadSceneNumber", 5);
		StartCoroutine (LoadMaster.instance.LoadSceneFunction (false, true));
	}

	public void MoreGames ()
	{
		Vars.MoreGames ();
	}
}
