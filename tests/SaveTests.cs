/*
 * Stores a slot number, gold, a star and an achievement value in a SaveData for a new save folder.
 * It then checks that a second, separate SaveData gets them all back from Load.
 */
using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SaveTests
{
	[Fact]
	public void SavedSlotComesBackInAFreshSaveData()
	{
		// A folder unique to this run keeps saves from other tests out of Load.
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString(), "files"));
		_Save.saveData = new SaveData();
		_Save.saveData.CurrentGame = 2;
		_Save.saveData.CurrentEvolution.Gold = 1500;
		_Save.saveData.CurrentStages.AddOneStar(0);
		_Save.saveData.CurrentGameHistory.SetAchivementValue(GameHistory.ACHI_VULCAN, 7, false);

		// No Save call comes between the setters and this Load, so the values must already be on
		// disk.
		SaveData loaded = new SaveData();
		loaded.Load();

		Assert.Equal(2, loaded.CurrentGame);
		Assert.Equal(1500f, loaded.CurrentEvolution.Gold);
		Assert.Equal(1, loaded.CurrentStages.GetStageStar(0));
		Assert.Equal(7, loaded.CurrentGameHistory.Achivements[GameHistory.ACHI_VULCAN]);
		// Only slot 2 was changed, so slot 1 still has no gold.
		Assert.Equal(0f, loaded.GetEvolution(1).Gold);
	}
}
