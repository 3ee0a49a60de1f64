/*
 * Xunit tests that play the game through the host's Play session, one scenario per test, by
 * feeding typed commands to Do ("wait", "tap", "press", "release", "key", "notify", "pass",
 * "quit") and then checking labels, open popups, the loaded level, Vars, PlayerPrefs and the
 * logged Output. Each Play is disposed by its using block, and a test may open a second one to
 * start afresh or reload a saved prefs file. Helpers such as ToLevelSelect, StartRace, Race, Drive
 * and Finish chain by returning the session. Settings read at startup (PlayerPrefs keys,
 * Random.seed, an environment variable) are set before the wait or call that needs them.
 */
using System;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>One short test a job, through the host's classes and the commands a player types.</summary>
	public class RaceTests
	{
		/// <summary>
		/// Fails the test if the engine loop recorded any exception, so a script error during play
		/// fails a scenario even when its visible checks passed; scenarios call it after their
		/// assertions.
		/// </summary>
		static void Clean ()
		{
			Assert.Empty (EngineLoop.Exceptions);
		}

		[Fact]
		public void MainMenu ()
		{
			// The MoreGames tap is checked only through the OpenURL line in Output, which must
			// carry the URL held in Vars.
			using (Play p = new Play ()) {
				p.Do ("wait 3", "tap MoreGames");
				Assert.Contains ("OpenURL: " + p.Vars.MoreGamesURL, p.Output);

				// The Garage level is loaded straight after the tap, but the loading screen stays
				// until the three-second wait has run; only then does SelectPlay exist.
				p.Do ("tap PlayGame");
				Assert.Equal ("Garage", Application.loadedLevelName);
				Assert.NotNull (HostGame.Find ("loadingScreen"));
				p.Do ("wait 3");
				Assert.Null (HostGame.Find ("loadingScreen"));
				Assert.NotNull (HostGame.Find ("SelectPlay"));
				Clean ();
			}
			// A fresh session, so the quit is tested from the menu's own startup state.
			using (Play p = new Play ()) {
				p.Do ("wait 1", "tap Quit");
				Assert.True (p.Game.Ended);
				Assert.Contains ("Application.Quit", p.Output);
			}
		}

		[Fact]
		public void Race ()
		{
			// At race start the controls popup is open and the player is last of ten; choosing
			// arrow controls closes it, hides the steering wheel and leaves the timer at zero.
			using (Play p = new Play ()) {
				p.ToLevelSelect ().StartRace ("StartSingleRaceSprint");
				Assert.Equal ("GameScene", Application.loadedLevelName);
				Assert.True (p.Open ("POP_CONTROLS"));
				Assert.Equal ("10/10", p.Label ("PlayerPositionLabel"));

				p.Do ("tap ArrowControls");
				Assert.False (p.Open ("POP_CONTROLS"));
				Assert.Null (HostGame.Find ("SteeringWheel"));
				Assert.Equal ("00:00.00", p.Label ("RaceTimerLabel"));

				// Two seconds of gas must give a speed from 40 to 160 and a timer reading
				// 00:02.xx, so the timer runs on the waited game time.
				p.Do ("press Gas", "wait 2");
				int fast = int.Parse (p.Label ("CarSpeedLabel"));
				Assert.InRange (fast, 40, 160);
				Assert.StartsWith ("00:02.", p.Label ("RaceTimerLabel"));

				// eulerAngles.y runs from 0 to 360, so a right turn reads between 1 and 90 degrees
				// while a left turn would read near 360 and fail.
				p.Do ("press ArrowRight", "wait 0.5", "release ArrowRight");
				Assert.InRange (p.Main.PlayerCar.transform.eulerAngles.y, 1f, 90f);

				// Speed is read again after the turn; one second of braking must drop it by at
				// least 20 without stopping the car, e.g. 100 must fall to between 1 and 80.
				fast = int.Parse (p.Label ("CarSpeedLabel"));
				p.Do ("release Gas", "press Brake", "wait 1");
				Assert.InRange (int.Parse (p.Label ("CarSpeedLabel")), 1, fast - 20);

				UnityEngine.Random.seed = 4;	// rivals' times that the player beats
				// Finishing first opens the result popup and unlocks Track_1_S both in Vars and in
				// PlayerPrefs as 1.
				p.Finish ();
				Assert.True (p.Open ("POP_SR"));
				Assert.Equal (1, p.Car.RacePosition);
				Assert.True (p.Vars.Track_1_S);
				Assert.Equal (1, PlayerPrefs.GetInt ("Track_1_S"));
				Clean ();
			}
		}

		[Fact]
		public void Results ()
		{
			using (Play p = new Play ()) {
				// One ticket is granted up front so the StartChampionship step later in this test
				// can run.
				p.Vars.ChampionshipTickets = 1;
				p.ToLevelSelect ().Race ("StartSingleRaceSprint");
				// Race returns on the result screen. Rows 1 to 10 hold names, row 30 a time under
				// ten seconds in m:ss.cc form, and row 11 reads 750 here but "5.000" in the
				// season, using a dot as thousands separator.
				Assert.Equal ("Race Finished!", p.Label ("Title"));
				Assert.Contains ("Player", Enumerable.Range (1, 10).Select (i => p.Label ("Leaderboard_" + i)));
				Assert.Matches (@"^0:0\d\.\d\d$", p.Label ("Leaderboard_30"));
				Assert.Equal ("750", p.Label ("Leaderboard_11"));
				Assert.Null (HostGame.Find ("SeasonPointGo"));

				// Retry closes the results and reopens the controls popup; after the next finish,
				// ToRaceSelect goes back to the level popup.
				p.StartRace ("RetryRace");
				Assert.False (p.Open ("POP_SR"));
				Assert.True (p.Open ("POP_CONTROLS"));
				p.Drive ().Finish ().Do ("tap ToRaceSelect");
				Assert.False (p.Open ("POP_SR"));
				Assert.True (p.Open ("POP_LVL"));

				// A season race shows the season popup with SeasonPointGo, runs in GameMode 2, and
				// after going to the garage S_AtRace has moved on to 2.
				p.Race ("ContinueSeason");
				Assert.True (p.Open ("POP_SE"));
				Assert.NotNull (HostGame.Find ("SeasonPointGo"));
				Assert.Equal ("5.000", p.Label ("Leaderboard_11"));
				p.StartRace ("NextRace");
				Assert.True (p.Open ("POP_CONTROLS"));
				Assert.Equal (2, p.Main.GameMode);
				p.Drive ().Finish ().Do ("tap ToGarage", "wait 3");
				Assert.Equal ("Garage", Application.loadedLevelName);
				Assert.Equal (2, p.Vars.S_AtRace);

				// A championship race runs in GameMode 3 and its result lists only two rows, with
				// the player in one of them. Forfeiting clears HasChampionship in Vars and
				// PlayerPrefs.
				p.Do ("tap SelectPlay", "wait 1").Race ("StartChampionship");
				Assert.True (p.Open ("POP_CH"));
				Assert.Contains (p.Label ("Title"), new[] { "Race Won!", "Race Lost!" });
				Assert.Contains ("Player", new[] { p.Label ("Leaderboard_1"), p.Label ("Leaderboard_2") });
				Assert.Equal ("", p.Label ("Leaderboard_3"));
				p.StartRace ("NextChampionshipRace");
				Assert.True (p.Open ("POP_CONTROLS"));
				Assert.Equal (3, p.Main.GameMode);
				p.Drive ().Finish ().Do ("tap ForfeitChampionship", "wait 3");
				Assert.Equal ("Garage", Application.loadedLevelName);
				Assert.False (p.Vars.HasChampionship);
				Assert.Equal (0, PlayerPrefs.GetInt ("HasChampionship"));

				// ToMenu from a result screen loads MainMenu once the three-second wait has run.
				p.Do ("tap SelectPlay", "wait 1").Race ("StartSingleRaceSprint").Do ("tap ToMenu", "wait 3");
				Assert.Equal ("MainMenu", Application.loadedLevelName);
				Clean ();
			}
		}

		[Fact]
		public void Pause ()
		{
			using (Play p = new Play ()) {
				p.Vars.ChampionshipTickets = 1;
				// While paused the timer label must not change over a second of waiting; after
				// Resume it must.
				p.ToLevelSelect ().StartRace ("StartChampionship").Do ("tap ArrowControls", "press Gas", "wait 1", "tap PauseGame");
				Assert.True (p.Open ("POP_PAUSE"));
				string paused = p.Label ("RaceTimerLabel");
				p.Do ("wait 1");
				Assert.Equal (paused, p.Label ("RaceTimerLabel"));
				p.Do ("tap Resume", "wait 1");
				Assert.False (p.Open ("POP_PAUSE"));
				Assert.NotEqual (paused, p.Label ("RaceTimerLabel"));

				// Retry from the pause menu restarts at zero race time without giving up the
				// championship, while leaving to the garage from it clears HasChampionship.
				p.Do ("tap PauseGame", "tap RetryRace", "wait 4");
				Assert.True (p.Open ("POP_CONTROLS"));
				Assert.Equal (0f, p.Car.RaceTime);
				Assert.True (p.Vars.HasChampionship);

				p.Do ("tap ArrowControls", "tap PauseGame", "tap ToGarage", "wait 3");
				Assert.Equal ("Garage", Application.loadedLevelName);
				Assert.False (p.Vars.HasChampionship);
				Assert.Equal (0, PlayerPrefs.GetInt ("HasChampionship"));
				Clean ();
			}
		}

		[Fact]
		public void Nitro ()
		{
			using (Play p = new Play ()) {
				// The nitro key in the garage leaves the car on the stand alone.
				p.ToGarage ();
				// In the garage the LeftAlt key must leave the displayed car's torque unchanged.
				float standTorque = Garage.Car (p).GetComponent<CarControllerV2> ().EngineTorque;
				p.Do ("key LeftAlt");
				Assert.Equal (standTorque, Garage.Car (p).GetComponent<CarControllerV2> ().EngineTorque);
				Clean ();

				// The garage's first visit saves the car; then it gets nitro level 2: two seconds.
				p.Do ("tap SelectPlay", "wait 1");
				// The nitro level is written after the garage has saved the car and before the
				// race starts.
				PlayerPrefs.SetInt ("Car_1Nitro", 2);
				p.StartRace ("StartSingleRaceSprint").Drive ();
				CarControllerV2 drive = p.Main.PlayerCarControllerV2;
				float torque = drive.EngineTorque;
				Assert.False (p.Main.MotionBlurEffect.enabled);

				p.Do ("tap ActivateNitro");
				// Exact float checks: with torque 100 the boost must read 150 for 1.9 s and be
				// back at exactly 100 by 2.1 s, along with the motion blur going off.
				Assert.Equal (torque * 1.5f, drive.EngineTorque);
				Assert.True (p.Main.MotionBlurEffect.enabled);
				p.Do ("wait 1.9");
				Assert.Equal (torque * 1.5f, drive.EngineTorque);
				p.Do ("wait 0.2");
				Assert.Equal (torque, drive.EngineTorque);
				Assert.False (p.Main.MotionBlurEffect.enabled);

				// In a race LeftAlt fires nitro just as the button does.
				p.Do ("key LeftAlt");
				Assert.Equal (torque * 1.5f, drive.EngineTorque);
				Clean ();
			}
		}

		[Fact]
		public void SavedProgress ()
		{
			string save;
			using (Play p = new Play ()) {
				// The first session's prefs file path is handed to the second Play, which loads
				// the progress saved before the quit.
				save = p.PrefsFile;
				p.ToGarage ();
				Vars v = p.Vars;
				v.Money = 4321;
				v.Bought_Car_2 = true;
				v.Track_1_S = v.Track_1_T = true;
				v.HasSeason = true;
				v.S_AtRace = 5;
				v.RacePoints = 60;
				v.HasChampionship = true;
				v.CH_AtRace = 1;
				v.Ch_RacesWon = 1;
				v.ChampionshipTickets = 2;
				p.Do ("tap SelectPlay", "quit");
			}
			using (Play p = new Play (save)) {
				// After a second of startup every saved flag and counter must be back in Vars.
				p.Do ("wait 1");
				Vars v = p.Vars;
				Assert.True (v.Bought_Car_2 && v.Track_1_S && v.Track_1_T && v.HasSeason && v.HasChampionship);
				Assert.Equal (new[] { 5, 60, 1, 1 }, new[] { v.S_AtRace, v.RacePoints, v.CH_AtRace, v.Ch_RacesWon });

				p.Do ("wait 2", "tap PlayGame", "wait 3");
				// 4321 is shown as "4.321", and S_AtRace 5 as race 5 of 13; LevelsUnlocked must
				// read 2 after the reload.
				Assert.Equal ("4.321", p.Label ("MoneyLabel"));
				p.Do ("tap SelectPlay", "wait 1");
				Assert.Equal ("Season race: 5/13", p.Label ("SeasonRaceLabel"));
				Assert.Equal ("Championship tickets: 2", p.Label ("ChampTickets"));
				Assert.Equal (2, p.Vars.LevelsUnlocked);
				Clean ();
			}
		}

		[Fact]
		public void Music ()
		{
			using (Play p = new Play ()) {
				p.Do ("wait 1");
				// Get finds the MusicManager by object name. The menu source loops at volume 0.2
				// while the game source is silent, and each switch swaps the two volumes (0.2 and
				// 0.3).
				MusicManager music = p.Get<MusicManager> ("MusicManager");
				Assert.True (music.MenuMusicSource.isPlaying && music.MenuMusicSource.loop);
				Assert.Same (music.MenuSong, music.MenuMusicSource.clip);
				Assert.Equal (new[] { 0.2f, 0f }, new[] { music.MenuMusicSource.volume, music.GameMusicSource.volume });
				p.Do ("tap SwitchToGameMusic");
				Assert.Same (music.GameSong, music.GameMusicSource.clip);
				Assert.Equal (new[] { 0f, 0.3f }, new[] { music.MenuMusicSource.volume, music.GameMusicSource.volume });
				p.Do ("tap SwitchToMenuMusic");
				Assert.Equal (new[] { 0.2f, 0f }, new[] { music.MenuMusicSource.volume, music.GameMusicSource.volume });
				Clean ();
			}
			using (Play p = new Play ()) {
				// Set before the first wait, so the mute is in place when the menu music starts;
				// both sources then stay at 0 even after switching.
				PlayerPrefs.SetInt ("MuteMusic", 1);
				p.Do ("wait 1");
				MusicManager music = p.Get<MusicManager> ("MusicManager");
				Assert.Equal (new[] { 0f, 0f }, new[] { music.MenuMusicSource.volume, music.GameMusicSource.volume });
				p.Do ("tap SwitchToGameMusic");
				Assert.Equal (new[] { 0f, 0f }, new[] { music.MenuMusicSource.volume, music.GameMusicSource.volume });
				Clean ();
			}
		}

		[Fact]
		public void Ads ()
		{
			using (Play p = new Play ()) {
				p.ToLevelSelect ();
				// No interstitial appears while navigating; starting a race shows the black
				// screen, and within two seconds the ad is received, shown and hidden without the
				// "no interstitial" message.
				Assert.DoesNotContain ("Interstitial", p.Output);
				p.Do ("tap StartSingleRaceSprint", "wait 2");
				Assert.NotNull (HostGame.Find ("blackScreen"));
				Assert.Contains ("AdmobAdListener - OnReceiveAdInterstitial() Fired.", p.Output);
				Assert.Contains ("AdmobAd: a blank stand-in interstitial was shown", p.Output);
				Assert.Contains ("AdmobAdListener - OnAdHidden() Fired.", p.Output);
				Assert.DoesNotContain ("AdsHandler: no interstitial to show", p.Output);
				p.Do ("wait 2");
				// Two more seconds clear both the black screen and the loading screen.
				Assert.Null (HostGame.Find ("blackScreen"));
				Assert.Null (HostGame.Find ("loadingScreen"));
				Clean ();
			}
			using (Play p = new Play ()) {
				// With ads disabled the black screen still appears, but neither spelling of
				// interstitial may appear, since Contains is case-sensitive.
				PlayerPrefs.SetInt ("DisableAds", 1);
				p.ToLevelSelect ().Do ("tap StartSingleRaceSprint", "wait 2");
				Assert.NotNull (HostGame.Find ("blackScreen"));
				Assert.DoesNotContain ("Interstitial", p.Output);
				Assert.DoesNotContain ("interstitial", p.Output);
				Clean ();
			}
		}

		[Fact]
		public void HouseAd ()
		{
			using (Play p = new Play ()) {
				p.ToGarage ();
				// The garage requests a banner with the id held in Vars.HouseAds, and the banner
				// texture must be 300 by 250.
				Assert.Contains ("HouseAds server: GET /md.request.php?s=" + p.Vars.HouseAds, p.Output);
				Texture banner = p.Get<UITexture> ("housead").mainTexture;
				Assert.Equal (new[] { 300, 250 }, new[] { banner.width, banner.height });

				// Tapping the banner opens a URL carrying the same id after a tenth of a second.
				p.Do ("tap housead", "wait 0.1");
				Assert.Contains ("OpenURL: http://mads.houseads.example/banner.php?s=" + p.Vars.HouseAds, p.Output);
				Clean ();
			}
		}

		[Fact]
		public void Push ()
		{
			using (Play p = new Play ()) {
				p.Do ("wait 1");
				// Within a second of startup the device is registered with a code built from the
				// push id and the device's unique identifier, tied to the bundle id.
				Assert.Contains ("HouseAds server: saved device code reg-" + vg_interstitial.GAndroidPushNotId + "-" + SystemInfo.deviceUniqueIdentifier
					+ " for bundle " + vg_interstitial.GBundleId, p.Output);

				// Each notify kind opens its own URL: opengame a store page for the package,
				// openurl the given address unchanged.
				p.Do ("notify opengame com.example.othergame");
				Assert.Contains ("OpenURL: market://details?id=com.example.othergame", p.Output);
				p.Do ("notify openurl https://example.com/news");
				Assert.Contains ("OpenURL: https://example.com/news", p.Output);
				Clean ();
			}
		}

		[Fact]
		public void TrackAverages ()
		{
			// The variable is set before the session is built and cleared in finally, so other
			// tests in the process do not run in this mode even if an assertion fails.
			Environment.SetEnvironmentVariable ("TRACK_AVERAGE_MODE", "1");
			try {
				using (Play p = new Play ()) {
					p.ToLevelSelect ().StartRace ("StartSingleRaceSprint").Drive ();
					float time = p.Car.RaceTime;
					// Passing the first checkpoint must record the race time read just before it
					// into TRA[0].TR[0], leaving the next slots at zero, so the pass itself takes
					// no game time.
					p.Do ("pass Checkpoint_01");
					TrackAverages ta = p.Main.GetComponent<TrackAverages> ();
					Assert.Equal (time, ta.TRA [0].TR [0]);
					Assert.Equal (0f, ta.TRA [0].TR [1]);
					Assert.Equal (0f, ta.TRA [1].TR [0]);
					Clean ();
				}
			} finally {
				Environment.SetEnvironmentVariable ("TRACK_AVERAGE_MODE", null);
			}
		}

		[Fact]
		public void RandomCarLook ()
		{
			using (Play p = new Play ()) {
				p.ToGarage ();
				CarUserControl car = p.Get<CustomizeMenu> ("CustomizeMenuScript").TempCar.GetComponent<CarUserControl> ();
				// A fixed seed makes the random picks repeatable across runs.
				UnityEngine.Random.seed = 3;
				car.RandomizeCar ();

				Material[] body = car.Body.GetComponent<MeshRenderer> ().materials;
				Assert.Equal ("Body_" + car.SelectedPaint, body [car.BodyShaderNum].name);
				Assert.Equal ("Glass_" + car.SelectedGlass, body [car.GlassShaderNum].name);
				// Decal n is slot n - 1, as the garage shows it.
				Assert.Equal ("Car_1_" + (car.SelectedDecals - 1).ToString ("00"), body [car.BodyShaderNum].GetTexture ("_DecalMap").name);
				// For each of the four corners the neon light must be on with the chosen material,
				// and the wheel must show exactly one active child with a renderer, coloured as
				// selected.
				for (int i = 1; i <= 4; i++) {
					MeshRenderer neon = car.transform.Find ("NeonLight_" + i).GetComponent<MeshRenderer> ();
					Assert.True (neon.enabled);
					Assert.Equal ("Neon_" + car.SelectedNeon, neon.material.name);
					Transform wheel = car.transform.Find ("WheelTransforms/Wheel_" + i);
					Transform[] shown = Enumerable.Range (0, wheel.childCount).Select (wheel.GetChild)
						.Where (w => w.gameObject.activeSelf && w.GetComponent<MeshRenderer> () != null).ToArray ();
					Assert.Single (shown);
					Assert.Equal ("Wheel_" + car.SelectedWheelsColor, shown [0].GetComponent<MeshRenderer> ().material.name);
				}
				Clean ();
			}
		}

		[Fact]
		public void RigidbodyRemover ()
		{
			using (Play p = new Play ()) {
				p.ToGarage ();
				GameObject turntable = HostGame.Find ("Turntable");
				Assert.NotNull (turntable.GetComponent<RemoveRigidBody> ());
				// A Rigidbody added by hand must be removed within 0.02 s of play by the
				// turntable's RemoveRigidBody component.
				turntable.AddComponent<Rigidbody> ();
				Assert.NotNull (turntable.GetComponent<Rigidbody> ());
				p.Do ("wait 0.02");
				Assert.Null (turntable.GetComponent<Rigidbody> ());
				Clean ();
			}
		}

		/// <summary>The last race of a season, won on points, unlocks a class and gives a ticket and a spin.</summary>
		[Fact]
		public void SeasonWonOnPointsAtItsLastRace ()
		{
			using (Play p = new Play ()) {
				p.ToLevelSelect ();
				p.Vars.HasSeason = true;
				// Race 12 of a season at 500 points; SpinsLeft is zeroed first so the gain shows
				// as exactly one spin.
				p.Vars.S_AtRace = 12;
				p.Vars.RacePoints = 500;
				PlayerPrefs.SetInt ("SpinsLeft", 0);
				p.Race ("ContinueSeason");
				// The season-final popup opens, and the second class is unlocked in both Vars and
				// PlayerPrefs, with one ticket granted.
				Assert.True (p.Open ("POP_SEF"));
				Assert.Equal (2, p.Vars.ClassesUnlocked);
				Assert.Equal (1, p.Vars.ChampionshipTickets);
				Assert.Equal (1, p.Vars.SpinsLeft);
				Assert.Equal (2, PlayerPrefs.GetInt ("ClassesUnlocked"));
				Clean ();
			}
		}

		/// <summary>A new championship sets its own rival count.</summary>
		[Fact]
		public void ChampionshipStartSetsItsRivalCount ()
		{
			using (Play p = new Play ()) {
				p.Vars.ChampionshipTickets = 1;
				// The stale count of 4 must be replaced by 9 at the start, matching the position
				// label of 10 cars, the player included.
				p.Vars.CH_AiAmmount = 4;
				p.ToLevelSelect ().StartRace ("StartChampionship");
				Assert.Equal (9, p.Vars.CH_AiAmmount);
				Assert.Equal ("10/10", p.Label ("PlayerPositionLabel"));
				Clean ();
			}
		}
	}
}
