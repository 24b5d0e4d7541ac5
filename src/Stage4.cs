/*
 * Runs the fourth stage. Normal only rolls for a droid animation, and Challenge feeds the shared
 * schedule a clock shifted by 50 seconds. The tutorial teaches two spells in turn:
 * GemTable.OnlySpell is POISON until five kills, then GOLEM_SPELL, and casting that releases a
 * slow skeleton champion.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

class Stage4
{
	
	public const int LOOP4 = 375;
	
	private static int killed = 0;
	
	private static int stageLoaded;
	
    public static void Normal (int second)
	{
		DroidStarter(second);
	}
	
    public static void Challenge (int second)
	{
		// The schedule sees second+50, but the champion check uses the unshifted second.
		Stage.Normal(second+50);
		if(second == 250) {
			Person.StartNewChampion(Person.ELITE_MERCENARY);
		}
	}
	
		public static void Tutorial(TutorialEvent e, object parameter) {
		switch (e) {
			case TutorialEvent.STAGE_LOADED:
				killed = 0;
				stageLoaded = 0;
				GemFrame gemFrame = GameObject.Find("GemFrame").GetComponent<GemFrame>();
				gemFrame.FillGemFrame(null);
				gemFrame.StartCoroutine(gemFrame.ShowGemsFirst());
				break;			
			case TutorialEvent.GEMS_LOADED:
				// Only the first load starts the game and spawns five 100 HP scarecrows at 215 to
				// 315.
				if(stageLoaded == 0) {
					stageLoaded ++;
					GamePlace.StartGame();
					GameObject.Find("NewSpell6").renderer.enabled = true;
					GemTable.OnlySpell = Evolution.POISON;
					PersonAbility[] pas = new PersonAbility[5];
					for(int i = 0; i < pas.Length; i++) {
						pas[i] = PersonAbility.GetPersonAbility(Person.SCARECROW);
						pas[i].maxHP = 100;
						Person.StartNewPerson(Person.SCARECROW, true, 215 + 25*i, pas[i]);
					}
				}
				break;
			case TutorialEvent.JOIN_DETECTED:
				break;
			case TutorialEvent.JOIN_DONE:
				break;
			case TutorialEvent.GEM_ADDED_TO_TABLE:
				break;
			case TutorialEvent.START_SPELL:
				// parameter is the spell id. Only the golem spell reacts, with a skeleton champion
				// whose speed is fixed at 25.
				if((int)parameter == Evolution.GOLEM_SPELL) {
					PersonAbility pa = PersonAbility.GetPersonAbility(Person.SKELETON);
					pa.minSpeed = 25;
					pa.maxSpeed = 25;
					Person.StartNewChampion(Person.SKELETON, 180, pa);
					GameObject.Find("NewSpell5").renderer.enabled = false;
				}
				break;
			case TutorialEvent.ENEMY_KILLED:
				killed ++;
				// The fifth kill of any enemy switches the allowed spell.
				if(killed == 5) {
					GameObject.Find("NewSpell6").renderer.enabled = false;
					GameObject.Find("NewSpell5").renderer.enabled = true;
					GemTable.OnlySpell = Evolution.GOLEM_SPELL;
				}
				break;
		}
	}
	
	private static void DroidStarter(int second) {
		// Fires at seconds 3, 18, 33 and so on. The int Range(1, 20) returns 1 to 19, so each
		// check has a 1 in 19 chance.
		if(second % 15 == 3 && UnityEngine.Random.Range(1, 20) == 1) {
			GameObject.Find ("4_Level").GetComponent<Animator>().SetTrigger("DroidsIn");
		}
	}
	
	public static List<int> getEnemyList()
	{
		return new List<int> {Person.SKELETON, Person.SKELETON_KNIGHT, Person.SANDWORM, Person.EFREETI};
	}
	
	public static void Restart() {
		GameObject.Find("NewSpell6").renderer.enabled = false;
		GameObject.Find("NewSpell5").renderer.enabled = false;
	}
}
