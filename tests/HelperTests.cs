// Each helper in play, chosen in the level window (Robin bought with gold).
using UnityEngine;
using Xunit;

public class HelperTests : GameRig
{
	public HelperTests() : base("level 99", "zoro 1", "nami 1", "sanji 1", "gold 8000")
	{
		// Zoro, Nami and Sanji go into the level with one unit each, so one use leaves 0; Robin
		// has none and is bought inside the tests.
		Run("click Node_099", "click skillItemZORO", "click skillItemNAMI", "click skillItemSANJI", "click bntPlay");
	}

	[Fact]
	public void Luffy_TapTheBoardThenTheBanner_HitsBothSidesAsATurn()
	{
		// Each laid board starts the player at (5, 5). So (2, 5) and (8, 5) share its row, while
		// (5, 0) only takes the turn's step toward it, to (5, 1).
		Lay("P 2 5", "P 8 5", "P 5 0");
		int limit = Board.MovesLeft;
		Run("click 1_board", "click bgSkillLuffy");
		Assert.Equal('.', At(2, 5));
		Assert.Equal('.', At(8, 5));
		Assert.Equal('P', At(5, 1));
		Assert.Equal(limit - 1, Board.MovesLeft);
	}

	[Fact]
	public void Zoro_HitsTheShipBehind_SpendsHisUnit()
	{
		Lay("P 5 3", "P 9 9");
		Run("click 2_zoro_attack_back");
		Assert.Equal('.', At(5, 3));
		Assert.Equal('P', At(9, 9));
		Assert.Equal(0, Data.supporterZoro);
		// With Zoro's unit spent, a second click must start nothing, and the game must still be
		// waiting for the player's move.
		Run("click 2_zoro_attack_back");
		Assert.Equal(GameState.MY_TURN_CAN_MOVE, Board.gameState);
	}

	[Fact]
	public void Nami_ShiftsTheShipToASafeCell()
	{
		Lay("P 5 7", "P 4 4", "P 6 3");
		Run("click 3_nami_shilft");
		Assert.NotEqual(new Vector2(5, 5), Me);
		Assert.False(Board.GetTile(Me).isEnemy);
		// All eight neighbours of the new cell must be free of enemies, not only the cell itself.
		foreach (Vector2 step in new[] { new Vector2(1, 0), new Vector2(1, 1), new Vector2(0, 1), new Vector2(-1, 1), new Vector2(-1, 0), new Vector2(-1, -1), new Vector2(0, -1), new Vector2(1, -1) })
			Assert.False(Board.GetTile(Me + step).isEnemy);
		Assert.Equal(0, Data.supporterNami);
	}

	[Fact]
	public void Sanji_DestroysTheShipsAround()
	{
		Lay("P 4 5", "P 6 6", "P 9 1");
		Run("click 5_sanji_move_nitro");
		Assert.Equal('.', At(4, 5));
		Assert.Equal('.', At(6, 6));
		Assert.Equal('P', At(9, 1));
		Assert.Equal(0, Data.supporterSanji);
	}

	[Fact]
	public void Robin_BoughtWhenNoneLeft_PutsTheBoardBackATurn()
	{
		Lay("P 5 8", "P 9 1");
		// With no Robin units, the button offers a purchase, and paying gold gives 3 units.
		Run("click 6_Robin_back", "click buy_Gold", "click buttonOk");
		Assert.Equal(3, Data.supporterRobin);
		int limit = Board.MovesLeft;
		Swipe("UP");
		// The turn moved the enemy from (5, 8) to (5, 7); the undo must put both ships and the
		// move count back and spend one unit.
		Assert.Equal('P', At(5, 7));
		Run("click 6_Robin_back");
		Assert.Equal(new Vector2(5, 5), Me);
		Assert.Equal('P', At(5, 8));
		Assert.Equal(limit, Board.MovesLeft);
		Assert.Equal(2, Data.supporterRobin);
	}

	[Fact]
	public void Robin_WinAfterUndo_PaysForShipsSunkBeforeIt()
	{
		Lay("P 3 5", "I 4 5", "P 9 5", "I 7 4");
		Run("click 6_Robin_back", "click buy_Gold", "click buttonOk");
		Swipe("RIGHT", "LEFT");
		Run("click 6_Robin_back");
		Swipe("DOWN");
		// The reward label must also count the ship sunk in the turn before the undone one.
		Assert.Contains("rewardLabels1: 40 ", Show());
	}
}
