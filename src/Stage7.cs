/*
 * Sets up stage seven's tutorial. The first STAGE_LOADED fills the gem frame, shows the NewSpell9
 * hint and places two stationary enemies at 240 and 280. The first GEMS_LOADED starts the game
 * with only the phoenix spell. The second kill sends a Viking champion and hides the hint. Restart
 * clears both load guards so that the next STAGE_LOADED runs setup again, and Challenge runs
 * Stage.Normal 85 seconds ahead with a soul shaman champion at second 150.
 */
using System.Collections.Generic;
using UnityEngine;
class Stage7  {
	public const int LOOP7 = 400;
	public static void Normal(int second) {
	}
	/// <summary>
	/// Keeps setup to one run: further STAGE_LOADED events are ignored until Restart sets this back
	/// to 0.
	/// </summary>
	private static int stageLoaded = 0;
	public static void Challenge(int second) {
		Stage.Normal(second + 85);
		if (second == 150) Person.StartNewChampion(Person.SOUL_SHAMAN);
	}
	private static int gemsLoaded = 0;
	/// <summary>
	/// Reset only inside the guarded setup, so it counts kills since the last full setup.
	/// </summary>
	private static int kills = 0;
	public static void Tutorial(TutorialEvent e, object parameter){
		switch (e) {
			case TutorialEvent.STAGE_LOADED:
				if (stageLoaded == 0) {
					gemsLoaded = 0;
					kills = 0;
					stageLoaded++;
				
				GemFrame frame = GameObject.Find("GemFrame").GetComponent(typeof(GemFrame)) as GemFrame;
				frame.FillGemFrame(null);
				frame.StartCoroutine(frame.ShowGemsFirst());
				GameObject.Find("NewSpell9").renderer.enabled = true;
				
				PersonAbility ability = PersonAbility.GetPersonAbility(Person.ELITE_MERCENARY);
				// Zero speed, 50 HP and strength 5 make a standing target; the goblin below gets
				// the same values at 280.
				ability.minSpeed = 0f;
				ability.maxSpeed = 0f;
				ability.maxHP = 50f;
				ability.strength = 5f;
				Person.StartNewPerson(Person.ELITE_MERCENARY, true, 240f, ability);
				PersonAbility ab = PersonAbility.GetPersonAbility(Person.GOBLIN);
				ab.minSpeed = 0f;
				ab.maxSpeed = 0f;
				ab.maxHP = 50f;
				ab.strength = 5f;
				Person.StartNewPerson(Person.GOBLIN, true, 280f, ab);
				}
			
				break;
			case TutorialEvent.GEMS_LOADED:
			if (gemsLoaded == 0) {
				gemsLoaded++;
				GamePlace.StartGame();
				GemTable.OnlySpell = Evolution.PHOENIX;
			}
				break;
			case TutorialEvent.JOIN_DETECTED:
				break;
			case TutorialEvent.JOIN_DONE:
				break;
			case TutorialEvent.GEM_ADDED_TO_TABLE:
				break;
			case TutorialEvent.START_SPELL:
					
				break;
			case TutorialEvent.ENEMY_KILLED:
            kills++;
				// Only the count reaching exactly 2 triggers; later kills push it higher and never
				// trigger again.
				if (kills == 2) {
					PersonAbility ability = PersonAbility.GetPersonAbility(Person.VIKING_WARIOR);
					// Only HP and strength are overridden, so the Viking keeps its usual speed.
					ability.maxHP = 20f;
					ability.strength = 10f;
					Person.StartNewChampion(Person.VIKING_WARIOR, 370f, ability);
					GameObject.Find("NewSpell9").renderer.enabled = false;
				}
				break;
		}
	}
	
	public static List<int> getEnemyList(){
		return new List<int>(new int[] {Person.VIKING_WARIOR, Person.VIKING_GUARDIAN, Person.SOUL_SHAMAN});
	}
	
	public static void Restart(){
		GameObject.Find("NewSpell9").renderer.enabled = false;
		
		gemsLoaded = 0;
		stageLoaded = 0;
	}
}
