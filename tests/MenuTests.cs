/*
 * Plays the menu scene's start, campaign slots, level cube, settings, credits and exit through the
 * `Play` and `Host` helpers. Each test seeds `_Save.saveData`, often stores it and reloads the
 * scene, then drives clicks, drags and keys. `Saved` reads the stored save into a fresh
 * `SaveData`, so checks made with it prove what reached storage, while `_Save.saveData` shows the
 * live state. The slot tests depend on `CurrentGame` choosing which campaign later writes go to.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The menu's start, slots, level cube, settings, credits and exit, played through the start's menu scene.
public class MenuTests
{
	static SaveData Saved()
	{
		// A separate object, so its values come only from what `Load` reads and not from the
		// menu's in-memory save.
		SaveData saved = new SaveData();
		saved.Load();
		return saved;
	}

	[Fact]
	public void ASaveLeftByAnEarlierRunIsLoadedWithItsThreeSlots()
	{
		Play.NewPlayer("MenuScene");
		SaveData s = _Save.saveData;
		for (int i = 0; i < 3; i++)
			s.CurrentStages.AddOneStar(0);
		// Switching to slot 2 sends the writes that follow there; the three stars above stay on
		// slot 1.
		s.CurrentGame = 2;
		// `otherDatas[2]` marks the slot as veteran, which is what the next test checks after
		// picking that difficulty.
		s.CurrentGameHistory.otherDatas[1] = true;
		s.CurrentGameHistory.otherDatas[2] = true;
		s.CurrentStages.AddOneStar(0);
		s.CurrentEvolution.Gold = 777;
		_Save.Save();

		Play.Again("MenuScene");
		Play.Do("wait 0.2");
		Assert.Equal("777", Play.Text("GoldText"));
		Assert.True(Play.Shown("ChoosenGame2"));
		Play.Do("click SettingsButton", "click ChangeCampaignButton");
		Assert.Equal("3", Play.Text("Slot1StarText"));
		Assert.Equal("standard", Play.Text("Slot1DifficultyText"));
		Assert.Equal("1", Play.Text("Slot2StarText"));
		Assert.Equal("veteran", Play.Text("Slot2DifficultyText"));
		Assert.True(Play.Shown("Slot3New"));
		// The log is checked to catch an exception raised while loading the reused save.
		Assert.DoesNotContain("Exception", Play.Log.ToString());
	}

	[Fact]
	public void VeteranIsSavedAndItsEnemiesAreAFifthStronger()
	{
		Play.NewPlayer("MenuScene");
		Play.Do("wait 0.2", "click VeteranDifficulty", "click SelectDifficultyButton");
		// Picking the difficulty stores it at once, as the freshly loaded save shows.
		Assert.True(Saved().CurrentGameHistory.otherDatas[2]);

		// A star on stage 1, so the battle offers the normal mode (the tutorial keeps enemies as they are).
		_Save.saveData.CurrentStages.AddOneStar(0);
		Play.Do("click SelectGameButton", "wait 1.5", "click NormalButton", "click GameButton");
		Person enemy = null;
		// Polls every 0.5 s, at most 30 times (15 s), until any enemy `Person` has spawned.
		for (int i = 0; i < 30 && enemy == null; i++)
		{
			Play.Do("wait 0.5");
			enemy = Host.Objects.Select(g => g.GetComponent<Person>()).FirstOrDefault(p => p != null && p.Enemy);
		}
		Assert.NotNull(enemy);
		PersonAbility standard = PersonAbility.GetPersonAbility(enemy.Type);
		float stage = PersonAbility.GetEnemyStageMultyplier(enemy.Type, 1);
		// Veteran multiplies the standard stats by 1.2 on top of the stage multiplier; the checks
		// allow 3 decimal places.
		Assert.Equal(standard.maxHP * 1.2f * stage, enemy.ability.maxHP, 3);
		Assert.Equal(standard.strength * 1.2f * stage, enemy.ability.strength, 3);
	}

	[Fact]
	public void TheLevelCubeTurnsAndShowsLocksMedalsAndStarsNeeded()
	{
		Play.NewPlayer("MenuScene");
		// Turned a little back from the first face, the cube still shows stage 1's picture.
		Play.Do("drag Cube 30 0");
		Assert.True(Play.Shown("level1"));
		for (int i = 0; i < 4; i++)
			_Save.saveData.CurrentStages.AddOneStar(0);
		_Save.Save();
		Play.Again("MenuScene");

		Play.Do("wait 0.5");
		// Four stars on stage 1 show the gold mark but not the challenge mark.
		Assert.True(Play.Shown("LittleGold"));
		Assert.False(Play.Shown("LittleChallenge"));
		Assert.False(Play.Shown("BlockedText"));

		Play.Do("click ArrowRight", "wait 1.2");
		Assert.Equal(1, LevelSelectCube.I());
		Assert.True(Play.Shown("level2"));
		Assert.False(Play.Shown("level2_locked"));
		Assert.False(Play.Shown("LittleTutorial"));

		// A drag of -360 turns one face forward, from index 1 to 2.
		Play.Do("drag Cube -360 0", "wait 1.2");
		Assert.Equal(2, LevelSelectCube.I());
		Assert.True(Play.Shown("level3_locked"));
		Assert.True(Play.Shown("BlockedText"));
		// Stage 3 is locked with four stars, and its blocked text shows 6.
		Assert.Equal("6", Play.Text("BlockedText"));

		Play.Do("click ArrowLeft", "wait 1.2");
		Assert.Equal(1, LevelSelectCube.I());
		Assert.False(Play.Shown("BlockedText"));
	}

	[Fact]
	public void ALockedStageDoesNotStartAndADemoStageOpensTheStore()
	{
		Play.NewPlayer("MenuScene");
		for (int i = 0; i < 3; i++)
			_Save.saveData.CurrentStages.AddOneStar(0);
		// Index 2 is the third stage, still locked with three stars, so selecting it must not
		// start a battle.
		_Save.saveData.CurrentStages.selectedStage = 2;
		_Save.Save();
		Play.Again("MenuScene");

		Play.Do("wait 0.2", "click SelectGameButton", "wait 1.2");
		Assert.Equal("MenuScene", Application.loadedLevelName);
		// The stored current stage is still 0 and no big dialog opened.
		Assert.Equal(0, Saved().CurrentStages.currentStage);
		Assert.Equal(0, MenuBigDialog.GetState());

		// Index 3 is a demo stage, so selecting it opens the store instead of loading a scene.
		Play.Do("click ArrowRight", "wait 1.2", "click SelectGameButton", "wait 0.2");
		Assert.Equal(3, LevelSelectCube.I());
		Assert.Equal(MenuBigDialog.STORE, MenuBigDialog.GetState());
		Assert.True(Play.Shown("BuyFullGameButton"));
		Assert.Equal("MenuScene", Application.loadedLevelName);
	}

	[Fact]
	public void SettingsSlidersSetTheVolumesAndTheCheckBoxesAreSaved()
	{
		Play.NewPlayer("MenuScene");
		// A new player's save has vibrate off: the page opens without its tick.
		Play.Do("wait 0.2", "click SettingsButton");
		Assert.False(Play.Shown("vibrateChecked"));
		// Dragging music fully left sets it to 0; the shorter sound drag leaves a value strictly
		// inside the range.
		Play.Do("drag MusicBarButton -100 0", "drag SoundBarButton -35 0", "click vibrateCheckBox", "click showInfoCheckBox");
		float sound = _Save.saveData.Sounds;
		Assert.Equal(0f, Host.FindPath("Musics").GetComponent<AudioSource>().volume);
		Assert.InRange(sound, 0.1f, 0.9f);
		Assert.Equal(sound, Host.FindPath("Sounds/PaperSound").GetComponent<AudioSource>().volume);
		Assert.True(Play.Shown("vibrateChecked"));
		Assert.True(Play.Shown("showInfoChecked"));
		Assert.True(Play.Shown("MobileInfo"));

		// Leaving with the back button stores the volumes and both boxes.
		Play.Do("click DialogBackButton");
		SaveData saved = Saved();
		Assert.Equal(0f, saved.Music);
		Assert.Equal(sound, saved.Sounds);
		Assert.True(saved.vibrate);
		Assert.True(saved.showInfo);
		// The page opens again in the same visit, and its boxes still take touches.
		Play.Do("wait 1", "click SettingsButton", "click vibrateCheckBox");
		Assert.False(_Save.saveData.vibrate);

		// The next visit sets the game's audio from the save.
		Play.Again("MenuScene");
		Assert.Equal(0f, Host.FindPath("Musics").GetComponent<AudioSource>().volume);
		Assert.Equal(sound, Host.FindPath("Sounds/CrashSound").GetComponent<AudioSource>().volume);
	}

	[Fact]
	public void CreditsPageAndAfterTheBossTheCreditsScene()
	{
		Play.NewPlayer("MenuScene");
		Play.Do("wait 0.2", "click SettingsButton", "click CreditsButton");
		Assert.True(Play.Shown("CreditsDialog"));
		Assert.False(Play.Shown("SettingsDialog"));

		// Set in memory only; the next visit to the credits then loads the congratulation scene
		// instead of the page.
		_Save.saveData.CurrentGameHistory.bossKilled = true;
		Play.Do("click DialogBackButton", "wait 1", "click SettingsButton", "click CreditsButton", "wait 1.2");
		Assert.Equal("CongratulationScene", Application.loadedLevelName);
	}

	[Fact]
	public void DeleteASlotAfterTheQuestionAndChangeToAnother()
	{
		Play.NewPlayer("MenuScene");
		// Slot 2 gets one star, then slot 1 is made current again before storing.
		_Save.saveData.CurrentGame = 2;
		_Save.saveData.CurrentStages.AddOneStar(0);
		_Save.saveData.CurrentGame = 1;
		_Save.Save();
		Play.Again("MenuScene");

		Play.Do("wait 0.2", "click SettingsButton", "click ChangeCampaignButton", "click Slot2DeleteButton");
		// The delete question replaces the slot's star text until it is answered.
		Assert.True(Play.Shown("SlotDelete"));
		Assert.False(Play.Shown("Slot2StarText"));
		Play.Do("click SlotNo");
		Assert.False(Play.Shown("SlotDelete"));
		Assert.True(Saved().IsOpened(2));

		// Confirming clears slot 2: it is no longer opened and holds no stars.
		Play.Do("click Slot2DeleteButton", "click SlotYes");
		Assert.True(Play.Shown("Slot2New"));
		Assert.False(Saved().IsOpened(2));
		Assert.Equal(0, Saved().GetStages(2).AllStar);

		// Picking slot 3 and going back reloads the menu with slot 3 current, both in memory and
		// in storage.
		Play.Do("click Slot3Base", "click DialogBackButton", "wait 1.5");
		Assert.Equal("MenuScene", Application.loadedLevelName);
		Assert.Equal(3, _Save.saveData.CurrentGame);
		Assert.True(Play.Shown("ChoosenGame3"));
		Assert.Equal(3, Saved().CurrentGame);
	}

	[Fact]
	public void ExitButtonCubeFaceAndEscapeSaveAndQuit()
	{
		Play.NewPlayer("MenuScene");
		// Each way out runs on a freshly reloaded scene within the same saved state.
		foreach (string exit in new[] { "click ExitButton", "click SettingsCube", "key Escape" })
		{
			Play.Again("MenuScene");
			bool vibrate = _Save.saveData.vibrate;
			// Escape with the settings open only closes them.
			Play.Do("wait 0.2", "click SettingsButton", "click vibrateCheckBox", "key Escape", "wait 0.7");
			Assert.False(Host.QuitRequested);
			Assert.Equal(vibrate, Saved().vibrate);

			// Quitting stores the toggled vibrate and requests the quit.
			Play.Do(exit);
			Assert.True(Host.QuitRequested, exit);
			Assert.Equal(!vibrate, Saved().vibrate);
		}
	}
}
