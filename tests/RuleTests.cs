// The rules a turn rests on: each enemy kind's step, wrecks, whirlpools and stars from moves.
using UnityEngine;
using Xunit;

public class RuleTests : GameRig
{
	public RuleTests() : base("level 2") { Open(2); }

	[Fact]
	public void RedShip_GoesAroundIslands_StaysWhenBoxedIn()
	{
		Lay("R 5 8", "I 5 7", "R 1 9", "I 0 8", "I 1 8", "I 2 8", "I 2 9", "I 2 10");
		// The player moves to (5, 4). The red ship at (5, 8) goes round the island at (5, 7) to
		// (4, 7), and the one at (1, 9), walled in by islands, stays.
		Swipe("DOWN");
		Assert.Equal('R', At(4, 7));
		Assert.Equal('R', At(1, 9));
	}

	[Fact]
	public void Ghost_KeepsOutOfThePlayersSideLines()
	{
		Lay("G 8 5");
		Swipe("UP");
		// The swipe puts the player on row 6. The ghost at (8, 5) moves straight left, off that
		// row, while a red ship steps diagonally onto it.
		Assert.Equal('G', At(7, 5));
		Lay("R 8 5");
		Swipe("UP");
		Assert.Equal('R', At(7, 6));
	}

	[Fact]
	public void AttackShip_MovesUnlessThePlayerIsOnItsSideLine_ThenFires()
	{
		Lay("A 8 6");
		Swipe("DOWN");
		Assert.Equal('A', At(7, 6));
		Lay("A 8 6");
		// The player reaches row 6, the attack ship's row, so the ship fires instead of moving.
		Swipe("UP");
		Assert.Equal('A', At(8, 6));
		Assert.Equal(GameState.LOSED, Board.gameState);
		Assert.Contains("lbReason: You died", Show());
	}

	[Fact]
	public void Whirlpools_SinkEnemies_CarryThePlayerToASafeCell()
	{
		Lay("P 5 8", "W 5 7", "P 1 1");
		Swipe("UP");
		Assert.Equal('W', At(5, 7));
		Assert.Equal('P', At(2, 2));
		Lay("W 5 6", "P 1 1");
		Swipe("UP");
		Assert.NotEqual(new Vector2(5, 6), Me);
		Assert.Equal('@', At((int)Me.x, (int)Me.y));
	}

	[Fact]
	public void Stars_ComeFromTheMovesAgainstTheLevelsCounts()
	{
		Level(2).starNo1 = 0;
		foreach (int stars in new[] { 2, 1 })
		{
			// Each pass wins in one move. Lowering starNo2 from 1 to 0 moves the first unlit star
			// image down by one.
			Level(2).starNo2 = stars - 1;
			Lay("P 5 8", "I 5 7");
			Swipe("UP");
			string shown = Show();
			Assert.Contains("imgStars" + (stars - 1) + "=prefabStarOn", shown);
			Assert.Contains("imgStars" + stars + "=prefabStarOff", shown);
		}
	}
}
