/*
 * Stage ten's hooks: the challenge spawns one elite mercenary champion at second 5, and each
 * completed tutorial join spawns a goblin champion. Normal and Restart do nothing.
 */
using System.Collections.Generic;
using UnityEngine;

class Stage10
{
	
	public const int LOOP10 = 400;
	
	
    public static void Normal (int second)
	{
	}
	
    public static void Challenge (int second)
	{	
		if(second == 5)
			Person.StartNewChampion(Person.ELITE_MERCENARY);
	}
	
	public static void Tutorial(TutorialEvent e, object parameter) {
		switch (e) {
			case TutorialEvent.JOIN_DONE:
				Person.StartNewChampion(Person.GOBLIN);
				break;
		}
	}	
	
	public static List<int> getEnemyList()
	{
		return new List<int> {Person.GOBLIN, Person.ORC, Person.MERCENARY, Person.ELITE_MERCENARY};
	}
	
	public static void Restart() {
		;
	}
}
