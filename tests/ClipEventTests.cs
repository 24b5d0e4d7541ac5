/*
 * Checks that animation clips finish what they start. A unit is started on the battle field,
 * walks, dies from a heavy hit and is removed a little later. A prefab effect that is given its
 * Start trigger is gone after its clip. The menu's settings dialog can be closed and opened again.
 */
using UnityEngine;
using Xunit;

public class ClipEventTests
{
	[Fact]
	public void AUnitIsBornWalksDiesAndIsRemoved()
	{
		Play.NewPlayer("GameScene");
		// The four seconds pass the battle's start countdown, so the unit is started into a
		// running battle.
		Play.Do("wait 0.5", "click GameButton", "wait 4");
		Person.StartNewPerson(Person.GOBLIN);
		Person[] enemies = GamePlace.enemies.GetComponentsInChildren<Person>();
		// The unit just started is taken as the last Person found under the enemies object.
		Person goblin = enemies[enemies.Length - 1];
		float start = goblin.Position;
		Play.Do("wait 2");
		Assert.Equal(Person.LIVE, goblin.State);
		Assert.True(goblin.Position < start);
		goblin.Atacked(Spell.MECHANIC_DAMAGE, 10000f);
		Assert.Equal(Person.DEATH, goblin.State);
		Play.Do("wait 2");
		// The death clip has removed the unit by now, so the old reference compares equal to null.
		Assert.True(goblin == null);
	}

	[Fact]
	public void AnEffectEndsByItsClip()
	{
		Play.NewPlayer("GameScene");
		Play.Do("wait 0.5");
		GameObject spikes = GamePlace.NewPrefabInstance(GameObject.Find("EarthSpike"));
		spikes.GetComponent<Animator>().SetTrigger("Start");
		Play.Do("wait 1.5");
		Assert.True(spikes == null);
	}

	[Fact]
	public void TheBigMenuDialogClosesAndReopens()
	{
		Play.NewPlayer("MenuScene");
		Play.Do("wait 0.5", "click SettingsButton", "wait 1");
		Assert.True(Host.FindPath("SettingsDialog").GetComponent<Renderer>().enabled);
		Play.Do("click DialogBackButton", "wait 1");
		// Once the dialog is closed, the input shadow's collider is off and no longer blocks taps
		// on the menu.
		Assert.False(Host.FindPath("DialogShadow").GetComponent<BoxCollider2D>().enabled);
		Play.Do("click SettingsButton", "wait 1");
		Assert.True(Host.FindPath("SettingsDialog").GetComponent<Renderer>().enabled);
	}
}
