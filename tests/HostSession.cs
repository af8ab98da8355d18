using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

// A game started as the host starts it (GameHost), with a temporary PlayerPrefs file and a fixed seed.
public abstract class HostSession : IDisposable
{
	protected readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs_" + Guid.NewGuid().ToString("N") + ".json");

	protected string Start(int seed = 7)
	{
		return GameHost.Start(prefs, seed);
	}

	// Runs the commands as typed lines; returns all they printed.
	protected string Run(params string[] commands)
	{
		StringBuilder output = new StringBuilder();
		foreach (string command in commands) output.Append(GameHost.Run(command));
		return output.ToString();
	}

	// The board as `show` prints it: one string per row (index = y), cells separated by one space.
	protected string[] Rows()
	{
		return Run("show").Split('\n').Select(line => Regex.Match(line.TrimEnd('\r'), @"^ ?(\d+)  (\S.*)$"))
			.Where(m => m.Success).OrderBy(m => int.Parse(m.Groups[1].Value))
			.Select(m => Regex.Replace(m.Groups[2].Value.Trim(), @"\s+", " ")).ToArray();
	}

	// Changes the saved game (written through to the prefs file) while the game is not running.
	protected static void Save(params (string key, object value)[] saved)
	{
		foreach ((string key, object value) in saved)
			if (value is int i) UnityEngine.PlayerPrefs.SetInt(key, i);
			else UnityEngine.PlayerPrefs.SetString(key, (string)value);
	}

	// A later launch (at Home): the first launch if none yet, quit, the saved values changed, the game started again.
	protected string Relaunch(params (string key, object value)[] saved)
	{
		if (!File.Exists(prefs)) Start();
		Run("quit");
		Save(saved);
		return Start();
	}

	public void Dispose()
	{
		UnityEngine.UnityPlayer.Reset();
		File.Delete(prefs);
	}
}
