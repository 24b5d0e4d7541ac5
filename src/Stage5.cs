/*
 * Scripts stage five. Challenge runs Stage.Normal 85 seconds ahead and adds a Captain Bill
 * champion at second 130. Tutorial loads an empty gem frame and shows the NewSpell7 hint. The
 * first GEMS_LOADED starts the game and allows only the shield spell. Casting the shield sends a
 * slow bomber champion and hides the hint, which Restart also hides.
 */
using System.Collections.Generic;
using UnityEngine;
class Stage5  {
	public const int LOOP5 = 400;
	public static void Normal(int second) {
	}
	public static void Challenge(int second) {
		Stage.Normal(second + 85);
		if (second == 130) Person.StartNewChampion(Person.CAPTAIN_BILL);
	}
	
	
	/// <summary>
	/// Counts GEMS_LOADED events since the last STAGE_LOADED, so the game starts only on the first
	/// one after each load.
	/// </summary>
	private static int stageLoaded = 0;
	
	public static void Tutorial(TutorialEvent e, object parameter){
		switch (e) {
			case TutorialEvent.STAGE_LOADED:
				stageLoaded = 0;
				
				GemFrame frame = GameObject.Find("GemFrame").GetComponent(typeof(GemFrame)) as GemFrame;
				frame.FillGemFrame(null);
				frame.StartCoroutine(frame.ShowGemsFirst());
				GameObject.Find("NewSpell7").renderer.enabled = true;
			
				break;
			case TutorialEvent.GEMS_LOADED:
			if (stageLoaded == 0) {
				stageLoaded++;
				GamePlace.StartGame();
				GemTable.OnlySpell = Evolution.SHIELD;
			}
				break;
			case TutorialEvent.JOIN_DETECTED:
				break;
			case TutorialEvent.JOIN_DONE:
				break;
			case TutorialEvent.GEM_ADDED_TO_TABLE:
				break;
			case TutorialEvent.START_SPELL:
				// The parameter is unboxed as an int, so it must carry a boxed int for this event
				// or the cast throws.
				if ((int) parameter == Evolution.SHIELD) {
					PersonAbility ability = PersonAbility.GetPersonAbility(Person.BOMBER_MAN);
					// Equal minimum and maximum fix the bomber's speed at exactly 75 instead of a
					// random value in its normal range.
					ability.minSpeed = 75f;
					ability.maxSpeed = 75f;
					Person.StartNewChampion(Person.BOMBER_MAN, 360f, ability);
					GameObject.Find("NewSpell7").renderer.enabled = false;
				}
				break;
			case TutorialEvent.ENEMY_KILLED:
				break;
		}
	}
	
	public static List<int> getEnemyList(){
		return new List<int>(new int[] {Person.JIM, Person.JACK, Person.JOHN, Person.CAPTAIN_BILL, Person.BOMBER_MAN});
	}
	
	public static void Restart(){
		GameObject.Find("NewSpell7").renderer.enabled = false;
	}
}
