/*
 * Stage nine's Normal starts a dementor every 10 seconds and a doom dragon every 20, so seconds 0
 * and 40 start both and second 30 only a dementor. Challenge sends an elite mercenary champion at
 * second 5. The tutorial builds the same 4 by 13 board as stage eight and, once gems load, starts
 * the game and shows an arrow. Each completed join then stops the tutorial and sends a scarecrow
 * champion.
 */
using UnityEngine;
using System.Collections.Generic;
class Stage9  {
	public const int LOOP9 = 400;
	public static void Normal(int second) {
		if (second % 10 == 0) Person.StartNewPerson(Person.DEMENTOR);
		if (second % 20 == 0) Person.StartNewPerson(Person.DOOM_DRAGON);
	}
	public static void Challenge(int second) {
        if (second == 5)
        {
            Person.StartNewChampion(Person.ELITE_MERCENARY);
        }
	}
	public static void Tutorial(TutorialEvent e, object parameter){
		switch (e) {
			case TutorialEvent.STAGE_LOADED:
				GemInfo[,] board = new GemInfo[4, 13];
				
				for (int ii = 0; ii < 4; ii++) {
					for (int jj = 0; jj < 13; jj++) {
						// Row 1 column 8 and row 2 columns 3 to 5 are fire; the rest alternate air
						// on odd index sums and water on even ones.
						bool fire = (ii == 1 && jj == 8) || (ii==2 && (jj == 3 || jj == 4 || jj == 5));
						board[ii, jj] = new GemInfo(fire ? Gem.FIRE : (ii + jj) % 2 == 1 ? Gem.AIR : Gem.WATER, 1);
					}
				}
				GemFrame frame = GameObject.Find("GemFrame").GetComponent(typeof(GemFrame)) as GemFrame;
				frame.FillGemFrame(board);
				frame.StartCoroutine(frame.ShowGemsFirst());
			
				break;
			case TutorialEvent.GEMS_LOADED:
				// Runs on every GEMS_LOADED, since there is no counter guarding it.
				GamePlace.StartGame();
				GemFrame.setTutorialArrow(new GemPosition(8, 1), new GemPosition(4, 1));
				break;
			case TutorialEvent.JOIN_DETECTED:
				break;
			case TutorialEvent.JOIN_DONE:
				GemFrame.StopTutorial();
				Person.StartNewChampion(Person.SCARECROW, 200);
				break;
			case TutorialEvent.GEM_ADDED_TO_TABLE:
				break;
			case TutorialEvent.START_SPELL:
				break;
			case TutorialEvent.ENEMY_KILLED:
				break;
		}
	}
	
	public static List<int> getEnemyList(){
		return new List<int>(new int[] {Person.GOBLIN, Person.ORC, Person.MERCENARY, Person.ELITE_MERCENARY});
	}
	
	public static void Restart(){
	}
}
