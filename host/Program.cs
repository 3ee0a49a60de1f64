using System;

namespace Host
{
	/// <summary>
	/// dotnet run --project host: starts the game at its main menu and reads commands, one a line,
	/// from standard input (see README.md). Every log line is printed.
	/// </summary>
	public static class Program
	{
		public static int Main (string[] args)
		{
			HostGame game = new HostGame ();
			game.Start ();
			string line;
			while ((line = Console.ReadLine ()) != null) {
				Console.WriteLine ("> " + line);
				if (!game.Execute (line)) {
					break;
				}
			}
			UnityEngine.PlayerPrefs.Save ();
			Environment.Exit (0);
			return 0;
		}
	}
}
