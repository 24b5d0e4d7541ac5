/*
 * Stage eight's tutorial builds a fixed 4 by 13 gem board and, once gems load, starts the game and
 * shows an arrow from GemPosition(8, 1) to (4, 1). Each completed join stops the tutorial and
 * sends a scarecrow champion. Challenge sends an elite mercenary champion at second 5, and Normal
 * and Restart do nothing.
 */
using UnityEngine;
using System.Collections.Generic;
class Stage8  {
	public const int LOOP8 = 400;
	public static void Normal(int second) {
	}
	public static void Challenge(int second) {
		if (second == 5) {
            Person.StartNewChampion(Person.ELITE_MERCENARY);
		}
	}
	public static void Tutorial(TutorialEvent e, object parameter){
		switch (e) {
			case TutorialEvent.STAGE_LOADED:
				GemInfo[,] board = new GemInfo[4, 13];
				
				for (int ii = 0; ii < 4; ii++) {
					for (int jj = 0; jj < 13; jj++) {
						// Four fire gems: row 1 column 8 and row 2 columns 3 to 5; every other
						// cell alternates by index parity, so (0,0) is water and (0,1) air.
						bool fire = (ii == 1 && jj == 8) || (ii==2 && (jj == 3 || jj == 4 || jj == 5));
						// Every cell's GemInfo gets 1 as its second argument.
						board[ii, jj] = new GemInfo(fire ? Gem.FIRE : (ii + jj) % 2 == 1 ? Gem.AIR : Gem.WATER, 1);
					}
				}
				GemFrame frame = GameObject.Find("GemFrame").GetComponent(typeof(GemFrame)) as GemFrame;
				frame.FillGemFrame(board);
				frame.StartCoroutine(frame.ShowGemsFirst());
			
				break;
			case TutorialEvent.GEMS_LOADED:
				// No once-only guard here, unlike stages 5 to 7, so every GEMS_LOADED starts the
				// game and sets the arrow.
				GamePlace.StartGame();
				GemFrame.setTutorialArrow(new GemPosition(8, 1), new GemPosition(4, 1));
				break;
			case TutorialEvent.JOIN_DETECTED:
				break;
			case TutorialEvent.JOIN_DONE:
				// StopTutorial runs before the champion starts, on each JOIN_DONE.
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
