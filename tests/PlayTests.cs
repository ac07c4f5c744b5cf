// Playing a level, through the world map, the level window, swipes and taps.
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests : GameRig
{
	public PlayTests() : base("level 2", "zoro 1", "nami 1", "sanji 1", "gold 3000") { }

	[Fact]
	public void WonBySwipes_SavesScoreGoldAndProgress()
	{
		Open(2);
		// The player goes up to (5, 6) and the enemy steps onto the island at (5, 7) and sinks. No
		// enemy is left, so one swipe wins.
		Lay("P 5 8", "I 5 7");
		Swipe("UP");
		Assert.Equal(GameState.WIN, Board.gameState);
		Assert.Contains("lbTitle: Level 2 completed | lbReason: You kill all enemies! | lbMoves: 1", Show());
		Assert.Contains("imgStars2=prefabStarOn", Show());
		Assert.Equal(3, Data.level);
		// The game began with 3000 gold, so the win paid 20.
		Assert.Equal(3020, Data.gold);
		Assert.Contains("2_1_3", PlayerPrefs.GetString("scores"));
		Assert.Equal(2, MonoSingleton<SceneManager>.Instance._gameWorldMap.level_JustWin);
		Run("click btnClose");
		Assert.Contains("Node_002+++ Node_003*", Show());
	}

	[Fact]
	public void LostByCollision_EitherWay_UsesALife()
	{
		Open(2);
		Lay("P 5 7");
		Swipe("UP");
		Assert.Contains("Level 2 failed | lbReason: You died", Show());
		// Lives start at the pool of 7, so each loss spends one. Here the player swipes into the
		// enemy; below, the enemy reaches the player on the second swipe.
		Assert.Equal(6, Data.GetLife());
		Run("click btnLose_Try", "click bntPlay");
		Lay("P 5 8");
		Swipe("UP", "UP");
		Assert.Equal(GameState.LOSED, Board.gameState);
		Assert.Equal(5, Data.GetLife());
	}

	[Fact]
	public void OutOfMoves_LostUnlessMovesAreBought()
	{
		// With starNo3 at 1, one swipe uses up the level's moves. That pauses play and offers more
		// moves.
		Level(2).starNo3 = 1;
		Open(2);
		Lay("P 1 1");
		Swipe("UP");
		Assert.Equal(GameState.PAUSE, Board.gameState);
		Assert.Contains("== window WindowEnergy", Show());
		Run("click buy_Gold", "click buttonOk");
		Assert.Equal(0, Data.gold);
		// The purchase takes all 3000 gold and sets the count to 20 moves.
		Assert.Equal(20, Board.MovesLeft);
		Assert.Equal(GameState.MY_TURN_CAN_MOVE, Board.gameState);
		Lay("P 1 1");
		Swipe("UP");
		// Closing the offer without buying ends the level as lost.
		Run("click bntClose");
		Assert.Contains("lbReason: You out of moves", Show());
		Assert.Equal(6, Data.GetLife());
	}

	[Fact]
	public void OutOfMoves_CountdownEnds_LevelLost()
	{
		Level(2).starNo3 = 1;
		Open(2);
		Lay("P 1 1");
		Swipe("UP");
		// Left alone for 11 seconds, the offer times out with the same loss.
		Run("wait 11");
		Assert.Contains("lbReason: You out of moves", Show());
		Assert.Equal(6, Data.GetLife());
	}

	[Fact]
	public void SwipesSnapToEightDirections_RefusedMovesCostNothing_WrecksBlock()
	{
		Open(2);
		Lay("P 4 8", "P 6 8", "P 9 0", "I 4 5");
		int limit = Board.MovesLeft;
		// The island at (4, 5) refuses the move, and the refused move costs nothing.
		Swipe("LEFT");
		Assert.Equal(limit, Board.MovesLeft);
		// This mostly downward drag snaps to DOWN, taking the player to (5, 4). Both enemies at
		// (4, 8) and (6, 8) then step to (5, 7) and collide into a wreck.
		Run("drag 1_board 20 -100");
		Assert.Equal(new Vector2(5, 4), Me);
		Assert.Equal('X', At(5, 7));
		Swipe("UP", "UP", "UP");
		// Two UP swipes reach (5, 6), and the wreck at (5, 7) refuses the third. The three moves
		// spent are the DOWN and two UPs.
		Assert.Equal(new Vector2(5, 6), Me);
		Assert.Equal(limit - 3, Board.MovesLeft);
		// A drag of (-100, 90) snaps to LEFT_UP.
		Run("drag 1_board -100 90");
		Assert.Equal(new Vector2(4, 7), Me);
	}
}
