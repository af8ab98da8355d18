/*
 * Tests launches and the screens reached from Home, all driven through HostSession: each test
 * starts the game from its own prefs file, clicks through the screens with commands, and checks
 * the printed output, PlayerPrefs and the manager singletons. Between launches a test quits, edits
 * saved keys with Save or by rewriting the file, and starts again, so the launch code reads the
 * edited values. Rules that depend on time are tested by saving past timestamps made with Ago
 * instead of waiting.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The meta jobs: launches, daily reset, lives, the map, choosing and starting a level,
// settings, language, rank, ads, rate-us and analytics. Between launches the saved game is changed as the
// clock (DateTime.Now) and earlier play would have left it. No test for the Facebook button (an empty handler).
public class MetaJobsTests : HostSession
{
	/// <summary>
	/// Returns the time the given number of minutes before now, in the invariant format. For
	/// example, Ago(75) gives the moment 75 minutes ago.
	/// </summary>
	static string Ago(double minutes) => DateTime.Now.AddMinutes(-minutes).ToString(CultureInfo.InvariantCulture);

	static PlayerDataManager.PlayerNewDayData Daily => PlayerDataManager.inter.playerNewDayData;

	[Fact]
	public void FirstLaunchPlaysLevel1WithFiveLivesAndTwoOfEachBoosterLaterLaunchesGoHome()
	{
		// The prefs file does not exist yet, so this is a first launch, and it goes straight into
		// the first level, whose levelID is 0.
		string first = Start();
		Assert.Contains("[scene] Game", first);
		Assert.DoesNotContain("[scene] Home", first);
		Assert.Equal(0, GameController.getGameLevel.levelID);
		Assert.Equal(5, PlayerDataManager.inter.lives);
		Assert.Equal(2, Daily.spinWheelCount);
		foreach (string booster in new[] { "ClearLattice", "Horizontal", "Vertical", "XCross", "ColorPop" })
			Assert.Equal(2, PlayerPrefs.GetInt("GameBoosterOwnCount" + booster));
		Run("quit");

		// Later launches go Home with the saved stock.
		Save(("GameBoosterOwnCountColorPop", 5));
		Assert.EndsWith("[scene] Home", Start().Trim());
		Assert.Equal(5, PlayerDataManager.inter.lives);
		GameBoosterManager boosters = ((GameObject)Resources.Load("Settings/GameBoosterManager")).GetComponent<GameBoosterManager>();
		// Index 4 is the ColorPop booster, the one given a count of 5 above.
		Assert.Equal(5, boosters.GetBooster(4).playerOwnCount);

		// A save that holds no count for a booster keeps the starting two.
		Run("quit");
		// The rewritten save has no booster counts at all, so each booster falls back to its
		// starting value.
		File.WriteAllText(prefs, "{ \"FirstOpened\": \"IsOpened\", \"PlayerLives\": 5 }");
		Start();
		boosters = ((GameObject)Resources.Load("Settings/GameBoosterManager")).GetComponent<GameBoosterManager>();
		Assert.Equal(2, boosters.GetBooster(4).playerOwnCount);
	}

	[Fact]
	public void DailyCountersResetOnlyWhen24HoursHavePassedSinceTheLastOpen()
	{
		// Yesterday's free spins and video lives used up, last opened 23 hours ago: not a new day yet.
		Relaunch(("Player_SpinWheelCount", 0), ("Player_VideoGetLives", 10), ("LastOpenAppTime", Ago(23 * 60)));
		Assert.Equal(0, Daily.spinWheelCount);
		Assert.Equal(10, Daily.videoGetLives);
		Run("quit");
		Save(("LastOpenAppTime", Ago(25 * 60)));
		Start();
		Assert.Equal(2, Daily.spinWheelCount);
		Assert.Equal(0, Daily.videoGetLives);
		Assert.Equal(2, PlayerPrefs.GetInt("Player_SpinWheelCount"));
	}

	[Fact]
	public void TheSavedTimesStillReadAfterTheDeviceLanguageChanges()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		try
		{
			// The game saves its timestamps under a Korean culture and reads them back under US
			// English. A save written in one culture must still parse in another.
			CultureInfo.CurrentCulture = new CultureInfo("ko-KR");
			Relaunch(("PlayerLives", 2));
			Run("quit");
			CultureInfo.CurrentCulture = new CultureInfo("en-US");
			Assert.EndsWith("[scene] Home", Start().Trim());
			Assert.Equal(2, PlayerDataManager.inter.lives);
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}
	}

	[Fact]
	public void ALifeComesBackForEachWhole30MinutesUpToFive()
	{
		// 75 minutes: two lives; the clock restarts now, the 15 minutes over are dropped.
		Relaunch(("PlayerLives", 2), ("LastGetLivesTime", Ago(75)));
		Assert.Equal(4, PlayerDataManager.inter.lives);
		Assert.Equal(4, PlayerPrefs.GetInt("PlayerLives"));
		Assert.Matches("LivesTimer: (30:00|29:5)", Run("click StartButton", "show"));
		Run("quit");
		// 600 minutes would add 20 lives, but the count stops at 5 and the timer shows FULL.
		Save(("PlayerLives", 1), ("LastGetLivesTime", Ago(600)));
		Start();
		Assert.Equal(5, PlayerDataManager.inter.lives);
		Assert.Contains("LivesTimer: FULL", Run("click StartButton", "show"));
	}

	[Fact]
	public void TheMapShowsTheStockAndEveryLevelAndGoesBackHome()
	{
		Relaunch(("PlayerCoin", 120), ("PlayerGem", 35), ("PlayerLives", 3));
		string map = Run("click StartButton", "show");
		Assert.Contains("[scene] Level", map);
		foreach (string text in new[] { "Coins: 120", "Gems: 35", "Lives: 3" }) Assert.Contains(text, map);
		Assert.Equal(8, Regex.Matches(map, "LevelNumber: ").Count);
		Assert.Contains("[scene] Home", Run("click HomeButton"));
	}

	[Fact]
	public void TheStorePageButtonOpensTheAppStorePage()
	{
		Relaunch();
		Assert.Contains("OpenURL itms-apps://itunes.apple.com/", Run("click StorePageButton"));
	}

	[Fact]
	public void AnUnlockedLevelIconShowsItsGoalStarsAndBoostersALockedOneNothing()
	{
		// The save keys count from 0: GameLevel_Unlock_1 unlocks level icon 2, and
		// GameLevel_Star_1 gives it 2 stars. With ClearLattice at 0, the popup shows no count for
		// booster slot 1.
		Relaunch(("GameLevel_Unlock_1", 1), ("GameLevel_Star_1", 2), ("GameBoosterOwnCountClearLattice", 0));
		Run("click StartButton");
		Assert.DoesNotContain("LevelTitle", Run("click LevelIcon 3", "show"));
		string popup = Run("click LevelIcon 2", "show");
		Assert.Equal(1, GameController.getAssetGameLevel.levelID);
		foreach (string text in new[] { "LevelTitle: LEVEL:2", "TargetCount: 8", "LevelBooster2Count: 2" }) Assert.Contains(text, popup);
		Assert.DoesNotContain("LevelBooster1Count", popup);
		Assert.NotNull(GameObject.Find("LevelTargetStar2"));
		Assert.Null(GameObject.Find("LevelTargetStar3"));
		// A booster the player has none of opens the booster store.
		Assert.Contains("BoosterGoods1: 3 x Hammer", Run("click LevelBooster1", "show"));
	}

	[Fact]
	public void PlayStartsTheChosenLevelWithoutTakingALife()
	{
		Relaunch(("GameLevel_Unlock_1", 1), ("PlayerLives", 1));
		Assert.Contains("[scene] Game", Run("click StartButton", "click LevelIcon 2", "click PlayButton"));
		Assert.Equal(1, GameController.inter.gameLevel.levelID);
		Assert.Equal(15, GameController.gameData.gameMoves);
		// Starting a level leaves the single life untouched.
		Assert.Equal(1, PlayerDataManager.inter.lives);
	}

	[Fact]
	public void WithNoLivesPlayOpensTheLivesStoreInstead()
	{
		Relaunch(("PlayerLives", 0));
		string store = Run("click StartButton", "click LevelIcon 1", "click PlayButton", "show");
		Assert.DoesNotContain("[scene] Game", store);
		Assert.Contains("FullLivesPrice: X100", store);
	}

	[Fact]
	public void TheIntroShowsTheLimitThenStartsTheGameWithGoalsAndBoosters()
	{
		string game = Start() + Run("show");
		Assert.Equal(GameStatus.InGaming, GameController.inter.gameStatus);
		Assert.Null(GameObject.Find("LevelIntro"));
		// FindObjectsOfType with true also finds inactive objects; the intro's limit label is
		// needed here because the intro has already closed.
		Assert.Equal("20", Array.Find(UnityEngine.Object.FindObjectsOfType<Text>(true), t => t.name == "IntroLimit").text);
		Assert.Contains("TargetCount: 10", game);
		// The goal icon's picture (the host's blank "UI" child) is revealed.
		Assert.NotNull(GameObject.Find("TargetIcon.UI"));
		// The game begins with four booster slots, each holding 2.
		Assert.Equal(4, Regex.Matches(game, "BoosterSlotCount: 2").Count);
	}

	[Fact]
	public void MusicAndSoundSwitchedOffInTheGameStayOffAfterARestartUntilSwitchedOnInTheSettings()
	{
		Start();
		Run("click PauseButton", "click PauseMusicButton", "click PauseSoundButton");
		Assert.True(Cyvotor_AudioManager.musiceOff);
		Assert.True(Cyvotor_AudioManager.soundOff);
		Run("quit");
		Assert.Equal("True", PlayerPrefs.GetString("AudionSetting_MusiceOff"));
		Assert.Equal("True", PlayerPrefs.GetString("AudionSetting_SoundOff"));

		Start();
		Run("click StartButton", "click SettingButton");
		// A slider value of 0 shows that the saved music switch was read back as off.
		Assert.Equal(0f, GameObject.Find("MusicSlider").GetComponent<Slider>().value);
		Run("click MusicSlider", "click SoundSlider");
		Assert.False(Cyvotor_AudioManager.musiceOff);
		Assert.False(Cyvotor_AudioManager.soundOff);
	}

	[Fact]
	public void TextsShowTheirEnglishEntryOnAnEnglishDevice()
	{
		// No runtime switch: the device language (English in the stand-in) picks each text's entry.
		Relaunch();
		Assert.Contains("BoosterGoods2: 3 x Row Broom", Run("click StartButton", "click StoreButton", "show"));
	}

	[Fact]
	public void TheRankPanelShowsTheStarsEarnedAndSlidesAwayOnTheSecondPress()
	{
		Relaunch(("GameLevel_Star_0", 3), ("GameLevel_Star_1", 2));
		// 3 stars from level 1 plus 2 from level 2 give 5.
		Assert.Contains("RankYourStars: 5", Run("click StartButton", "click RankButton", "show"));
		// No rows: the stand-in's Google Play is never signed in.
		Assert.Null(GameObject.Find("RankRow"));
		Run("click RankButton");
		Assert.Null(GameObject.Find("RankPanel"));
	}

	[Fact]
	public void AdsAreReadyAfterLaunchAndEachPauseShowsAnInterstitial()
	{
		Start();
		Assert.True(Cyvotor_GoogleMobileAd.isInited);
		Assert.True(Cyvotor_GoogleMobileAd.videoIsReady);
		Assert.Contains("[ads] interstitial shown", Run("click PauseButton"));
		Assert.Contains("[ads] interstitial shown", Run("click PausePlayButton", "click PauseButton"));
	}

	[Fact]
	public void TheFifthOpenOfHomeAsksForARatingUntilThePlayerRates()
	{
		string opens = Relaunch();
		// Relaunch and these three loops open Home four times, with no popup; the next open is the
		// fifth.
		for (int i = 0; i < 3; i++) opens += Run("click StartButton", "click HomeButton");
		Assert.DoesNotContain("[popup]", opens);
		Assert.Contains("[popup] Rate this game", Run("click StartButton", "click HomeButton"));
		Run("answer rate");
		// Answering rate saves NativePopClose as 1, and no later open shows the popup.
		Assert.Equal(1, PlayerPrefs.GetInt("NativePopClose"));
		Assert.DoesNotContain("[popup]", Run("click StartButton", "click HomeButton"));
	}

	[Fact]
	public void WinningALevelReportsItsPlayCount()
	{
		Start();
		// With seed 7, these five swaps clear the first level's goal. This is its first play, so
		// the count reported is 1.
		string win = Run("swap 1 0 1 1", "swap 0 2 1 2", "swap 0 4 1 4", "swap 1 3 1 4", "swap 1 1 1 2");
		Assert.Equal(GameStatus.LevelPass, GameController.inter.gameStatus);
		Assert.Contains("[analytics] Level:0 PlayCount=1", win);
	}
}
