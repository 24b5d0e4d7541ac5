using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The battle scene's board, spell table, locks, modes and tutorials, played through the start.
public class GemTests
{
	// Screen pixels of one slide step (two cells of a row) and of a column, on the 1280 x 800 screen.
	const float Step = 57.4f, Col = 28.7f, Row = 49.7f;

	// The board's cells: row r spans columns 3-r..9+r.
	static IEnumerable<(int r, int c)> Cells()
	{
		for (int r = 0; r < 4; r++)
			for (int c = 3 - r; c <= 9 + r; c++)
				yield return (r, c);
	}

	// The gem the player sees at a cell: the board gem resting nearest the cell's place on screen (slides move gems between
	// cells). The board keeps each cell's place as a top-down screen point.
	static Gem At(int r, int c)
	{
		Vector3 p = GemFrame.positionArray[r][c];
		return Host.Objects.Where(o => o.transform.parent != null && o.transform.parent.gameObject.name == "GemFrame")
			.Select(o => o.GetComponent<Gem>()).Where(g => g != null)
			.OrderBy(g => Distance(g, p)).First();
	}

	static float Distance(Gem g, Vector3 place)
	{
		Vector3 s = Camera.main.WorldToScreenPoint(g.transform.position);
		return Math.Abs(s.x - place.x) + Math.Abs(Screen.height - s.y - place.y);
	}

	static string Name(int r, int c)
	{
		return At(r, c).gameObject.name;
	}

	// The player drags the gem at a cell by dx, dy screen pixels; then the board snaps and merges what matches.
	static void Drag(int r, int c, float dx, float dy)
	{
		Play.Do("drag " + Name(r, c) + " " + dx + " " + dy);
		Settle();
	}

	// A new player with these stars on stage index `stage` (and 3 on each stage before it, so it is unlocked), in the battle scene.
	static void Battle(int stage, int stars)
	{
		Play.NewPlayer("MenuScene");
		for (int s = 0; s < stage; s++)
			for (int k = 0; k < 3; k++)
				_Save.saveData.CurrentStages.AddOneStar(s);
		for (int k = 0; k < stars; k++)
			_Save.saveData.CurrentStages.AddOneStar(stage);
		_Save.saveData.CurrentStages.currentStage = stage;
		_Save.Save();
		Play.Again("GameScene");
	}

	// A normal battle on that stage (with one star), past its countdown and idle.
	static void RunningBattle(int stage = 0)
	{
		Battle(stage, 1);
		Play.Do("click GameButton", "wait 2.8");
		Settle();
	}

	// Lets the game run until that has happened (and a frame more, to draw it), or at most that many seconds.
	static void Until(Func<bool> happened, float seconds)
	{
		for (float t = 0; t < seconds && !happened(); t += 0.1f)
			Play.Do("wait 0.1");
		Play.Do("wait 0.1");
	}

	// Waits until the board takes input again (no join or snap running: the input shadow is off).
	static void Settle()
	{
		Until(() => !Host.FindPath("DialogShadow").GetComponent<BoxCollider2D>().enabled, 6);
	}

	// Lays out a board with the game's own tutorial tools: every cell from `cell`, and new gems from `next`.
	static void Lay(Func<int, int, bool, GemInfo> cell, GemFrame.NewGemDelegate next)
	{
		GemFrame.ngd = next;
		foreach (var (r, c) in Cells())
			GemFrame.SetGem(c, r, cell(r, c, (r + c) % 2 == 1));
	}

	// Water on down cells and air on up cells: no four cells of a triangle ever match.
	static GemInfo Checker(bool up)
	{
		return new GemInfo(up ? Gem.AIR : Gem.WATER, 1);
	}

	[Fact]
	public void SceneStartSetsUpTheBattleAndAStageWithoutStarsStartsItsTutorial()
	{
		Play.NewPlayer("GameScene");
		Assert.NotNull(Host.FindPath("1_Level"));
		Assert.Null(Host.FindPath("2_Level"));
		Assert.Same(Host.FindPath("Game_Music_1").GetComponent<AudioSource>(), GamePlace.music1);
		Assert.Equal("0", Play.Text("TextGold"));
		// Stage 1's table has one slot: the ornaments cover the other two.
		Assert.True(Play.Shown("GemTableOrnamentic1"));

		Until(() => GamePlace.Mode == GameMode.TUTORIAL && Play.Shown("TutorialArrowFor"), 5);
		Assert.Equal(GameMode.TUTORIAL, GamePlace.Mode);
		Assert.True(GamePlace.startMusic.isPlaying);
		// The tutorial's board: three fire gems in row 2 and one in row 1, the rest air and water; the arrow shows the first move.
		Assert.Equal(new[] { Gem.FIRE, Gem.FIRE, Gem.FIRE }, new[] { At(2, 3).Type, At(2, 4).Type, At(2, 5).Type });
		Assert.Equal(Gem.FIRE, At(1, 8).Type);
		Assert.Equal("GemCyUp", At(1, 4).GetComponentsInChildren<SpriteRenderer>()[0].sprite.name);
		Assert.True(Play.Shown("TutorialArrowFor"));
		Assert.DoesNotContain("Exception", Play.Log.ToString());
	}

	[Theory]
	[InlineData("TutorialButton", 1, GameMode.TUTORIAL)]
	// With one star the challenge stays locked: normal remains chosen.
	[InlineData("ChallengeButton", 1, GameMode.NORMAL)]
	[InlineData("TrainingButton", 1, GameMode.TRAINING)]
	[InlineData("ChallengeButton", 4, GameMode.CHALLENGE)]
	public void EachModeOfTheBattleDialogStartsWithGameButton(string button, int stars, GameMode mode)
	{
		Battle(0, stars);
		Play.Do("click " + button, "wait 0.2", "click GameButton", "wait 3.3");
		Assert.Equal(mode, GamePlace.Mode);
		Assert.False(GamePlace.Pause);
		float time = float.Parse(Play.Text("TextTime1").Split('.')[0]);
		Assert.InRange(time, 0, 3);
		// Normal and challenge count down 3-2-1-GO; the tutorial and training start without it.
		bool countdown = mode == GameMode.NORMAL || mode == GameMode.CHALLENGE;
		Sprite shown = Host.FindPath("Countdown").GetComponent<SpriteRenderer>().sprite;
		Assert.Equal(countdown ? "go" : null, shown?.name);
		if (mode == GameMode.TUTORIAL)
			Assert.Equal(Gem.FIRE, At(1, 8).Type);
		// Training sends its first enemy at once.
		if (mode == GameMode.TRAINING)
			Assert.NotNull(GamePlace.enemies.GetComponentInChildren<Person>());
		if (mode == GameMode.CHALLENGE)
			Assert.Equal("Ogre(Clone)", GamePlace.enemies.GetComponentInChildren<Person>().gameObject.name);
	}

	// A normal battle on stage 1, running, with the checker board: values 4, except the given cells.
	static void CheckerBattle(params (int r, int c, int value)[] marks)
	{
		RunningBattle();
		Lay((r, c, up) => new GemInfo(Checker(up).type, marks.Where(m => m.r == r && m.c == c).Select(m => m.value).DefaultIfEmpty(4).First()),
			(up, first, join) => new GemInfo(Checker(up).type, 4));
	}

	[Fact]
	public void DraggingAGemSlidesItsRowOrEitherDiagonalAndALockedGemStopsItsLine()
	{
		CheckerBattle((1, 2, 10), (1, 4, 7), (2, 5, 13), (3, 6, 16), (2, 2, 1));

		// A row: one step right moves every gem of row 1 two cells on.
		Drag(1, 4, Step, 0);
		Assert.Equal(7, At(1, 6).Value);
		Assert.Equal(10, At(1, 4).Value);

		// The 60° diagonal: up-right moves (2,5) to (1,6); the 120° one: up-left moves (3,6) to (2,5).
		Drag(2, 5, Col, Row);
		Assert.Equal(13, At(1, 6).Value);
		Assert.Equal(Gem.AIR, At(1, 6).Type);
		Drag(3, 6, -Col, Row);
		Assert.Equal(16, At(2, 5).Value);

		// A lock on the first gem of row 2 (the only gem of value 1): the row cannot move left, as the lock would leave the board.
		GemFrame.NewLock(0);
		Play.Do("wait 0.5");
		Gem locked = At(2, 2);
		Assert.NotNull(locked.GetComponentInChildren<GemLock>());
		Drag(2, 4, -Step, 0);
		Assert.Same(locked, At(2, 2));
		// It moves right, and the lock goes with its gem.
		Drag(2, 4, Step, 0);
		Assert.Same(locked, At(2, 4));
		Assert.True(GemLock.IsLocked(2, 4));
		Assert.DoesNotContain("Exception", Play.Log.ToString());
	}

	// The triangle of row 2 around (2,6): fire on (2,5) and (1,6), `centre` on (2,6), and a fire gem at (1,8) that the 60°
	// diagonal brings down to the open corner (2,7); the rest is the checker board, its gems of `value`. New gems are stones,
	// which never match, so nothing merges after.
	static void LayTriangle(GemInfo centre, int value)
	{
		Settle();
		Lay((r, c, up) => r == 2 && c == 6 ? centre : (r, c) == (2, 5) || (r, c) == (1, 6) || (r, c) == (1, 8) ? new GemInfo(Gem.FIRE, 4) : new GemInfo(Checker(up).type, value),
			(up, first, join) => new GemInfo(Gem.STONE, 1));
	}

	static void SlideIntoTriangle()
	{
		Drag(1, 8, -Col, -Row);
	}

	static void SlideIntoTriangle(GemInfo centre)
	{
		LayTriangle(centre, 1);
		SlideIntoTriangle();
	}

	[Fact]
	public void MatchesMergeIntoAStrongerGemAndCoalSilverAndGoldDoTheirWork()
	{
		// Training: an enemy is on the field at once, and the wizard does not fall.
		Battle(0, 1);
		Play.Do("click TrainingButton", "wait 0.2", "click GameButton", "wait 2.2");

		// Four fire gems (4 + 4 + 4 + 1) merge into one fire gem of 13 in the middle; the other three are new gems.
		SlideIntoTriangle(new GemInfo(Gem.FIRE, 1));
		Assert.Equal((Gem.FIRE, 13), (At(2, 6).Type, At(2, 6).Value));
		Assert.Equal(Gem.STONE, At(2, 5).Type);
		Assert.Equal("GemReDown13", At(2, 6).GetComponentsInChildren<SpriteRenderer>()[0].sprite.name);

		// Coal in the middle grows by 3; at 13 it blasts: it becomes a simple gem of 25 and the black wave goes off.
		SlideIntoTriangle(new GemInfo(Gem.COAL, 10));
		Assert.Equal(25, At(2, 6).Value);
		Assert.InRange(At(2, 6).Type, Gem.WATER, Gem.SOUL);
		Assert.True(Host.FindPath("BlackExp").GetComponent<AudioSource>().isPlaying);

		// Silver in the middle takes the corners' colour and summons the wolf.
		SlideIntoTriangle(new GemInfo(Gem.SILVER, 1));
		Assert.Equal((Gem.FIRE, 13), (At(2, 6).Type, At(2, 6).Value));
		Assert.Equal("Wolf(Clone)", GamePlace.friends.GetComponentInChildren<Wolf>().gameObject.name);
		// Another silver merge while the wolf lives calls that wolf again: still one wolf.
		SlideIntoTriangle(new GemInfo(Gem.SILVER, 1));
		Assert.Single(GamePlace.friends.GetComponentsInChildren<Wolf>());

		// Gold in the middle turns the enemies into chickens.
		Assert.Contains(GamePlace.enemies.GetComponentsInChildren<Person>(), p => p.Type != Person.CHICKEN);
		SlideIntoTriangle(new GemInfo(Gem.GOLD, 1));
		Play.Do("wait 0.5");
		Assert.Equal((Gem.FIRE, 13), (At(2, 6).Type, At(2, 6).Value));
		Person[] alive = GamePlace.enemies.GetComponentsInChildren<Person>().Where(p => p.State != Person.DEATH).ToArray();
		Assert.NotEmpty(alive);
		Assert.All(alive, p => Assert.Equal(Person.CHICKEN, p.Type));
		Assert.DoesNotContain("Exception", Play.Log.ToString());
	}

	[Fact]
	public void ALockArrivesOnTheTimelineAndAMatchAroundItsGemUnlocksIt()
	{
		// Stage 1's challenge plays the timeline 20 s ahead: at second 8 comes its lock of second 28 (99 in the SE sheet).
		Battle(0, 4);
		Play.Do("click ChallengeButton", "wait 0.2", "click GameButton", "wait 2.8");
		// The lock takes a simple gem of value 1: here only the fire gem in the middle of the triangle.
		LayTriangle(new GemInfo(Gem.FIRE, 1), 4);
		Gem centre = At(2, 6);
		for (int i = 0; i < 30 && centre.GetComponentInChildren<GemLock>() == null; i++)
			Play.Do("wait 0.5");
		GemLock chain = centre.GetComponentInChildren<GemLock>();
		Assert.NotNull(chain);
		Assert.InRange(GamePlace.getTime().TotalSeconds, 8, 9.5);
		Assert.True(chain.GetComponentInChildren<SpriteRenderer>().enabled);
		Assert.True(Host.FindPath("Lock").GetComponent<AudioSource>().isPlaying);

		// A locked gem cannot go on the table.
		Play.Do("click " + Name(2, 6), "wait 0.3");
		Assert.Equal(1, At(2, 6).Value);
		Assert.False(Host.FindPath("TableGem1").GetComponent<SpriteRenderer>().color.a > 0);

		// The match around it merges it and breaks the chain.
		SlideIntoTriangle();
		Assert.Same(centre, At(2, 6));
		Assert.Equal((Gem.FIRE, 13), (centre.Type, centre.Value));
		Assert.False(GemLock.IsLocked(2, 6));
		// The broken chain goes at the end of its clip.
		for (int i = 0; i < 20 && centre.GetComponentInChildren<GemLock>() != null; i++)
			Play.Do("wait 0.1");
		Assert.Null(centre.GetComponentInChildren<GemLock>());
		Assert.DoesNotContain("Exception", Play.Log.ToString());
	}

	// The tutorial's pointers as the player sees them: the arrow from the gem to move, the hand on the gem or the table to tap.
	static void ArrowFrom(int r, int c)
	{
		Assert.True(Play.Shown("TutorialArrowFor"));
		Assert.Same(At(r, c), GemFrame.moovableGem);
	}

	static void HandOn(int r, int c)
	{
		Assert.True(Play.Shown("TutorialHandSprite"));
		Assert.False(Play.Shown("TutorialArrowFor"));
		Vector3 hand = Host.FindPath("TutorialHand").transform.localPosition;
		Assert.Equal(At(r, c).transform.localPosition.x + GemFrame.distanceHorizontal / 2f, hand.x, 3);
	}

	static void HandOnTable()
	{
		Assert.True(Play.Shown("TutorialHandSprite"));
		Vector3 table = Host.FindPath("GemTable").transform.position;
		Assert.Equal(table.x + 1, Host.FindPath("TutorialHand").transform.position.x, 3);
	}

	static int Enemies()
	{
		return GamePlace.enemies.GetComponentsInChildren<Person>().Count(p => p.State != Person.DEATH);
	}

	[Fact]
	public void Stage1TutorialLeadsFromTheFirstSlideToTheFirstFireball()
	{
		Play.NewPlayer("GameScene");
		Until(() => GamePlace.Mode == GameMode.TUTORIAL && Play.Shown("TutorialArrowFor"), 5);
		ArrowFrom(1, 8);
		// Only the shown move is allowed: another row does not slide.
		Play.Do("drag " + Name(3, 4) + " " + Step + " 0", "wait 0.5");
		Assert.Equal(Gem.FIRE, At(1, 8).Type);
		// The fire gem goes two steps left, the glowing triangle merges, an enemy comes and the hand shows the new gem.
		Play.Do("drag " + Name(1, 8) + " " + (-2 * Step) + " 0");
		Until(() => GemFrame.tutorialClickEnable, 3);
		Assert.Equal((Gem.FIRE, 4), (At(2, 4).Type, At(2, 4).Value));
		Assert.Equal(1, Enemies());
		HandOn(2, 4);
		Play.Do("click " + Name(2, 4), "wait 0.4");
		HandOnTable();
		// The fireball kills the enemy; the next lesson's arrow shows the 60° diagonal, and a weak enemy comes.
		Play.Do("click GemTable");
		Until(() => Play.Shown("TutorialArrowFor"), 4);
		ArrowFrom(2, 6);
		Assert.Equal(1, Enemies());
		Assert.Equal(10f, GamePlace.enemies.GetComponentsInChildren<Person>().Single(p => p.State != Person.DEATH).actualHP);
		Assert.DoesNotContain("Exception", Play.Log.ToString());
	}

	[Fact]
	public void Stage2TutorialLeadsFromTheFirstFireballToTheNextMove()
	{
		Battle(1, 0);
		Until(() => GamePlace.Mode == GameMode.TUTORIAL && GemFrame.tutorialClickEnable, 5);
		// The board merges a fire gem by itself; the hand shows it, and enemies stand ready at three places.
		HandOn(2, 6);
		Assert.Equal((Gem.FIRE, 4), (At(2, 6).Type, At(2, 6).Value));
		Assert.Equal(new[] { 1.9f, 2f, 2.1f }, GamePlace.enemies.GetComponentsInChildren<Person>().Select(p => (float)Math.Round(p.Position, 2)).Distinct().OrderBy(x => x));
		Play.Do("click " + Name(2, 6), "wait 0.4");
		HandOnTable();
		// The explosion shows the lesson on new gems and the arrow of the next move.
		Play.Do("click GemTable");
		Until(() => Play.Shown("TutorialArrowFor"), 3);
		Assert.True(Play.Shown("NewGemPace"));
		ArrowFrom(1, 6);

		// As when the first blast reaches all three, no scarecrow is left. The lessons go on: a slide, two gems, undo,
		// another gem and the second fireball, which still meets an enemy; the spider comes and the hand shows a gem.
		foreach (Person p in GamePlace.enemies.GetComponentsInChildren<Person>())
			p.Atacked(0, 1000f);
		Drag(1, 6, -Step, 0);
		foreach (string step in new[] { "gem", "gem", "UndoButton", "gem", "GemTable" })
		{
			Until(() => GemFrame.tutorialClickEnable, 4);
			Play.Do("click " + (step == "gem" ? GemFrame.clickableGem.name : step), "wait 0.4");
		}
		Until(() => GamePlace.enemies.GetComponentsInChildren<Person>().Any(p => p.Type == Person.GIANT_WASP_SPIDER), 4);
		HandOn(2, 4);
		Assert.DoesNotContain("Exception", Play.Log.ToString());
	}

	[Fact]
	public void Stage3TutorialLeadsToTheWaterDragonAndItsWave()
	{
		Battle(2, 0);
		Until(() => GamePlace.Mode == GameMode.TUTORIAL && GemFrame.tutorialClickEnable, 12);
		// The board merges fourteen times by itself, then the hand shows the water gem and the new spell's text shows.
		HandOn(1, 5);
		Assert.True(Play.Shown("NewSpell3"));
		Assert.Equal((Gem.WATER, 10), (At(1, 5).Type, At(1, 5).Value));
		Play.Do("click " + Name(1, 5), "wait 0.4");
		HandOn(1, 7);
		Play.Do("click " + Name(1, 7), "wait 0.4");
		HandOnTable();
		// Water and soul: the water dragon; its cast brings the second wave, whose last enemy has 1000 HP.
		Play.Do("click GemTable", "wait 1.2");
		Assert.False(Play.Shown("NewSpell3"));
		Assert.Contains(GamePlace.enemies.GetComponentsInChildren<Person>(), p => p.ability.maxHP == 1000);
		Assert.DoesNotContain("Exception", Play.Log.ToString());
	}

	[Fact]
	public void TappedGemsGoOnTheSpellTableAndUndoTakesTheLastBack()
	{
		// Stage 2: the table has two slots.
		RunningBattle(1);
		Lay((r, c, up) => (r, c) == (2, 4) ? new GemInfo(Gem.FIRE, 7) : (r, c) == (2, 5) ? new GemInfo(Gem.AIR, 4) : Checker(up),
			(up, first, join) => Checker(up));

		// Before the first gem the undo button is out: a tap on it changes nothing.
		Play.Do("click UndoButton", "click " + Name(2, 4), "wait 0.6");
		Assert.Equal("GemReDown7", Host.FindPath("TableGem1").GetComponent<SpriteRenderer>().sprite.name);
		Assert.True(Play.Shown("fire_icon"));
		// The tapped gem is replaced on the board.
		Assert.Equal((Gem.WATER, 1), (At(2, 4).Type, At(2, 4).Value));
		Assert.False(Host.FindPath("UndoButton").GetComponent<Animator>().GetBool("in"));

		// Fire and air make lightning, which stage 3 unlocks: not yet a spell here. Undo shows with two gems.
		Play.Do("click " + Name(2, 5), "wait 0.6");
		Assert.Equal("GemCyUp4", Host.FindPath("TableGem2").GetComponent<SpriteRenderer>().sprite.name);
		Assert.False(Play.Shown("fire_icon"));
		Assert.True(Play.Shown("SpellIcon"));
		Assert.True(Host.FindPath("UndoButton").GetComponent<Animator>().GetBool("in"));

		Play.Do("click UndoButton", "wait 0.3");
		Assert.True(Play.Shown("fire_icon"));
		Assert.True(Host.FindPath("TableGem2").GetComponent<Animation>().IsPlaying("gemout"));
		Assert.False(Host.FindPath("UndoButton").GetComponent<Animator>().GetBool("in"));
		// Casting now throws the fireball of the one gem left.
		Play.Do("click GemTable", "wait 0.5");
		Assert.NotNull(Host.Objects.FirstOrDefault(o => o.name == "FireBall(Clone)"));
		Assert.DoesNotContain("Exception", Play.Log.ToString());
	}

	// The match rule (GemFrame.checkJoin) on the triangle of row 2 around (2,6): corners (2,5), (2,7) and (1,6). The rest of the
	// board repeats water, air and soul along each row, so nothing else matches; new gems are stones, which never match.
	static Gem Join(GemInfo left, GemInfo centre, GemInfo right, GemInfo apex, bool lockLeft = false)
	{
		GemLock.Restart();
		Lay((r, c, up) => (r, c) == (2, 5) ? left : (r, c) == (2, 6) ? centre : (r, c) == (2, 7) ? right : (r, c) == (1, 6) ? apex
			: new GemInfo(new[] { Gem.WATER, Gem.AIR, Gem.SOUL }[c % 3], 1), (up, first, join) => new GemInfo(Gem.STONE, 1));
		if (lockLeft)
			GemLock.NewLock(At(2, 5), new GemPosition(2, 5), 0);
		GemFrame.checkJoin(true);
		Play.Do("wait 0.5");
		return At(2, 6);
	}

	static bool Merged()
	{
		return At(2, 5).Type == Gem.STONE && At(2, 7).Type == Gem.STONE && At(1, 6).Type == Gem.STONE;
	}

	static GemInfo G(int type, int value = 1)
	{
		return new GemInfo(type, value);
	}

	[Fact]
	public void FourGemsOfOneColourMergeAndWildcardsStandForAnyColourButStonesAndLocksDoNot()
	{
		RunningBattle();
		Join(G(Gem.FIRE), G(Gem.FIRE), G(Gem.FIRE), G(Gem.FIRE));
		Assert.True(Merged());
		Join(G(Gem.FIRE), G(Gem.FIRE), G(Gem.FIRE), G(Gem.EARTH));
		Assert.False(Merged());
		Assert.Equal(Gem.FIRE, Join(G(Gem.AMBER), G(Gem.FIRE), G(Gem.FIRE), G(Gem.FIRE)).Type);
		Assert.True(Merged());
		Assert.Equal(Gem.FIRE, Join(G(Gem.FIRE), G(Gem.AMETYST, 4), G(Gem.FIRE), G(Gem.FIRE)).Type);
		Assert.True(Merged());
		// Stones: a merge would give a value of 4, which a stone cannot have.
		Gem g = Join(G(Gem.STONE), G(Gem.STONE), G(Gem.STONE), G(Gem.STONE));
		Assert.Equal((Gem.STONE, 1), (g.Type, g.Value));
		Join(G(Gem.FIRE), G(Gem.FIRE), G(Gem.FIRE), G(Gem.FIRE), lockLeft: true);
		Assert.Equal((Gem.FIRE, 1), (At(2, 6).Type, At(2, 6).Value));
		Assert.False(Merged());
	}

	[Fact]
	public void AMergeSumsTheValuesUpTo25AndASpecialCentreDecidesWhatComesOut()
	{
		RunningBattle();
		// The four values add up, at most 25; wildcards count their own value.
		Gem g = Join(G(Gem.EARTH, 13), G(Gem.EARTH), G(Gem.EARTH, 13), G(Gem.EARTH, 4));
		Assert.Equal((Gem.EARTH, 25), (g.Type, g.Value));
		g = Join(G(Gem.DIAMOND, 7), G(Gem.FIRE), G(Gem.FIRE), G(Gem.FIRE));
		Assert.Equal((Gem.FIRE, 10), (g.Type, g.Value));
		// Four wildcards give a simple gem of 25.
		g = Join(G(Gem.AMBER), G(Gem.AMBER), G(Gem.AMBER), G(Gem.AMBER));
		Assert.Equal(25, g.Value);
		Assert.InRange(g.Type, Gem.WATER, Gem.AIR);
		// Coal in the centre only grows by 3 and stays coal.
		g = Join(G(Gem.FIRE, 4), G(Gem.COAL), G(Gem.FIRE, 4), G(Gem.FIRE, 4));
		Assert.Equal((Gem.COAL, 4), (g.Type, g.Value));
		Assert.True(Merged());
		// Silver and gold take the corners' colour (a wildcard corner gives way to the others) and 1 plus the corners' values.
		g = Join(G(Gem.EARTH, 4), G(Gem.SILVER), G(Gem.EARTH, 4), G(Gem.EARTH, 4));
		Assert.Equal((Gem.EARTH, 13), (g.Type, g.Value));
		g = Join(G(Gem.AMBER), G(Gem.GOLD), G(Gem.EARTH, 4), G(Gem.EARTH, 25));
		Assert.Equal((Gem.EARTH, 25), (g.Type, g.Value));
		Assert.DoesNotContain("Exception", Play.Log.ToString());
	}
}
