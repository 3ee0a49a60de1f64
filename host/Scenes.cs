using UnityEngine;

namespace Host
{
	/// <summary>
	/// The scenes the scripts load, built in code: each builder makes the objects, names,
	/// components and inspector values that the scripts look up or read.
	/// </summary>
	public static partial class Scenes
	{
		public static void Register ()
		{
			EngineLoop.RegisterScene ("MainMenu", MainMenu);
			EngineLoop.RegisterScene ("Garage", Garage);
			EngineLoop.RegisterScene ("GameScene", GameScene);
		}
	}
}
