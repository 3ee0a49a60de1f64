using System;
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>
		/// The first scene: the objects that live for the whole game (MainObject, LoadMaster,
		/// MusicManager and the ad and push listeners), the menu buttons and the loading screen.
		/// Setting: the environment variable TRACK_AVERAGE_MODE=1 turns on MainScript's
		/// track-average mode (each checkpoint time is stored in TrackAverages for the track).
		/// </summary>
		static void MainMenu ()
		{
			PersistentMainObject ();
			PersistentLoadMaster ();
			PersistentMusicManager ();

			Build.Obj ("AdmobAdListener").AddComponent<AdmobAdListener> ();
			Build.Obj ("NativeGCMListener").AddComponent<NativeGCMListener> ();
			Build.Obj ("NativeNotificationListener").AddComponent<NativeNotificationListener> ();

			GameObject cam = Build.Obj ("Main Camera");
			cam.tag = "MainCamera";
			cam.AddComponent<Camera> ();

			GameObject uiRoot = Build.Obj ("UI Root");
			MenuScript menu = Build.Script<MenuScript> (uiRoot);
			Build.Button (uiRoot, menu, "PlayGame");
			Build.Button (uiRoot, menu, "MoreGames");
			Build.Button (uiRoot, menu, "Quit");

			LoadingScreen (uiRoot);
		}

		/// <summary>The race controller with its inspector lists, and the rivals' and tracks' times.</summary>
		static void PersistentMainObject ()
		{
			GameObject go = Build.Obj ("MainObject");
			MainScript main = Build.Script<MainScript> (go);
			main.TRACKAVERAGEMODE = Environment.GetEnvironmentVariable ("TRACK_AVERAGE_MODE") == "1";
			main.CheckTime = CheckpointZeros ();

			TrackAverages ta = go.AddComponent<TrackAverages> ();
			for (int i = 1; i <= 9; i++) {
				TrackAverages.AIAC ai = new TrackAverages.AIAC ();
				ai.Name = "AI_" + i;
				ai.AI = CheckpointZeros ();
				ta.AIA.Add (ai);
			}
			for (int i = 1; i <= 24; i++) {
				TrackAverages.TRAC track = new TrackAverages.TRAC ();
				track.TR = CheckpointZeros ();
				ta.TRA.Add (track);
			}
		}

		/// <summary>15 zeros: one slot per possible checkpoint.</summary>
		static List<float> CheckpointZeros ()
		{
			return new List<float> (new float[15]);
		}

		/// <summary>
		/// The scene loader with its two overlays. They are its children, so they persist with it,
		/// and start inactive: LoadMaster shows and hides them.
		/// </summary>
		static void PersistentLoadMaster ()
		{
			GameObject go = Build.Obj ("LoadMaster");
			LoadMaster master = go.AddComponent<LoadMaster> ();

			UITexture loading = Build.Texture (go, "loadingScreen", Build.Tex ("loadingScreen"));
			loading.gameObject.AddComponent<UILabel> ().text = "Loading...";
			loading.gameObject.SetActive (false);
			master.loadingScreen = loading.gameObject;

			UITexture black = Build.Texture (go, "blackScreen", Build.Tex ("blackScreen"));
			black.color = Color.black;
			black.gameObject.SetActive (false);
			master.blackScreen = black.gameObject;
		}

		/// <summary>
		/// The music, with a button for each switch. Nothing in the scripts switches the music,
		/// so the buttons (children of the persistent manager, so they are there in every scene)
		/// play game or menu music on request.
		/// </summary>
		static void PersistentMusicManager ()
		{
			GameObject go = Build.Obj ("MusicManager");
			MusicManager music = Build.Script<MusicManager> (go);
			// Awake keeps both sources before Start makes the playing ones.
			music.MenuMusicSource = go.AddComponent<AudioSource> ();
			music.GameMusicSource = go.AddComponent<AudioSource> ();
			Build.Button (go, music, "SwitchToGameMusic");
			Build.Button (go, music, "SwitchToMenuMusic");
		}

		/// <summary>
		/// The two-panel transition every scene holds under its UI Root: it opens when the scene
		/// starts, shows a random hint, and starts a race flagged to start on entry.
		/// </summary>
		public static GameObject LoadingScreen (GameObject uiRoot)
		{
			GameObject go = Build.Obj ("LoadingScreen", uiRoot);
			go.AddComponent<UIPanel> ();
			LoadingScreen screen = Build.Script<LoadingScreen> (go);
			screen.UpperScreen = Build.Texture (go, "UpperScreen", Build.Tex ("UpperScreen")).gameObject;
			screen.LowerScreen = Build.Texture (go, "LowerScreen", Build.Tex ("LowerScreen")).gameObject;
			Build.Texture (go, "Line", Build.Tex ("Line"));
			screen.HintText = Build.Label (go, "HintText");
			screen.Hint_1 = "Hold the gas pedal: the race clock starts with it.";
			screen.Hint_2 = "Nitro gives one and a half times the engine's pull.";
			screen.Hint_3 = "Upgrade nitro in the garage to make it last longer.";
			screen.Hint_4 = "In time attack every checkpoint adds seconds to the clock.";
			screen.Hint_5 = "Win a track in both sprint and time attack to unlock a level.";
			screen.Hint_6 = "Finish a season in the top three for tickets and free spins.";
			screen.Hint_7 = "A championship takes a ticket: win all three races.";
			screen.Hint_8 = "Spin the wheel of fortune once a day for a prize.";
			screen.Hint_9 = "Paint, decals, wheels and neon are saved for each car.";
			screen.Hint_10 = "A better class of car needs its class unlocked first.";
			return go;
		}
	}
}
