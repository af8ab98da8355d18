using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

// The Unity player's part: starts the first scene, builds each scene the game loads, runs the frame loop and
// takes typed commands. Each call returns what it printed (the host's lines and the stand-ins' lines).
public static class GameHost
{
	// After a command the host runs this much game time, then goes on while the game is still busy
	// (scene loading, the board moving, a booster's pops, the wheel spinning, a win clearing up to 30 leftover
	// moves), at most MaxSettle more, then one frame so the texts show the result.
	public const float CommandTime = 0.5f;
	public const float MaxSettle = 300f;

	static bool subscribed;
	static readonly FieldInfo isDoGameBooster = typeof(GameController).GetField("isDoGameBooster", BindingFlags.Instance | BindingFlags.NonPublic);

	// Resets the engine, loads "Logo" and runs until the game's first scene is up and waiting for the player.
	public static string Start(string prefsPath, int seed)
	{
		return Capture(() =>
		{
			UnityPlayer.Reset();
			PlayerPrefs.filePath = prefsPath;
			UnityEngine.Random.InitState(seed);
			Resources.root = Path.Combine(AppContext.BaseDirectory, "Resources");
			GameController.SetGameLevel(null);
			UI_GameLevelSelectUI.retryLevel = false;
			UI_GameLevelSelectUI.loadNewLevel = false;
			MNRateUsPopup.current = null;
			ResetStatics();
			if (!subscribed)
			{
				SceneManager.sceneLoaded += (scene, mode) =>
				{
					Console.WriteLine("[scene] " + scene.name);
					Scenes.Build(scene.name);
				};
				subscribed = true;
			}
			SceneManager.LoadScene("Logo");
			UnityPlayer.Frame();
			Settle(0f);
		});
	}

	// Private statics that outlive UnityPlayer.Reset, set as a new process has them: the scene music's timer (it
	// draws from Random, so a seed's boards would depend on an earlier session), the new-day flag, the rate-us threshold, a pending purchase, the sound pool.
	static void ResetStatics()
	{
		const BindingFlags statics = BindingFlags.Static | BindingFlags.NonPublic;
		foreach (string name in new[] { "isPlaying", "time", "waitTime" })
		{
			FieldInfo field = typeof(Cyvotor_SceneAudioPlay).GetField(name, statics);
			field.SetValue(null, Activator.CreateInstance(field.FieldType));
		}
		Cyvotor_SceneAudioPlay.audioSource = null;
		typeof(TimeManager).GetField("_isNewDay", statics).SetValue(null, false);
		typeof(Cyvotor_NativePop).GetField("showCount", statics).SetValue(null, 5);
		typeof(Cyvotor_GameIAP).GetField("isPurchaseing", statics).SetValue(null, false);
		typeof(Cyvotor_GameIAP).GetField("curGoods", statics).SetValue(null, null);
		Cyvotor_GameIAP.onIAPPurchased = null;
		foreach (string name in new[] { "playAudios", "hideAudios" })
			((IList)typeof(Cyvotor_AudioManager).GetField(name, statics).GetValue(null)).Clear();
	}

	// Runs one typed command and returns what it printed.
	public static string Run(string commandLine)
	{
		return Capture(() =>
		{
			string[] words = commandLine.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) return;
			switch (words[0])
			{
				case "click": Click(words); break;
				case "swap": Touch(Cells(words, 2, 2)); break;
				case "tap": Touch(Cells(words, 1, 1)); break;
				case "drag": Touch(Cells(words, 2, 100)); break;
				case "key":
					if (words.Length != 2 || words[1] != "escape") throw new ArgumentException("usage: key escape");
					Input.PressKey(KeyCode.Escape);
					Settle(CommandTime);
					break;
				case "wait":
					if (words.Length != 2) throw new ArgumentException("usage: wait SECONDS");
					UnityPlayer.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
					break;
				case "show": Show(); break;
				case "answer":
					if (words.Length != 2 || Array.IndexOf(new[] { "rate", "decline", "remind" }, words[1]) < 0) throw new ArgumentException("usage: answer rate|decline|remind");
					if (MNRateUsPopup.current == null) throw new InvalidOperationException("no rate-us pop-up is open");
					MNRateUsPopup.current.Answer(words[1]);
					Settle(CommandTime);
					break;
				case "quit": Quit(); break;
				default: throw new ArgumentException("unknown command " + words[0]);
			}
		});
	}

	// click NAME [N]: presses the active button NAME (clones "NAME(Clone)" too); N picks the N-th of them in
	// creation order (level icons and booster slots in their order), else the first.
	static void Click(string[] words)
	{
		if (words.Length < 2 || words.Length > 3) throw new ArgumentException("usage: click NAME [N]");
		List<Button> found = new List<Button>();
		foreach (Button b in Object.FindObjectsOfType<Button>())
			if (b.name == words[1] || b.name == words[1] + "(Clone)") found.Add(b);
		int n = words.Length > 2 ? int.Parse(words[2]) : 1;
		if (n < 1 || n > found.Count) throw new InvalidOperationException("no active button " + words[1] + (words.Length > 2 ? " " + n : ""));
		Button button = found[n - 1];
		if (!button.interactable) Console.WriteLine(button.name + " is greyed out");
		button.onClick.Invoke();
		Settle(CommandTime);
	}

	// As the player quits: every object is destroyed (OnDisable/OnDestroy save what the game saves then).
	static void Quit()
	{
		foreach (GameObject go in Object.FindObjectsOfType<GameObject>(true))
			if (go.transform.parent == null) Object.Destroy(go);
		UnityPlayer.Frame();
	}

	static List<(int x, int y)> Cells(string[] words, int min, int max)
	{
		List<(int x, int y)> cells = new List<(int x, int y)>();
		for (int i = 1; i + 1 < words.Length; i += 2)
			cells.Add((int.Parse(words[i]), int.Parse(words[i + 1])));
		if (cells.Count < min || cells.Count > max || words.Length % 2 == 0) throw new ArgumentException("usage: " + words[0] + " X Y" + (max > 1 ? " X Y" : "") + (max > 2 ? " ..." : ""));
		return cells;
	}

	// A finger on the board: press on the first cell, one frame on each next cell, release on the last.
	static void Touch(List<(int x, int y)> cells)
	{
		GameController game = GameController.inter;
		if (game == null) throw new InvalidOperationException("no board in this scene");
		foreach ((int x, int y) cell in cells)
			if (game.getLatticeMatrix.GetLattice(cell.x, cell.y) == null) throw new ArgumentException("no cell " + cell.x + " " + cell.y);
		for (int i = 0; i < cells.Count; i++)
		{
			Input.SetMouse(ScreenPoint(game, cells[i]), true);
			UnityPlayer.Frame();
		}
		Input.SetMouse(ScreenPoint(game, cells[cells.Count - 1]), false);
		UnityPlayer.Frame();
		Settle(CommandTime);
	}

	static Vector3 ScreenPoint(GameController game, (int x, int y) cell)
	{
		return game.itemCamera.WorldToScreenPoint(game.GetLatticeWorldPosition(cell.x, cell.y));
	}

	static void Settle(float seconds)
	{
		UnityPlayer.Run(seconds);
		float end = Time.time + MaxSettle;
		while (Busy() && Time.time < end) UnityPlayer.Frame();
		UnityPlayer.Frame();
	}

	static bool Busy()
	{
		string scene = SceneManager.GetActiveScene().name;
		if (scene == "Logo" || scene == "Init" || Object.FindObjectsOfType<UI_LoadingUI>().Length > 0) return true;
		if (scene == "Level" && (UI_GameLevelSelectUI.loadNewLevel || UI_GameLevelSelectUI.retryLevel)) return true;
		UI_SpinWheelUI wheel = UI_SpinWheelUI.instance;
		if (wheel != null && wheel.gameObject.activeInHierarchy && wheel.status != UI_SpinWheelUI.SpinWheelStatus.Wait && wheel.status != UI_SpinWheelUI.SpinWheelStatus.Bonus) return true;
		GameController game = GameController.inter;
		if (scene != "Game" || game == null) return false;
		if ((bool)isDoGameBooster.GetValue(game)) return true;
		switch (game.gameStatus)
		{
			case GameStatus.InGaming: return game.gamingStatus != GamingStatus.PlayerInput && game.gamingStatus != GamingStatus.ChooseUseProps;
			case GameStatus.LevelPass: case GameStatus.LevelPassClearing: case GameStatus.LevelLose: case GameStatus.GameOver: return false;
			default: return true;
		}
	}

	// The scene's active texts, the player's stock, and in the Game scene the board (top row first).
	static void Show()
	{
		Console.WriteLine("scene " + SceneManager.GetActiveScene().name + ": lives " + PlayerDataManager.inter.lives
			+ ", coins " + PlayerDataManager.inter.coin + ", gems " + PlayerDataManager.inter.gem);
		foreach (Text text in Object.FindObjectsOfType<Text>())
			if (!string.IsNullOrEmpty(text.text)) Console.WriteLine("  " + text.name + ": " + text.text);
		foreach (GUI_SliderImage slider in Object.FindObjectsOfType<GUI_SliderImage>())
			Console.WriteLine("  " + slider.name + ": " + slider.sliderValue.ToString("0.00", CultureInfo.InvariantCulture));
		GameController game = GameController.inter;
		if (SceneManager.GetActiveScene().name != "Game" || game == null) return;
		GameData data = GameController.gameData;
		Console.WriteLine("moves " + data.gameMoves + (game.gameLevel.levelLimit == GameLevelLimitType.Time ? ", time left " + data.getGameTimeLeft : "")
			+ ", score " + data.gameScore + ", stars " + data.currentStarCount + ", status " + game.gameStatus + "/" + game.gamingStatus);
		LatticeMatrix matrix = game.getLatticeMatrix;
		string[,] names = new string[matrix.xCount, matrix.yCount];
		int width = 1;
		for (int x = 0; x < matrix.xCount; x++)
			for (int y = 0; y < matrix.yCount; y++)
			{
				names[x, y] = CellName(matrix.GetLattice(x, y));
				width = Math.Max(width, names[x, y].Length);
			}
		StringBuilder line = new StringBuilder("    ");
		for (int x = 0; x < matrix.xCount; x++) line.Append(x.ToString().PadRight(width + 1));
		Console.WriteLine(line.ToString().TrimEnd());
		for (int y = matrix.yCount - 1; y >= 0; y--)
		{
			line.Clear().Append(y.ToString().PadLeft(2)).Append("  ");
			for (int x = 0; x < matrix.xCount; x++) line.Append(names[x, y].PadRight(width + 1));
			Console.WriteLine(line.ToString().TrimEnd());
		}
	}

	// The items of a cell, bottom layer first ("." for no cell, "-" for an empty one).
	static string CellName(Lattice lattice)
	{
		if (Lattice.IsNull(lattice)) return ".";
		List<string> items = new List<string>();
		for (int i = 0; i < lattice.layerCount; i++)
		{
			GameObject layer = lattice.GetLayer(i).layerObject;
			GameItem item = layer == null ? null : layer.GetComponent<GameItem>();
			if (item != null && item.item != null) items.Add(item.item.name);
		}
		return items.Count == 0 ? "-" : string.Join("/", items);
	}

	// Runs the action with the console captured; errors become one line ("error: ..."), stack traces are dropped
	// and an exception logged again each frame is counted.
	static string Capture(Action action)
	{
		TextWriter oldOut = Console.Out, oldError = Console.Error;
		StringWriter writer = new StringWriter();
		Console.SetOut(writer);
		Console.SetError(writer);
		try
		{
			action();
		}
		catch (Exception e)
		{
			writer.WriteLine("error: " + e.Message);
		}
		finally
		{
			Console.SetOut(oldOut);
			Console.SetError(oldError);
		}
		StringBuilder result = new StringBuilder();
		string last = null;
		int repeats = 0;
		foreach (string line in writer.ToString().Split('\n'))
		{
			string text = line.TrimEnd('\r');
			if (text.Length == 0 || text.StartsWith("   at ") || text.StartsWith("--- End of")) continue;
			if (text == last && text.Contains("Exception"))
			{
				repeats++;
				continue;
			}
			if (repeats > 0) result.AppendLine("  (repeated " + repeats + " times)");
			result.AppendLine(text);
			last = text;
			repeats = 0;
		}
		if (repeats > 0) result.AppendLine("  (repeated " + repeats + " times)");
		return result.ToString();
	}
}
