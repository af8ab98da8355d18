using System;

// Starts the game at the logo, then runs the typed commands from standard input, one a line.
// Usage: dotnet run --project host [PLAYERPREFS_FILE] [SEED]
static class Program
{
	static void Main(string[] args)
	{
		string prefs = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.json";
		int seed = args.Length > 1 ? int.Parse(args[1]) : Environment.TickCount;
		Console.Write(GameHost.Start(prefs, seed));
		bool echo = Console.IsInputRedirected;
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			if (echo) Console.WriteLine("> " + line);
			if (line == "quit") break;
			Console.Write(GameHost.Run(line));
		}
		Console.Write(GameHost.Run("quit"));
	}
}
