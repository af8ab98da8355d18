using System;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The jobs that end a level or spend the player's stock, driven by typed commands.
public class OutcomeJobsTests : HostSession
{
	// First launch, seed 510: three wins of level 1 in a row; the first leaves 16 moves, whose clearing takes over 30 s.
	const string Win1 = "2 3 3 3;3 4 3 5;1 0 1 1;2 3 3 3", Win2 = "2 3 3 3;1 0 1 1;2 1 3 1;2 2 2 3", Win3 = "2 3 3 3;1 0 1 1;1 4 2 4";
	// Later launch, seed 7: lines of 3 on level 4 (Line, 15 moves, goal 20 Blue) well short of the goal; 15, then 5 more.
	const string Lines = "4 6 5 6 6 6;0 5 1 5 2 4;2 4 2 5 2 6;1 4 2 5 3 6;3 5 3 6 4 5;5 6 5 5 6 4;3 5 4 4 5 5;2 4 2 5 3 6;1 6 2 5 3 6;2 5 2 6 3 6;2 6 3 6 4 5;0 3 1 2 2 2;2 4 3 3 4 3;1 6 2 5 2 6;2 5 3 6 4 5";
	const string MoreLines = "2 3 3 2 4 2;3 6 4 5 4 4;6 3 5 2 6 1;1 6 1 5 2 5;3 6 2 5 3 4";

	string Moves(string command, string list) => Run(Array.ConvertAll(list.Split(';'), s => command + " " + s));

	// A later launch with these values saved, on to the map.
	void ToMap(params (string key, object value)[] saved)
	{
		Relaunch(saved);
		Run("click StartButton");
	}

	static int Saved(string key) => PlayerPrefs.GetInt(key);
	static GameData Data => GameController.gameData;
	static GameStatus Status => GameController.inter.gameStatus;

	[Fact]
	public void J19_MovesRunOutThenTheContinueOfferShows()
	{
		ToMap(("GameLevel_Unlock_3", 1));
		Run("click LevelIcon 4", "click PlayButton");
		Assert.Equal(15, Data.gameMoves);
		Moves("drag", Lines.Substring(0, Lines.LastIndexOf(';')));
		Assert.Equal((1, GameStatus.InGaming), (Data.gameMoves, Status));
		string shown = Moves("drag", Lines.Substring(Lines.LastIndexOf(';') + 1)) + Run("show");
		Assert.Equal((0, GameStatus.LevelLose), (Data.gameMoves, Status));
		Assert.Contains("ContinueOffer: X5 Moves", shown);
		Assert.Equal(5, PlayerDataManager.inter.lives);
	}

	[Fact]
	public void J20_TimeRunsFromTheFirstTouchAndRunningOutLosesTheLevel()
	{
		ToMap(("GameLevel_Unlock_2", 1));
		Run("click LevelIcon 3", "click PlayButton", "wait 5");
		Assert.Equal(60, Data.getGameTimeLeft);
		Run("swap 0 0 1 0", "wait 30");
		Assert.InRange(Data.getGameTimeLeft, 27, 30);
		Assert.Contains("LimitLeft: 0", Run("wait 31", "show"));
		// The game checks the limit when a move ends.
		Assert.Contains("ContinueOffer: Time +15", Run("swap 0 0 1 0", "show"));
		Assert.Equal(GameStatus.LevelLose, Status);
	}

	[Fact]
	public void J24_AWinGrantsRewardsSavesStarsUnlocksAndOffersRestartCloseNext()
	{
		Start(510);
		// The win screen comes straight after the winning move, once the leftover moves are cleared.
		Assert.Contains("WinLevel: Level:1", Moves("swap", Win1) + Run("show"));
		Assert.Equal(GameStatus.LevelPass, Status);
		// Level 1's rewards: 50 coins always, others by chance.
		Assert.Equal((50, 3, 1), (Saved("PlayerCoin"), Saved("GameLevel_Star_0"), Saved("GameLevel_Unlock_1")));

		Assert.Contains("[scene] Game", Run("click WinRestartButton"));
		Assert.Equal(20, Data.gameMoves);
		Moves("swap", Win2);
		string shown = Run("click WinCloseButton", "show");
		Assert.Contains("scene Level", shown);
		Assert.DoesNotContain("LevelTitle", shown);
		Run("click LevelIcon 1", "click PlayButton");
		Moves("swap", Win3);
		Assert.Contains("LevelTitle: LEVEL:2", Run("click WinNextButton", "show"));
	}

	// The video's moves variant is in J26_OutOfMovesAfterAContinueTheLevelIsLostALifeTakenAndRetryReopensIt.
	[Fact]
	public void J25_TheContinueOfferSellsTimeForGemsOrAVideoAndSendsThePoorToTheCoinStore()
	{
		ToMap(("GameLevel_Unlock_2", 1), ("PlayerGem", 100));
		string[] timeOut = { "swap 0 0 1 0", "wait 61", "swap 0 0 1 0" };
		Run("click LevelIcon 3", "click PlayButton");
		Run(timeOut);
		Run("click ContinueBuyButton");
		Assert.Equal(0, Saved("PlayerGem"));
		Assert.InRange(Data.getGameTimeLeft, 13, 15);
		Assert.Equal(GameStatus.InGaming, Status);

		Run("click PauseButton", "click PauseRestartButton");
		Run(timeOut);
		Assert.Contains("CoinGoods1", Run("click ContinueBuyButton", "show"));
		Assert.Equal(GameStatus.LevelLose, Status);
		Assert.Contains("[ads] video", Run("click CoinStoreClose", "click ContinueVideoButton"));
		Assert.InRange(Data.getGameTimeLeft, 13, 15);
		Assert.Equal((GameStatus.InGaming, 1), (Status, Saved("Player_VideoGetMoves")));
	}

	[Fact]
	public void J26_OutOfMovesAfterAContinueTheLevelIsLostALifeTakenAndRetryReopensIt()
	{
		ToMap(("GameLevel_Unlock_3", 1));
		Run("click LevelIcon 4", "click PlayButton");
		Moves("drag", Lines);
		Run("click ContinueVideoButton");
		Assert.Equal((5, GameStatus.InGaming), (Data.gameMoves, Status));
		// The offer comes once a level.
		string shown = Moves("drag", MoreLines) + Run("show");
		Assert.DoesNotContain("ContinueOffer", shown);
		Assert.Contains("LoseLevel: Level:4", shown);
		Assert.Equal(4, Saved("PlayerLives"));
		Assert.Contains("LevelTitle: LEVEL:4", Run("click LoseRetryButton", "show"));
	}

	[Fact]
	public void J27_PauseResumesRestartsForFreeAndQuitsToTheMapForALife()
	{
		Start();
		Run("swap 1 0 1 1");
		Assert.Equal(19, Data.gameMoves);
		Assert.Contains("PauseLevel: Level:1", Run("click PauseButton", "show"));
		Assert.DoesNotContain("PauseLevel", Run("click PausePlayButton", "show"));
		Assert.Contains("PauseLevel", Run("key escape", "show"));
		Run("click PauseRestartButton");
		Assert.Equal((20, 5), (Data.gameMoves, Saved("PlayerLives")));

		Assert.Contains("AlertInfo: Quit this level?", Run("click PauseButton", "click PauseHomeButton", "show"));
		Assert.Contains("scene Game", Run("click AlertCancelButton", "show"));
		Assert.Equal(5, Saved("PlayerLives"));
		Assert.Contains("scene Level", Run("click PauseHomeButton", "click AlertOkButton", "show"));
		Assert.Equal(4, Saved("PlayerLives"));
	}

	[Fact]
	public void J28_ABoosterClearsItsRowForNoMoveAndWithNoneLeftOpensTheStore()
	{
		Start();
		Run("click BoosterSlot 2");
		Assert.Equal(GamingStatus.ChooseUseProps, GameController.inter.gamingStatus);
		Run("tap 0 0");
		Assert.Equal((1, 20), (Saved("GameBoosterOwnCountHorizontal"), Data.gameMoves));
		// Row 0 of the preset board holds 3 Red, the goal.
		Assert.True(Data.GetGamingLevelTarget(0).playerGetCount >= 3);
		// Row 3 holds the Bomb that the first use left: the next command sees the board after its blast too.
		Run("click BoosterSlot 2", "tap 3 3");
		Assert.DoesNotContain("-", string.Join(" ", Rows()).Split(' '));
		Assert.Equal(0, Saved("GameBoosterOwnCountHorizontal"));
		Assert.Contains("BoosterGoods1", Run("click BoosterSlot 2", "show"));
		Assert.Equal(GamingStatus.PlayerInput, GameController.inter.gamingStatus);
	}

	[Fact]
	public void J29_TheStoreSellsForGemsAndSendsThePoorViaAnAlertToTheCoinStore()
	{
		ToMap(("PlayerGem", 50));
		Assert.Contains("PurchaseCount: 3", Run("click StoreButton", "click BoosterBuy1", "show"));
		Assert.Equal((20, 5), (Saved("PlayerGem"), Saved("GameBoosterOwnCountClearLattice")));
		Assert.Contains("AlertInfo: Not enough gems", Run("click BoosterBuy1", "show"));
		Assert.Contains("CoinGoods1", Run("click AlertOkButton", "show"));
		Assert.Equal((20, 5), (Saved("PlayerGem"), Saved("GameBoosterOwnCountClearLattice")));
	}

	// A refused purchase reaches the store: the fail pop-up shows and the next purchase goes to billing again.
	[Fact]
	public void J30_AnUnpaidPurchaseGrantsNothing()
	{
		ToMap(("PlayerLives", 4));
		// Too few gems for the lives: the coin store opens.
		string shown = Run("click MoreLivesButton", "click BuyFullLivesButton", "click CoinBuy1", "show");
		Assert.Contains("refused: not paid", shown);
		Assert.Contains("PurchaseFailed: Purchase failed", shown);
		Assert.Contains("refused: not paid", Run("click CoinBuy2"));
		Assert.Equal((0, 0, 4), (Saved("PlayerGem"), Saved("PlayerCoin"), Saved("PlayerLives")));
	}

	[Fact]
	public void J31_NoLivesOpenTheLivesStoreWhichSellsAFullSetForGemsAndOneAVideoToADailyLimit()
	{
		ToMap(("PlayerLives", 0), ("PlayerGem", 100));
		Assert.Contains("FullLivesPrice: X100", Run("click LevelIcon 1", "click PlayButton", "show"));
		Run("click BuyFullLivesButton");
		Assert.Equal((5, 0), (Saved("PlayerLives"), Saved("PlayerGem")));

		ToMap(("PlayerLives", 3), ("Player_VideoGetLives", 9));
		Run("click MoreLivesButton", "click WatchVideoLivesButton");
		Assert.Equal((4, 10), (Saved("PlayerLives"), Saved("Player_VideoGetLives")));
		Assert.DoesNotContain("[ads] video", Run("click MoreLivesButton", "click WatchVideoLivesButton"));
		Assert.Equal(4, Saved("PlayerLives"));
	}

	// Each spin grants the prize it shows ("X<count>"); the stock sums the saved counts.
	[Fact]
	public void J32_TheWheelSpinsFreeThenForAVideoThenForGems()
	{
		ToMap(("Player_SpinWheelCount", 1), ("PlayerGem", 10));
		int stock = Stock();
		string shown = Run("click SpinButton", "click SpinFreeButton", "show");
		Assert.Equal(0, Saved("Player_SpinWheelCount"));
		Assert.Equal(stock - 1 + Prize(shown), stock = Stock());
		shown = Run("click SpinBonusOkButton", "click SpinVideoButton", "show");
		Assert.Contains("[ads] video", shown);
		Assert.Equal(1, Saved("Player_VideoGetSpinWheel"));
		Assert.Equal(stock + Prize(shown), stock = Stock());
		shown = Run("click SpinBonusOkButton", "click SpinBuyButton", "show");
		Assert.Equal(stock - 10 + Prize(shown), Stock());
		Assert.Contains("CoinGoods1", Run("click SpinBonusOkButton", "click SpinBuyButton", "show"));
	}

	static int Prize(string shown) => int.Parse(Regex.Match(shown, @"SpinBonusCount: X(\d+)").Groups[1].Value);

	static int Stock()
	{
		int sum = 0;
		foreach (string key in new[] { "PlayerCoin", "PlayerGem", "PlayerLives", "Player_SpinWheelCount" })
			sum += Saved(key);
		foreach (string booster in new[] { "ClearLattice", "Horizontal", "Vertical", "XCross", "ColorPop" })
			sum += Saved("GameBoosterOwnCount" + booster);
		return sum;
	}
}
