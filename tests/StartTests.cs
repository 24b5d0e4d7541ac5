/*
 * Choosing the game from the menu of a new player opens the game scene on stage index 0, with no
 * exception logged.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void SelectGameButtonWithStageOnePickedLoadsTheGameScene()
	{
		Play.NewPlayer("MenuScene");
		Play.Do("wait 0.5", "click SelectGameButton", "wait 2");
		Assert.Equal("GameScene", Application.loadedLevelName);
		Assert.Equal(0, _Save.saveData.CurrentStages.currentStage);
		Assert.DoesNotContain("Exception", Play.Log.ToString());
	}
}
