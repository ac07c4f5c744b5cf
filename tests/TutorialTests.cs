// Each tutorial played through its script by following its hints, on its own map.
using Xunit;

public class TutorialTests
{
	class Level : GameRig
	{
		public Level(int level) : base("level " + level) { }

		public void PlayThrough(int level)
		{
			Open(level);
			// Each step holds its StepType at index 0 and its argument, a direction or a button
			// name, at index 1.
			object[][] steps = Tutorial.TUTORIALS[level];
			Assert.True(Tutorial.IsRunningTutorial());
			for (int i = 0; i < steps.Length; i++)
			{
				switch ((StepType)steps[i][0])
				{
					case StepType.SWIPE: Swipe(steps[i][1].ToString()); break;
					case StepType.PRESS: Run("click " + steps[i][1]); break;
					case StepType.FOCUS: Run("wait 3"); break;
					// A running-game step swipes left unless it is the last step, which is left to
					// the final wait.
					case StepType.RUNNINGGAME: if (i < steps.Length - 1) Swipe("LEFT"); break;
				}
			}
			Run("wait 3");
			Assert.False(Tutorial.IsRunningTutorial());
			// After the last hint the tutorial must be over and the ship must not be in an end
			// state.
			Assert.False(GameBoard.IsEndState(Board.myShip.state));
		}

		public void LoseAfterItsHintsThenRetry(int level)
		{
			Open(level);
			Run("wait 3", "wait 3");
			Lay("P 5 7");
			Swipe("UP");
			Assert.Contains("failed", Show());
			// After retrying and pressing play, no tutorial may start again on this level.
			Run("click btnLose_Try", "click bntPlay");
			Assert.False(Tutorial.IsRunningTutorial());
		}
	}

	[Theory]
	[InlineData(1)]
	[InlineData(5)]
	[InlineData(11)]
	[InlineData(15)]
	[InlineData(21)]
	[InlineData(30)]
	[InlineData(36)]
	[InlineData(45)]
	[InlineData(95)]
	[InlineData(101)]
	public void PlaysThroughItsHints(int level)
	{
		using (Level game = new Level(level)) game.PlayThrough(level);
	}

	[Fact]
	public void FreePlayTutorial_LevelLostAndRetried_StartsNoTutorial()
	{
		using (Level game = new Level(15)) game.LoseAfterItsHintsThenRetry(15);
	}
}
