using System;
using System.IO;
using System.Text;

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

	public void Dispose()
	{
		UnityEngine.UnityPlayer.Reset();
		File.Delete(prefs);
	}
}
