/*
 * Checks the race rules by playing whole races on the test host: ranking, single, season and
 * championship payouts, season points and the season's end, checkpoint order, the time-attack
 * clock, the steering wheel and the save round trip. Races are run with Play's helpers.
 * UnityEngine.Random is reseeded right before Finish so that the rivals' times drawn at the last
 * checkpoint give a known place. Some tests set Vars fields directly to begin mid-season or
 * mid-championship. Restarts reuse PrefsFile to check what was saved, and Clean fails a test if
 * any engine exception was recorded.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The race rules the jobs rest on: ranking, payouts, points, championship end, checkpoints, saving.</summary>
	public class RaceRuleTests
	{
		// Seeds set right before the last checkpoint: the rivals' times they draw put the player
		// 1st (Win) or 2nd (Lose) in a sprint driven by Play.Drive (3 s on the gas).
		const int Win = 4, Lose = 1;

		/// <summary>
		/// Indexed by place minus one; the ten values add up to 101, the total the season test
		/// expects each race to hand out.
		/// </summary>
		static readonly int[] SeasonPoints = { 25, 18, 15, 12, 10, 8, 6, 4, 2, 1 };

		static string[] Labels (Play p, int first, int count)
		{
			// For example, (11, 10) reads Leaderboard_11 through Leaderboard_20.
			return Enumerable.Range (first, count).Select (i => p.Label ("Leaderboard_" + i)).ToArray ();
		}

		/// <summary>A results time, m:ss.hh, in seconds.</summary>
		static float Seconds (string time)
		{
			string[] parts = time.Split (':');
			// "1:05.25" gives 60 + 5.25 = 65.25; the invariant culture makes the dot parse in any
			// locale.
			return int.Parse (parts [0]) * 60 + float.Parse (parts [1], CultureInfo.InvariantCulture);
		}

		/// <summary>Money as the results show it: 4500 as "4.500".</summary>
		static string Shown (int money)
		{
			// 4500 gives "4" + "." + "500"; the "000" format keeps 1050 as "1.050", 750 stays
			// "750", and 56962 becomes "56.962".
			return money < 1000 ? money.ToString () : money / 1000 + "." + (money % 1000).ToString ("000");
		}

		static void Clean ()
		{
			Assert.Empty (EngineLoop.Exceptions);
		}

		[Fact]
		public void Ranking_SprintLowerTimeWins_TimeAttackHigherRemainingTimeWins ()
		{
			// The same checks run once for a sprint and once for a time attack, each in a fresh
			// game.
			foreach (bool sprint in new[] { true, false }) {
				using (Play p = new Play ()) {
					p.ToLevelSelect ().StartRace (sprint ? "StartSingleRaceSprint" : "StartSingleRaceTimeAttack").Drive ();
					// The sprint is reseeded for 2nd place; the time attack keeps seed 7, so its
					// place is checked only against the rivals' times.
					UnityEngine.Random.seed = sprint ? Lose : 7;
					p.Finish ();
					float t = p.Car.RaceTime;
					TrackAverages.AIAC[] rivals = p.Main.GetComponent<TrackAverages> ().AIA.ToArray ();
					float[] times = rivals.Select (r => r.AI [2]).ToArray ();
					// In a sprint a lower time beats a rival; in a time attack the time is what
					// remains on the clock, so a higher one does. Beating 8 of 9 rivals gives 10 -
					// 8 = 2nd.
					int beaten = times.Count (a => sprint ? t < a : t > a);
					Assert.InRange (p.Car.RacePosition, 2, 9);
					Assert.Equal (10 - beaten, p.Car.RacePosition);
					// Prefixing "0" fits only one-digit places, which the range check above
					// ensures.
					Assert.Equal ("0" + p.Car.RacePosition + "/10", p.Label ("PlayerPositionLabel"));

					// Rows 21 to 30 hold the times: ascending for a sprint, descending for a time
					// attack.
					float[] board = Labels (p, 21, 10).Select (Seconds).ToArray ();
					Assert.Equal (sprint ? board.OrderBy (x => x) : board.OrderByDescending (x => x), board);
					Assert.Equal ("Player", p.Label ("Leaderboard_" + p.Car.RacePosition));

					// One rival ahead, one level (a tie beats no one), seven behind: 3rd.
					float ahead = sprint ? t - 1 : t + 1, behind = sprint ? t + 1 : t - 1;
					// With t = 30 in a sprint, rival 0 gets 29, rival 1 gets 30 (a strict < beats
					// no one) and the other seven get 31, so 7 are beaten and 10 - 7 = 3.
					for (int i = 0; i < 9; i++) {
						rivals [i].AI [2] = i == 0 ? ahead : i == 1 ? t : behind;
					}
					// Re-ranks from the edited rival times without running another race.
					p.Main.UpdatePlayerPosition ();
					Assert.Equal (3, p.Car.RacePosition);
					Assert.Equal ("03/10", p.Label ("PlayerPositionLabel"));
					Clean ();
				}
			}
		}

		[Fact]
		public void SingleRace_Pays750OnlyForFirst ()
		{
			using (Play p = new Play ()) {
				p.ToLevelSelect ().StartRace ("StartSingleRaceSprint").Drive ();
				UnityEngine.Random.seed = Lose;
				p.Finish ();
				Assert.Equal (2, p.Car.RacePosition);
				Assert.Equal (0, p.Vars.Money);
				// The prize rows show 750 for 1st and nothing for any other place, so 2nd pays 0.
				Assert.Equal (new[] { "750", "0", "0", "0", "0", "0", "0", "0", "0", "0" }, Labels (p, 11, 10));

				// RetryRace replays the track; a win then pays 750, which is also saved.
				p.StartRace ("RetryRace").Drive ();
				UnityEngine.Random.seed = Win;
				p.Finish ();
				Assert.Equal (1, p.Car.RacePosition);
				Assert.Equal (750, p.Vars.Money);
				Assert.Equal (750, PlayerPrefs.GetInt ("Money"));
				Clean ();
			}
		}

		[Fact]
		public void SeasonRace_PaysByClassAndPlace_AndShares101Points ()
		{
			string[] classes = { "E", "D", "C", "B", "A" };
			int[][] prizes = {
				new[] { 5000, 4500, 4000, 3500, 3000, 2500, 2000, 1500, 1000, 500 },
				new[] { 6000, 5500, 5000, 4500, 4000, 3500, 3000, 2500, 2000, 1500 },
				new[] { 6500, 6000, 5500, 5000, 4500, 4000, 3500, 3000, 2500, 2000 },
				new[] { 7000, 6500, 6000, 5500, 5000, 4500, 4000, 3500, 3000, 2500 },
				new[] { 8000, 7000, 6500, 6000, 5500, 5000, 4500, 4000, 3500, 3000 },
			};
			using (Play p = new Play ()) {
				p.ToLevelSelect ();
				string start = "ContinueSeason";
				for (int k = 0; k < 5; k++) {
					// The class is set before each race because it picks the prize table;
					// classes[k] matches prizes[k].
					p.Vars.RaceClass = classes [k];
					int money = p.Vars.Money, points = p.Vars.RacePoints;
					p.StartRace (start).Drive ();
					// Even races are won and odd ones end 2nd: for example, k = 1 in class D pays
					// 5500 and 18 points.
					UnityEngine.Random.seed = k % 2 == 0 ? Win : Lose;
					p.Finish ();
					start = "NextRace";

					int place = p.Car.RacePosition;
					Assert.Equal (k % 2 == 0 ? 1 : 2, place);
					Assert.Equal (prizes [k].Select (Shown), Labels (p, 11, 10));
					Assert.Equal (money + prizes [k] [place - 1], p.Vars.Money);
					Assert.Equal (points + SeasonPoints [place - 1], p.Vars.RacePoints);
					// The nine rivals' points are read by reflection from the fields S_AI_1_Points
					// through S_AI_9_Points.
					int rivals = Enumerable.Range (1, 9).Sum (i => (int)typeof(Vars).GetField ("S_AI_" + i + "_Points").GetValue (p.Vars));
					// Every race hands out 101 points in all, so after k + 1 races the whole table
					// sums to 101 * (k + 1).
					Assert.Equal (101 * (k + 1), rivals + p.Vars.RacePoints);
				}
				Assert.Equal (5, p.Vars.S_AtRace);
				Clean ();
			}
		}

		[Fact]
		public void SeasonEnd_AwardsGoByStanding_AndPointsAreShown ()
		{
			// Rivals ahead of the player's 100 points before the last race: the player ends 2nd, 3rd, 4th.
			int[][] leaders = { new[] { 200 }, new[] { 200, 150 }, new[] { 200, 150, 140 } };
			for (int k = 0; k < 3; k++) {
				using (Play p = new Play ()) {
					p.Vars.HasSeason = true;
					// S_AtRace 12 makes the next race the season's last, with the player on 100
					// points.
					p.Vars.S_AtRace = 12;
					p.Vars.RacePoints = 100;
					for (int i = 0; i < leaders [k].Length; i++) {
						typeof(Vars).GetField ("S_AI_" + (i + 1) + "_Points").SetValue (p.Vars, leaders [k] [i]);
					}
					// Zero spins beforehand, so SpinsLeft afterwards shows only what the award
					// gave.
					PlayerPrefs.SetInt ("SpinsLeft", 0);
					p.ToLevelSelect ().Race ("ContinueSeason");

					// Whatever the race place, the player ends on 100 to 125 points: below every
					// preset leader (the lowest has 140) and above the other rivals, who start at
					// 0 and gain at most 25. So the standing is the number of leaders plus one.
					int place = k + 2;
					Assert.True (p.Open ("POP_SEF"));
					Assert.False (p.Vars.HasSeason);
					Assert.Equal (1, p.Vars.ClassesUnlocked);
					// 2nd gets a ticket, spins and 4500; 3rd gets spins and 4000; 4th gets neither
					// and 3500. None of them gets the new class that only 1st receives.
					Assert.Equal (place == 2 ? 1 : 0, p.Vars.ChampionshipTickets);
					Assert.Equal (place <= 3 ? 1 : 0, p.Vars.SpinsLeft);
					Assert.Equal (5000 - 500 * (place - 1), p.Vars.Money);
					Assert.Equal (new[] { "5.000 + New Class, Championship ticket", "4.500 + Championship ticket, Free spins", "4.000 + Free spins" },
						Labels (p, 11, 3));

					Assert.Equal ("AI_1", p.Label ("Leaderboard_1"));
					Assert.Equal ("Player", p.Label ("Leaderboard_" + place));
					// Rows 31 to 40 hold the points; the top row is AI_1's 200 plus the 0 to 25 it
					// scored in this race.
					int[] points = Labels (p, 31, 10).Select (int.Parse).ToArray ();
					Assert.Equal (points.OrderByDescending (x => x), points);
					Assert.InRange (points [0], 201, 225);
					Clean ();
				}
			}
		}

		[Fact]
		public void SeasonEnd_IsSaved_ARestartBeginsANewSeason ()
		{
			string save;
			using (Play p = new Play ()) {
				save = p.PrefsFile;
				p.Vars.HasSeason = true;
				p.Vars.S_AtRace = 12;
				// The season ends in this race, and the game is then quit through the menu so the
				// end is saved.
				p.ToLevelSelect ().Race ("ContinueSeason").Do ("tap ToMenu", "wait 3", "tap Quit");
			}
			using (Play p = new Play (save)) {
				// After a finished season, ContinueSeason plays race 1 of a new one.
				p.ToLevelSelect ().Race ("ContinueSeason");
				Assert.True (p.Open ("POP_SE"));
				Assert.Equal (1, p.Vars.S_AtRace);
				Clean ();
			}
		}

		[Fact]
		public void NewSeason_RivalsStartAtZero ()
		{
			using (Play p = new Play ()) {
				p.Vars.HasSeason = true;
				p.Vars.S_AtRace = 12;
				p.ToLevelSelect ().Race ("ContinueSeason").Do ("tap ToRaceSelect", "wait 3").Race ("ContinueSeason");
				Assert.Equal (1, p.Vars.S_AtRace);
				// A total of 101 after one race shows that the rivals' points from the old season
				// were cleared.
				Assert.Equal (101, p.Main.GetComponent<TrackAverages> ().AIA.Sum (r => r.Points) + p.Vars.RacePoints);
				Clean ();
			}
		}

		[Fact]
		public void SeasonStanding_RivalsKeepTheirPointsAcrossARestart ()
		{
			string save;
			string[] board;
			using (Play p = new Play ()) {
				save = p.PrefsFile;
				p.ToLevelSelect ().Race ("ContinueSeason").Do ("tap ToRaceSelect", "wait 3");
				board = Labels (p, 1, 20);
				// The garage's Play button saves, after the level select has shown the standings.
				p.Do ("tap ToGarage", "wait 3", "tap SelectPlay", "quit");
			}
			using (Play p = new Play (save)) {
				p.ToLevelSelect ();
				// Rows 1 to 20 must match what the level select showed before the restart.
				Assert.Equal (board, Labels (p, 1, 20));
				Clean ();
			}
		}

		[Fact]
		public void ChampionshipEnd_PlaceByWins_PrizeByClassAndStage ()
		{
			// The last race of a championship with two wins: winning it makes three. The class's
			// stage picks the prize table and rises once the championship ends, up to 3.
			var cases = new[] {
				new { Class = "E", Stage = 1, Seed = Win, Title = "You finished 1st!", Prize = 20000, Next = 2 },
				new { Class = "A", Stage = 3, Seed = Lose, Title = "You finished 2nd!", Prize = 56962, Next = 3 },
			};
			foreach (var c in cases) {
				using (Play p = new Play ()) {
					p.ToLevelSelect ();
					p.Vars.RaceClass = c.Class;
					// Both stage fields are set, because only the one for the race class is read.
					p.Vars.ChampionshipE = p.Vars.ChampionshipA = c.Stage;
					p.Vars.HasChampionship = true;
					// Race 2 with two wins is the championship's last race.
					p.Vars.CH_AtRace = 2;
					p.Vars.Ch_RacesWon = 2;
					p.StartRace ("StartChampionship").Drive ();
					UnityEngine.Random.seed = c.Seed;
					p.Finish ();
					Assert.True (p.Open ("POP_CHF"));
					Assert.Equal (c.Title, p.Label ("Title"));
					Assert.Equal ("Player", p.Label ("Leaderboard_1"));
					Assert.Equal (Shown (c.Prize), p.Label ("Leaderboard_21"));
					Assert.Equal (c.Prize, p.Vars.Money);
					// Class E rises from 1 to 2, while class A stays at the cap of 3.
					Assert.Equal (c.Next, c.Class == "E" ? p.Vars.ChampionshipE : p.Vars.ChampionshipA);
					Assert.False (p.Vars.HasChampionship);
					Assert.Equal (0, p.Vars.CH_AtRace);
					Clean ();
				}
			}

			// Failing with no wins ends it at once, 5th to 8th. Championship races are sprints, which
			// cannot fail, so the failure and its results pop-up are raised here as a failed race does.
			using (Play p = new Play ()) {
				// The ticket lets StartChampionship start a race instead of opening the ticket
				// shop.
				p.Vars.ChampionshipTickets = 1;
				p.ToLevelSelect ().StartRace ("StartChampionship").Drive ();
				// Stage 3 picks the prize table below; places 5 to 8 pay 4840 down to 1210,
				// indexed by place minus 5.
				p.Vars.ChampionshipE = 3;
				p.Main.Failed ();
				UnityEngine.Object.Instantiate (Resources.Load ("Menus/POP_CH"));
				p.Do ("wait 1");
				int[] prizes = { 4840, 3630, 2420, 1210 };
				Assert.InRange (p.Car.RacePosition, 5, 8);
				// The FinTex texture is named after the place.
				Assert.Equal ("FinishedPos_" + p.Car.RacePosition + "_Text", p.Get<UITexture> ("FinTex").mainTexture.name);
				Assert.Equal (prizes [p.Car.RacePosition - 5], p.Vars.Money);
				Assert.Equal (Shown (p.Vars.Money), p.Label ("Leaderboard_21"));
				Assert.Equal ("Championship over!", p.Label ("Title"));
				Assert.False (p.Vars.HasChampionship);
				Assert.Equal (0, p.Vars.CH_AtRace);
				Clean ();
			}
		}

		[Fact]
		public void SteeringWheel_TheFingerThatGrabsItTurnsIt_ReleasedItTurnsBack ()
		{
			using (Play p = new Play ()) {
				// Picking the wheel controls leaves no arrow buttons in the scene.
				p.ToLevelSelect ().StartRace ("StartSingleRaceSprint").Do ("tap SteeringWheelControls", "press Gas", "wait 2");
				MobileControls mc = p.Get<MobileControls> ("UI Root");
				Assert.Null (Host.HostGame.Find ("ArrowLeft"));

				// The wheel's centre is at screen (150, 120): a quarter turn clockwise is 90 of 500 degrees.
				p.Do ("touch 0 150 200 Began", "press SteeringWheel", "touch 0 230 120 Moved", "wait 0.02");
				Assert.Equal (90f / 500f, mc.wheelAngleScaledToOne, 3);
				// Another finger (a pedal) does not move it.
				p.Do ("touch 1 150 40 Moved", "wait 0.5");
				Assert.Equal (90f / 500f, mc.wheelAngleScaledToOne, 3);
				// The held wheel has turned the car right by 1 to 90 degrees.
				Assert.InRange (p.Main.PlayerCar.transform.eulerAngles.y, 1f, 90f);

				// Once released, the wheel is back at 0 within half a second.
				p.Do ("release SteeringWheel", "wait 0.5");
				Assert.Equal (0f, mc.wheelAngleScaledToOne);

				// Grabbed again at another spot, it turns only as the finger moves from there.
				p.Do ("touch 0 150 40 Began", "press SteeringWheel", "wait 0.02");
				// Grabbed at the bottom with no movement yet, the angle stays 0.
				Assert.Equal (0f, mc.wheelAngleScaledToOne);
				Clean ();
			}
		}

		[Fact]
		public void Checkpoints_CountOnlyInOrder ()
		{
			using (Play p = new Play ()) {
				p.ToLevelSelect ().StartRace ("StartSingleRaceSprint").Drive ();
				// Checkpoint holds the number of the next checkpoint expected, so out-of-order
				// passes leave it at 1.
				p.Do ("pass Checkpoint_02", "pass Checkpoint_03");
				Assert.Equal (1, p.Car.Checkpoint);
				// The first 01 moves it to 2; the repeated 01 and the early 03 are ignored.
				p.Do ("pass Checkpoint_01", "pass Checkpoint_01", "pass Checkpoint_03");
				Assert.Equal (2, p.Car.Checkpoint);
				Assert.False (p.Vars.Finish);
				Assert.False (p.Open ("POP_SR"));
				p.Do ("pass Checkpoint_02", "pass Checkpoint_03", "wait 1");
				Assert.True (p.Vars.Finish);
				Assert.True (p.Open ("POP_SR"));
				Clean ();
			}
		}

		[Fact]
		public void TimeAttack_CheckpointsAddFiveSeconds_RunningOutFails ()
		{
			using (Play p = new Play ()) {
				p.ToLevelSelect ().StartRace ("StartSingleRaceTimeAttack").Do ("tap ArrowControls");
				// A time attack starts with 10 seconds, and one second of driving leaves 8.9 to 9.
				Assert.Equal ("00:10.00", p.Label ("RaceTimerLabel"));
				p.Do ("press Gas", "wait 1");
				float t = p.Car.RaceTime;
				Assert.InRange (t, 8.9f, 9f);

				// A pass runs one frame (0.02 s) after the bonus.
				p.Do ("pass Checkpoint_01");
				// For example, t = 8.98 gives 8.98 + 5 - 0.02 = 13.96.
				Assert.Equal (t + 5 - 0.02f, p.Car.RaceTime, 3);
				Assert.Equal ("01/03", p.Label ("RaceCheckpointLabel"));
				t = p.Car.RaceTime;
				p.Do ("pass Checkpoint_02");
				Assert.Equal (t + 5 - 0.02f, p.Car.RaceTime, 3);

				// About 18.9 seconds remain after the two bonuses, so 18.8 seconds of waiting
				// leaves the race running and 0.2 more runs the clock out.
				p.Do ("wait 18.8");
				Assert.False (p.Vars.Failed);
				p.Do ("wait 0.2");
				Assert.True (p.Vars.Failed);
				Assert.Equal ("Race Failed!", p.Label ("Title"));
				// The failure opens exactly one results pop-up and pays nothing.
				Assert.Single (EngineLoop.Objects, go => go.name == "POP_SR(Clone)");
				Assert.Equal (0, p.Vars.Money);
				Assert.False (p.Vars.Track_1_T);
				Clean ();
			}
		}

		[Fact]
		public void SaveAndLoad_RoundTrip_MissingKeyKeepsTheDefault ()
		{
			string save;
			using (Play p = new Play ()) {
				save = p.PrefsFile;
				p.Vars.Money = 1234;
				p.Vars.Bought_Car_3 = true;
				p.Vars.PlayerName = "Zed";
				p.Vars.PlayerRaceTime = 12.5f;
				p.Vars.ClassesUnlocked = 3;
				// Quitting writes the Vars values set above to the save.
				p.ToLevelSelect ().Do ("quit");
				Assert.Equal (1234, PlayerPrefs.GetInt ("Money"));
				Assert.Equal (1, PlayerPrefs.GetInt ("Bought_Car_3"));
				Assert.Equal (0, PlayerPrefs.GetInt ("Bought_Car_4"));
				Assert.Equal ("Zed", PlayerPrefs.GetString ("PlayerName"));
				Assert.Equal (12.5f, PlayerPrefs.GetFloat ("PlayerRaceTime"));
				// Pause is not among the saved keys.
				Assert.False (PlayerPrefs.HasKey ("Pause"));
			}
			using (Play p = new Play (save)) {
				// With Money deleted before loading, the value set here in code, 99, survives the
				// load while the other keys come back from the file.
				PlayerPrefs.DeleteKey ("Money");
				p.Vars.Money = 99;
				p.Do ("wait 1");
				Assert.Equal (99, p.Vars.Money);
				Assert.True (p.Vars.Bought_Car_3);
				Assert.False (p.Vars.Bought_Car_4);
				Assert.Equal ("Zed", p.Vars.PlayerName);
				Assert.Equal (12.5f, p.Vars.PlayerRaceTime);
				Assert.Equal (3, p.Vars.ClassesUnlocked);
				Clean ();
			}
		}
	}
}
