/*
 * Scripts the second stage's tutorial, which teaches the gem table, undo and a second spell before
 * free play. Tutorial advances static counters per event: joinCounter and gemsAdded place hints
 * and unlock GemTable, and spells triggers spawns and the help button. While it is installed,
 * NewGem1 feeds a scripted gem sequence. STAGE_LOADED must run first, to reset the counters and
 * lock the table and cancel button. Returning from help after the fourth spell starts phase2,
 * which unlocks everything, refills the board and sends a final wave.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

class Stage2
{
	
	public const int LOOP2 = 325;
	
	private static int jsg = 0;
	
	private static int gemsAdded;
	
	/// <summary>
	/// Counts START_SPELL events. FIREBALL_EXP reads it to tell the first explosion from the
	/// second.
	/// </summary>
	private static int spells;
	
	private static int joinCounter;
	
	/// <summary>
	/// Set once on returning from help after the fourth spell. Until then the table and cancel
	/// button are relocked after use.
	/// </summary>
	private static bool phase2;
	
    public static void Normal (int second)
	{
	}
	
    public static void Challenge (int second)
	{
		// Runs the shared schedule every second and adds an executioner champion at 150.
		Stage.Normal(second);
		if(second == 150) {
			Person.StartNewChampion(Person.EXECUTIONER);
		}
	}
	
	public static void Tutorial(TutorialEvent e, object parameter) {
		switch (e) {
			case TutorialEvent.STAGE_LOADED:
				GemInfo[,] gi = new GemInfo[4,13];
				joinCounter = 0;
				jsg = 0;
				gemsAdded = 0;
				spells = 0;
				phase2 = false;
				for(int i = 0; i < 4; i++) {
					for(int j = 0; j < 13; j++) {
						// Row 2 columns 3 to 9 and cells (1,6) and (1,10) are FIRE, and (1,8) is
						// AIR. The rest are AIR on an odd i+j and WATER on an even one.
						bool fire = i == 1 && (j == 6 || j == 10) || i == 2 && (j >= 3 && j <= 9);
						bool simple = i == 1 && j == 8;
						gi[i,j] = new GemInfo(fire ? Gem.FIRE : simple ? Gem.AIR : (i + j) % 2 == 1 ? Gem.AIR : Gem.WATER, 1);
					}
				}
				GemFrame gemFrame = GameObject.Find("GemFrame").GetComponent<GemFrame>();
				gemFrame.FillGemFrame(gi);
				GemFrame.ngd = new GemFrame.NewGemDelegate(NewGem1);
				GemFrame.tutorialLock = true;
				// Both controls start locked and are unlocked step by step by the join and
				// table-addition handlers.
				GemTable.Lock();
				CancelButton.Lock();
				gemFrame.StartCoroutine(gemFrame.ShowGemsFirst());
				break;
			case TutorialEvent.GEMS_LOADED:
				// Starts the game with three 70 HP scarecrows at 190, 200 and 210.
				GamePlace.StartGame();
				PersonAbility[] pa = new PersonAbility[3];
				for(int i = 0; i < pa.Length; i++) {
					pa[i] = PersonAbility.GetPersonAbility(Person.SCARECROW);
					pa[i].maxHP = 70;
					Person.StartNewPerson(Person.SCARECROW, true, 190 + i*10, pa[i]);
				}
				break;
			case TutorialEvent.JOIN_DETECTED:
				break;
			case TutorialEvent.JOIN_DONE:
				joinCounter++;
				// Joins 1, 5 and 8 give hints, and the eighth also unlocks the gem table.
				switch(joinCounter) {
					case(1):
						GemFrame.setTutorialHand(new GemPosition(6,2));
						break;
					case(5):
						GemFrame.setTutorialHand(new GemPosition(4,2));
						break;
					case(8):
						Vector3 gt = GameObject.Find("GemTable").transform.position;
						GemFrame.setTutorialHand(gt.x + 1, gt.y - 1);
						GemTable.Unlock();
						break;
				}
				break;
			case TutorialEvent.GEM_ADDED_TO_TABLE:
				gemsAdded++;
				// Before phase 2 each addition relocks the cancel button. Only the third addition
				// unlocks it, for the undo lesson.
				if(!phase2) {
					CancelButton.Lock();
				}
				// Additions 1, 6 and 8 point at the table and unlock it. Addition 4 ends the
				// current hint. Addition 3 shows the undo text and hides NewGemPace.
				switch(gemsAdded) {
					case(1):
					case(6):
					case(8):
						Vector3 gt = GameObject.Find("GemTable").transform.position;
						GemFrame.setTutorialHand(gt.x + 1, gt.y - 1);
						GemTable.Unlock();
						break;
					case(2):
						GemFrame.setTutorialHand(new GemPosition(6,2));
						break;
					case(3):
						Vector3 ub = GameObject.Find("UndoButton").transform.position;
						CancelButton.Unlock();
						GameObject.Find("UndoText").renderer.enabled = true;
						GameObject.Find("NewGemPace").renderer.enabled = false;
						GemFrame.setTutorialHand(ub.x, ub.y);
						break;
					case(5):
						GemFrame.setTutorialHand(new GemPosition(6,2));
						GameObject.Find("NewSpell2").renderer.enabled = true;
						break;
					case(7):
						GemFrame.setTutorialHand(new GemPosition(8,2));
						break;
					case(4):
						GemFrame.StopTutorial();
						break;
				}
				break;	
			case TutorialEvent.START_SPELL:
				GemFrame.StopTutorial ();
				// Each cast before phase 2 relocks the table, so the next addition waits for a
				// hint to unlock it.
				if(!phase2) {
					GemTable.Lock(); 
				}
				spells++;
				switch(spells) {
					case(1):
						break;
					case(2):
						// The first fireball may have killed every scarecrow; the second needs one to meet.
						Person.StartNewPerson(Person.SCARECROW, 200);
						break;
					case(3):
						GemFrame.setTutorialHand(new GemPosition(4,2));
						GameObject.Find("NewSpell2").renderer.enabled = false;
						GameObject.Find("NewSpell1").renderer.enabled = true;
						break;
					// The fourth cast reveals SpellsButton by setting its animator flag and
					// collider, and points the left hand at it. HELP and BACK_FROM_HELP act only
					// while spells is 4.
					case(4):
						GameObject.Find("SpellsButton").GetComponent<Animator>().SetBool("in", true);
						GameObject.Find("SpellsButton").GetComponent<CircleCollider2D>().enabled = true;
						Vector3 sb = GameObject.Find("SpellsButton").transform.position;
						GameObject.Find("HelpText").renderer.enabled = true;
						GemFrame.setTutorialHandLeft(sb.x,sb.y);
						GameObject.Find("NewSpell1").renderer.enabled = false;
						break;
				}			
				break;
			case TutorialEvent.ENEMY_KILLED:
				break;
			case TutorialEvent.FIREBALL_EXP:
				// START_SPELL has already counted the cast, so 1 here is the first fireball's
				// explosion. The second explosion zeroes every enemy's HP and spawns a giant wasp
				// spider at 60.
				switch(spells) {
					case(1):
						GameObject.Find("NewGemPace").renderer.enabled = true;
						GemFrame.setTutorialArrow(new GemPosition(6,1), new GemPosition(4,1));
						break;
					case(2):
						GemFrame.setTutorialHand(new GemPosition(4,2));
						foreach(Person comp in GamePlace.enemies.GetComponentsInChildren<Person>()) {
							comp.actualHP = 0;
						}
						Person.StartNewPerson(Person.GIANT_WASP_SPIDER, 60);
						break;
				}
				break;
			case TutorialEvent.UNDO:
				GemFrame.setTutorialHand(new GemPosition(8,2));
				GameObject.Find("UndoText").renderer.enabled = false;
				break;
			case TutorialEvent.BACK_FROM_HELP:
				// The phase2 check makes a later return from help skip the refill and wave.
				if(spells == 4 && !phase2) {
					phase2 = true;
					CancelButton.Unlock();
					GemTable.Unlock();
					GemFrame.tutorialLock = false;
					GemFrame.ngd = null;
					GameObject.Find("Dummy").GetComponent<MonoBehaviour>().StartCoroutine(FreshGems());
					GameObject.Find("Dummy").GetComponent<MonoBehaviour>().StartCoroutine(ManyEnemyCourutine());
				}
				break;
			case TutorialEvent.HELP:
				if(spells == 4 && !phase2) {
					GameObject.Find("HelpText").renderer.enabled = false;
					GemFrame.StopTutorial(); 
				}
				break;
		}
	}
	
	/// <summary>
	/// Only joinOrSelect calls advance jsg. Counts 4 to 20, 23 and 26 to 29 map to a fixed run of
	/// AIR, FIRE, EARTH and SOUL; for example, 14 to 16 give SOUL. Counts 1 to 3, 21, 22, 24, 25
	/// and 30 onward fall through to AIR when up is set and WATER otherwise.
	/// </summary>
	private static GemInfo NewGem1 (bool up, bool firstFill, bool joinOrSelect)
	{
		if(joinOrSelect) {
			jsg++;
			switch(jsg) {
				case(4):
				case(5):
					return new GemInfo(Gem.AIR, 1);
				case(6):
					return new GemInfo(Gem.FIRE, 1);
				case(7):
					return new GemInfo(Gem.AIR, 1);
				case(8):
				case(9):
					return new GemInfo(Gem.FIRE, 1);
				case(10):
					return new GemInfo(Gem.EARTH, 1);
				case(11):
					return new GemInfo(Gem.FIRE, 1);
				case(12):
					return new GemInfo(Gem.EARTH, 1);
				case(13):
					return new GemInfo(Gem.FIRE, 1);
				case(14):
				case(15):
				case(16):
					return new GemInfo(Gem.SOUL, 1);
				case(17):
					return new GemInfo(Gem.FIRE, 1);
				case(18):
					return new GemInfo(Gem.EARTH, 1);
				case(19):
					return new GemInfo(Gem.SOUL, 1);
				case(20):
					return new GemInfo(Gem.EARTH, 1);
				case(23):
					return new GemInfo(Gem.FIRE, 1);
				case(26):
				case(27):
				case(28):
				case(29):
					return new GemInfo(Gem.SOUL, 1);
			}
		}
        return new GemInfo(up ? Gem.AIR : Gem.WATER, 1);
	}
	
	/// <summary>
	/// Waits 0.15 s before each of six 25 HP, weight-25 scarecrows at 60 to 260 in steps of 40. It
	/// then adds a scarecrow champion with the same stats at 300.
	/// </summary>
	private static IEnumerator ManyEnemyCourutine() {
		PersonAbility[] pas = new PersonAbility[6];
		for(int i = 0; i < pas.Length; i++) {
			pas[i] = PersonAbility.GetPersonAbility(Person.SCARECROW);
			pas[i].maxHP = 25;
			pas[i].weight = 25;
			yield return new WaitForSeconds(.15f);
			Person.StartNewPerson(Person.SCARECROW, true, 60 + i * 40, pas[i]);
		}
		yield return new WaitForSeconds(.15f);
		PersonAbility pa = PersonAbility.GetPersonAbility(Person.SCARECROW);
		pa.maxHP = 25;
		pa.weight = 25;
		Person.StartNewChampion(Person.SCARECROW, 300, pa);
	}	
	
	/// <summary>
	/// Fills every cell with SimpleGem, skipping the pause for any cell whose SetGem throws. Unlike
	/// Stage1.FreshGems, it does not raise GEMS_LOADED.
	/// </summary>
	public static IEnumerator FreshGems() {
		for(int i = 0; i < 4; i++) {
			for(int j = 0; j < 13; j++) {
				GemInfo gi = new GemInfo(GemFrame.SimpleGem, 1);
				bool stop = true;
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
	}
	
	public static void Restart() {
		GameObject.Find("NewGemPace").renderer.enabled = false;
		GameObject.Find("UndoText").renderer.enabled = false;
		GameObject.Find("NewSpell1").renderer.enabled = false;
		GameObject.Find("NewSpell2").renderer.enabled = false;
	}

	public static List<int> getEnemyList()
	{
		return new List<int> {Person.GIANT_WASP_SPIDER, Person.BLOOD_SHAMAN, Person.EXECUTIONER};
	}
}
