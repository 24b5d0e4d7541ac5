using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Gems tapped onto the spell table, a tap on the table casts, and the spell works on the battle field.
public class SpellTests
{
	// A battle on that stage (index; stage 2 has two gem places, stage 4 three) in normal mode, through
	// the countdown. The save holds a star on the first starredStages stages, which unlocks the
	// two-colour spells of the stages after them.
	static void Battle(int stage = 1, int starredStages = 9)
	{
		Play.NewPlayer("MenuScene");
		for (int i = 0; i < starredStages; i++)
			_Save.saveData.CurrentStages.AddOneStar(i);
		_Save.saveData.CurrentStages.currentStage = stage;
		_Save.Save();
		Play.Again("GameScene");
		Play.Do("click NormalButton", "click GameButton", "wait 1.8");
		for (int i = 0; i < 100 && GamePlace.Pause; i++)
			Play.Do("wait 0.05");
	}

	// An enemy of that type started by the game at that place (in pixels; the wizard stands near 30).
	static Person Enemy(int type, float pixels)
	{
		Person.StartNewPerson(type, pixels);
		return GamePlace.enemies.GetComponentsInChildren<Person>().Last();
	}

	// Taps a board gem of each colour (W water, F fire, E earth, A air, S soul) onto the table, a
	// level 1 gem where there is one. The board is random: a colour it lacks is given to another
	// free gem first.
	static void Tap(string colours)
	{
		foreach (char c in colours)
		{
			int type = "WFEAS".IndexOf(c) + 1;
			Gem gem = GameObject.Find("GemFrame").GetComponentsInChildren<Gem>()
				.Where(g => g.Type <= Gem.BaseGemMaxNum && g.name.StartsWith("Gem") && g.GetComponentInChildren<GemLock>() == null)
				.OrderBy(g => g.Type != type).ThenBy(g => g.Value).First();
			gem.Type = type;
			Play.Do("click " + gem.name, "wait 0.2");
		}
	}

	// Taps the table when the spell marker, which sweeps the field, stands at that place.
	static void CastAt(float position)
	{
		for (int i = 0; i < 100 && Math.Abs(GamePlace.MarkerPosition - position) > 0.08f; i++)
			Play.Do("wait 0.02");
		Play.Do("click GemTable");
	}

	static T[] Under<T>(string root) where T : Component
	{
		return GameObject.Find(root).GetComponentsInChildren<T>();
	}

	static bool Shown(string name)
	{
		return GameObject.Find(name).GetComponent<SpriteRenderer>().enabled;
	}

	#region One test a spell

	[Theory]
	[InlineData("W", Person.ORC, 70f, 1f, "WaterCannon(Clone)")]    // water cannon
	[InlineData("F", Person.ORC, 100f, 1.2f, "FireBigExp(Clone)")]  // fireball
	[InlineData("E", Person.ORC, 100f, 1f, "DustCloud(Clone)")]     // earth spikes
	[InlineData("FA", Person.ORC, 150f, 1f, "LightningEnd(Clone)")] // lightning
	[InlineData("FE", Person.ORC, 60f, 1f, null)]                   // weapon
	[InlineData("WS", Person.RAT, 80f, 2f, "Water(Clone)")]         // water dragon
	public void DamageSpellHurtsTheEnemy(string gems, int type, float at, float wait, string effect)
	{
		Battle();
		Person enemy = Enemy(type, at);
		float full = enemy.actualHP;
		Tap(gems);
		Play.Do("click GemTable", "wait " + wait);

		Assert.True(enemy.actualHP < full, gems + ": " + enemy.actualHP + " of " + full);
		if (effect != null)
			Assert.Contains(Under<Transform>("Effects"), t => t.name == effect);
		Assert.DoesNotContain("Exception", Play.Log.ToString());
	}

	[Fact]
	public void WindHoldsTheEnemyBack()
	{
		Battle();
		Person bat = Enemy(Person.BAT, 250f);
		Tap("AA");
		Play.Do("click GemTable", "wait 0.5");
		float from = bat.Position;
		DateTime begin = DateTime.Now;
		Play.Do("wait 1.5");
		float walked = from - bat.Position;
		float walking = GamePlace.PixelToLength(bat.ability.instanceSpeed) * (float)(DateTime.Now - begin).TotalSeconds;

		Assert.Contains(Under<Wind>("Effects"), w => w.name == "Wind(Clone)");
		Assert.True(walked < 0.9f * walking, "walked " + walked + " where it walks " + walking);
	}

	// Heal's upgrade text says "1 star: Increases effect".
	[Fact]
	public void HealRestoresTheWizardAndItsFirstStarMore()
	{
		Battle();
		Wizard.Atacked(Spell.MECHANIC_DAMAGE, 80f, null);
		float hurt = Wizard.ActualHP;
		Tap("S");
		Play.Do("click GemTable", "wait 1.6");
		float plain = Wizard.ActualHP - hurt;

		_Save.saveData.CurrentEvolution.upgrades[4] = 1;
		Wizard.Atacked(Spell.MECHANIC_DAMAGE, 40f, null);
		hurt = Wizard.ActualHP;
		Tap("S");
		Play.Do("click GemTable", "wait 1.6");
		float starred = Wizard.ActualHP - hurt;

		Assert.True(plain > 1f, "healed " + plain);
		Assert.True(starred > plain, "healed " + plain + ", with a star " + starred);
	}

	[Fact]
	public void HypnosisTurnsTheEnemyForAWhile()
	{
		Battle();
		Person orc = Enemy(Person.ORC, 150f);
		Tap("AS");
		Play.Do("click GemTable", "wait 1.2");

		Assert.False(orc.Enemy);
		Assert.Contains(orc, Under<Person>("Friends"));
		Play.Do("wait 2.5");
		Assert.True(orc.Enemy);
		Assert.Contains(orc, Under<Person>("Enemies"));
	}

	[Fact]
	public void PoisonGasPoisonsTheEnemyAtTheMarker()
	{
		Battle();
		Person orc = Enemy(Person.ORC, 150f);
		float full = orc.actualHP;
		Tap("WF");
		CastAt(orc.Position + 0.1f);
		Play.Do("wait 1.6");

		Assert.NotNull(orc.GetComponentInChildren<Smoke>());
		Assert.True(orc.actualHP < full, orc.actualHP + " of " + full);
	}

	[Fact]
	public void ShieldTakesTheBlowsForTheWizard()
	{
		Battle();
		Tap("EA");
		Play.Do("click GemTable", "wait 0.8");

		Assert.True(GameObject.Find("Shield").GetComponent<Animator>().GetBool("in"));
		float hp = Wizard.ActualHP;
		Wizard.Atacked(Spell.MECHANIC_DAMAGE, 5f, null);
		Assert.Equal(hp, Wizard.ActualHP);
	}

	[Fact]
	public void GolemIsSummonedAtTheMarker()
	{
		Battle();
		Tap("ES");
		CastAt(1.5f);
		Play.Do("wait 0.8");

		Person golem = Assert.Single(Under<Person>("Friends"));
		Assert.Equal(Person.GOLEM_PERSON, golem.Type);
		Assert.Equal("StoneGuardian(Clone)", golem.name);
		Assert.InRange(golem.Position, 1.2f, 1.6f);
	}

	// The player taps on as the cursed goblin falls: one skeleton rises, however the frames come.
	[Fact]
	public void PhoenixCurseRaisesOneSkeletonFromTheCursedEnemy()
	{
		Battle();
		Person goblin = Enemy(Person.GOBLIN, 150f);
		Tap("FS");
		CastAt(goblin.Position + 0.1f);
		Play.Do("wait 0.5");
		Assert.Contains(goblin.GetComponentsInChildren<Transform>(), t => t.name == "Curse(Clone)");

		goblin.Atacked(Spell.MECHANIC_DAMAGE, 100f);
		Tap("W");
		Play.Do("wait 1.6");
		Person skeleton = Assert.Single(Under<Person>("Friends"));
		Assert.Equal(Person.SKELETON, skeleton.Type);
		Assert.Equal(1, _Save.saveData.CurrentGameHistory.Achivements[14]);
	}

	[Fact]
	public void MudSlowsTheWalkingEnemies()
	{
		Battle();
		Tap("WE");
		Play.Do("click GemTable", "wait 1");

		Assert.True(Shown("Mud"));
		Assert.True(Mud.slower < 0.9f, "slower " + Mud.slower);
	}

	// With freeze's first star the frozen enemy is weakened (its HP over 1.6), and the melting gives the HP back
	// even when hypnosis took the enemy to the wizard's side in between.
	[Fact]
	public void FreezeStopsTheEnemyAtTheMarker()
	{
		Battle();
		_Save.saveData.CurrentEvolution.upgrades[14] = 1;
		Person orc = Enemy(Person.ORC, 150f);
		float max = orc.ability.maxHP;
		Tap("WA");
		CastAt(orc.Position + 0.1f);
		Play.Do("wait 0.8");

		Assert.NotNull(orc.GetComponentInChildren<Ice>());
		Assert.Equal(max / 1.6f, orc.ability.maxHP, 3);
		float at = orc.Position;
		Play.Do("wait 0.5");
		Assert.Equal(at, orc.Position);

		Hypnosis.Hypno(orc, 30f);
		for (int i = 0; i < 100 && orc.ability.maxHP < max; i++)
			Play.Do("wait 0.1");
		Assert.Equal(max, orc.ability.maxHP, 3);
	}

	#endregion

	#region Failing casts

	// Stage 4 with stars on stages 1-4: freeze (water and air) opens only after stage 8; water, fire
	// and earth together are no spell. The cast fails: nothing comes, the table empties, no experience.
	[Fact]
	public void LockedOrNoSpellCastFails()
	{
		Battle(3, 4);
		float exp = _Save.saveData.CurrentEvolution.EXP;
		ParticleSystem fail = GameObject.Find("StartMagicEffectFail").GetComponent<ParticleSystem>();
		Assert.False(fail.isPlaying);
		foreach (string gems in new[] { "WA", "WFE" })
		{
			Tap(gems);
			Assert.True(Shown("SpellIcon"), gems);
			Play.Do("click GemTable", "wait 0.5");

			Assert.True(fail.isPlaying, gems);
			Assert.Empty(Under<Effect>("Effects"));
			Assert.Empty(Under<Person>("Friends"));
			Assert.Equal(exp, _Save.saveData.CurrentEvolution.EXP);
		}
		Tap("W");
		Assert.True(Shown("water_icon"));
	}

	#endregion

	#region Rules

	// The table's distinct colours choose the spell (its icon shows), whatever their order and however
	// many of one colour; the water dragon comes twice a battle, then its icon says it cannot be used.
	[Fact]
	public void SpellIsChosenByTheColoursOnTheTable()
	{
		Battle(3, 4);
		string[][] cases = {
			new[] { "WW", "water_icon" }, new[] { "EF", "sword_icon" }, new[] { "SWS", "dragon_icon" },
			new[] { "WS", "dragon_icon" }, new[] { "SW", "not_usable_icon" },
		};
		foreach (string[] c in cases)
		{
			Tap(c[0]);
			Assert.True(Shown(c[1]), c[0] + " shows " + c[1]);
			Play.Do("click GemTable", "wait 0.5");
		}
	}

	#endregion
}
