/*
 * Scripts the third stage's tutorial around the two spells announced by NewSpell3 and NewSpell4.
 * Tutorial counts joins, table additions, casts and kills in static fields that STAGE_LOADED
 * resets, and it installs NewGem1 for a scripted gem sequence. Each cast relocks the table until
 * phase2. The first cast sends a second scarecrow wave, and LIGHTNING_STRIKE wipes every enemy.
 * Phase 2 starts on returning from help with spells at 4 and refills the frame with SimpleGem.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

class Stage3
{
	
	public const int LOOP3 = 350;
	
	private static int jsg = 0;
	
	private static int gemsAdded;
	
	private static int spells;
	
	private static int joinCounter;
	
	private static bool phase2;
	
	/// <summary>
	/// Keeps repeated GEMS_LOADED events from restarting the game and the opening wave.
	/// </summary>
	private static bool gemsLoaded;
	
	
    public static void Normal (int second)
	{
	}
	
    public static void Challenge (int second)
	{
		// Locks and the shared schedule see the clock shifted by 100. Challenge second 1 becomes
		// 101 and adds a lock, and the archer champion appears at challenge second 210.
		second = second + 100;
		if(second == 101 || second == 135 || second == 160 || second == 185 || second == 210 || second == 235 || second == 255 || 
						second == 275 || second == 290 || second == 305 || second == 315 || second == 325 || second == 335 || second == 345) 
		{
			GemFrame.NewLock(0);
		}
		Stage.Normal(second);
		if(second == 310) {
			Person.StartNewChampion(Person.ARCHER);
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
				gemsLoaded = false;
				for(int i = 0; i < 4; i++) {
					for(int j = 0; j < 13; j++) {
						// Cells flagged electric become WATER, bonus cells SOUL and the earth cell
						// FIRE. The rest are FIRE on an odd i+j and EARTH on an even one.
						bool electric = i == 0 && j == 5 || i == 1 && (j >= 4 && j <= 6);
						bool bonus = i == 0 && j == 7 || i == 1 && (j >= 7 && j <= 8);
						bool earth = i == 2 && j == 6;
						gi[i,j] = new GemInfo(electric ? Gem.WATER : bonus ? Gem.SOUL : earth ? Gem.FIRE : (i + j) % 2 == 1 ? Gem.FIRE : Gem.EARTH, 1);
					}
				}
				GemFrame gemFrame = GameObject.Find("GemFrame").GetComponent<GemFrame>();
				gemFrame.FillGemFrame(gi);
				GemFrame.ngd = new GemFrame.NewGemDelegate(NewGem1);
				GemFrame.tutorialLock = true;
				GemTable.Lock();
				CancelButton.Lock();
				gemFrame.StartCoroutine(gemFrame.ShowGemsFirst());
				break;
			case TutorialEvent.GEMS_LOADED:
				if(!gemsLoaded) {
					gemsLoaded = true;
					
					GameObject.Find("Dummy").GetComponent<MonoBehaviour>().StartCoroutine(ManyEnemyCourutine1());
					GamePlace.StartGame();
				}
				break;
			case TutorialEvent.JOIN_DETECTED:
				break;
			case TutorialEvent.JOIN_DONE:
				joinCounter++;
				// Joins 1 and 14 show NewSpell3. Join 15 spawns a scarecrow champion at 300 with
				// the ability left unchanged.
				switch(joinCounter) {
					case(1):
						GameObject.Find("NewSpell3").renderer.enabled = true;
						break;
					case(14):
						GemFrame.setTutorialHand(new GemPosition(5,1));
						GameObject.Find("NewSpell3").renderer.enabled = true;
						break;
					case(15):
						PersonAbility pa = PersonAbility.GetPersonAbility(Person.SCARECROW);
						Person.StartNewChampion(Person.SCARECROW, 300, pa);
						break;
				}
				break;
			case TutorialEvent.GEM_ADDED_TO_TABLE:
				gemsAdded++;
				if(!phase2) {
					CancelButton.Lock();
				}
				// Additions 2, 4 and 8 point at the table and unlock it, and additions 1 and 3
				// point at board cells.
				switch(gemsAdded) {
					case(2):
					case(4):
					case(8):
						Vector3 gt = GameObject.Find("GemTable").transform.position;
						GemFrame.setTutorialHand(gt.x + 1, gt.y - 1);
						GemTable.Unlock();
						break;
					case(1):
						GemFrame.setTutorialHand(new GemPosition(7,1));
						break;
					case(3):
						GemFrame.setTutorialHand(new GemPosition(6,1));
						break;
				}
				break;	
			case TutorialEvent.START_SPELL:
				GemFrame.StopTutorial ();
				if(!phase2) {
					GemTable.Lock(); 
				}
				spells++;
				// The first cast hides NewSpell3 and sends the second wave, and the second cast
				// hides NewSpell4.
				switch(spells) {
					case(1):
						GameObject.Find("NewSpell3").renderer.enabled = false;
						GameObject.Find("Dummy").GetComponent<MonoBehaviour>().StartCoroutine(ManyEnemyCourutine2());
						break;
					case(2):
						GameObject.Find("NewSpell4").renderer.enabled = false;
						break;
				}			
				break;
			case TutorialEvent.ENEMY_KILLED:
				// parameter is cast to an int enemy id. Id 6 shows NewSpell4 with a hand, and id 7
				// shows an arrow.
				if((int)parameter == 6) {
					GemFrame.setTutorialHand(new GemPosition(6,2));
					GameObject.Find("NewSpell4").renderer.enabled = true;
				} else if((int)parameter == 7) {
					GemFrame.setTutorialArrow(new GemPosition(8,1), new GemPosition(6,1));
				}
				break;
			case TutorialEvent.LIGHTNING_STRIKE:
				// In either phase, a lightning strike zeroes actualHP on every Person under
				// GamePlace.enemies.
				foreach(Person comp in GamePlace.enemies.GetComponentsInChildren<Person>()) {
					comp.actualHP = 0;
				}
				break;
			case TutorialEvent.UNDO:
				GemFrame.setTutorialHand(new GemPosition(8,2));
				GameObject.Find("UndoText").renderer.enabled = false;
				break;
			case TutorialEvent.BACK_FROM_HELP:
				if(spells == 4 && !phase2) {
					phase2 = true;
					CancelButton.Unlock();
					GemTable.Unlock();
					GemFrame.tutorialLock = false;
					GemFrame.ngd = null;
					GameObject.Find("Dummy").GetComponent<MonoBehaviour>().StartCoroutine(FreshGems());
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
	/// Only joinOrSelect calls advance jsg. Counts 4 to 12 give WATER, 17 and 22 to 30 give SOUL,
	/// 42 and 46 give AIR, 45 gives SILVER and 48 gives STONE. Every other call gives FIRE when up
	/// is set and EARTH otherwise.
	/// </summary>
	private static GemInfo NewGem1 (bool up, bool firstFill, bool joinOrSelect)
	{
		if(joinOrSelect) {
			jsg++;
			switch(jsg) {
				case(4):
				case(5):
				case(6):
				case(7):
				case(8):
				case(9):
				case(10):
				case(11):
				case(12):
					return new GemInfo(Gem.WATER, 1);
				case(17):
				case(22):
				case(23):
				case(24):
				case(25):
				case(26):
				case(27):
				case(28):
				case(29):
				case(30):
					return new GemInfo(Gem.SOUL, 1);
				case(42):
					return new GemInfo(Gem.AIR, 1);
				case(45):
					return new GemInfo(Gem.SILVER, 1);
				case(46):
					return new GemInfo(Gem.AIR, 1);
				case(48):
					return new GemInfo(Gem.STONE, 1);
			}
		}
        return new GemInfo(up ? Gem.FIRE : Gem.EARTH, 1);
	}
	
	/// <summary>
	/// Three 100 HP, weight-45 scarecrows at 60, 100 and 140, each after a 0.15 s wait.
	/// </summary>
	private static IEnumerator ManyEnemyCourutine1() {
		PersonAbility[] pas = new PersonAbility[3];
		for(int i = 0; i < pas.Length; i++) {
			pas[i] = PersonAbility.GetPersonAbility(Person.SCARECROW);
			pas[i].maxHP = 100;
			pas[i].weight = 45;
			yield return new WaitForSeconds(.15f);
			Person.StartNewPerson(Person.SCARECROW, true, 60 + i * 40, pas[i]);
		}
	}
	
	/// <summary>
	/// Four scarecrows at 180 to 300 in steps of 40. The last has 1000 HP and the others 100.
	/// </summary>
	private static IEnumerator ManyEnemyCourutine2() {
		PersonAbility[] pas = new PersonAbility[4];
		for(int i = 0; i < pas.Length; i++) {
			pas[i] = PersonAbility.GetPersonAbility(Person.SCARECROW);
			pas[i].maxHP = pas.Length - 1 == i ? 1000 : 100;
			pas[i].weight = 45;
			yield return new WaitForSeconds(.15f);
			if(pas.Length - 1 == i) {
				Person.StartNewPerson(Person.SCARECROW, true, 180 + i * 40, pas[i]);
			} else {
				Person.StartNewPerson(Person.SCARECROW, true, 180 + i * 40, pas[i]);
			}
		}		
	}
	
	/// <summary>
	/// Fills every cell with SimpleGem, skipping the pause for any cell whose SetGem throws, then
	/// checks for joins.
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
	
	public static List<int> getEnemyList()
	{
		return new List<int> {Person.BAT, Person.ARCHER, Person.RAT};
	}
	
	public static void Restart() {
		;
	}
}
