using Soomla.Store;
using UnityEngine;
using Xunit;

public class TutorialTests
{
	// Past the demo: once a test's own market call has sold the full game, each of stages 4-7,
	// picked on the cube with the stars it needs, starts its own tutorial by itself.
	[Theory]
	[InlineData(4)]
	[InlineData(5)]
	[InlineData(6)]
	[InlineData(7)]
	public void AFullGameStageWithoutStarsStartsItsTutorial(int stage)
	{
		try
		{
			Play.NewPlayer("MenuScene");
			for (int s = 0; s < stage - 1; s++)
				for (int i = 0; i < 5; i++)
					_Save.saveData.CurrentStages.AddOneStar(s);
			Market.PayNext = true;
			Play.Do("wait 0.5", "click ShopButton", "wait 0.5", "click BuyFullGameButton", "wait 0.5", "click DialogBackButton", "wait 1");
			for (int s = 1; s < stage; s++)
				Play.Do("click ArrowRight", "wait 1");
			Play.Do("click SelectGameButton", "wait 4");
			Assert.Equal("GameScene", Application.loadedLevelName);
			Assert.Equal(stage - 1, _Save.saveData.CurrentStages.currentStage);
			Assert.Equal(GameMode.TUTORIAL, GamePlace.Mode);
			Assert.DoesNotContain("Exception", Play.Log.ToString());
		}
		finally
		{
			Market.Reset();
		}
	}
}
