/*
 * Drives the garage through the test host the way a player would, with one test per garage job.
 * Each test starts from a fresh save or one seeded by Garage.Saved, reaches the garage with
 * Play.ToGarage, and sends tap, key, type, touch and wait commands through Play.Do. It then checks
 * labels, Vars and PlayerPrefs. Several tests then quit and open a second Play on the same
 * PrefsFile to see what the save kept. Garage.Clean ends each test by failing it if the engine
 * loop recorded any exception.
 */
using System;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>What the garage tests share: a save to start from, and the garage's parts.</summary>
	static class Garage
	{
		/// <summary>
		/// A new save holding these keys ("Money=20000 RaceClass=D"; numbers as ints), so the
		/// game starts in a state a player reaches over many sessions.
		/// </summary>
		public static Play Saved (string keys, int seed = 7)
		{
			// The Play is built first because its constructor points PLAYERPREFS_FILE at a new
			// file, so the keys below are written into this test's own save.
			Play p = new Play (null, seed);
			// Empty entries are dropped, so double spaces or an empty string write nothing; each
			// remaining token must hold an '=' or f[1] throws.
			foreach (string kv in keys.Split (new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)) {
				string[] f = kv.Split ('=');
				int n;
				// "Money=20000" is stored as the int 20000, while "RaceClass=D" fails the parse
				// and is stored as the string "D"; "1.5" would also go in as a string.
				if (int.TryParse (f [1], out n)) {
					PlayerPrefs.SetInt (f [0], n);
				} else {
					PlayerPrefs.SetString (f [0], f [1]);
				}
			}
			// Flushes the keys to the save file before the test starts driving the game.
			PlayerPrefs.Save ();
			return p;
		}

		public static CustomizeMenu Menu (Play p)
		{
			// Yields null when no object of that name exists, since Play.Get checks for it.
			return p.Get<CustomizeMenu> ("CustomizeMenuScript");
		}

		/// <summary>The car on the garage's stand.</summary>
		public static CarUserControl Car (Play p)
		{
			return Menu (p).TempCar.GetComponent<CarUserControl> ();
		}

		public static bool Shown (string name)
		{
			// A destroyed pop-up such as "POP_RATE(Clone)" reads false here, which is how the
			// tests see a pop-up close.
			return HostGame.Find (name) != null;
		}

		/// <summary>Whether the icon slot shows its lock.</summary>
		public static bool Locked (string icon)
		{
			// Reads the child's own active flag, not its visibility in the hierarchy, and throws
			// if the icon or its "Locked" child is missing.
			return HostGame.Find (icon).transform.Find ("Locked").gameObject.activeSelf;
		}

		/// <summary>The money label without its thousands dots.</summary>
		public static string MoneyShown (Play p)
		{
			// "15.000" becomes "15000", so the label can be compared with Vars.Money written as
			// text.
			return p.Label ("MoneyLabel").Replace (".", string.Empty);
		}

		public static void Clean ()
		{
			// An exception thrown inside a game script fails the test here even when every earlier
			// check passed.
			Assert.Empty (EngineLoop.Exceptions);
		}
	}

	/// <summary>One test a garage job, with the commands a player types.</summary>
	public class GarageTests
	{
		[Fact]
		public void BrowseAndBuyCars ()
		{
			// Two unlocked classes make car 2 buyable: it costs 10.000, so 25000 - 10000 leaves
			// 15000.
			using (Play p = Garage.Saved ("Money=25000 ClassesUnlocked=2")) {
				p.ToGarage ().Do ("tap SelectCarMenu", "tap NextCar", "wait 0.1");
				Assert.Equal (2, p.Vars.SelectedCar);
				Assert.Equal ("Car_2(Clone)", Garage.Menu (p).TempCar.name);
				Assert.Equal ("10.000", p.Label ("CostLabel"));
				Assert.True (Garage.Locked ("Icon_2"));

				p.Do ("tap Icon_Unlock", "wait 0.1");
				Assert.True (p.Vars.Bought_Car_2);
				Assert.Equal (15000, p.Vars.Money);
				Assert.Equal ("15000", Garage.MoneyShown (p));
				Assert.False (Garage.Shown ("Icon_Unlock"));
				Assert.False (Garage.Locked ("Icon_2"));

				// An icon picks a car of a locked class; the phone's back button takes it back.
				p.Do ("tap Icon_3", "wait 0.1");
				Assert.Equal ("Car_3(Clone)", Garage.Menu (p).TempCar.name);
				Assert.True (Garage.Shown ("ClassUnlockText"));
				p.Do ("key Escape", "wait 0.1", "tap DoneButton");
				Assert.Equal (2, p.Vars.SelectedCar);
				Assert.True (Garage.Shown ("SelectMenu"));
				Garage.Clean ();

				// The second Play reads the same save file, so the selected car, the purchase and
				// the money must all come back from it.
				p.Do ("quit");
				using (Play again = new Play (p.PrefsFile)) {
					again.ToGarage ();
					Assert.Equal ("Car_2(Clone)", Garage.Menu (again).TempCar.name);
					Assert.True (again.Vars.Bought_Car_2);
					Assert.Equal (15000, again.Vars.Money);
				}
			}
		}

		[Fact]
		public void CustomiseACar ()
		{
			using (Play p = Garage.Saved ("Money=2000")) {
				// After Icon_Right, Icon_5 stands for paint 6, as both the SelectedPaint and the
				// Body_6 material checks expect.
				p.ToGarage ().Do ("tap SelectPaintMenu", "tap Icon_Right", "tap Icon_5");
				Assert.Equal (6, Garage.Car (p).SelectedPaint);
				Assert.Equal ("Body_6", Garage.Car (p).Body.GetComponent<MeshRenderer> ().materials [0].name);
				Assert.Equal ("500", p.Label ("CostLabel"));
				Assert.True (Garage.Locked ("Icon_5"));

				// The paint costs 500: 2000 - 500 leaves 1500, and the purchase is kept per car
				// under Car_1Bought_Paint_6.
				p.Do ("tap Icon_Unlock");
				Assert.Equal (1500, p.Vars.Money);
				Assert.False (Garage.Locked ("Icon_5"));
				Assert.Equal (1, PlayerPrefs.GetInt ("Car_1Bought_Paint_6"));
				p.Do ("tap DoneButton");
				Assert.True (Garage.Shown ("SelectMenu"));
				Garage.Clean ();

				p.Do ("quit");
				using (Play again = new Play (p.PrefsFile)) {
					again.ToGarage ();
					Assert.Equal (6, Garage.Car (again).SelectedPaint);
					Assert.True (Garage.Car (again).Bought_Paint_6);
					Assert.Equal (1500, again.Vars.Money);
				}
			}
		}

		[Fact]
		public void Upgrades ()
		{
			using (Play p = Garage.Saved ("Money=3000")) {
				p.ToGarage ();
				Assert.Equal ("500", p.Label ("Up2"));
				// Each level raises the next price by 500 (500, then 1.000, then 1.500), so 3000
				// drops to 2500 and then 1500.
				p.Do ("tap UpgradeBtn2", "wait 0.1");
				Assert.Equal (2500, p.Vars.Money);
				Assert.Equal ("1.000", p.Label ("Up2"));
				Assert.Equal (1, PlayerPrefs.GetInt ("Car_1Speed"));
				Transform bar = HostGame.Find ("UpgradeBar2").transform.Find ("FullBar");
				// Level 1 scales the bar to 0.2; after the restart, level 2 reads 0.4.
				Assert.Equal (0.2f, bar.localScale.x, 3);
				Assert.Equal (-80f, bar.localPosition.x, 3);

				p.Do ("tap UpgradeBtn2", "wait 0.1");
				Assert.Equal (1500, p.Vars.Money);
				Assert.Equal ("1.500", p.Label ("Up2"));
				Assert.Equal ("1500", Garage.MoneyShown (p));
				Garage.Clean ();

				p.Do ("quit");
				using (Play again = new Play (p.PrefsFile)) {
					again.ToGarage ();
					Assert.Equal ("1.500", again.Label ("Up2"));
					Assert.Equal (0.4f, HostGame.Find ("UpgradeBar2").transform.Find ("FullBar").localScale.x, 3);
				}
			}
		}

		[Fact]
		public void PlayerName ()
		{
			using (Play p = Garage.Saved ("PlayerNameUnlocked=1")) {
				// The save unlocks the name entry. By the time the level select opens, the typed
				// name is in Vars and in PlayerPrefs.
				p.ToGarage ().Do ("type ChangeNameButton Alex", "tap SelectPlay", "wait 1");
				Assert.Equal ("Alex", p.Vars.PlayerName);
				Assert.Equal ("Alex", PlayerPrefs.GetString ("PlayerName"));
				// The season leaderboard of the level select lists the player by that name.
				Assert.Contains ("Leaderboard_", p.Game.Screen ());
				Assert.Contains (": Alex", p.Game.Screen ());
				Garage.Clean ();

				p.Do ("quit");
				using (Play again = new Play (p.PrefsFile)) {
					again.ToGarage ();
					Assert.Equal ("Alex", again.Label ("ChangePlayerNameLabel"));
				}
			}
		}

		[Fact]
		public void RatingPrompt ()
		{
			using (Play p = new Play ()) {
				p.ToGarage ();
				// A fresh save visits the garage once through ToGarage and twice more in this loop
				// without a prompt; the fourth visit, below, brings it.
				for (int visit = 2; visit <= 3; visit++) {
					p.Do ("tap BackButton", "wait 3", "tap PlayGame", "wait 3");
					Assert.False (Garage.Shown ("POP_RATE(Clone)"));
				}
				p.Do ("tap BackButton", "wait 3", "tap PlayGame", "wait 3");
				Assert.True (Garage.Shown ("POP_RATE(Clone)"));
				// The garage menu script stays disabled while the prompt is open, and the tap on
				// SelectCarMenu below shows it works again once the prompt closes.
				Assert.False (Garage.Menu (p).enabled);

				// The store link the button opens is written to the console, which Play captures
				// as Output.
				p.Do ("tap RateNow", "wait 0.1");
				Assert.Contains ("https://play.google.com/store/apps/details?id=", p.Output);
				Assert.False (Garage.Shown ("POP_RATE(Clone)"));
				p.Do ("tap SelectCarMenu");
				Assert.True (Garage.Shown ("CarMenu"));
				Garage.Clean ();
			}
		}

		[Fact]
		public void CoinShop ()
		{
			using (Play p = Garage.Saved ("Money=1500 ChampionshipTickets=2")) {
				p.ToGarage ().Do ("tap Shop_btn", "wait 0.1");
				Assert.True (Garage.Shown ("POP_SHOP(Clone)"));
				// The shop mirrors the save: two tickets in Item1 and the money, 1500, shown as
				// "1.500" in Item5.
				Assert.Equal ("2", p.Label ("Item1Ammount"));
				Assert.Equal ("Ads Enabled", p.Label ("Item2Ammount"));
				Assert.Equal ("1.500", p.Label ("Item5Ammount"));

				// In this host the purchase of pack_6 does not complete, so the money stays at
				// 1500.
				p.Do ("tap BuyPack_6");
				Assert.Contains ("purchase of pack_6 was not completed", p.Output);
				Assert.Equal (1500, p.Vars.Money);

				// Leaving the shop must leave the garage usable: pop-up gone, menu enabled and the
				// game not paused.
				p.Do ("tap CloseShop", "tap ToGarage", "wait 3");
				Assert.Equal ("Garage", Application.loadedLevelName);
				Assert.False (Garage.Shown ("POP_SHOP(Clone)"));
				Assert.True (Garage.Menu (p).enabled);
				Assert.False (p.Vars.Pause);
				Garage.Clean ();
			}
		}

		[Fact]
		public void WheelOfFortune ()
		{
			// Seed 3 fixes what UnityEngine.Random draws for the wheel.
			using (Play p = new Play (null, 3)) {
				p.ToGarage ().Do ("tap WOF_Btn", "wait 1");
				Assert.Equal ("2", p.Label ("SpinsLeft"));
				p.Do ("tap SpinNow_Btn", "wait 0.02");
				Assert.Equal ("1", p.Label ("SpinsLeft"));
				// A tap while the wheel turns uses no spin, and the turning spin still pays.
				p.Do ("wait 1", "tap SpinNow_Btn", "wait 0.02");
				Assert.Equal ("1", p.Label ("SpinsLeft"));
				// Enough time for the wheel to come to rest and pay out.
				p.Do ("wait 24");
				// The prize is the one shown on the piece lit where the wheel stopped.
				string won = null;
				// When more than one piece is lit, the last one found sets the prize.
				for (int i = 1; i <= 10; i++) {
					if (Garage.Shown ("LightPiece_" + i)) {
						won = p.Label ("LightPiece_" + i);
					}
				}
				Assert.Equal ("You have won " + won + " coins!", p.Label ("WinText"));
				// A fresh save starts with no money, so after one paid spin the money label equals
				// the prize.
				Assert.Equal (won, p.Label ("MoneyLabel"));
				Assert.Equal (won.Replace (".", string.Empty), p.Vars.Money.ToString ());

				p.Do ("tap ExitCasino_Btn", "wait 3");
				Assert.Equal ("Garage", Application.loadedLevelName);
				Assert.False (Garage.Shown ("Casino(Clone)"));
				// The prize is written to PlayerPrefs as well as to Vars.
				Assert.Equal (p.Vars.Money, PlayerPrefs.GetInt ("Money"));
				Garage.Clean ();
			}
		}

		[Fact]
		public void LevelSelect ()
		{
			using (Play p = new Play ()) {
				p.ToGarage ().Do ("tap SelectPlay", "wait 1");
				Assert.True (Garage.Shown ("POP_LVL(Clone)"));
				// A fresh save shows no season races done and no tickets.
				Assert.Equal ("Season race: 0/13", p.Label ("SeasonRaceLabel"));
				Assert.Equal ("Championship tickets: 0", p.Label ("ChampTickets"));
				// The player appears in either the first or the tenth leaderboard row.
				Assert.Contains ("Player", new[] { p.Label ("Leaderboard_1"), p.Label ("Leaderboard_10") });

				// Item 0 picks the first track, and the time-attack button must set GameMode 1,
				// RaceType 2 and CurrentLevel 1.
				p.Do ("tap Item 0", "wait 0.1", "tap StartSingleRaceTimeAttack", "wait 4");
				Assert.Equal ("GameScene", Application.loadedLevelName);
				Assert.Equal (1, p.Vars.GameMode);
				Assert.Equal (2, p.Vars.RaceType);
				Assert.Equal (1, p.Vars.CurrentLevel);
				Garage.Clean ();
			}
		}

		[Fact]
		public void TicketShop ()
		{
			using (Play p = Garage.Saved ("Money=6000")) {
				// With no tickets, StartChampionship opens the ticket shop instead of a race.
				p.ToGarage ().Do ("tap SelectPlay", "wait 1", "tap StartChampionship", "wait 0.1");
				Assert.True (Garage.Shown ("POP_TICKETS(Clone)"));
				Assert.Equal ("5.000", p.Label ("PriceLabel"));

				// A 5.000 ticket out of 6000 leaves 1000 and one ticket, which are shown in Item1
				// and Item3 and saved.
				p.Do ("tap BuyPack_2");
				Assert.Equal (1000, p.Vars.Money);
				Assert.Equal (1, p.Vars.ChampionshipTickets);
				Assert.Equal ("1", p.Label ("Item1Ammount"));
				Assert.Equal ("1.000", p.Label ("Item3Ammount"));
				Assert.Equal (1, PlayerPrefs.GetInt ("ChampionshipTickets"));
				Garage.Clean ();
			}
		}

		[Fact]
		public void GarageCameraOrbit ()
		{
			using (Play p = new Play ()) {
				// The wait lets the camera settle before its yaw is read.
				p.ToGarage ().Do ("wait 2");
				Transform cam = HostGame.Find ("CustomCam").transform;
				float yaw = cam.eulerAngles.y;
				// A 3-pixel sideways drag turns the yaw by 3 degrees, one degree per pixel.
				p.Do ("touch 0 400 240 Began", "wait 0.02", "touch 0 403 240 Moved", "wait 0.02");
				Assert.Equal (yaw + 3, cam.eulerAngles.y, 1);

				// A drag turns at most 4 degrees a frame and the pitch stays between 10 and 80.
				for (int i = 1; i <= 30; i++) {
					// Uncapped, thirty 10-pixel steps would turn 300 degrees; at 4 a frame they
					// turn 120, enough to hit the lower clamp of 10.
					p.Do ("touch 0 403 " + (240 + 10 * i) + " Moved", "wait 0.02");
				}
				Assert.Equal (10, cam.eulerAngles.x, 1);
				for (int i = 1; i <= 30; i++) {
					// Dragging back up from y = 540 reaches the upper clamp of 80 in the same way.
					p.Do ("touch 0 403 " + (540 - 10 * i) + " Moved", "wait 0.02");
				}
				Assert.Equal (80, cam.eulerAngles.x, 1);

				// The bottom corners belong to the buttons.
				yaw = cam.eulerAngles.y;
				// Screen y counts from the bottom, so (50, 50) lies in the bottom-left corner,
				// where a 3-pixel drag leaves the yaw as it was.
				p.Do ("touch 0 50 50 Began", "wait 0.02", "touch 0 53 50 Moved", "wait 0.02");
				Assert.Equal (yaw, cam.eulerAngles.y, 1);
				Garage.Clean ();
			}
		}
	}
}
