/*
 * Turns one stage's table of timed spawn rules into enemies, second by second. Set loads that
 * stage's rules from Points into a static list. StartEnemy takes the current game second, asks
 * each rule through isIn whether it fires, and spawns one enemy for each rule that does. Set must
 * run before StartEnemy or Write, since both loop over the list it creates.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyStarter
{
	/// <summary>
	/// One spawn rule: waves begin at firstTime and repeat every loopTime seconds until lastTime,
	/// and each wave releases inWaveEnemyCount enemies spaced inWaveEnemyDuration seconds apart. A
	/// zero loopTime means a single wave, and a zero lastTime means no end.
	/// </summary>
	public struct EStarter
	{
		public int enemyType;
		public float multiplier;
		public bool champion;

		public int firstTime;
		public int loopTime;
		public int lastTime;
		public int inWaveEnemyCount;
		public int inWaveEnemyDuration;

		public EStarter(
			int enemyType, 
	        int firstTime, 
	        int loopTime, 
	        int lastTime, 
	        int inWaveEnemyCount,
	        int inWaveEnemyDuration,
            float multiplier,
            bool champion
        )
		{
            this.enemyType = enemyType;
            this.multiplier = multiplier;
            this.champion = champion;

			this.firstTime = firstTime;
			this.loopTime = loopTime;
			this.lastTime = lastTime;
			this.inWaveEnemyCount = inWaveEnemyCount;
			this.inWaveEnemyDuration = inWaveEnemyDuration;
			
		}

		/// <summary>
		/// Example with firstTime 10, loopTime 30, count 3 and duration 4: at sec 48 the loop start
		/// is 40 and secInLoop is 8; 8 % 4 is 0 and 8 / 4 is 2 &lt; 3, so the result is true. At
		/// sec 52, 12 / 4 is 3, so the result is false; each loop fires at 40, 44 and 48. A zero
		/// inWaveEnemyDuration throws on the integer modulo once sec is in range.
		/// </summary>
		public bool isIn(int sec)
		{

			bool isIsIn = sec >= this.firstTime && (this.lastTime == 0 || sec <= this.lastTime);
			if (isIsIn)
			{
				// Truncating the ratio rounds down to the start of the current loop, because sec -
				// firstTime is never negative inside this branch.
				int startTime = this.loopTime == 0 ? this.firstTime
					: (int)((float)(sec - this.firstTime)/this.loopTime) * this.loopTime + this.firstTime;

				int secInLoop = this.loopTime == 0 ? sec - startTime : (sec - startTime) % this.loopTime;

				bool isInAtack = (secInLoop % this.inWaveEnemyDuration == 0 && secInLoop / this.inWaveEnemyDuration < this.inWaveEnemyCount);

				return isInAtack;
			}

		
			return false;
		}
		public override string ToString()
		{
			return enemyType + ":     mu:" + multiplier + " ch:" + champion + " ft:" + firstTime + " loop:" + loopTime + " lt:" + lastTime				
			  + " wc:" + inWaveEnemyCount + " wd:" + inWaveEnemyDuration;
		}

    }

    static List<EStarter> enemyStarters;

	public static void Set(int stage)
	{
		int firstStarter = Points.EnemyStarterBegin(stage);

		enemyStarters = new List<EStarter>();
		for (int i = 0; i < 50; i++)
		{
			// Entries are read consecutively from the stage's start index; a negative enemyType
			// ends the table, and at most 50 entries are taken.
			EStarter enemyStarter = Points.GetEnemyStarters(firstStarter + i);
			if (enemyStarter.enemyType < 0) {
				break;
			}
			enemyStarters.Add(enemyStarter);	
		}
	}

	public static void StartEnemy(int sec)
	{
		foreach (EStarter enemyStarter in enemyStarters)
		{
			if (enemyStarter.isIn(sec))
			{
                PersonAbility personAbility = null;
                // Any multiplier above 1 doubles HP and strength on a freshly fetched ability;
                // otherwise null is passed.
                if (enemyStarter.multiplier > 1)
                {
                    personAbility = PersonAbility.GetPersonAbility(enemyStarter.enemyType);
                    personAbility.maxHP *= 2;
                    personAbility.strength *= 2;

                }
                Person.StartNewPerson(enemyStarter.enemyType, true, 365, personAbility

                    , null, enemyStarter.champion);
			}
		}
	}

    internal static void Write()
    {
        foreach (EStarter en in enemyStarters)
        {
            Debug.Log(en);
        }
    }
}
