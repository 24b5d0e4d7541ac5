/*
 * Drives stage six's tutorial as phases kept in static fields. In seconds 0 to 2 NewLock(0) is
 * called and a lock hint is shown. The third GEM_UNLOCKED moves to phase 2, where only mud may be
 * cast and a shadow lion starts every third second. Casting mud moves to phase 3, sends a
 * stationary scarecrow champion and lifts the spell limit. STAGE_LOADED resets every counter, and
 * Restart hides both hint objects.
 */
using System.Collections.Generic;
using UnityEngine;
class Stage6  {
	public const int LOOP6 = 400;
	public static void Normal(int second) {
	}
	public static void Challenge(int second) {
		Stage.Normal(second + 55);
		if (second == 110) Person.StartNewChampion(Person.DRUID);
	}
	/// <summary>
	/// Starts at 1, becomes 2 after three unlocks and 3 once mud is cast; only the value 2 is
	/// checked, and it gates the lion spawns.
	/// </summary>
	private static int phase = 1;
	private static int stageLoaded = 0;
	/// <summary>
	/// Phase 2 starts exactly at the third unlock; later unlocks raise the count past 3 and change
	/// nothing.
	/// </summary>
	private static int unlocks = 0;
	public static void Tutorial(TutorialEvent e, object parameter){
		switch (e) {
			case TutorialEvent.STAGE_LOADED:
				stageLoaded = 0;
				phase = 1;
				unlocks = 0;
				GemFrame frame = GameObject.Find("GemFrame").GetComponent(typeof(GemFrame)) as GemFrame;
				frame.FillGemFrame(null);
				frame.StartCoroutine(frame.ShowGemsFirst());
				break;
			case TutorialEvent.GEMS_LOADED:
			if (stageLoaded == 0) {
				stageLoaded++;
				GamePlace.StartGame();
			}
				break;
			case TutorialEvent.SECOND:
				// One NewLock(0) call in each of seconds 0, 1 and 2, three in all, matching the
				// three unlocks counted under GEM_UNLOCKED.
				if ((int) parameter == 0 || (int) parameter == 1 || (int) parameter == 2) GemFrame.NewLock(0);
				if ((int) parameter == 2) {
					GameObject.Find("LockTutorialText").renderer.enabled = true;
				}
				// In phase 2 this fires on seconds 0, 3, 6 and so on, each time starting a lion
				// fixed at speed 75 with tutorialRun set.
				if ((int) parameter % 3 == 0 && phase == 2) {
					
					PersonAbility ability = PersonAbility.GetPersonAbility(Person.SHADOW_LION);
					ability.minSpeed = 75f;
					ability.maxSpeed = 75f;
					ability.tutorialRun = true;
					Person.StartNewPerson(Person.SHADOW_LION, ability);
				}
					
				break;
			case TutorialEvent.JOIN_DETECTED:
				break;
			case TutorialEvent.JOIN_DONE:
				break;
			case TutorialEvent.GEM_ADDED_TO_TABLE:
				break;
			case TutorialEvent.START_SPELL:
				if ((int) parameter == Evolution.MUD) {
					PersonAbility ability = PersonAbility.GetPersonAbility(Person.SCARECROW);
					// Zero speed keeps the scarecrow standing at 175 rather than advancing.
					ability.minSpeed = 0f;
					ability.maxSpeed = 0f;
					Person.StartNewChampion(Person.SCARECROW, 175f, ability);
					
					GameObject.Find("NewSpell8").renderer.enabled = false;
					phase = 3;
					// Setting 0 ends the mud-only limit set at the third unlock.
					GemTable.OnlySpell = 0;
				}
				break;
			case TutorialEvent.GEM_LOCKED:
				
				break;
			case TutorialEvent.GEM_UNLOCKED:
				
				unlocks++;
				if (unlocks == 3) {
					GemTable.OnlySpell = Evolution.MUD;
					GameObject.Find("NewSpell8").renderer.enabled = true;
					GameObject.Find("LockTutorialText").renderer.enabled = false;
					phase = 2;
				}
				break;
		}
	}
	
	public static List<int> getEnemyList(){
		return new List<int>(new int[] {Person.WHITE_BAT, Person.DARK_ELF, Person.SHADOW_LION, Person.DRUID});
	}
	
	public static void Restart(){
		GameObject.Find("NewSpell8").renderer.enabled = false;
		GameObject.Find("LockTutorialText").renderer.enabled = false;
	}
}
