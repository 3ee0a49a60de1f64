using UnityEngine;

namespace Host
{
	public static partial class Prefabs
	{
		/// <summary>
		/// The garage's pop-ups under Menus/: the rating prompt, the coin shop, the ticket shop,
		/// the level select and the wheel of fortune. Their buttons are named after the method
		/// they call; the wheel's are hit targets its raycast compares by name.
		/// </summary>
		static void RegisterGarageMenus ()
		{
			Resources.RegisterPrefab ("Menus/POP_RATE", RatePopUp);
			Resources.RegisterPrefab ("Menus/POP_SHOP", ShopPopUp);
			Resources.RegisterPrefab ("Menus/POP_TICKETS", TicketsPopUp);
			Resources.RegisterPrefab ("Menus/POP_LVL", LevelSelectPopUp);
			Resources.RegisterPrefab ("Menus/Casino", CasinoPopUp);
		}

		static GameObject RatePopUp ()
		{
			GameObject go = Build.Obj ("POP_RATE");
			RateMenu menu = Build.Script<RateMenu> (go);
			Build.Button (go, menu, "RateNow");
			Build.Button (go, menu, "RemindMe");
			Build.Button (go, menu, "NoThanks");
			Build.Button (go, menu, "Close");
			Build.Button (go, menu, "MoreGames");
			return go;
		}

		/// <summary>Coin packs; the shown amounts are tickets (1), ads state (2) and money (5).</summary>
		static GameObject ShopPopUp ()
		{
			GameObject go = Build.Obj ("POP_SHOP");
			ShopScript shop = Build.Script<ShopScript> (go);
			for (int i = 1; i <= 9; i++) {
				typeof(ShopScript).GetField ("Item" + i + "Ammount").SetValue (shop, Build.Label (go, "Item" + i + "Ammount").gameObject);
			}
			for (int i = 1; i <= 10; i++) {
				Build.Button (go, shop, "BuyPack_" + i);
			}
			Build.Button (go, shop, "CloseShop");
			Build.Button (go, shop, "BackButton");
			Build.Button (go, shop, "MoreGames");
			Build.Button (go, shop, "ToGarage");
			Build.Button (go, shop, "ToRaceSelect");
			return go;
		}

		/// <summary>Championship tickets for coins: tickets (1, 2), money (3) and the price.</summary>
		static GameObject TicketsPopUp ()
		{
			GameObject go = Build.Obj ("POP_TICKETS");
			TicketShopScript shop = Build.Script<TicketShopScript> (go);
			for (int i = 1; i <= 3; i++) {
				typeof(TicketShopScript).GetField ("Item" + i + "Ammount").SetValue (shop, Build.Label (go, "Item" + i + "Ammount").gameObject);
			}
			shop.PriceLabel = Build.Label (go, "PriceLabel");
			Build.Button (go, shop, "BuyPack_1");
			Build.Button (go, shop, "BuyPack_2");
			Build.Button (go, shop, "CloseShop");
			Build.Button (go, shop, "BackButton");
			Build.Button (go, shop, "MoreGames");
			Build.Button (go, shop, "ToGarage");
			Build.Button (go, shop, "ToRaceSelect");
			return go;
		}

		/// <summary>
		/// The level select: season leaderboard and counters, the track strip (a scroll view at
		/// x 280 with Item i at 150 i; tapping an item centres it, which selects track i + 1), the
		/// start buttons, the state overlays the script switches, and the special offer.
		/// </summary>
		static GameObject LevelSelectPopUp ()
		{
			GameObject go = Build.Obj ("POP_LVL");
			PopUpLevelSelect menu = Build.Script<PopUpLevelSelect> (go);
			Build.Labels (menu, go);

			GameObject scroll = Build.Obj ("ScrollView", go);
			scroll.transform.localPosition = new Vector3 (280, 0, 0);
			scroll.AddComponent<UIPanel> ().baseClipRegion = new Vector4 (0, 0, 150, 150);
			menu.ScrollView = scroll;
			for (int i = 0; i < 24; i++) {
				GameObject item = Build.Hit (scroll, "Item " + i);
				item.transform.localPosition = new Vector3 (150 * i, 0, 0);
				item.AddComponent<UILabel> ().text = "Track " + (i + 1);
				item.AddComponent<UICenterOnClick> ();
				Build.Label (item, "Lock", "locked");
				if (i == 0) {
					menu.LVL1BTN = item;
				}
			}

			// Start or continue the season: the texture tells which.
			UITexture season = Build.Texture (go, "StartSeasonBtn");
			Build.Button (season.gameObject, menu, "ContinueSeason");

			// The plain start buttons, and over them the variants the script shows: a won track's
			// buttons, a locked track's, and championship without tickets (to the ticket shop).
			Build.Button (go, menu, "StartSingleRaceSprint");
			Build.Button (go, menu, "StartSingleRaceTimeAttack");
			Build.Button (go, menu, "StartChampionship");
			menu.SprintRaceBtn = Overlay (go, menu, "SprintRaceBtn", "Sprint won", "StartSingleRaceSprint");
			menu.TimeAttackBtn = Overlay (go, menu, "TimeAttackBtn", "Time attack won", "StartSingleRaceTimeAttack");
			menu.PreviousSprintBtn = Overlay (go, menu, "PreviousSprintBtn", "Locked: win the tracks before", "StartSingleRaceSprint");
			menu.PreviousTimeAttackBtn = Overlay (go, menu, "PreviousTimeAttackBtn", "Locked: win the tracks before", "StartSingleRaceTimeAttack");
			menu.ChampionshipBtn = Overlay (go, menu, "ChampionshipBtn", "No championship tickets", "StartChampionship");

			Build.Button (go, menu, "RetryRace");
			Build.Button (go, menu, "ToGarage");
			Build.Button (go, menu, "ToMenu");
			Build.Button (go, menu, "MoreGames");

			// Shown when a new track has been unlocked since the last visit.
			GameObject offer = Build.Obj ("SpecialOffer", go);
			offer.AddComponent<UILabel> ().text = "Special offer";
			Build.Button (offer, menu, "ClickedSpecialOffer");
			Build.Button (offer, menu, "RemoveSpecialOffer");
			offer.SetActive (false);
			menu.SpecialOffer = offer;
			return go;
		}

		/// <summary>An object the script shows or hides, with its text and a button calling method.</summary>
		static GameObject Overlay (GameObject parent, PopUpLevelSelect menu, string name, string text, string method)
		{
			GameObject go = Build.Obj (name, parent);
			go.AddComponent<UILabel> ().text = text;
			Build.Button (go, menu, method);
			return go;
		}

		/// <summary>
		/// The wheel of fortune: ten light pieces (each showing its prize, lit one at a time while
		/// the wheel turns), three blinking stars, the spins left, the win message, and the spin
		/// and exit targets its raycast compares.
		/// </summary>
		static GameObject CasinoPopUp ()
		{
			GameObject go = Build.Obj ("Casino");
			WheelOfFortune wheel = Build.Script<WheelOfFortune> (go);
			string[] prizes = { "4.000", "3.500", "3.000", "2.000", "2.500", "3.000", "15.000", "3.000", "1.000", "6.000" };
			for (int i = 1; i <= 10; i++) {
				Build.Label (go, "LightPiece_" + i, prizes [i - 1]);
			}
			wheel.Stars_1 = Build.Obj ("Stars_1", go);
			wheel.Stars_2 = Build.Obj ("Stars_2", go);
			wheel.Stars_3 = Build.Obj ("Stars_3", go);
			wheel.Stars_2.SetActive (false);
			wheel.Stars_3.SetActive (false);

			Build.Label (go, "SpinsLeft");
			Build.Label (go, "WinText");
			GameObject spin = Build.Hit (go, "SpinNow_Btn");
			Build.Texture (spin, "SpinNow_bg", wheel.SpinDeactivate);
			Build.Hit (go, "ExitCasino_Btn");
			return go;
		}
	}
}
