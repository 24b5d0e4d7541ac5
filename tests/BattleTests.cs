using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The battle's enemies, stars, pause, spell list, end, training, score board and achievements, played through the start.
public class BattleTests
{
	#region Play helpers

	// A player whose save (written through the game's SaveData API) is at that stage (1-based) with those stars,
	// the stages before it done, in the game scene.
	static void Battle(int stage, int stars, float exp = 0f)
	{
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString(), "files"));
		SaveData save = new SaveData();
		_Save.saveData = save;
		save.CurrentGameHistory.otherDatas[GameHistory.DATA_DIFFICULTY_SETTED] = true;
		for (int i = 0; i < stage - 1; i++)
		{
			save.CurrentStages.currentStage = i;
			save.CurrentStages.CurrentStageStar = 4;
		}
		save.CurrentStages.currentStage = stage - 1;
		save.CurrentStages.selectedStage = stage - 1;
		save.CurrentStages.CurrentStageStar = stars;
		GamePlace.Mode = GameMode.NORMAL;
		PixelStars.Stars = 0;
		save.CurrentEvolution.addEXP(exp);
		save.Save();
		Play.Again("GameScene");
	}

	// Picks that mode on the battle dialog (none: the page shown) and starts; true once the countdown is over.
	static bool Begin(string modeButton = null)
	{
		Play.Do("wait 0.3");
		if (modeButton != null)
			Play.Do("click " + modeButton, "wait 0.3");
		Play.Do("click GameButton");
		return Until(() => !GamePlace.Pause, 4f);
	}

	// Lets the game run until the condition holds (true) or the time is up (false).
	static bool Until(Func<bool> condition, float seconds)
	{
		DateTime end = DateTime.Now.AddSeconds(seconds);
		while (!condition())
		{
			if (DateTime.Now > end)
				return false;
			Host.RunFor(0.1f);
		}
		return true;
	}

	static Person[] Persons(bool enemies = true)
	{
		return (enemies ? GamePlace.enemies : GamePlace.friends).GetComponentsInChildren<Person>();
	}

	// The game's own spawn (Person.StartNewPerson), and the unit it made.
	static Person Spawn(int type, float pixel, bool enemy = true, PersonAbility ability = null)
	{
		Person.StartNewPerson(type, enemy, pixel, ability);
		return Persons(enemy).Where(p => p.Type == type).OrderBy(p => p.ID).Last();
	}

	static Person Champion(int type, float pixel)
	{
		Person.StartNewChampion(type, pixel);
		return Persons().Where(p => p.Type == type).OrderBy(p => p.ID).Last();
	}

	// Taps a board gem of that kind (1 water, 2 fire, 3 earth, 4 air) onto the table, then taps the table.
	static void Cast(int gemType)
	{
		for (int k = 1; k <= 40; k++)
			if (Host.FindPath("Gem" + k).GetComponent<Gem>().Type == gemType)
			{
				Play.Do("click Gem" + k, "wait 0.3", "click GemTable");
				return;
			}
		Assert.Fail("no gem of kind " + gemType + " on the board");
	}

	static SaveData Saved()
	{
		SaveData saved = new SaveData();
		saved.Load();
		return saved;
	}

	static int Count(string name, string parent = null)
	{
		return Host.Objects.Count(o => o.name == name && (parent == null || (o.transform.parent != null && o.transform.parent.gameObject.name == parent)));
	}

	#endregion

	#region Battles played through

	// The stage's timeline sends its enemies; they walk in, fight the wizard, and die for gold; casting gives experience.
	[Fact]
	public void EnemiesComeOnTheTimelineFightAndDieForGold()
	{
		Battle(1, 1);
		Assert.True(Begin());
		Assert.True(Until(() => Persons().Any(p => p.Type == Person.GOBLIN), 7f));
		Person walker = Persons()[0];
		float x = walker.Position;
		Person fighter = Spawn(Person.GOBLIN, 45f);
		float hp = Wizard.ActualHP;
		Assert.True(Until(() => Wizard.ActualHP < hp, 3f));
		Assert.True(walker.Position < x);

		Cast(2);
		Assert.True(Until(() => fighter.State == Person.DEATH, 3f));
		Assert.True(Saved().CurrentEvolution.Gold >= 3f);
		Assert.True(Saved().CurrentEvolution.EXP > 0f);
		Assert.True(Saved().CurrentGameHistory.enemies[Person.GOBLIN]);
		Assert.DoesNotContain("Exception", Play.Log.ToString());
	}

	// Archer and dark elf shoot, the dark elf heals itself, the blood shaman heals, the bomber explodes, the efreeti
	// summons skeletons and turns its attacker into a chicken, the soul shaman turns bear, the viking chief holds his
	// guard line, the faun steals gold, shadow monks pray, spider eggs hatch, the druid's ice magic freezes the wizard.
	// (Captain Bill's volley, the druid's shot and the giant spider's laying come after 15 to 26 s: their clips' work
	// is in CaptainsVolleyAndTheGiantSpidersEgg.)
	[Fact]
	public void SpecialEnemiesDoTheirOwnThing()
	{
		Battle(1, 1);
		Assert.True(Begin());
		Person monk = Spawn(Person.SHADOW_MONK, 45f);
		Spawn(Person.SHADOW_MONK, 55f);
		Person archer = Spawn(Person.ARCHER, 105f);
		Person elf = Spawn(Person.DARK_ELF, 115f);
		Person chief = Spawn(Person.VIKING_GUARDIAN, 119f);
		Spawn(Person.SKELETON, 170f, false);
		Spawn(Person.EFREETI, 190f);
		Person ogre = Spawn(Person.ORC, 240f);
		Spawn(Person.BLOOD_SHAMAN, 250f);
		Person soul = Spawn(Person.SOUL_SHAMAN, 300f);
		Person bomber = Spawn(Person.BOMBER_MAN, 340f);
		Person neighbour = Spawn(Person.GOBLIN, 345f);
		Spawn(Person.WASP_SPIDER_EGG, 385f);
		float wizardHP = Wizard.ActualHP;
		Play.Do("wait 0.7");

		ogre.Atacked(0, 10f);
		soul.Atacked(0, soul.ability.maxHP * 0.85f);
		Assert.Equal(SoulShaman.MAGIC, soul.State);
		bomber.Atacked(Spell.FIRE_DAMAGE, 1f);
		Assert.True(Until(() => neighbour.State == Person.DEATH, 1.5f));
		Assert.True(Until(() => ScoreBoard.getGold() == 15, 1.5f));
		Person faun = Spawn(Person.FAUN, 80f);
		float gold = 0f;
		int shown = 0;
		Assert.True(Until(() =>
		{
			if (faun.ability.gold == 0)
			{
				gold = _Save.saveData.CurrentEvolution.Gold;
				shown = ScoreBoard.getGold();
			}
			return faun.ability.gold > 0;
		}, 3f));
		Assert.Equal(shown / 3, faun.ability.gold);
		Assert.Equal(gold - faun.ability.gold, Saved().CurrentEvolution.Gold);

		Assert.True(Until(() => archer.State == Person.ATACK && elf.State == Person.ATACK && Count("Arrow(Clone)") > 0 && Wizard.ActualHP < wizardHP, 2f));
		elf.Atacked(0, 40f);
		float elfHP = elf.actualHP;
		Play.Do("wait 0.5");
		Assert.True(elf.actualHP > elfHP);
		archer.Atacked(0, 1000f);
		elf.Atacked(0, 1000f);

		Assert.True(Until(() => ogre.actualHP == ogre.ability.maxHP, 4f));
		Assert.True(soul.actualHP > soul.ability.maxHP * 0.9f);
		Assert.Contains(Persons(), p => p.Type == Person.SKELETON || p.Type == Person.SKELETON_KNIGHT);
		Assert.True(Until(() => Persons(false).Any(p => p.Type == Person.CHICKEN), 3f));
		Assert.Equal(1.19f, chief.Position, 3);
		Assert.Equal(119f, VikingGuardian.FirstPosition, 1);
		Assert.True(Until(() => Count("Pray(Clone)", "Wizard") > 0, 6f));
		Assert.Equal(2 * PersonAbility.GetPersonAbility(Person.SHADOW_MONK).strength * PersonAbility.GetEnemyStageMultyplier(Person.SHADOW_MONK, 1), monk.ability.strength, 3);
		Assert.True(faun.Position > 0f);
		Assert.Equal(4, Persons().Count(p => p.Type == Person.LITTLE_WASP_SPIDER));
		Spawn(Person.ICE_MAGIC, 70f);
		Assert.True(Until(() => Count("Ice(Clone)", "Wizard") > 0, 2f));
		Assert.DoesNotContain("Exception", Play.Log.ToString());
	}

	// A champion carries a star that flies to the bar when it dies; experience past a threshold is a new level,
	// and the next battle's wizard is stronger.
	[Fact]
	public void AChampionsStarAndALevelUp()
	{
		Battle(1, 1, 99.5f);
		float maxHP = Wizard.Abilities.maxHP;
		Assert.True(Begin());
		Person champion = Champion(Person.GOBLIN, 200f);
		Play.Do("wait 0.7");
		Assert.True(Play.Shown("StarFull1"));
		champion.Atacked(0, 10f);
		Play.Do("wait 0.5");
		Assert.Equal(1, PixelStars.Stars);

		Spawn(Person.GOBLIN, 150f);
		Cast(2);
		Assert.True(Until(() => Saved().CurrentEvolution.Level == 1, 2f));
		Play.Again("GameScene");
		Assert.True(Wizard.Abilities.maxHP > maxHP);
	}

	// Tapping the field pauses (the clock stops), the back key resumes; the pause page's music volume is saved
	// with Continue; a new game restarts; the menu button leaves.
	[Fact]
	public void PauseResumeVolumeNewGameAndMenu()
	{
		Battle(1, 1);
		Assert.True(Begin());
		Play.Do("wait 0.3", "click Gameplace", "wait 0.3");
		Assert.True(GamePlace.Pause);
		Assert.Equal("normal mode", Play.Text("PauseModeText"));
		string time = Play.Text("TextTime1") + Play.Text("TextTime2");
		Play.Do("wait 0.5");
		Assert.Equal(time, Play.Text("TextTime1") + Play.Text("TextTime2"));
		Play.Do("key Escape", "wait 0.6");
		Assert.False(GamePlace.Pause);
		Assert.NotEqual(time, Play.Text("TextTime1") + Play.Text("TextTime2"));

		Play.Do("key Escape", "wait 0.3", "drag MusicBarButton -200 0", "drag SoundBarButton -200 0", "click ContinueButton", "wait 0.5");
		Assert.False(GamePlace.Pause);
		Assert.Equal(0f, Saved().Music);
		// The sliders reach the battle's music, which plays on after Continue, and its sounds.
		AudioSource music = Host.FindPath("Musics/Start_Music").GetComponent<AudioSource>();
		Assert.Equal(0f, music.volume);
		Assert.True(music.isPlaying);
		Assert.Equal(0f, Host.FindPath("Sounds/GongSound").GetComponent<AudioSource>().volume);
		// A slider held while the back key leaves and opens the pause page again stays where the finger is.
		Play.Do("key Escape", "wait 0.3", "down MusicBarButton", "key Escape", "wait 0.6", "key Escape", "wait 0.3");
		Assert.InRange(_Save.saveData.Music, 0f, 0.05f);
		Play.Do("up MusicBarButton", "click ContinueButton", "wait 0.5");

		Spawn(Person.GOBLIN, 200f);
		Play.Do("click Gameplace", "wait 0.3", "click NewGameButton", "wait 0.3", "click GameButton");
		Assert.True(Until(() => !GamePlace.Pause, 4f));
		Assert.Empty(Persons());
		Assert.Equal("0.    sec", Play.Text("TextTime1"));

		Play.Do("click Gameplace", "wait 0.3", "click MenuButton");
		Assert.True(Until(() => Application.loadedLevelName == "MenuScene", 4f));
	}

	// While the spells button is held, the spell list shows the unlocked spells and the battle waits; the button
	// takes touches once stage 2 has a star (GamePlace.Start).
	[Fact]
	public void HoldingTheSpellsButtonShowsTheSpellList()
	{
		Battle(2, 1);
		Assert.True(Begin());
		Play.Do("down SpellsButton", "wait 0.3");
		Assert.True(GamePlace.Pause);
		Assert.True(Play.Shown("DialogUpgrade_0") && Play.Shown("DialogUpgrade_1"));
		Assert.False(Play.Shown("DialogUpgrade_14"));
		Play.Do("up SpellsButton", "wait 0.3");
		Assert.False(GamePlace.Pause);

		// The back key resumes the battle while the button is still held; the release leaves the clock alone.
		Play.Do("down SpellsButton", "wait 1", "key Escape", "wait 0.5");
		double resumed = GamePlace.getTime().TotalSeconds;
		Play.Do("up SpellsButton");
		Assert.True(GamePlace.getTime().TotalSeconds >= resumed);
	}

	// The wizard falls: medal, time and high score shown; stars, high score and the next stage saved; the new
	// stage's button goes to the menu with that stage picked.
	[Fact]
	public void ALostBattleSavesTheMedalHighScoreAndUnlocksTheNextStage()
	{
		Battle(1, 1);
		Assert.True(Begin());
		Champion(Person.GOBLIN, 200f);
		Champion(Person.GOBLIN, 220f);
		Play.Do("wait 0.7");
		foreach (Person p in Persons())
			p.Atacked(0, 10f);
		Assert.True(Until(() => PixelStars.Stars == 2, 2f));
		Spawn(Person.BOMBER_MAN, 40f);
		Assert.True(Until(() => Wizard.ActualHP <= 0f, 3f));
		Assert.True(Until(() => Play.Shown("NewLevelUnlocked"), 4f));

		Assert.Equal("new high score", Play.Text("EndGameText3"));
		Assert.EndsWith(" sec", Play.Text("EndGameText2"));
		Assert.True(Play.Shown("MedalSilver") && !Play.Shown("MedalGold"));
		Assert.Equal("TryAgain", Host.FindPath("GameButton").GetComponent<SpriteRenderer>().sprite.name);
		StageInformation stages = Saved().CurrentStages;
		Assert.Equal(3, stages.GetStageStar(0));
		Assert.True(stages.stageHighScore[0] > 0f);
		Assert.Equal(1, stages.UnlockedStage);
		// The seconds lived (Vulcan) stop at the fall, however long the end page stays.
		Play.Do("wait 2");
		Assert.True(_Save.saveData.CurrentGameHistory.Achivements[GameHistory.ACHI_VULCAN] <= GamePlace.endTime);

		Play.Do("click NewLevelUnlocked");
		Assert.True(Until(() => Application.loadedLevelName == "MenuScene", 4f));
		Assert.Equal(1, Saved().CurrentStages.selectedStage);
	}

	// A tutorial is won by its champion's star, a challenge too (VICTORY, five stars); Try Again goes back to
	// the challenge page.
	[Fact]
	public void TutorialAndChallengeAreWonByTheirStar()
	{
		Battle(2, 0);
		Assert.True(Until(() => GamePlace.Mode == GameMode.TUTORIAL && !GamePlace.Pause, 6f));
		Champion(Person.GOBLIN, 250f).Atacked(0, 10f);
		Assert.True(Until(() => Play.Text("EndGameText1") == "TUTORIAL COMPLETE", 6f));
		Assert.Equal(1, Saved().CurrentStages.GetStageStar(1));

		Battle(1, 4);
		Assert.True(Begin("ChallengeButton"));
		Assert.Equal(GameMode.CHALLENGE, GamePlace.Mode);
		Champion(Person.ELITE_MERCENARY, 250f).Atacked(0, 1000f);
		Assert.True(Until(() => Play.Text("EndGameText1") == "VICTORY!", 4f));
		Assert.Equal(5, Saved().CurrentStages.GetStageStar(0));

		Play.Do("wait 0.5", "click GameButton", "wait 0.3");
		Assert.Equal("ch1", Host.FindPath("ChallengePic").GetComponent<SpriteRenderer>().sprite.name);
	}

	// Training sends one enemy after another; when the wizard falls, he is healed, the enemies die and the next comes.
	[Fact]
	public void InTrainingTheWizardDoesNotFall()
	{
		Battle(1, 1);
		Play.Do("wait 0.3", "click TrainingButton", "wait 0.3", "click GameButton");
		Assert.True(Until(() => Persons().Length == 1, 3f));
		Person first = Persons()[0];
		Play.Do("wait 1.2");
		Assert.Single(Persons());

		Spawn(Person.BOMBER_MAN, 40f);
		Assert.True(Until(() => first.State == Person.DEATH, 3f));
		Assert.True(Until(() => Wizard.ActualHP > 0f && Persons().Any(p => p.actualHP > 0f), 3f));
		Assert.True(GamePlace.endTime < 0f);

		// Another stage's training starts from the first enemy of its own list.
		Battle(2, 1);
		Play.Do("wait 0.3", "click TrainingButton", "wait 0.3", "click GameButton");
		Assert.True(Until(() => Persons().Length == 1, 3f));
		Assert.Equal(Stage.levelEnemies[1][0], Persons()[0].Type);
		// The mode is static: the tests after this one count achievements again.
		GamePlace.Mode = GameMode.NORMAL;
	}

	// The score board shows the battle's time, the gold and experience earned in it, the total experience and
	// the level bar.
	[Fact]
	public void TheScoreBoardShowsTimeGoldExperienceAndLevel()
	{
		Battle(1, 1, 50f);
		Assert.True(Begin());
		Assert.Equal(0.5f, Host.FindPath("LevelUp").transform.localScale.x, 2);
		Assert.Equal("Ball0", Host.FindPath("Ball").GetComponent<SpriteRenderer>().sprite.name);
		Spawn(Person.GOBLIN, 60f);
		Cast(2);
		Play.Do("wait 1.5");
		Assert.Equal("3", Play.Text("TextGold"));
		Assert.Equal("1", Play.Text("TextEXP"));
		Assert.Equal("(51)", Play.Text("TextAllEXP"));
		Assert.Equal(0.511f, Host.FindPath("LevelUp").transform.localScale.x, 3);
		Assert.Equal("    sec", Play.Text("TextTime1").Substring(Play.Text("TextTime1").IndexOf('.') + 1));
		Assert.InRange(int.Parse(Play.Text("TextTime1").Split('.')[0]), (int)GamePlace.getTime().TotalSeconds - 1, (int)GamePlace.getTime().TotalSeconds);
	}

	// Kills, coins and seconds lived count toward the achievements, and are saved.
	[Fact]
	public void AchievementsAreCountedInPlayAndSaved()
	{
		Battle(1, 1);
		Assert.True(Begin());
		Spawn(Person.GOBLIN, 150f);
		Spawn(Person.ORC, 170f);
		Play.Do("wait 0.7");
		foreach (Person p in Persons())
			p.Atacked(0, 100f);
		// The stage counts the seconds lived once a (real) second, so past 3 s the count has reached 2.
		Play.Do("wait 2.4");
		int[] saved = Saved().CurrentGameHistory.Achivements;
		Assert.Equal(2, saved[GameHistory.ACHI_BEAT_GIMLI]);
		Assert.Equal(8, saved[GameHistory.ACHI_COIN_COLLECTOR]);
		Assert.Equal(8, saved[GameHistory.ACHI_HEAR_ME_ROAR]);
		Assert.True(saved[GameHistory.ACHI_VULCAN] >= 2);
	}

	#endregion

	#region Rules

	// Hits are cut by the unit's armour or immunity for that kind of damage; a plain hit is not; a friend's hit is
	// divided by the wizard's stamina; the wizard's armour cuts a physical hit by sqrt(armour) percent.
	[Fact]
	public void DamageIsCutByArmourAndImmunities()
	{
		Battle(1, 1);
		Person orc = Spawn(Person.ORC, 300f);
		Assert.Equal(8f, orc.Atacked(Spell.MECHANIC_DAMAGE, 10f), 3);
		Assert.Equal(10f, orc.Atacked(0, 10f), 3);
		Assert.Equal(2f, Spawn(Person.SKELETON, 300f).Atacked(Spell.WATER_DAMAGE, 10f), 3);
		Assert.Equal(2f, Spawn(Person.SHADOW_MONK, 300f).Atacked(Spell.FIRE_DAMAGE, 10f), 3);
		Assert.Equal(0f, Spawn(Person.SANDWORM, 300f).Atacked(Spell.POISON_DAMAGE, 10f), 3);
		Person goblin = Spawn(Person.GOBLIN, 300f);
		goblin.Atacked(0, 10f);
		Assert.Equal(0f, goblin.Atacked(0, 10f));
		Assert.Equal(2f / Wizard.Stamina, Spawn(Person.GOLEM_PERSON, 100f, false).Atacked(Spell.MECHANIC_DAMAGE, 10f), 3);

		float armour = Wizard.Abilities.armor;
		Assert.Equal(50f * (1f - Mathf.Sqrt(armour) / 100f), Wizard.Atacked(Spell.MECHANIC_DAMAGE, 50f, null), 3);
		Assert.Equal(10f, Wizard.Atacked(Spell.POISON_DAMAGE, 10f, null), 3);
	}

	// Each second of the stage's timeline (Points sheet SE) starts its enemy at the field's right edge; a gem lock
	// second locks a gem; past the loop the timeline comes again; veterans' enemies are a fifth stronger.
	[Fact]
	public void TheTimelineStartsEachSecondsEnemy()
	{
		Battle(1, 1);
		Starter.StartSecond(5, 300);
		Person goblin = Persons().Single();
		Assert.Equal(Person.GOBLIN, goblin.Type);
		Assert.Equal(3.65f, goblin.Position, 3);
		Assert.Equal(5f, goblin.ability.maxHP, 3);
		Starter.StartSecond(301 + 4, 300);
		Assert.Equal(2, Persons().Length);
		Starter.StartSecond(6, 300);
		Assert.Equal(2, Persons().Length);

		_Save.saveData.CurrentGameHistory.otherDatas[GameHistory.DATA_DIFFICULTY_VETERAN] = true;
		Starter.StartSecond(20, 300);
		Person orc = Persons().Single(p => p.Type == Person.ORC);
		Assert.Equal(25f * 1.2f, orc.ability.maxHP, 3);
	}

	// What the slow ones' clips do: Captain Bill's roar shoots 25 arrows, the giant spider lays an egg in front of it.
	[Fact]
	public void CaptainsVolleyAndTheGiantSpidersEgg()
	{
		Battle(1, 1);
		((Captain)Spawn(Person.CAPTAIN_BILL, 300f)).Roar();
		Assert.Equal(25, Count("Arrow(Clone)", "Effects"));
		Person spider = Spawn(Person.GIANT_WASP_SPIDER, 250f);
		((GiantWaspSpider)spider).Oviposit();
		Assert.Equal(spider.Position + 0.34f, Persons().Single(p => p.Type == Person.WASP_SPIDER_EGG).Position, 3);
	}

	// Stars stored per stage unlock the next stages by their total (3, 6, 10, ... stars), up to the last of the seven.
	[Fact]
	public void StarsUnlockStagesByTheirTotal()
	{
		StageInformation stages = new StageInformation(false);
		Assert.Equal(0, stages.UnlockedStage);
		stages.CurrentStageStar = 2;
		Assert.Equal(0, stages.UnlockedStage);
		stages.CurrentStageStar = 3;
		Assert.Equal(1, stages.UnlockedStage);
		stages.AddOneStar(1);
		stages.AddOneStar(1);
		stages.AddOneStar(1);
		Assert.Equal(2, stages.UnlockedStage);
		Assert.Equal(6, new StageInformation(true).UnlockedStage);
	}

	// The level is the last threshold (Points sheet Experience) the experience has passed; experience earned above the
	// stage's level (four a stage) is scaled down, below it up; none is earned in training.
	[Fact]
	public void TheLevelComesFromExperience()
	{
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString(), "files"));
		_Save.saveData = new SaveData();
		Evolution evolution = _Save.saveData.CurrentEvolution;
		GamePlace.Mode = GameMode.NORMAL;
		PixelStars.Stars = 0;
		evolution.addEXP(99f);
		Assert.Equal(0, evolution.Level);
		evolution.addEXP(1f);
		Assert.Equal(1, evolution.Level);
		Assert.Equal(100, evolution.getLevelMin());
		Assert.Equal(300, evolution.getNextLevelMin());

		evolution.addEXP(10f);
		Assert.Equal(109f, evolution.EXP, 3);
		_Save.saveData.CurrentStages.currentStage = 2;
		evolution.addEXP(10f);
		Assert.Equal(126f, evolution.EXP, 3);
		GamePlace.Mode = GameMode.TRAINING;
		evolution.addEXP(10f);
		GamePlace.Mode = GameMode.NORMAL;
		Assert.Equal(126f, evolution.EXP, 3);
	}

	#endregion
}
