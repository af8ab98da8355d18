using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The gameplay jobs played through the host's commands with seed 7.
// Levels: 1 Match (preset 6x6), 2 tutorial, 4 Line, 5 hidden map, 6 creature, 7 obstacles (8x8), 8 reshuffle.
public class GameplayJobsTests : HostSession
{
	static GameData Data { get { return GameController.gameData; } }

	// A later launch with level N unlocked: Home -> map -> level N -> play.
	void Open(int level)
	{
		File.WriteAllText(prefs, "{ \"FirstOpened\": \"IsOpened\", \"PlayerLives\": 5, \"GameLevel_Unlock_" + (level - 1) + "\": 1 }");
		Start();
		Run("click StartButton", "click LevelIcon " + level, "click PlayButton");
		Assert.Equal(GameStatus.InGaming, GameController.inter.gameStatus);
		Assert.Equal(level - 1, GameController.inter.gameLevel.levelID);
	}

	static string Cell(string[] rows, int x, int y)
	{
		return rows[y].Split(' ')[x];
	}

	static GameItem Item(int x, int y)
	{
		Lattice lattice = GameController.inter.getLatticeMatrix.GetLattice(x, y);
		return lattice.GetLayer(lattice.layerCount - 1).layerObject.GetComponent<GameItem>();
	}

	[Fact]
	public void Job08_the_first_level_loads_its_preset_cells_limits_goal_and_ground()
	{
		Start();
		Assert.Equal(new[] {
			"Red Blue Red Yellow Green Red",
			"Blue Red Yellow Blue Yellow Yellow",
			"Yellow Green Yellow Yellow Green Green",
			"Yellow Red Blue Red Green Blue",
			"Blue Yellow Red Blue Blue Yellow",
			"Green Yellow Red Blue Red Yellow" }, Rows());
		Assert.Equal(20, Data.gameMoves);
		Assert.Contains("TargetCount: 10", Run("show"));
		// One ground tile a cell, in a checkerboard, with borders only on the board's outer edges.
		GameGround[] grounds = Object.FindObjectsOfType<GameGround>();
		Assert.Equal(36, grounds.Length);
		foreach (GameGround ground in grounds)
		{
			int x = Mathf.RoundToInt(ground.transform.localPosition.x / 128), y = Mathf.RoundToInt(ground.transform.localPosition.y / 128);
			Assert.Equal(Math.Abs(x - y) % 2 == 1, ground.colorGround.color.Equals(Color.white));
			Assert.Equal(x == 0, ground.leftSide.gameObject.activeSelf);
			Assert.Equal(y == 5, ground.upSide.gameObject.activeSelf);
			Assert.False(ground.hideMapObj.activeSelf);
		}
	}

	[Fact]
	public void Job09_a_swap_making_three_costs_a_move_scores_and_refills_and_one_without_swaps_back_for_free()
	{
		Start();
		string[] before = Rows();
		Run("swap 0 0 1 0", "swap 0 0 2 0"); // Red with Blue makes no line; (2,0) is not a neighbour.
		Assert.Equal(before, Rows());
		Assert.Equal(20, Data.gameMoves);

		Run("swap 0 2 1 2"); // Yellow to (1,2): three Yellows in row 2.
		string[] rows = Rows();
		Assert.Equal(19, Data.gameMoves);
		Assert.Equal(60, Data.gameScore);
		// The three Yellows are gone, columns 1-3 fell one row and got a new item on top.
		Assert.Equal(new[] { before[0], before[1],
			"Green Red Blue Red Green Green",
			"Yellow Yellow Red Blue Green Blue",
			"Blue Yellow Red Blue Blue Yellow" }, rows.Take(5));
		Assert.Matches(@"^Green (Red|Yellow|Green|Blue) (Red|Yellow|Green|Blue) (Red|Yellow|Green|Blue) Red Yellow$", rows[5]);
	}

	[Fact]
	public void Job09_a_drop_asked_again_during_its_start_delay_moves_on_until_it_lands()
	{
		Start();
		GameItem piece = Item(0, 0);
		Vector3 from = piece.transform.localPosition;
		piece.AddMovePosition(from + new Vector3(0, 128, 0));
		piece.AddMovePosition(from + new Vector3(0, 1280, 0));
		piece.StartMove();
		UnityPlayer.Frame();
		piece.StartMove(); // As the next SetAllItemPosition does within the 0.2 s before the drop starts.
		UnityPlayer.Run(0.4f);
		Assert.True(piece.isMoving);
		UnityPlayer.Run(1f);
		Assert.False(piece.isMoving);
		Assert.Equal(from + new Vector3(0, 1280, 0), piece.transform.localPosition);
	}

	[Fact]
	public void Job10_four_in_a_row_leaves_a_line_item_at_the_swapped_cell_and_an_L_of_five_a_bomb()
	{
		Start();
		Run("swap 3 1 3 2"); // Yellow to (3,1): four Yellows in row 1; the cascade closes an L of Blues.
		string[] rows = Rows();
		Assert.Equal("Yellow/HorizontalPop", Cell(rows, 3, 1));
		Assert.Equal("Blue/Bomb", Cell(rows, 4, 3));
		Assert.Equal(19, Data.gameMoves);
	}

	[Fact]
	public void Job11_swapping_two_bombs_blasts_five_by_five_and_takes_the_reds_the_goal_needs()
	{
		Start();
		Run("swap 2 1 3 1", "swap 5 0 5 1");
		string[] rows = Rows();
		Assert.Equal("Yellow/Bomb", Cell(rows, 3, 0));
		Assert.Equal("Blue/Bomb", Cell(rows, 3, 1));
		Assert.Equal(18, Data.gameMoves);
		Assert.False(Data.GetTargetItemCompose(0));
		int score = Data.gameScore;

		Run("swap 3 0 3 1");
		// The blast takes the board's Reds: the goal of 10 is met and the level is won.
		Assert.DoesNotContain("Bomb", string.Join(" ", Rows()));
		Assert.True(Data.GetTargetItemCompose(0));
		Assert.True(Data.gameScore >= score + 600);
		Assert.Equal(GameStatus.LevelPass, GameController.inter.gameStatus);
	}

	[Fact]
	public void Job12_a_line_of_six_pops_for_one_move_scores_its_square_and_leaves_a_line_item_but_two_do_nothing()
	{
		Open(4);
		string[] before = Rows();
		string released = Run("drag 0 0 1 0", "show"); // Two Blues only.
		Assert.Equal(before, Rows());
		Assert.Equal(15, Data.gameMoves);
		// Released, the path's points and count label go with its line.
		Assert.DoesNotContain("PopScore", released);
		Assert.DoesNotContain(Object.FindObjectsOfType<UnityEngine.UI.Image>(), image => image.name.StartsWith("LinePoint"));

		Run("drag 6 6 5 6 4 6 3 5 4 4 4 3"); // Six Reds, two steps diagonal.
		Assert.Equal(14, Data.gameMoves);
		Assert.Equal(6 * 6 * 100, Data.gameScore);
		Assert.Contains("/Line", string.Join(" ", Rows()));
	}

	[Fact]
	public void Job12_a_line_gets_the_award_set_for_its_own_length_and_a_spawn_award_pops_the_item_it_lands_on()
	{
		Open(4);
		Run("drag 6 6 5 6 4 6 3 5 4 4"); // Five Reds: the award is set for six.
		Assert.DoesNotContain("Line", string.Join(" ", Rows()));

		Open(4);
		GameController.inter.linePopSetting.GetSettingInfo(5).settingType = LinePopSetting.SettingType.Spawn;
		GameItem[,] before = new GameItem[7, 7];
		for (int x = 0; x < 7; x++)
			for (int y = 0; y < 7; y++) before[x, y] = Item(x, y);
		Run("drag 6 6 5 6 4 6 3 5 4 4 4 3");
		string[] rows = Rows();
		int awardY = Array.FindIndex(rows, row => row.Contains("/Line"));
		int awardX = Array.FindIndex(rows[awardY].Split(' '), cell => cell.EndsWith("/Line"));
		Lattice award = GameController.inter.getLatticeMatrix.GetLattice(awardX, awardY);
		Assert.NotSame(before[awardX, awardY], award.GetLayer(0).layerObject.GetComponent<GameItem>());
	}

	[Fact]
	public void Job13_a_pop_breaks_the_neighbouring_box_time_bomb_and_web_but_not_the_item_under_the_web()
	{
		Open(7);
		Run("swap 3 7 4 7"); // Three Blues in column 3 next to the Box at (3,4) and the TimeBomb at (2,5).
		string[] rows = Rows();
		Assert.Equal("3", Data.GetTargetRemainingItemString(1)); // Boxes: 4 -> 3.
		Assert.Equal(30 - 1 + 3, Data.gameMoves); // The TimeBomb popped by the player gives 3 moves.
		Assert.DoesNotContain("TimeBomb", rows[5]);
		Assert.Equal("Green/Web", Cell(rows, 3, 1));

		Run("swap 3 2 4 2"); // Three Blues in column 4, one under the Web at (4,1).
		rows = Rows();
		Assert.Equal("Green", Cell(rows, 3, 1)); // The Web next to the pop broke; the Green under it stayed.
		Assert.Equal("Yellow/Web", Cell(rows, 0, 5));
	}

	[Fact]
	public void Job14_cells_under_a_fixed_box_refill_by_sliding_and_the_assigned_spawn_cell_gets_its_gift()
	{
		Open(7);
		Run("swap 3 2 4 2"); // Pops (4,0)-(4,2) under the Box at (4,4), which does not fall.
		string[] rows = Rows();
		Assert.Equal("Box", Cell(rows, 4, 4));
		Assert.DoesNotContain("-", string.Join(" ", rows).Split(' '));
		Assert.Equal("Hourglass", Cell(rows, 4, 3)); // Slid in under the Box from column 5.
		Assert.Equal("Gift", Cell(rows, 6, 6));
	}

	[Fact]
	public void An_acorn_is_collected_only_on_a_drop_cell()
	{
		Open(7);
		Run("swap 2 2 2 3"); // The cascade brings the Acorn down to (2,1), above the drop row.
		Assert.Equal("Acorn", Cell(Rows(), 2, 1));
		Assert.Equal("2", Data.GetTargetRemainingItemString(0));
		Run("swap 2 0 2 1"); // The Acorn onto the drop cell (2,0).
		Assert.Equal("1", Data.GetTargetRemainingItemString(0));
	}

	[Fact]
	public void Job15_after_a_move_the_time_bomb_counts_down_and_the_bat_moves_to_a_neighbour()
	{
		Open(7);
		Assert.Equal(6, Item(2, 5).outPopValue);
		Assert.Equal("Bat", Item(5, 5).item.name);
		Run("swap 6 6 7 6"); // Three Blues in column 7, far from both.
		Assert.Equal(5, Item(2, 5).outPopValue);
		Assert.Contains("ItemOutValue: 5", Run("show"));
		Assert.Equal("Bat", Item(5, 4).item.name);
		Assert.Equal(29, Data.gameMoves);
	}

	[Fact]
	public void Job16_eight_reds_collected_open_the_hidden_rows()
	{
		Open(5);
		Assert.All(Rows().Take(3), row => Assert.Matches(@"^[. ]+$", row));
		Assert.False(Data.GetHideMap(0).isUnlock);

		Run("swap 1 4 1 5");
		Assert.True(Data.GetHideMap(0).isUnlock);
		Assert.False(GameController.inter.getLatticeMatrix.GetLattice(0, 0).isHide);
		Assert.All(Rows().Take(3), row => Assert.DoesNotContain(".", row.Split(' ')));
	}

	[Fact]
	public void Job17_reds_the_player_pops_count_toward_the_goal()
	{
		Start();
		Run("swap 1 3 2 3"); // Three Reds in column 2.
		Assert.Equal("3/10", Data.GetTargetItemString(0));
		Assert.Contains("TargetCount: 7", Run("show"));
	}

	[Fact]
	public void Job18_each_popped_target_item_hits_the_creature()
	{
		Open(6);
		float life = Data.creatureLifeLeft;
		Run("swap 3 0 3 1"); // Three Reds in column 3.
		Assert.Equal(life - 3f / 25, Data.creatureLifeLeft, 4);
		Assert.Contains("CreatureLife: " + Data.creatureLifeLeft.ToString("0.00", CultureInfo.InvariantCulture), Run("show"));
	}

	[Fact]
	public void Job21_a_board_without_moves_is_reshuffled_and_after_4_s_idle_a_move_is_hinted()
	{
		Open(8);
		// The banner grew to full size, then hid.
		GameObject banner = Object.FindObjectsOfType<UI_GameUIManager>().Single().RearrangeItemUI;
		Assert.Equal((false, Vector3.one), (banner.activeSelf, banner.transform.localScale));
		Assert.NotEqual("Blue Yellow Red Red Blue Yellow", Rows()[0]); // The preset's bottom row.
		Assert.Equal(GamingStatus.PlayerInput, GameController.inter.gamingStatus);

		Func<int> prompted = () => Object.FindObjectsOfType<GameItem>().Count(item => item.status == GameItemStatus.Prompt);
		Run("wait 2");
		Assert.Equal(0, prompted());
		Run("wait 3");
		Assert.True(prompted() >= 3);
	}

	[Fact]
	public void Job22_cascades_add_a_combo_bonus_and_stars_come_above_the_thresholds()
	{
		Start();
		Run("swap 1 0 1 1"); // Three Reds, then three more fall into line.
		Assert.Equal(60 + (60 + 10), Data.gameScore);
		Run("swap 2 1 3 1");
		Assert.Equal(0, Data.currentStarCount);
		Run("swap 0 2 1 2");
		Assert.True(Data.gameScore > 600);
		Assert.Equal(1, Data.currentStarCount);
		UI_GameUI ui = Object.FindObjectsOfType<UI_GameUI>().Single();
		Assert.Same(ui.starDefulSprite, ui.scoreStar[0].sprite);
		Assert.NotSame(ui.starDefulSprite, ui.scoreStar[1].sprite);
		Assert.Equal(0.3f + 0.3f * (Data.gameScore - 600) / 600, ui.scoreBar.fillAmount, 4);
		Assert.Contains("Score: " + Data.gameScore, Run("show"));
	}

	[Fact]
	public void Job23_the_tutorial_page_blocks_the_board_then_only_the_guided_swap_is_taken()
	{
		Open(2);
		Run("swap 1 3 2 3"); // The welcome page is up.
		Assert.Equal(15, Data.gameMoves);
		Run("click SkipButton", "swap 2 2 2 3"); // Would make five Yellows, but is not the guided swap.
		Assert.Equal(15, Data.gameMoves);
		Run("swap 1 3 2 3");
		Assert.Equal(14, Data.gameMoves);
		Run("swap 2 2 2 3"); // The guide is over: any swap is taken.
		Assert.Equal(13, Data.gameMoves);
		Assert.Empty(Object.FindObjectsOfType<GameGuideController>());
	}
}
