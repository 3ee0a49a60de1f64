using UnityEngine;

namespace Host
{
	public static partial class Prefabs
	{
		/// <summary>
		/// The race's pop-ups under Menus/: the controls choice, the pause menu and the results
		/// of each mode. The scripts instantiate them at the top of the scene.
		/// </summary>
		static void RegisterRaceMenus ()
		{
			Resources.RegisterPrefab ("Menus/POP_CONTROLS", ControlsPopUp);
			Resources.RegisterPrefab ("Menus/POP_PAUSE", PausePopUp);
			// Single race: again, another track, or leave.
			Resources.RegisterPrefab ("Menus/POP_SR", () => ResultsPopUp ("POP_SR",
				"RetryRace", "ToRaceSelect", "ToGarage", "ToMenu", "MoreGames"));
			// Season race: on to the next race, or leave the season for now.
			Resources.RegisterPrefab ("Menus/POP_SE", () => ResultsPopUp ("POP_SE",
				"NextRace", "ToRaceSelect", "ToGarage", "ToMenu", "MoreGames"));
			// Season end: the season is over, so no next race.
			Resources.RegisterPrefab ("Menus/POP_SEF", () => ResultsPopUp ("POP_SEF",
				"ToRaceSelect", "ToGarage", "ToMenu", "MoreGames"));
			// Championship race: go on, or give it up (the other exits would keep it half run).
			Resources.RegisterPrefab ("Menus/POP_CH", () => ResultsPopUp ("POP_CH",
				"NextChampionshipRace", "ForfeitChampionship", "MoreGames"));
			// Championship end: prize paid, leave.
			Resources.RegisterPrefab ("Menus/POP_CHF", () => ResultsPopUp ("POP_CHF",
				"ToRaceSelect", "ToGarage", "ToMenu", "MoreGames"));
		}

		/// <summary>Arrows or steering wheel, chosen when the race starts.</summary>
		static GameObject ControlsPopUp ()
		{
			GameObject go = Build.Obj ("POP_CONTROLS");
			ControlsMenu menu = Build.Script<ControlsMenu> (go);
			Build.Button (go, menu, "ArrowControls");
			Build.Button (go, menu, "SteeringWheelControls");
			Build.Button (go, menu, "MoreGames");
			return go;
		}

		/// <summary>The pause menu; MobileControls.PauseGame closes it by its clone's name.</summary>
		static GameObject PausePopUp ()
		{
			GameObject go = Build.Obj ("POP_PAUSE");
			PauseMenu menu = Build.Script<PauseMenu> (go);
			Build.Button (go, menu, "Resume");
			Build.Button (go, menu, "ToGarage");
			Build.Button (go, menu, "RetryRace");
			Build.Button (go, menu, "MoreGames");
			return go;
		}

		/// <summary>
		/// A results pop-up: title, the finishing-place image, the leaderboard rows (1-10 names,
		/// 11-20 prizes, 21-30 times, 31-40 season points in the season column) and its exits.
		/// </summary>
		static GameObject ResultsPopUp (string name, params string[] buttons)
		{
			GameObject go = Build.Obj (name);
			PopUpMenuScript menu = Build.Script<PopUpMenuScript> (go);

			Build.Labels (menu, go);
			menu.FinTex = Build.Texture (go, "FinTex");

			// The season-points column (rows 31-40), which the script shows only in a season.
			GameObject season = Build.Obj ("SeasonPointGo", go);
			menu.SeasonPointGo = season;
			for (int i = 31; i <= 40; i++) {
				UILabel row = (UILabel)typeof(PopUpMenuScript).GetField ("Leaderboard_" + i).GetValue (menu);
				row.transform.parent = season.transform;
			}

			foreach (string method in buttons) {
				Build.Button (go, menu, method);
			}
			return go;
		}
	}
}
