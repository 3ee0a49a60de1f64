/*
 * Drives the garage and level-select screens through scripted steps and checks the rules they
 * keep: prices, purchases, reverts of unowned previews, ticket prices, the prize wheel, the rating
 * prompt and track locks. Each test opens a Play with Garage.Saved, passing space-separated
 * Key=Value save entries and, for the wheel, a seed. It runs steps such as "tap X", "wait N", "key
 * Escape", "type X" and "quit" through Do. It then compares money, save values read back with
 * PlayerPrefs, label text and which objects are shown. Prices are compared as label strings
 * through Dots, so a formatting change and a price change both fail the same assert.
 */
using System;
using System.Globalization;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The rules the garage jobs rest on: prices, purchase checks, reverts, the ticket
	/// table, the wheel, the rating counters and the level-select locks.</summary>
	public class GarageRuleTests
	{
		/// <summary>Money as the scripts show it: 15000 -> "15.000".</summary>
		static string Dots (int n)
		{
			// "#,0" with the invariant culture groups thousands with commas, and the commas then
			// become dots: 9744 gives "9,744" and then "9.744", 15000 gives "15.000", and 500 or 0
			// stay as they are.
			return n.ToString ("#,0", CultureInfo.InvariantCulture).Replace (",", ".");
		}

		static void Revisit (Play p)
		{
			// Leaves the garage and enters it again, waiting for each scene change. The rating
			// tests count on this as exactly one more garage visit: TimesInGarage goes from 0 to
			// 1.
			p.Do ("tap BackButton", "wait 3", "tap PlayGame", "wait 3");
		}

		// Level 0 price of upgrades 1..5 (strength, speed, handling, acceleration, nitro) for a
		// class E car; level n costs (n + 1) times it, times the class factor.
		static readonly int[] UpgradeBase = { 1000, 500, 1000, 1200, 800 };
		/// <summary>
		/// Same order as UpgradeBase, so index b - 1 serves both. The save key is "Car_" + car
		/// number + this word, for example Car_5Nitro, so each car keeps its own levels.
		/// </summary>
		static readonly string[] UpgradeKey = { "Strength", "Speed", "Handling", "Acceleration", "Nitro" };

		/// <summary>Buys every upgrade of the car on the stand from 0 to 5, checking each price shown
		/// is the price charged, the bar follows, and Max at 5 charges nothing.</summary>
		static void UpgradeLadder (Play p, int car, int classTenths)
		{
			// b runs over the five upgrade buttons and their UpgradeBar/Up labels; level is the
			// current level before each tap, 0 to 4.
			for (int b = 1; b <= 5; b++) {
				Transform bar = HostGame.Find ("UpgradeBar" + b).transform.Find ("FullBar");
				for (int level = 0; level < 5; level++) {
					// The integer division by 10 comes last, so class A (18 tenths) speed at level
					// 2 is 500 * 3 * 18 / 10 = 2700. Every base is a multiple of 100, so no price
					// loses a fraction.
					int price = UpgradeBase [b - 1] * (level + 1) * classTenths / 10;
					int before = p.Vars.Money;
					// The label is read before the tap and the charge is measured as the drop in
					// money, so the check is that the shown price equals the charged price.
					Assert.Equal (Dots (price), p.Label ("Up" + b));
					p.Do ("tap UpgradeBtn" + b, "wait 0.02");
					Assert.Equal (price, before - p.Vars.Money);
					Assert.Equal (level + 1, PlayerPrefs.GetInt ("Car_" + car + UpgradeKey [b - 1]));
					// Each level adds 0.2 to the x scale of FullBar, reaching 1.0 at level 5; the
					// compare uses 3 decimal places.
					Assert.Equal (0.2f * (level + 1), bar.localScale.x, 3);
				}
				Assert.Equal ("Max", p.Label ("Up" + b));
				// At Max, one more tap must leave both the money and the saved level (5)
				// unchanged.
				int atMax = p.Vars.Money;
				p.Do ("tap UpgradeBtn" + b);
				Assert.Equal (atMax, p.Vars.Money);
				Assert.Equal (5, PlayerPrefs.GetInt ("Car_" + car + UpgradeKey [b - 1]));
			}
		}

		[Fact]
		public void UpgradePrices_FollowLevelAndCarClass_MaxAtFive ()
		{
			// 250000 covers both ladders: 189000 in all (see the check below). Bought_Car_5 and
			// ClassesUnlocked=5 make car 5 selectable.
			using (Play p = Garage.Saved ("Money=250000 Bought_Car_5=1 ClassesUnlocked=5")) {
				p.ToGarage ();
				// Car 1 with the class factor 10 tenths, that is x1.0.
				UpgradeLadder (p, 1, 10);

				// Car 5 is class A (x1.8) and keeps its own levels: it starts again at 0.
				p.Do ("tap SelectCarMenu", "tap Icon_5", "wait 0.1", "tap DoneButton");
				// The clone name shows which prefab is on the stand; a car left unchanged would
				// still read Car_1(Clone).
				Assert.Equal ("Car_5(Clone)", Garage.Menu (p).TempCar.name);
				UpgradeLadder (p, 5, 18);
				// The bases sum to 4500, and levels 1 to 5 multiply each by 1+2+3+4+5 = 15. Car 1
				// costs 4500 * 15 = 67500 and car 5 costs 8100 * 15 = 121500 (4500 x 1.8), leaving
				// 61000.
				Assert.Equal (250000 - 4500 * 15 - 8100 * 15, p.Vars.Money);
				Garage.Clean ();
			}
		}

		[Fact]
		public void Purchases_NeedTheMoneyAndTheClass ()
		{
			// One coin short of car 2: the no-money pop-up, nothing charged; No closes it.
			using (Play p = Garage.Saved ("Money=9999 ClassesUnlocked=2")) {
				// From car 1, NextCar previews car 2 and Icon_Unlock tries to buy it. The third
				// case below shows that car 2 costs exactly 10000.
				p.ToGarage ().Do ("tap SelectCarMenu", "tap NextCar", "tap Icon_Unlock");
				Assert.True (Garage.Shown ("NMM"));
				Assert.Equal (9999, p.Vars.Money);
				Assert.False (p.Vars.Bought_Car_2);
				p.Do ("tap Money_No");
				Assert.False (Garage.Shown ("NMM"));
				Garage.Clean ();
			}
			// Rich enough but the class is locked: no purchase either.
			using (Play p = Garage.Saved ("Money=100000 ClassesUnlocked=1")) {
				p.ToGarage ().Do ("tap SelectCarMenu", "tap NextCar", "tap Icon_Unlock");
				// A locked class shows its own text, but on the same NMM pop-up as a lack of
				// money.
				Assert.True (Garage.Shown ("ClassUnlockText"));
				Assert.True (Garage.Shown ("NMM"));
				Assert.Equal (100000, p.Vars.Money);
				Assert.False (p.Vars.Bought_Car_2);
				// Checks the save as well as the in-memory value, so a purchase that was only
				// written to the save would still be caught.
				Assert.NotEqual (1, PlayerPrefs.GetInt ("Bought_Car_2"));
				Garage.Clean ();
			}
			// Exactly the price with the class unlocked buys it.
			using (Play p = Garage.Saved ("Money=10000 ClassesUnlocked=2")) {
				p.ToGarage ().Do ("tap SelectCarMenu", "tap NextCar", "tap Icon_Unlock");
				Assert.False (Garage.Shown ("NMM"));
				// Money equal to the price buys the car and leaves 0, so the check is money >=
				// price.
				Assert.Equal (0, p.Vars.Money);
				Assert.True (p.Vars.Bought_Car_2);
				Garage.Clean ();
			}
			// A part one coin short: the pop-up, nothing charged, still unowned. An upgrade one coin
			// short: nothing charged, level unchanged.
			using (Play p = Garage.Saved ("Money=499")) {
				// Paint 3 costs 500 (see the table in the next test), so 499 is one coin short.
				p.ToGarage ().Do ("tap SelectPaintMenu", "tap Icon_3", "tap Icon_Unlock");
				Assert.True (Garage.Shown ("NMM"));
				Assert.Equal (499, p.Vars.Money);
				Assert.False (Garage.Car (p).Bought_Paint_3);
				p.Do ("tap Money_No", "tap BackButton", "tap BackButton");
				Assert.True (Garage.Shown ("SelectMenu"));
				// Speed at level 0 on the class E car 1 costs 500. The label stays "500" and the
				// level stays 0.
				p.Do ("tap UpgradeBtn2");
				Assert.Equal (499, p.Vars.Money);
				Assert.Equal (0, Garage.Car (p).Upgrade_Speed);
				Assert.Equal ("500", p.Label ("Up2"));
				Garage.Clean ();
			}
		}

		[Fact]
		public void PartPrices_ShownIsCharged_AndOwnedPerCar ()
		{
			// Per category: the taps that preview an unowned item, its price label, its save key.
			object[][] parts = {
				new object[] { new[] { "tap SelectPaintMenu", "tap Icon_3" }, 500, "Bought_Paint_3" },
				new object[] { new[] { "tap SelectDecalMenu", "tap PreviousDecal" }, 3000, "Bought_Decals_14" },
				new object[] { new[] { "tap SelectDecalMenu", "tap Icon_3" }, 700, "Bought_Decals_3" },
				new object[] { new[] { "tap SelectWheelMenu", "tap Icon_3" }, 800, "Bought_Wheels_3" },
				new object[] { new[] { "tap SelectWheelMenu", "tap SelectWheelColorB", "tap Icon_3" }, 500, "Bought_WheelsColor_3" },
				new object[] { new[] { "tap SelectGlassMenu", "tap Icon_3" }, 400, "Bought_Glass_3" },
				new object[] { new[] { "tap SelectGlassMenu", "tap SelectNeonB", "tap Icon_3" }, 600, "Bought_Neon_3" },
			};
			// Each row is: the steps that preview the unowned item, its price, and the save-key
			// suffix, which gets the car prefix "Car_1" when read. 20000 covers the rows' total of
			// 6500.
			using (Play p = Garage.Saved ("Money=20000 Bought_Car_2=1 ClassesUnlocked=2")) {
				p.ToGarage ();
				foreach (object[] part in parts) {
					string key = (string)part [2];
					int price = (int)part [1];
					int before = p.Vars.Money;
					// The cast hands the row's steps to Do as one array of steps.
					p.Do ((string[])part [0]);
					// The key is the assert message, so a failure names the row it came from.
					Assert.True (Garage.Shown ("Icon_Unlock"), key);
					Assert.Equal (Dots (price), p.Label ("CostLabel"));
					p.Do ("tap Icon_Unlock");
					Assert.Equal (price, before - p.Vars.Money);
					Assert.Equal (1, PlayerPrefs.GetInt ("Car_1" + key));
					Assert.False (Garage.Shown ("Icon_Unlock"), key);
					// Done must bring back SelectMenu, so that every row starts from the same
					// screen.
					p.Do ("tap DoneButton");
					Assert.True (Garage.Shown ("SelectMenu"), key);
				}

				// Car 2 owns none of car 1's parts.
				p.Do ("tap SelectCarMenu", "tap Icon_2", "wait 0.1", "tap DoneButton", "tap SelectPaintMenu");
				Assert.True (Garage.Locked ("Icon_3"));
				Assert.Equal (0, PlayerPrefs.GetInt ("Car_2Bought_Paint_3"));
				Garage.Clean ();
			}
		}

		[Fact]
		public void UnownedPreviews_RevertOnBackAndEscape ()
		{
			using (Play p = Garage.Saved ("Bought_Car_3=1 ClassesUnlocked=3")) {
				// Car 3 is owned and picked first, so the revert target is car 3, not the default
				// car 1.
				p.ToGarage ().Do ("tap SelectCarMenu", "tap Icon_3", "wait 0.1");

				// An unowned car goes back to the last owned pick (car 3, not car 1).
				p.Do ("tap NextCar", "wait 0.1", "tap BackButton", "wait 0.1");
				Assert.Equal (3, p.Vars.SelectedCar);
				Assert.Equal ("Car_3(Clone)", Garage.Menu (p).TempCar.name);
				Assert.False (Garage.Shown ("Icon_Unlock"));
				Assert.True (Garage.Shown ("CarMenu"));
				// Escape must revert exactly as Back does.
				p.Do ("tap NextCar", "wait 0.1", "key Escape", "wait 0.1");
				Assert.Equal (3, p.Vars.SelectedCar);
				Assert.Equal ("Car_3(Clone)", Garage.Menu (p).TempCar.name);

				// Unowned parts go back to the car's own: Back, Escape, and Done too.
				p.Do ("tap DoneButton", "tap SelectPaintMenu", "tap Icon_4");
				Assert.Equal (4, Garage.Car (p).SelectedPaint);
				p.Do ("tap BackButton");
				// The revert also changes the body's material back to Body_1, not only the saved
				// number.
				Assert.Equal (1, Garage.Car (p).SelectedPaint);
				Assert.Equal ("Body_1", Garage.Car (p).Body.GetComponent<MeshRenderer> ().materials [0].name);
				Assert.False (Garage.Shown ("Icon_Unlock"));
				Assert.True (Garage.Shown ("PaintMenu"));

				p.Do ("tap BackButton", "tap SelectWheelMenu", "tap Icon_5");
				Assert.Equal (5, Garage.Car (p).SelectedWheels);
				p.Do ("key Escape");
				Assert.Equal (1, Garage.Car (p).SelectedWheels);
				Assert.True (Garage.Shown ("WheelMenu"));

				// Done on an unowned glass also reverts, to 2 in this save. The menu stays on
				// GlassMenu, and money stays 0, so nothing was bought.
				p.Do ("key Escape", "tap SelectGlassMenu", "tap Icon_4", "tap DoneButton");
				Assert.Equal (2, Garage.Car (p).SelectedGlass);
				Assert.True (Garage.Shown ("GlassMenu"));
				Assert.Equal (0, p.Vars.Money);
				Garage.Clean ();
			}
		}

		[Fact]
		public void FirstPreviewAfterAStart_RevertsToTheCarsOwnPart ()
		{
			using (Play p = Garage.Saved ("Money=500")) {
				// Buys and chooses paint 3, then quits. A new Play on the same PrefsFile starts
				// again from what was saved.
				p.ToGarage ().Do ("tap SelectPaintMenu", "tap Icon_3", "tap Icon_Unlock", "tap DoneButton", "quit");
				using (Play again = new Play (p.PrefsFile)) {
					again.ToGarage ().Do ("tap SelectPaintMenu", "tap Icon_4", "tap BackButton");
					// On the first preview after the restart, Back must return to the saved paint
					// 3.
					Assert.Equal (3, Garage.Car (again).SelectedPaint);
					Garage.Clean ();
				}
			}
		}

		[Fact]
		public void BoughtNeon_LightsTheCar_NeonOneLeavesItDark ()
		{
			using (Play p = Garage.Saved ("Money=600")) {
				// Neon tab B, item 3: 600 coins, exactly the money held.
				p.ToGarage ().Do ("tap SelectGlassMenu", "tap SelectNeonB", "tap Icon_3", "tap Icon_Unlock");
				Assert.True (Garage.Car (p).Bought_Neon_3);
				// All four NeonLight_1..4 children must be lit with the Neon_3 material.
				for (int i = 1; i <= 4; i++) {
					MeshRenderer neon = Garage.Car (p).transform.FindChild ("NeonLight_" + i).GetComponent<MeshRenderer> ();
					Assert.True (neon.enabled);
					Assert.Equal ("Neon_3", neon.material.name);
				}
				// Neon item 1 turns the lights off; only NeonLight_1 is checked.
				p.Do ("tap Icon_1");
				Assert.False (Garage.Car (p).transform.FindChild ("NeonLight_1").GetComponent<MeshRenderer> ().enabled);
				Garage.Clean ();
			}
		}

		[Fact]
		public void TicketPrice_ByClassAndStage_BoughtOnlyWithEnoughCoins ()
		{
			string[] classes = { "E", "D", "C", "B", "A" };
			// Three stages per class, read at index c * 3 + stage - 1: class C (c = 2), stage 2
			// gives index 7, which is 9744.
			int[] prices = { 5000, 5500, 6050, 6655, 7321, 8053, 8855, 9744, 10718, 11790, 12969, 14266, 15692, 17261, 18987 };
			for (int c = 0; c < 5; c++) {
				for (int stage = 1; stage <= 3; stage++) {
					// Car c + 1 is of class c; the race class comes from the car taken to the race.
					using (Play p = Garage.Saved ("SelectedCar=" + (c + 1) + " Bought_Car_" + (c + 1) + "=1 ClassesUnlocked=5 Championship" + classes [c] + "=" + stage)) {
						p.ToGarage ().Do ("tap SelectPlay", "wait 1", "tap StartChampionship", "wait 0.1");
						Assert.Equal (Dots (prices [c * 3 + stage - 1]), p.Label ("PriceLabel"));
					}
				}
			}

			// Class C, stage 2 (9.744): exactly the price buys a ticket; then, with 0, nothing.
			using (Play p = Garage.Saved ("SelectedCar=3 Bought_Car_3=1 ClassesUnlocked=5 ChampionshipC=2 Money=9744")) {
				// With exactly 9744 coins, BuyPack_2 buys one ticket and leaves 0.
				p.ToGarage ().Do ("tap SelectPlay", "wait 1", "tap StartChampionship", "wait 0.1", "tap BuyPack_2");
				Assert.Equal (0, p.Vars.Money);
				Assert.Equal (1, p.Vars.ChampionshipTickets);
				// A second tap with 0 coins changes neither the money nor the ticket count.
				p.Do ("tap BuyPack_2");
				Assert.Equal (0, p.Vars.Money);
				Assert.Equal (1, p.Vars.ChampionshipTickets);
				// Item1Ammount shows the 1 ticket and Item3Ammount shows 0; the price label is
				// unchanged.
				Assert.Equal ("1", p.Label ("Item1Ammount"));
				Assert.Equal ("0", p.Label ("Item3Ammount"));
				Assert.Equal ("9.744", p.Label ("PriceLabel"));
				Garage.Clean ();
			}
		}

		[Fact]
		public void PlayerName_BlankIsStoredAsPlayer_ALockedNameIsNotStored ()
		{
			using (Play p = Garage.Saved ("PlayerNameUnlocked=1 PlayerName=Alex")) {
				// Typing with no text leaves a blank name, which must be stored as "Player" both
				// in memory and in the save.
				p.ToGarage ().Do ("type ChangeNameButton", "tap SelectPlay");
				Assert.Equal ("Player", p.Vars.PlayerName);
				Assert.Equal ("Player", PlayerPrefs.GetString ("PlayerName"));
				Garage.Clean ();
			}
			// With no saved values the name is locked: the typed "Bob" is not kept, and
			// UnlockNameButton stays shown.
			using (Play p = new Play ()) {
				p.ToGarage ().Do ("type ChangeNameButton Bob", "tap SelectPlay");
				Assert.Equal ("Player", p.Vars.PlayerName);
				Assert.True (Garage.Shown ("UnlockNameButton"));
				Garage.Clean ();
			}
		}

		[Fact]
		public void OwnedPartChoice_IsKeptForTheRace ()
		{
			using (Play p = Garage.Saved ("Money=500")) {
				// Buys paint 3, then picks the owned paint 1 and confirms with Done. The race must
				// then be started with paint 1, not the last one bought.
				p.ToGarage ().Do ("tap SelectPaintMenu", "tap Icon_3", "tap Icon_Unlock", "tap Icon_1", "tap DoneButton");
				Assert.Equal (1, Garage.Car (p).SelectedPaint);
				p.Do ("tap SelectPlay", "wait 1", "tap Item 0", "wait 0.1", "tap StartSingleRaceSprint", "wait 4");
				Assert.Equal ("GameScene", Application.loadedLevelName);
				// The check is made on the player's car in GameScene, after the scene change.
				Assert.Equal (1, p.Main.PlayerCar.GetComponent<CarUserControl> ().SelectedPaint);
			}
		}

		/// <summary>
		/// Prize of each wheel piece at index piece - 1: piece 7 pays 15000.
		/// </summary>
		static readonly int[] WheelPrize = { 4000, 3500, 3000, 2000, 2500, 3000, 15000, 3000, 1000, 6000 };

		/// <summary>The one lit piece of the wheel, 1 to 10, or 0.</summary>
		static int LitPiece ()
		{
			int lit = 0;
			for (int i = 1; i <= 10; i++) {
				if (Garage.Shown ("LightPiece_" + i)) {
					// Fails if a second piece is lit, so at most one piece may be lit.
					Assert.Equal (0, lit);
					lit = i;
				}
			}
			return lit;
		}

		[Fact]
		public void Wheel_PaysThePrizeOfTheLitPiece_NoSpinWithoutSpinsLeft ()
		{
			// Seed 5 stops the 15 spins on every one of the ten pieces.
			const int spins = 15;
			// LastDayOfSpin is set to today, so entering the casino adds no daily spin and the
			// count starts at exactly 15.
			int today = DateTime.Now.DayOfYear;
			using (Play p = Garage.Saved ("SpinsLeft=" + spins + " LastDayOfSpin=" + today, 5)) {
				p.ToGarage ().Do ("tap WOF_Btn", "wait 1");
				Assert.Equal (spins.ToString (), p.Label ("SpinsLeft"));
				bool[] seen = new bool[11];
				// left is the number of spins remaining after this tap, 14 down to 0, and the
				// SpinsLeft label must match it.
				for (int left = spins - 1; left >= 0; left--) {
					int before = p.Vars.Money;
					// 25 seconds lets the spin finish before the lit piece and the money are read.
					p.Do ("tap SpinNow_Btn", "wait 25");
					int lit = LitPiece ();
					Assert.InRange (lit, 1, 10);
					int prize = WheelPrize [lit - 1];
					Assert.Equal (prize, p.Vars.Money - before);
					Assert.Equal (Dots (prize), p.Label ("LightPiece_" + lit));
					Assert.Equal ("You have won " + Dots (prize) + " coins!", p.Label ("WinText"));
					Assert.Equal (left.ToString (), p.Label ("SpinsLeft"));
					seen [lit] = true;
				}
				// lit is always 1 to 10, so seen[0] stays false; a count of 10 means every piece
				// was hit.
				Assert.Equal (10, Array.FindAll (seen, s => s).Length);

				// No spins left: a tap on Spin does nothing.
				int money = p.Vars.Money;
				// The lit piece is noted so the check can confirm that a tap with no spins does
				// not move the wheel.
				int stopped = LitPiece ();
				p.Do ("tap SpinNow_Btn", "wait 25");
				Assert.Equal (money, p.Vars.Money);
				Assert.Equal ("0", p.Label ("SpinsLeft"));
				Assert.Equal (0, PlayerPrefs.GetInt ("SpinsLeft"));
				Assert.Equal (stopped, LitPiece ());
				Garage.Clean ();
			}
		}

		[Fact]
		public void Wheel_ANewDayAddsASpin_TheSameDayDoesNot ()
		{
			int today = DateTime.Now.DayOfYear;
			// today % 366 + 1 is never today: day 40 gives 41, day 365 gives 1, and day 366 gives
			// 1.
			using (Play p = Garage.Saved ("SpinsLeft=0 LastDayOfSpin=" + (today % 366 + 1))) {
				p.ToGarage ().Do ("tap WOF_Btn", "wait 1");
				Assert.Equal ("1", p.Label ("SpinsLeft"));
				// The new day is saved, so a second entry on the same day adds no spin.
				Assert.Equal (today, PlayerPrefs.GetInt ("LastDayOfSpin"));

				// Leaving the casino and coming back the same day keeps the count at 1.
				p.Do ("tap ExitCasino_Btn", "wait 3", "tap WOF_Btn", "wait 1");
				Assert.Equal ("1", p.Label ("SpinsLeft"));
				Garage.Clean ();
			}
		}

		[Fact]
		public void RatingPrompt_Counters ()
		{
			// Remind me: asked again only after counting the visits from 0.
			using (Play p = Garage.Saved ("TimesInGarage=3")) {
				p.ToGarage ();
				// TimesInGarage=3 brings up the rating pop-up on entering the garage.
				Assert.True (Garage.Shown ("POP_RATE(Clone)"));
				p.Do ("tap RemindMe");
				// RemindMe sets the visit count and AskForRating back to 0; one revisit then
				// counts 1 and shows no pop-up.
				Assert.Equal (0, PlayerPrefs.GetInt ("TimesInGarage"));
				Assert.Equal (0, PlayerPrefs.GetInt ("AskForRating"));
				Revisit (p);
				Assert.False (Garage.Shown ("POP_RATE(Clone)"));
				Assert.Equal (1, PlayerPrefs.GetInt ("TimesInGarage"));
				Garage.Clean ();
			}
			// Rate now: three visits more each time, still asking up to 9, never after that.
			using (Play p = Garage.Saved ("TimesInGarage=6 TimesInGarageBeforeAskForRating=6 AskForRating=1")) {
				p.ToGarage ().Do ("tap RateNow");
				// RateNow at 6 moves the threshold up by 3, to 9, and leaves AskForRating at 1.
				// The visit count restarts, so a revisit makes it 1.
				Assert.Equal (9, PlayerPrefs.GetInt ("TimesInGarageBeforeAskForRating"));
				Assert.Equal (1, PlayerPrefs.GetInt ("AskForRating"));
				Revisit (p);
				Assert.Equal (1, PlayerPrefs.GetInt ("TimesInGarage"));
				Garage.Clean ();
			}
			using (Play p = Garage.Saved ("TimesInGarage=9 TimesInGarageBeforeAskForRating=9 AskForRating=1")) {
				p.ToGarage ();
				Assert.True (Garage.Shown ("POP_RATE(Clone)"));
				p.Do ("tap RateNow");
				// RateNow at 9 moves the threshold to 12 and sets AskForRating to 2, after which
				// the prompt does not come back.
				Assert.Equal (12, PlayerPrefs.GetInt ("TimesInGarageBeforeAskForRating"));
				Assert.Equal (2, PlayerPrefs.GetInt ("AskForRating"));
				// Set straight in the save while the game runs. Even 20 visits, past the threshold
				// of 12, bring no pop-up on the next visit.
				PlayerPrefs.SetInt ("TimesInGarage", 20);
				Revisit (p);
				Assert.False (Garage.Shown ("POP_RATE(Clone)"));
				Garage.Clean ();
			}
			// No thanks: never asked again, and the visits are no longer counted.
			using (Play p = Garage.Saved ("TimesInGarage=3")) {
				p.ToGarage ().Do ("tap NoThanks");
				// NoThanks sets AskForRating to 2 and gives control back to the garage menu.
				Assert.Equal (2, PlayerPrefs.GetInt ("AskForRating"));
				Assert.True (Garage.Menu (p).enabled);
				for (int visit = 0; visit < 5; visit++) {
					Revisit (p);
					Assert.False (Garage.Shown ("POP_RATE(Clone)"));
				}
				// Five revisits leave the visit count at 0, so visits are no longer counted.
				Assert.Equal (0, PlayerPrefs.GetInt ("TimesInGarage"));
				Garage.Clean ();
			}
		}

		static bool TrackLocked (int item)
		{
			// A track is locked while its child "Lock" is active. activeSelf reads that child's
			// own flag, whatever its parents' state.
			return HostGame.Find ("Item " + item).transform.Find ("Lock").gameObject.activeSelf;
		}

		[Fact]
		public void LevelSelect_TracksUnlockWithBothWins_ALockedTrackWontStart ()
		{
			// Tracks 1 and 2 are won in both modes (_S and _T); track 3 is won in sprint only.
			// This gives LevelsUnlocked 3, with Item 2 open and Item 3 still locked.
			using (Play p = Garage.Saved ("Track_1_S=1 Track_1_T=1 Track_2_S=1 Track_2_T=1 Track_3_S=1")) {
				p.ToGarage ().Do ("tap SelectPlay", "wait 1");
				Assert.Equal (3, p.Vars.LevelsUnlocked);
				Assert.False (TrackLocked (2));
				Assert.True (TrackLocked (3));

				// Both start buttons on the locked Item 3 leave the Garage scene loaded after 4 s.
				p.Do ("tap Item 3", "wait 0.1", "tap StartSingleRaceSprint", "tap StartSingleRaceTimeAttack", "wait 4");
				Assert.Equal ("Garage", Application.loadedLevelName);
				Assert.True (Garage.Shown ("PreviousSprintBtn"));

				// On Item 2 only the sprint button is shown.
				p.Do ("tap Item 2", "wait 0.1");
				Assert.True (Garage.Shown ("SprintRaceBtn"));
				Assert.False (Garage.Shown ("TimeAttackBtn"));
				Assert.False (Garage.Shown ("PreviousSprintBtn"));
				p.Do ("tap StartSingleRaceSprint", "wait 4");
				Assert.Equal ("GameScene", Application.loadedLevelName);
				// Item 2 starts CurrentLevel 3, with RaceType 1 for a sprint.
				Assert.Equal (3, p.Vars.CurrentLevel);
				Assert.Equal (1, p.Vars.RaceType);
				Garage.Clean ();
			}
		}

		[Fact]
		public void LevelSelect_SpecialOfferShowsOnceANewTrackUnlocks ()
		{
			// The first new track only arms the offer.
			using (Play p = Garage.Saved ("Track_1_S=1 Track_1_T=1")) {
				p.ToGarage ().Do ("tap SelectPlay", "wait 1");
				Assert.False (Garage.Shown ("SpecialOffer"));
				Assert.True (p.Vars.CanShowSpecialOffer);
			}
			// Armed: a new track shows it once; back again with no new track, it stays away.
			using (Play p = Garage.Saved ("Track_1_S=1 Track_1_T=1 CanShowSpecialOffer=1")) {
				p.ToGarage ().Do ("tap SelectPlay", "wait 1");
				Assert.True (Garage.Shown ("SpecialOffer"));
				p.Do ("tap RemoveSpecialOffer");
				Assert.False (Garage.Shown ("SpecialOffer"));
				// After a return to the garage and back, with no newer track, the offer is not
				// shown again.
				p.Do ("tap ToGarage", "wait 3", "tap SelectPlay", "wait 1");
				Assert.False (Garage.Shown ("SpecialOffer"));
				Garage.Clean ();
			}
			// Taking the offer goes to billing with its coin amount.
			using (Play p = Garage.Saved ("Track_1_S=1 Track_1_T=1 Track_2_S=1 Track_2_T=1 PreviousLevelsUnlocked=2 CanShowSpecialOffer=1")) {
				p.ToGarage ().Do ("tap SelectPlay", "wait 1", "tap ClickedSpecialOffer");
				Assert.False (Garage.Shown ("SpecialOffer"));
				// Taking the offer stores its coin amount as salecoins. The output then reports
				// that the pack_2 purchase did not complete in this run.
				Assert.Equal (250000, PlayerPrefs.GetInt ("salecoins"));
				Assert.Contains ("purchase of pack_2 was not completed", p.Output);
				Garage.Clean ();
			}
		}
	}
}
