using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// The prefabs and assets the scripts load through Resources, built in code.
	/// </summary>
	public static partial class Prefabs
	{
		/// <summary>The pop-up prefabs under Menus/, which the screen command lists when open.</summary>
		public static readonly List<string> Menus = new List<string> {
			"POP_CONTROLS", "POP_PAUSE", "POP_RATE", "POP_SHOP", "POP_TICKETS", "POP_LVL",
			"POP_SR", "POP_SE", "POP_SEF", "POP_CH", "POP_CHF", "Casino"
		};

		public static void Register ()
		{
			RegisterArt ();
			RegisterCars ();
			RegisterTracks ();
			RegisterRaceMenus ();
			RegisterGarageMenus ();
		}
	}
}
