/*
 * Runs the timeline of the selected stage. Awake caches the component and the per-stage enemy
 * lists. SetStage picks the stage, shows its scene object and starts the EnemyStarter coroutine,
 * and StartStage then lets that coroutine call newSecond for every elapsed game second. newSecond
 * routes each second to the normal, challenge, training or tutorial handler, and each of those
 * forwards to the matching Stage1–Stage10 class by stageNum + 1. Pause both halts the coroutine's
 * progress and freezes the stage's animators.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;



public class Stage : MonoBehaviour 
{
	static bool pause = false;
	static bool started = false;
	/// <summary>
	/// Indexed by the zero-based stage number; Training reads the list for stageNum.
	/// </summary>
	public static List<int>[] levelEnemies = new List<int>[10];
	static int stageNum;
	static int trainingLastEnemyNum = 0;

	public static int latestSecond;
	static GameObject stageObject;
	static Stage staticStage;


	/// <summary>
	/// Static state is reset here so a reloaded scene starts with the coroutine idle and the
	/// training rotation at its first enemy.
	/// </summary>
	void Awake()
	{
		staticStage = gameObject.GetComponent<Stage>();


		pause = false;
		started = false;
		trainingLastEnemyNum = 0;

		levelEnemies[0] = Stage1.getEnemyList();
		levelEnemies[1] = Stage2.getEnemyList();
		levelEnemies[2] = Stage3.getEnemyList();
		levelEnemies[3] = Stage4.getEnemyList();
		levelEnemies[4] = Stage5.getEnemyList();
		levelEnemies[5] = Stage6.getEnemyList();
		levelEnemies[6] = Stage7.getEnemyList();
		levelEnemies[7] = Stage8.getEnemyList();
		levelEnemies[8] = Stage9.getEnemyList();
		levelEnemies[9] = Stage10.getEnemyList();
	}

	/// <summary>
	/// stage is zero-based: stage 0 keeps and shows "1_Level" and destroys "2_Level" through
	/// "10_Level". This relies on Awake having set staticStage, which hosts the coroutine.
	/// </summary>
	public static void SetStage(int stage)
	{
		stageNum = stage;

		staticStage.StartCoroutine( EnemyStarter() );

		for (int i = 1; i <= 10; i++)
		{
			string stageName = i + "_Level";
			if (i-1 == stage)
			{
				stageObject = GameObject.Find(stageName);
				stageObject.GetComponent<Renderer>().enabled = true;
				foreach (Renderer r in stageObject.GetComponentsInChildren<Renderer>())
                {
                    r.enabled = true;
                }
			}
			else
				Destroy(GameObject.Find(stageName));
		}	
	}


	/// <summary>
	/// Uses stageObject, so SetStage must have run first.
	/// </summary>
	public static void Pause(bool p)
	{
		pause = p;
		if (p) {
			foreach (Animator animator in stageObject.GetComponentsInChildren<Animator>()) {
				animator.speed = 0;	
			}
		}
		else {
			foreach (Animator animator in stageObject.GetComponentsInChildren<Animator>()) {
				animator.speed = 1;	
			}
		}
	}

	public static void StartStage()
	{
		started = true;		
	}

	/// <summary>
	/// About once per second, compares the whole seconds of game time with latestSecond and calls
	/// newSecond for each second in between, so a late wake-up never skips one. For example,
	/// latestSecond 4 and game time 6.3 s give newSecond(5) and then newSecond(6). Starting at -1
	/// means second 0 is delivered too.
	/// </summary>
	static IEnumerator EnemyStarter()
    {
		latestSecond = -1;
		while (true) {
			if (pause == false && started == true) {
				if ((int)GamePlace.getTime().TotalSeconds != latestSecond) {
					while (latestSecond < (int)GamePlace.getTime().TotalSeconds) {
						latestSecond++;
						newSecond(latestSecond);
                        MessageText.Write("EnemyStarter:: "  + latestSecond );
					}
				}
			}
			yield return new WaitForSeconds(1f);

            MessageText.Write("LasetSecond:: " + latestSecond + "   pause: " + pause + "   started: " + started
                + "   GP.Seconds: "+    (int)GamePlace.getTime().TotalSeconds);
		}
	}

	public static void newSecond(int second)
	{

		if (GamePlace.Mode == GameMode.NORMAL) {
			Normal(second);
            // The achievement value follows the second only while GamePlace.endTime is negative.
            if (GamePlace.endTime < 0) _Save.saveData.CurrentGameHistory.SetAchivementValue(GameHistory.ACHI_VULCAN, second);
		}
		else if (GamePlace.Mode == GameMode.CHALLENGE) {
			Challenge(second);
            if (GamePlace.endTime < 0) _Save.saveData.CurrentGameHistory.SetAchivementValue(GameHistory.ACHI_VULCAN, second);
        }
		else if (GamePlace.Mode == GameMode.TRAINING) {

           // Training ignores the second and uses the stage index, running once per delivered
           // second.
           Training(stageNum);
		}
		else if (GamePlace.Mode == GameMode.TUTORIAL) {
			Tutorial(TutorialEvent.SECOND, second);

		}
	
	}




		
	public static void Tutorial(TutorialEvent e, object parameter) //Stage
	{
		if (GamePlace.Mode == GameMode.TUTORIAL) {
			switch (stageNum + 1) {
				case 1: Stage1.Tutorial(e, parameter); break;
				case 2: Stage2.Tutorial(e, parameter); break;
				case 3: Stage3.Tutorial(e, parameter); break;
				case 4: Stage4.Tutorial(e, parameter); break;
				case 5: Stage5.Tutorial(e, parameter); break;
				case 6: Stage6.Tutorial(e, parameter); break;
				case 7: Stage7.Tutorial(e, parameter); break;
				case 8: Stage8.Tutorial(e, parameter); break;
				case 9: Stage9.Tutorial(e, parameter); break;
				case 10: Stage10.Tutorial(e, parameter); break;
			}
		}
	}

	/// <summary>
	/// Nothing new spawns while any Person under GamePlace.enemies is not in DEATH state; if there
	/// are none at all, the next one spawns at once. The index wraps, so a three-entry list cycles
	/// 0, 1, 2, 0.
	/// </summary>
	static void Training(int level)
	{
		List<int> enemies = levelEnemies[level];

        bool FinishPrevAtak = true;
        foreach (var item in GamePlace.enemies.GetComponentsInChildren<Person>())
        {
            if (item.State != Person.DEATH)
            {
                FinishPrevAtak = false;
                break;
            }
        }

        if (FinishPrevAtak)
        {
            Person.StartNewPerson(enemies[trainingLastEnemyNum]);
            trainingLastEnemyNum++;
            if (trainingLastEnemyNum >= enemies.Count)
            {
                trainingLastEnemyNum = 0;
            }
        }

	}

	public static void Normal(int second)
	{

		// Second 0 is skipped, so stages in Normal mode start at second 1.
		if (second > 0) {
		
			switch (stageNum + 1) {
				// Stages 1 to 7 also run the shared Starter with their LOOP table before their own
				// logic; stages 8 to 10 rely on their own Normal alone.
				case 1: Starter.StartSecond(second, Stage1.LOOP1); Stage1.Normal(second); break;
				case 2: Starter.StartSecond(second, Stage2.LOOP2); Stage2.Normal(second); break;
				case 3: Starter.StartSecond(second, Stage3.LOOP3); Stage3.Normal(second);break;
				case 4: Starter.StartSecond(second, Stage4.LOOP4); Stage4.Normal(second); break;
				case 5: Starter.StartSecond(second, Stage5.LOOP5); Stage5.Normal(second); break;
				case 6: Starter.StartSecond(second, Stage6.LOOP6); Stage6.Normal(second); break;
				case 7: Starter.StartSecond(second, Stage7.LOOP7); Stage7.Normal(second); break;
				case 8: Stage8.Normal(second); break;
				case 9: Stage9.Normal(second); break;
				case 10: Stage10.Normal(second); break;
			}

			if (_Save.saveData.CurrentEvolution.Level >= 10 && second > 35) {
				// Random.Range with int bounds excludes the upper bound, so the faun appears with
				// a chance of 1 in (300 - 3 × level) each second: level 10 gives 1 in 270, and
				// level 50 gives 1 in 150.
				int randomSpawn = Random.Range(0, 300 - (3 * _Save.saveData.CurrentEvolution.Level));
				if (randomSpawn == 1) { 
                    PersonAbility ability = PersonAbility.GetPersonAbility(Person.FAUN);
					ability.maxHP = Wizard.Abilities.maxHP / 15;
					Person.StartNewPerson(Person.FAUN, ability);
				}
			}
		}
	}
	/// <summary>
	/// A stageNum outside 0–9 matches no case, so nothing runs; the same holds for Restart and
	/// Tutorial.
	/// </summary>
	public static void Challenge(int second)
	{
		switch (stageNum + 1) {
			case 1: Stage1.Challenge(second); break;
			case 2: Stage2.Challenge(second); break;
			case 3: Stage3.Challenge(second); break;
			case 4: Stage4.Challenge(second); break;
			case 5: Stage5.Challenge(second); break;
			case 6: Stage6.Challenge(second); break;
			case 7: Stage7.Challenge(second); break;
			case 8: Stage8.Challenge(second); break;
			case 9: Stage9.Challenge(second); break;
			case 10: Stage10.Challenge(second); break;
		}
	}

	public static void Restart()
	{
		switch (stageNum + 1) {
			case 1: Stage1.Restart(); break;
			case 2: Stage2.Restart(); break;
			case 3: Stage3.Restart(); break;
			case 4: Stage4.Restart(); break;
			case 5: Stage5.Restart(); break;
			case 6: Stage6.Restart(); break;
			case 7: Stage7.Restart(); break;
			case 8: Stage8.Restart(); break;
			case 9: Stage9.Restart(); break;
			case 10: Stage10.Restart(); break;
		}
	}
}
