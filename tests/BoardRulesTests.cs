/*
 * Checks the board, level and spawn rules through the game's own classes, with level data read
 * from JSON prefabs that the constructor writes into a new temporary Resources folder. xUnit makes
 * a new instance for every test, so each test gets its own folder, three item prefabs, a level
 * manager prefab whose three child levels form two groups, and a "Rules" level. The constructor
 * points the static Resources.root and PlayerPrefs.filePath at that folder, and Dispose deletes
 * it. Items are tied to levels by "$res" links, and levels to groups by "$ref" links. Piece builds
 * inactive board pieces that the GameData tests feed in as loads and deaths.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// Rules of the board, the levels and the level data, through the game's own classes.
// Level data comes from JSON prefabs in a temporary Resources folder, as the game loads it.
public class BoardRulesTests : IDisposable
{
	/// <summary>
	/// The Guid keeps the folders of different tests apart; Dispose removes each one with all its
	/// files.
	/// </summary>
	readonly string dir = Path.Combine(Path.GetTempPath(), "BoardRulesTests_" + Guid.NewGuid().ToString("N"));

	public BoardRulesTests()
	{
		// UnityPlayer.Reset is called both here and in Dispose, so every test starts and ends with
		// the player reset.
		UnityPlayer.Reset();
		Directory.CreateDirectory(Path.Combine(dir, "Resources", "Items"));
		foreach (string item in new[] { "Red", "Blue", "Green" })
			Write("Items/" + item, "{ \"name\": \"" + item + "\", \"active\": true, \"components\": [ { \"type\": \"Item\", \"fields\": {} } ] }");
		// Level 0 is in group 0 with level 1; level 2 is alone in group 1.
		Write("GameLevelManager", @"{ ""name"": ""GameLevelManager"", ""active"": true,
			""components"": [ { ""type"": ""GameLevelManager"", ""fields"": { ""m_levelGroups"": [
				{ ""m_levels"": [ { ""$ref"": ""Level1"" }, { ""$ref"": ""Level2"" } ] },
				{ ""m_levels"": [ { ""$ref"": ""Level3"" } ] } ] } } ],
			""children"": [ " + Level(1, 0) + ", " + Level(2, 1) + ", " + Level(3, 2) + " ] }");
		// Goals: 2 Red and 1 Blue. Spawn: Red without cap, Blue at most 2; Green is queued first.
		Write("Levels/Rules", @"{ ""name"": ""Rules"", ""active"": true, ""components"": [ { ""type"": ""GameLevel"", ""fields"": {
			""m_completeType"": ""PopItem"",
			""m_levelTargets"": [ { ""m_targetItem"": { ""$res"": ""Items/Red"" }, ""m_targetCount"": 2 },
				{ ""m_targetItem"": { ""$res"": ""Items/Blue"" }, ""m_targetCount"": 1 } ],
			""m_spawnItems"": [ { ""m_spawnItem"": { ""$res"": ""Items/Red"" } },
				{ ""m_spawnItem"": { ""$res"": ""Items/Blue"" }, ""m_maxCount"": 2 } ],
			""m_loadItemQueue"": [ { ""$res"": ""Items/Green"" } ] } } ] }");
		// These are static and shared by all tests. Setting filePath also drops any values already
		// loaded, so prefs from an earlier test cannot carry over, and a missing file reads as
		// empty.
		Resources.root = Path.Combine(dir, "Resources");
		PlayerPrefs.filePath = Path.Combine(dir, "prefs.json");
	}

	public void Dispose()
	{
		UnityPlayer.Reset();
		Directory.Delete(dir, true);
	}

	/// <summary>
	/// Level(3, 2), for example, gives a child named "Level3" with m_levelID 2, which the "$ref":
	/// "Level3" entry puts into group 1.
	/// </summary>
	static string Level(int number, int levelID)
	{
		return "{ \"name\": \"Level" + number + "\", \"active\": true, \"components\": [ { \"type\": \"GameLevel\", \"fields\": { \"m_levelID\": " + levelID + " } } ] }";
	}

	void Write(string path, string json)
	{
		string file = Path.Combine(dir, "Resources", path + ".json");
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		File.WriteAllText(file, json);
	}

	/// <summary>
	/// A missing prefab file makes Load return null, so this throws a NullReferenceException
	/// instead of returning null.
	/// </summary>
	static T Load<T>(string path) where T : Component
	{
		return (Resources.Load(path, typeof(GameObject)) as GameObject).GetComponent<T>();
	}

	// A piece on the board; inactive, so it needs no scene (Awake is not run).
	static GameItem Piece(string item, DoItemDeathType deathType)
	{
		GameObject piece = new GameObject(item);
		piece.SetActive(false);
		GameItem gameItem = piece.AddComponent<GameItem>();
		gameItem.item = Load<Item>("Items/" + item);
		gameItem.itemDeathType = deathType;
		// The count label gets a tween and is kept inactive like the piece; it is attached before
		// SetCount(1) is called.
		GameObject countLabel = new GameObject("Count");
		countLabel.SetActive(false);
		gameItem.itemCountTween = countLabel.AddComponent<Cyvotor_TweenRuntime>();
		gameItem.SetCount(1);
		return gameItem;
	}

	/// <summary>
	/// Comparing a tuple makes a failure report both coordinates at once.
	/// </summary>
	static void AssertAt(Lattice lattice, int x, int y)
	{
		Assert.NotNull(lattice);
		Assert.Equal((x, y), (lattice.x, lattice.y));
	}

	[Fact]
	public void NeighboursFollowTheDirectionsAndStopAtTheEdges()
	{
		// A 3 by 4 board has x from 0 to 2 and y from 0 to 3, so (3, 0) and (0, 4) are off the
		// board.
		LatticeMatrix board = new LatticeMatrix();
		board.CreateLattices(3, 4);

		AssertAt(board.GetLattice(1, 1), 1, 1);
		// y grows upwards (spawn lattices are at the top).
		AssertAt(board.GetLattice(1, 1, LatticeMatrixDirection.Up), 1, 2);
		AssertAt(board.GetLattice(1, 1, LatticeMatrixDirection.Down), 1, 0);
		AssertAt(board.GetLattice(1, 1, LatticeMatrixDirection.Left), 0, 1);
		AssertAt(board.GetLattice(1, 1, LatticeMatrixDirection.Right), 2, 1);
		AssertAt(board.GetLattice(1, 1, LatticeMatrixDirection.UpLeft), 0, 2);
		AssertAt(board.GetLattice(1, 1, LatticeMatrixDirection.UpRight), 2, 2);
		AssertAt(board.GetLattice(1, 1, LatticeMatrixDirection.DownLeft), 0, 0);
		AssertAt(board.GetLattice(1, 1, LatticeMatrixDirection.DownRight), 2, 0);
		// This overload steps from a lattice object instead of from coordinates.
		AssertAt(board.GetLattice(board.GetLattice(2, 3), LatticeMatrixDirection.Left), 1, 3);

		Assert.Null(board.GetLattice(-1, 0));
		Assert.Null(board.GetLattice(3, 0));
		Assert.Null(board.GetLattice(0, 4));
		Assert.Null(board.GetLattice(0, 0, LatticeMatrixDirection.DownLeft));
		Assert.Null(board.GetLattice(2, 3, LatticeMatrixDirection.UpRight));
		// A null start lattice is expected to give null, not to throw.
		Assert.Null(board.GetLattice(null, LatticeMatrixDirection.Up));
	}

	[Fact]
	public void SideLatticesAreTheFourOrEightNeighboursOnTheBoard()
	{
		LatticeMatrix board = new LatticeMatrix();
		board.CreateLattices(3, 3);

		// At the centre of a 3 by 3 board, the expected counts are 4 neighbours without diagonals
		// and 8 with them.
		Assert.Equal(4, board.GetSideLattice(1, 1, true).Count);
		Assert.Equal(8, board.GetSideLattice(1, 1, false).Count);
		Assert.Equal(2, board.GetSideLattice(0, 0, true).Count);
		// With the default argument the corner is expected to have 3 neighbours (right, up and
		// up-right), so the default includes diagonals.
		Assert.Equal(3, board.GetSideLattice(0, 0).Count);
		Assert.DoesNotContain(board.GetLattice(2, 2), board.GetSideLattice(1, 1, true));

		// Callers remove entries from the list they get, and match matrices hold null cells.
		board.GetSideLattice(1, 1, true).Clear();
		// Each call must return a new list, because clearing the earlier one has no effect on it.
		Assert.Equal(4, board.GetSideLattice(1, 1, true).Count);
		board.SetLattice(1, 0, null);
		// With (1, 0) set to null, the corner's only remaining side neighbour is (0, 1).
		Assert.Equal(new[] { board.GetLattice(0, 1) }, board.GetSideLattice(0, 0, true));
	}

	[Fact]
	public void LevelProgressIsKeptAcrossARestart()
	{
		GameLevelManager manager = Load<GameLevelManager>("GameLevelManager");
		GameLevel first = manager.GetGroup(0).GetLevel(0);
		GameLevel second = manager.GetGroup(0).GetLevel(1);
		// With an empty prefs file, only the first level starts unlocked.
		first.LoadData();
		second.LoadData();
		Assert.True(first.isUnlock);
		Assert.False(second.isUnlock);

		first.SetStar(2);
		// A lower star count must not overwrite the best one, so 2 is expected after the restart.
		first.SetStar(1);
		first.UnlockNextLevel();
		first.AddPlayCount();
		first.AddPlayCount();

		// A restarted game: new objects, prefs read back from the file.
		UnityPlayer.Reset();
		string restarted = Path.Combine(dir, "restarted.json");
		// The copy is read under a new path because setting filePath forces the values to be
		// reloaded from disk.
		File.Copy(PlayerPrefs.filePath, restarted);
		PlayerPrefs.filePath = restarted;
		manager = Load<GameLevelManager>("GameLevelManager");
		first = manager.GetGroup(0).GetLevel(0);
		second = manager.GetGroup(0).GetLevel(1);
		GameLevel third = manager.GetGroup(1).GetLevel(0);
		first.LoadData();
		second.LoadData();
		third.LoadData();

		Assert.Equal(2, first.starCount);
		// The manager's total is 2 because only the first level has stars.
		Assert.Equal(2, manager.getStarCount);
		Assert.Equal(2, first.GetPlayCount());
		Assert.True(second.isUnlock);
		Assert.False(third.isUnlock);
		Assert.Same(second, first.NextLevel());
		// NextLevel is expected to cross from the end of group 0 into group 1, and to give null
		// after the last level.
		Assert.Same(third, second.NextLevel());
		Assert.Null(third.NextLevel());
	}

	[Fact]
	public void SpawnTakesTheQueuedItemFirstThenKeepsToMaxCount()
	{
		GameData data = new GameData(Load<GameLevel>("Levels/Rules"));
		Item red = Load<Item>("Items/Red");
		Item blue = Load<Item>("Items/Blue");

		// Green is queued, so it comes first even though it is not in the spawn list.
		Assert.Same(Load<Item>("Items/Green"), data.GetCanLoadItemInfo().spawnItem);

		// Blue reaches its cap of 2; Red has no cap (0).
		UnityEngine.Random.InitState(1);
		GameItem blueOnBoard = Piece("Blue", DoItemDeathType.Player);
		data.OnItemLoad(blueOnBoard);
		data.OnItemLoad(Piece("Blue", DoItemDeathType.Player));
		for (int i = 0; i < 5; i++)
			data.OnItemLoad(Piece("Red", DoItemDeathType.Player));
		// With two Blue pieces loaded, Blue is at its cap of 2, so 30 draws in a row must all be
		// Red.
		for (int i = 0; i < 30; i++)
			Assert.Same(red, data.GetCanLoadItemInfo().spawnItem);

		// Once one Blue dies, Blue is under its cap again, and it must show up at least once in 30
		// seeded draws.
		data.OnItemDie(blueOnBoard);
		bool blueAgain = false;
		for (int i = 0; i < 30; i++)
			blueAgain |= data.GetCanLoadItemInfo().spawnItem == blue;
		Assert.True(blueAgain);
	}

	[Fact]
	public void OnlyThePlayersPopsCountTowardTheGoals()
	{
		GameData data = new GameData(Load<GameLevel>("Levels/Rules"));

		data.OnItemDie(Piece("Red", DoItemDeathType.Player));
		// The target string has the form popped/target, so one of two Red pops reads "1/2".
		Assert.Equal("1/2", data.GetTargetItemString(0));
		data.OnItemDie(Piece("Red", DoItemDeathType.Player));
		Assert.True(data.GetTargetItemCompose(0));
		Assert.False(data.IsGameLevelComplete);

		// A Blue that dies by ItemSelf is not counted, so the level stays incomplete until a
		// player pop.
		data.OnItemDie(Piece("Blue", DoItemDeathType.ItemSelf));
		Assert.False(data.IsGameLevelComplete);
		data.OnItemDie(Piece("Blue", DoItemDeathType.Player));
		Assert.True(data.IsGameLevelComplete);
	}
}
