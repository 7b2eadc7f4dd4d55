// Starts the game: dotnet run --project examples/Host [-- --data DIR --server DIR]
using System;
using System.IO;

namespace Host
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TapBattle");
			string server = "stubs/server";
			// Arguments are read in pairs. An unknown flag skips its value as well, and a lone
			// last argument is ignored, so "--data X --server" leaves the server folder at its
			// default.
			for (int i = 0; i + 1 < args.Length; i += 2) {
				if (args[i] == "--data") data = args[i + 1];
				else if (args[i] == "--server") server = args[i + 1];
			}
			Game.Setup(data, server);
			Console.WriteLine("Tap Battle. Commands: tap NAME, wait SECONDS, show, quit");
			string line;
			while ((line = Console.ReadLine()) != null) {
				string output = Game.Run(line);
				// Game.Run gives null only for quit, which ends the loop just as the end of input
				// does; an empty string prints nothing.
				if (output == null) break;
				if (output != string.Empty) Console.WriteLine(output);
			}
		}
	}
}
