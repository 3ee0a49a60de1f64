using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>
	/// One start of the game through the host's classes, with its own save file and captured
	/// output: send the commands a player types, then read labels, Vars and PlayerPrefs.
	/// </summary>
	public sealed class Play : IDisposable
	{
		public readonly HostGame Game = new HostGame ();
		public readonly string PrefsFile;
		readonly StringWriter output = new StringWriter ();
		readonly TextWriter console = Console.Out;

		public Play (string prefsFile = null, int seed = 7)
		{
			PrefsFile = prefsFile ?? Path.Combine (Path.GetTempPath (), "prefs-" + Guid.NewGuid () + ".txt");
			Environment.SetEnvironmentVariable ("PLAYERPREFS_FILE", PrefsFile);
			Console.SetOut (output);
			Game.Start ();
			UnityEngine.Random.seed = seed;
		}

		public Vars Vars { get { return Game.Vars; } }

		public string Output { get { return output.ToString (); } }

		public MainScript Main { get { return GameObject.Find ("MainObject").GetComponent<MainScript> (); } }

		public Play Do (params string[] lines)
		{
			foreach (string line in lines) {
				Game.Execute (line);
			}
			return this;
		}

		public string Label (string name)
		{
			return Game.Label (name);
		}

		public T Get<T> (string name) where T : Component
		{
			GameObject go = HostGame.Find (name);
			return go == null ? null : go.GetComponent<T> ();
		}

		/// <summary>From the main menu to the garage.</summary>
		public Play ToGarage ()
		{
			return Do ("wait 3", "tap PlayGame", "wait 3");
		}

		/// <summary>From the main menu to the level select pop-up in the garage.</summary>
		public Play ToLevelSelect ()
		{
			return ToGarage ().Do ("tap SelectPlay", "wait 1");
		}

		/// <summary>Taps the button that starts a race and waits for the race scene and its controls pop-up.</summary>
		public Play StartRace (string button)
		{
			return Do ("tap " + button, "wait 4");
		}

		/// <summary>Picks the arrows in the controls pop-up and holds the gas for 3 s.</summary>
		public Play Drive ()
		{
			return Do ("tap ArrowControls", "press Gas", "wait 3");
		}

		/// <summary>Through the three checkpoints in order, to the results pop-up.</summary>
		public Play Finish ()
		{
			return Do ("pass Checkpoint_01", "pass Checkpoint_02", "pass Checkpoint_03", "wait 1");
		}

		/// <summary>A race from its start button to the results pop-up.</summary>
		public Play Race (string button)
		{
			return StartRace (button).Drive ().Finish ();
		}

		/// <summary>Whether the pop-up made from the prefab Menus/NAME is open.</summary>
		public bool Open (string popUp)
		{
			return HostGame.Find (popUp + "(Clone)") != null;
		}

		public CarController Car { get { return Main.PlayerCarController; } }

		public void Dispose ()
		{
			Console.SetOut (console);
		}
	}
}
