/*
 * Main menu button handlers: start play by loading scene 2 through LoadMaster, open more games, or
 * quit.
 */
using UnityEngine;

public class MenuScript : MonoBehaviour 
{

	public Vars Vars;

	public void Start ()
	{

	}

	public void PlayGame ()
	{
		PlayerPrefs.SetInt ("LoadSceneNumber", 2);
		StartCoroutine (LoadMaster.instance.LoadSceneFunction (false, true));
	}

	public void MoreGames ()
	{
		Vars.MoreGames ();
	}

	public void Quit ()
	{
		Application.Quit ();
	}
}
