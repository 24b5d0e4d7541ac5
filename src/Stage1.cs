/*
 * Scripts the first stage's tutorial as a state machine driven by TutorialEvent callbacks.
 * Tutorial answers each event by advancing static counters and then placing a hint, spawning
 * scarecrows or starting a coroutine. STAGE_LOADED must come first: it resets every counter and
 * installs NewGem1, which hands the frame a scripted gem sequence. The tenth kill switches to
 * phase2, where FreshGems refills the board and ten more joins count down on a sprite before the
 * last wave. Challenge drives the timed mode on its own.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

class Stage1
{
	
	public const int LOOP1 = 300;
	
	/// <summary>
	/// Counts NewGem1 calls made with joinOrSelect set, and picks which scripted gem each one
	/// returns.
	/// </summary>
	private static int jsg = 0;
	
	/// <summary>
	/// Number of JOIN_DONE events so far, which selects the hint that follows each join.
	/// </summary>
	private static int joinCounter;
	
	private static int gemsMooved;
	
	/// <summary>
	/// Counts GEMS_LOADED events. FreshGems raises this event itself when it finishes, so its
	/// refills add to the count.
	/// </summary>
	private static int fillFrame;
	
	private static int wind;
	
	/// <summary>
	/// Set by the tenth kill. It turns on the join countdown and stops fireball explosions from
	/// wiping the field.
	/// </summary>
	private static bool phase2;
	
	/// <summary>
	/// Joins made after phase2 starts. The countdown ends at 10.
	/// </summary>
	private static int p2Join;
	
    public static void Normal (int second)
	{
	}
	
    public static void Challenge (int second)
	{
		// For the first 180 seconds each tick runs the shared schedule three times: at second 10
		// it runs it for 10, 30 and 50. Second 180 spawns one champion, and later seconds do
		// nothing.
		if(second < 180) {
			Stage.Normal(second);
			Stage.Normal(second + 20);
			Stage.Normal(second + 40);
		}
		else if(second == 180) {
			Person.StartNewChampion(Person.ELITE_MERCENARY);
		}
	}
	
	public static void Tutorial(TutorialEvent e, object parameter) {
		// Every event needs an active object named GemFrame, including events that never use it.
		GemFrame gemFrame = GameObject.Find("GemFrame").GetComponent<GemFrame>();
		switch (e) {
			case TutorialEvent.STAGE_LOADED:
				// The fields are static and keep their values between runs, so they are zeroed
				// here to replay the tutorial from the start.
				fillFrame = 0;
				joinCounter = 0;
				jsg = 0;
				gemsMooved = 0;
				wind = 0;
				phase2 = false;
				p2Join = 0;			
				// The board is 4 rows (i) by 13 columns (j). Four fixed cells are FIRE. The rest
				// alternate by parity: an odd i+j gives AIR and an even one gives WATER, so (0,1)
				// is AIR and (1,1) is WATER.
				GemInfo[,] gi = new GemInfo[4,13];
				for(int i = 0; i < 4; i++) {
					for(int j = 0; j < 13; j++) {
						bool fire = i == 1 && j == 8 || i == 2 && (j == 3 || j == 4 || j == 5);
						gi[i,j] = new GemInfo(fire ? Gem.FIRE : (i + j) % 2 == 1 ? Gem.AIR : Gem.WATER, 1);
					}
				}
				gemFrame.FillGemFrame(gi);
				gemFrame.StartCoroutine(gemFrame.ShowGemsFirst());
				// From here the frame takes each new gem from NewGem1. The tenth kill clears this
				// delegate.
				GemFrame.ngd = new GemFrame.NewGemDelegate(NewGem1); 
				// tutorialLock stays set until the tenth kill, and tutorialJoin stays set until
				// p2Join reaches 10.
				GemFrame.tutorialLock = true;
				GemFrame.tutorialJoin = true;
				break;
			case TutorialEvent.GEMS_LOADED:
				fillFrame++;
				// Only the first and third loads show a hint, and the first load also starts the
				// game.
				if(fillFrame == 1) {
					GamePlace.StartGame();
					GemFrame.setTutorialArrow(new GemPosition(8,1), new GemPosition(4,1));
				} else if (fillFrame == 3) {
					GemFrame.setTutorialArrow(new GemPosition(6,2), new GemPosition(7,1));
				}
				break;
			case TutorialEvent.JOIN_DETECTED:
				break;
			case TutorialEvent.JOIN_DONE:
				// Joins 1 to 3 and join 5 get hints. Join 1 also spawns a scarecrow at 250, and
				// join 5 starts a three-scarecrow wave.
				joinCounter++;
				if (joinCounter == 1) {
					Person.StartNewPerson(Person.SCARECROW, 250);
					GemFrame.setTutorialHand(new GemPosition(4,2));
				} else if(joinCounter == 2) {
					GemFrame.setTutorialHand(new GemPosition(6,1));
				} else if(joinCounter == 3) {
					GemFrame.setTutorialHand(new GemPosition(6,1));
				}
				if(joinCounter == 5) {
					GemFrame.setTutorialHand(new GemPosition(4,2));
					GameObject.Find("Dummy").GetComponent<MonoBehaviour>().StartCoroutine(ManyEnemyCourutine2());
				}			
				
				// In phase 2 each join loads the sprite named brown plus (10 - p2Join), so the
				// third join shows brown7. At 10 joins the final wave spawns, the text and number
				// hide, and tutorialJoin is released.
				if(phase2) {
					p2Join++;
					SpriteRenderer numSprite = GameObject.Find ("Stage1TutorialNum").GetComponent<SpriteRenderer>();
					numSprite.sprite = Resources.Load("brown"+(10-p2Join),typeof(Sprite)) as Sprite;
					if(p2Join == 10) {
						Person.StartNewPerson(Person.SCARECROW, 100);
						Person.StartNewPerson(Person.SCARECROW, 175);
						Person.StartNewChampion(Person.SCARECROW, 250);
						GameObject.Find ("Stage1TutorialText").renderer.enabled = false;
						GameObject.Find ("Stage1TutorialNum").renderer.enabled = false;
						GemFrame.tutorialJoin = false;
					}
				}
				break;
			case TutorialEvent.GEM_ADDED_TO_TABLE:
				// Points the hand one unit right of and one below the gem table's position.
				Vector3 gt = GameObject.Find("GemTable").transform.position;
				GemFrame.setTutorialHand(gt.x + 1, gt.y - 1);
				break;
			case TutorialEvent.START_SPELL:
				GemFrame.StopTutorial();
				break;
			case TutorialEvent.ENEMY_KILLED:
				// parameter must be a boxed int enemy id, or the cast throws. Only ids 1, 2, 5 and
				// 10 start a step.
				int enemyId = (int)parameter;
				switch(enemyId) {
					case(1):
						GemFrame.setTutorialArrow(new GemPosition(6,2), new GemPosition(7,1));
						// A single 10 HP, weight-50 scarecrow at 75 keeps the second lesson going.
						PersonAbility pa1 = PersonAbility.GetPersonAbility(Person.SCARECROW);
						pa1.maxHP = 10;
						pa1.weight = 50;
						Person.StartNewPerson(Person.SCARECROW, true, 75, pa1);
						break;
					case(2):
						GemFrame.setTutorialArrow(new GemPosition(7,1), new GemPosition(3,1));
						GameObject.Find("Dummy").GetComponent<MonoBehaviour>().StartCoroutine(ManyEnemyCourutine1());
						break;
					case(5):
						GameObject.Find("Dummy").GetComponent<MonoBehaviour>().StartCoroutine(FreshGems(1));
						break;
					case(10):
						GameObject.Find ("Stage1TutorialText").renderer.enabled = true;
						SpriteRenderer numSprite = GameObject.Find ("Stage1TutorialNum").GetComponent<SpriteRenderer>();
						numSprite.renderer.enabled = true;
						numSprite.sprite = Resources.Load("brown10",typeof(Sprite)) as Sprite;
						// Entering phase 2: clearing the lock and ngd hands gem choice back to the
						// frame, and FreshGems(2) fills every cell with SimpleGem.
						phase2 = true;
						GemFrame.tutorialLock = false;
						GemFrame.ngd = null;
						GameObject.Find("Dummy").GetComponent<MonoBehaviour>().StartCoroutine(FreshGems(2));
						break;
				}
				break;
			case TutorialEvent.GEMS_MOVED_TO_POSITION:
				gemsMooved++;
				// Only the third and fourth moves get new arrows.
				switch(gemsMooved) {
					case(3):
						GemFrame.setTutorialArrow(new GemPosition(4,2), new GemPosition(5,1));
						break;
					case(4):
						GemFrame.setTutorialArrow(new GemPosition(5,1), new GemPosition(7,1));
						break;
				}
				break;
			case TutorialEvent.END_WIND:
				wind++;
				if(wind == 1) {
					GemFrame.setTutorialHand(new GemPosition(6,1));
				}
				break;
			case TutorialEvent.FIREBALL_EXP:
				// Before phase 2, any fireball explosion sets actualHP to 0 on every Person under
				// GamePlace.enemies.
				if(!phase2) {
					foreach(Person comp in GamePlace.enemies.GetComponentsInChildren<Person>()) {
						comp.actualHP = 0;
					}
				}
				break;
		}
	}
	
	/// <summary>
	/// Only calls with joinOrSelect advance jsg. The 1st, 4th, 6th, 7th, 16th and 17th such calls
	/// return EARTH, and the 2nd returns WATER. Every other call, counted or not, returns AIR when
	/// up is set and WATER otherwise. firstFill is not read.
	/// </summary>
	private static GemInfo NewGem1 (bool up, bool firstFill, bool joinOrSelect)
	{
		if(joinOrSelect) {
			jsg++;
			switch(jsg) {
				case(1):
					return new GemInfo(Gem.EARTH, 1);
				case(2):
					return new GemInfo(Gem.WATER, 1);
				case(4):
					return new GemInfo(Gem.EARTH, 1);
				case(6):
					return new GemInfo(Gem.EARTH, 1);
				case(7):
					return new GemInfo(Gem.EARTH, 1);
				case(16):
					return new GemInfo(Gem.EARTH, 1);
				case(17):
					return new GemInfo(Gem.EARTH, 1);
			}
		}
        return new GemInfo(up ? Gem.AIR : Gem.WATER, 1);
	}
	
	/// <summary>
	/// After 2.5 s, spawns five weight-100 scarecrows 0.3 s apart at 70 to 230 in steps of 40. The
	/// last has 1 HP and the others 3.
	/// </summary>
	private static IEnumerator ManyEnemyCourutine1() {
		PersonAbility[] pas = new PersonAbility[5];
		for(int i = 0; i < pas.Length; i++) {
			pas[i] = PersonAbility.GetPersonAbility(Person.SCARECROW);
			pas[i].maxHP = i == 4 ? 1 : 3;
			pas[i].weight = 100;
		}
		yield return new WaitForSeconds(2.5f);
		Person.StartNewPerson(Person.SCARECROW, true, 70, pas[0]);
		yield return new WaitForSeconds(.3f);
		Person.StartNewPerson(Person.SCARECROW, true, 110, pas[1]);
		yield return new WaitForSeconds(.3f);
		Person.StartNewPerson(Person.SCARECROW, true, 150, pas[2]);
		yield return new WaitForSeconds(.3f);
		Person.StartNewPerson(Person.SCARECROW, true, 190, pas[3]);
		yield return new WaitForSeconds(.3f);
		Person.StartNewPerson(Person.SCARECROW, true, 230, pas[4]);
	}
	
	/// <summary>
	/// Spawns three scarecrows at 120, 160 and 200, 0.3 s apart, each with 3 HP and weight 5.
	/// </summary>
	private static IEnumerator ManyEnemyCourutine2() {
		PersonAbility[] pas = new PersonAbility[3];
		for(int i = 0; i < pas.Length; i++) {
			pas[i] = PersonAbility.GetPersonAbility(Person.SCARECROW);
			pas[i].maxHP = i == 4 ? 1 : 3;
			pas[i].weight = 5;
		}
		Person.StartNewPerson(Person.SCARECROW, true, 120, pas[0]);
		yield return new WaitForSeconds(.3f);
		Person.StartNewPerson(Person.SCARECROW, true, 160, pas[1]);
		yield return new WaitForSeconds(.3f);
		Person.StartNewPerson(Person.SCARECROW, true, 200, pas[2]);		
	}
	
	/// <summary>
	/// Rewrites all 52 cells row by row and pauses 15 ms after each successful SetGem. It then
	/// checks for joins and raises GEMS_LOADED itself, which advances fillFrame.
	/// </summary>
	public static IEnumerator FreshGems(int prog) {
		for(int i = 0; i < 4; i++) {
			for(int j = 0; j < 13; j++) {
				bool air = i == 2 && j == 4;
				bool fire = i == 3 && j == 5 || i == 2 && j == 5 || i == 2 && j == 6 || i == 1 && j == 5;
				GemInfo gi;
				// With pattern 1, cell (2,4) is AIR and cells (3,5), (2,5), (2,6) and (1,5) are
				// FIRE. The second GemInfo argument is 4 for (2,5) and 1 everywhere else. Any
				// other prog fills every cell with SimpleGem.
				if(prog == 1)
					gi = new GemInfo(air ? Gem.AIR : fire ? Gem.FIRE : (i + j) % 2 == 1 ? Gem.AIR : Gem.WATER, air ? 1 : (i == 2 && j == 5) ? 4 : 1);
				else
					gi = new GemInfo(GemFrame.SimpleGem, 1);
				bool stop = true;
				// When SetGem throws, that cell is skipped without the pause and the refill
				// carries on.
				try {
					GemFrame.SetGem(j, i, gi);
				} catch(Exception) {
					stop = false;
				}
				if(stop) {
					yield return new WaitForSeconds(.015f);
				}
			}
		}
		GemFrame.checkJoin(true);
		Tutorial(TutorialEvent.GEMS_LOADED, null);
	}

	
	public static List<int> getEnemyList()
	{
		return new List<int> {Person.GOBLIN, Person.ORC, Person.MERCENARY, Person.ELITE_MERCENARY};
	}
	
	/// <summary>
	/// Hides the phase-2 countdown text and number.
	/// </summary>
	public static void Restart() {
		GameObject.Find ("Stage1TutorialText").renderer.enabled = false;
		GameObject.Find ("Stage1TutorialNum").renderer.enabled = false;
	}
}
