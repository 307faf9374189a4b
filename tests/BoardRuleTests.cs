/*
 * Opens bundled World 1 levels through AppController, drags across tiles with pointer commands,
 * then checks each snake's tile indices, its remaining length and the completion flag. Drag turns
 * tile indices into the rounded positions At gives, so every step depends on where the board lays
 * its tiles. Path turns a snake back into indices joined by dashes. Each test runs in its own
 * GameRun, disposed at the end.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The board rules, played on the bundled World 1 maps (tiles numbered row by row).
public class BoardRuleTests
{
	static GamePlayScript Open(GameRun game, int level)
	{
		game.Wait(1);
		game.Find<AppController>("AppController").showGameView(WorldType.World1, level);
		game.Wait(2);
		return game.Find<GamePlayScript>("GamePlayView");
	}

	static string At(GamePlayScript play, int tile)
	{
		// Rounds the tile's world position to whole units as "x y" for the host's pointer
		// commands, e.g. (212.4, 666.8) gives "212 667".
		Vector3 p = play.boardTiles[tile].transform.position;
		return Mathf.RoundToInt(p.x) + " " + Mathf.RoundToInt(p.y);
	}

	// Presses the first tile, moves over the others and releases; one tile is a tap.
	static void Drag(GameRun game, GamePlayScript play, params int[] tiles)
	{
		game.Run("press " + At(play, tiles[0]), "wait 0.15");
		foreach (int t in tiles.Skip(1)) game.Run("move " + At(play, t), "wait 0.1");
		game.Run("release " + At(play, tiles.Last()), "wait 0.15");
	}

	static GameSnake Snake(GamePlayScript play, string id) { return play.snakes.Find(s => s.snakeID == id); }

	static string Path(GamePlayScript play, string id)
	{
		// Gives each tile's index in boardTiles in the snake's own order, e.g. tiles 0, 4 and 8
		// give "0-4-8".
		return string.Join("-", Snake(play, id).tiles.Select(t => play.boardTiles.IndexOf(t)));
	}

	[Fact]
	public void SnakesStepOnlyOntoFreeAdjacentTilesWhileLengthIsLeftAndNeverIntoABox()
	{
		using (GameRun game = new GameRun())
		{
			GamePlayScript play = Open(game, 10);
			// The path only works in rows of four: 9 is not next to 0 and is refused, then taken
			// later from 8; 7 sits above 11, but no length is left for it.
			Drag(game, play, 0, 9, 4, 5, 8, 9, 10, 11, 7);
			Assert.Equal("0-4-8-9-10-11", Path(play, "A"));
			Assert.Equal(0, Snake(play, "A").currentLength);
			// B stays on its start tile: the step to 5 is refused, and 0 belongs to A.
			Drag(game, play, 1, 5, 0);
			Assert.Equal("1", Path(play, "B"));
			Assert.False(play.isLevelCompleted);
		}
	}

	[Fact]
	public void ArrowIsLeftOnlyInItsDirectionAndNeverEnteredAgainstIt()
	{
		using (GameRun game = new GameRun())
		{
			GamePlayScript play = Open(game, 7);
			Drag(game, play, 0, 3, 6, 7, 4);
			Assert.Equal("0-3-6-7", Path(play, "A"));
			// Tapping A's first tile 0 cuts A back to that tile alone before the next drag.
			Drag(game, play, 0);
			Drag(game, play, 0, 1, 4, 5, 3);
			Assert.Equal("0-1-4", Path(play, "A"));
			Drag(game, play, 4, 7);
			Assert.Equal("0-1-4-7", Path(play, "A"));
		}
	}

	[Fact]
	public void AnchorIsEnteredOnlyAtItsStep()
	{
		using (GameRun game = new GameRun())
		{
			GamePlayScript play = Open(game, 6);
			// Tile 4 is refused as the third tile but accepted as the fifth, the step its anchor
			// allows.
			Drag(game, play, 0, 3, 4, 6, 7, 4);
			Assert.Equal("0-3-6-7-4", Path(play, "A"));
		}
	}

	[Fact]
	public void LockOpensOnlyWhileEveryKeyIsHeld()
	{
		using (GameRun game = new GameRun())
		{
			GamePlayScript play = Open(game, 11);
			Drag(game, play, 1, 2, 6);
			Drag(game, play, 0, 4, 8);
			Drag(game, play, 2, 6);
			Assert.Equal("1-2", Path(play, "C"));
			Drag(game, play, 3, 7, 11);
			// The same drag of C that failed before reaches 6 only after the drag over 3, 7 and
			// 11.
			Drag(game, play, 2, 6);
			Assert.Equal("1-2-6", Path(play, "C"));
			// Tapping A's tile 4 cuts off 8, and C loses 6 at once as well.
			Drag(game, play, 4);
			Assert.Equal("0-4", Path(play, "A"));
			Assert.Equal("1-2", Path(play, "C"));
		}
	}

	[Fact]
	public void CrossHoldsTwoSnakesInTheirBlendedHue()
	{
		using (GameRun game = new GameRun())
		{
			GamePlayScript play = Open(game, 9);
			Drag(game, play, 3, 4);
			Assert.Equal(Color.clear, game.Find<Image>("MainBody").color);
			Drag(game, play, 1, 4);
			Assert.Equal("1-4", Path(play, "B"));
			Assert.Equal(2, play.boardTiles[4].assignedSnakeNo);
			// A #E65C5C (hue 0) and B #E6E65C (hue 1/6): hue 1/12, saturation 0.6 x 0.7, value 0.9.
			Assert.Contains("MainBody (375, 667) #E6B685FF", game.Run("show CrossTileOverlay(Clone)"));
		}
	}

	[Fact]
	public void SkippedTilesOfADragAreFilledInStraightOrRoundACorner()
	{
		using (GameRun game = new GameRun())
		{
			GamePlayScript play = Open(game, 3);
			// From 0 to 4 is a diagonal in rows of three, and the gap is filled through 3.
			Drag(game, play, 0, 4);
			Assert.Equal("0-3-4", Path(play, "A"));
			Drag(game, play, 0);
			// 8 to 6 skips 7 in a straight line, and 7 is filled in; 6 to 3 is a plain step.
			Drag(game, play, 8, 6, 3);
			Assert.Equal("8-7-6-3", Path(play, "B"));
			// With 3 now held by B, the same diagonal goes round the other corner, through 1.
			Drag(game, play, 0, 4);
			Assert.Equal("0-1-4", Path(play, "A"));
		}
	}

	[Fact]
	public void DraggingOntoTheBodyStepsBackAndTappingItCuts()
	{
		using (GameRun game = new GameRun())
		{
			GamePlayScript play = Open(game, 4);
			Assert.Equal("3-4-5", Path(play, "A"));
			// Level 4 starts with A laid on 3-4-5; tapping its tile 4 cuts off 5 and gives back
			// one length.
			Drag(game, play, 4);
			Assert.Equal("3-4", Path(play, "A"));
			Assert.Equal(2, Snake(play, "A").currentLength);
			// Moving from 0 back onto 1 steps the head back and removes 0 again.
			Drag(game, play, 4, 1, 0, 1);
			Assert.Equal("3-4-1", Path(play, "A"));
			Assert.Equal(1, Snake(play, "A").currentLength);
		}
	}

	[Fact]
	public void LevelCompletesOnlyWhenEverySnakeIsFull()
	{
		using (GameRun game = new GameRun())
		{
			GamePlayScript play = Open(game, 2);
			Drag(game, play, 0, 1, 5);
			Assert.False(play.isLevelCompleted);
			// Progress stores the level to play next: completing level 2 writes 3, though level 1
			// was never finished.
			Assert.Equal(1, GameManager.instance.getWorldLevelProgress(1));
			Drag(game, play, 3, 2);
			Assert.True(play.isLevelCompleted);
			Assert.Equal(3, GameManager.instance.getWorldLevelProgress(1));
			Assert.Equal(15f, AdsHelper.instance.getAdsShowScore());
		}
	}
}
