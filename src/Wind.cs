/*
 * Runs the wind spell. NewWind clones the scene's Wind template and sets its strength and
 * duration. Each Fresh call computes a fading volume for WindSound, spawns decorative small gusts,
 * pushes moveable enemies to higher Positions, and removes the object at the end.
 */
using UnityEngine;

public class Wind : Effect {

	System.TimeSpan totalTime;
	int windNum = 0;

	float smallValue;
	public float volume;

	static bool star1;
	static bool star2;


	public static void NewWind(float smallValue)
	{
		// The upgrade sets the tier: star1 covers levels 1 and 2, star2 only level 2. These are
		// static and shared by every live Wind.
		star1 = _Save.saveData.CurrentEvolution.upgrades [Evolution.WIND] >= 1;
		star2 = _Save.saveData.CurrentEvolution.upgrades [Evolution.WIND] == 2;

		GameObject windObj = GameObject.Find("Wind");
		windObj = GamePlace.NewPrefabInstance(windObj);
		windObj.transform.parent = effects.transform;
		windObj.transform.localScale = new Vector3(1, 1, 1);
		windObj.transform.localPosition = new Vector3(+0.3f, 0, 0);
		// Strength is scaled by 30 / (20 + level), so level 10 keeps it unchanged. Duration is 5 s
		// plus half the unscaled value, so 8 gives 9 s.
		windObj.GetComponent<Wind>().smallValue = smallValue * 30 / (20+ _Save.saveData.CurrentEvolution.Level);
		windObj.GetComponent<Wind>().totalTime = new System.TimeSpan(0,0,5 + (int)(smallValue / 2));
		windObj.GetComponent<Animator>().SetTrigger("start");

		if (star1)
		{
			windObj.GetComponent<Animator>().SetTrigger("start");
				GameObject.Find ("SpellShortWindSound").GetComponent<AudioSource>().Play();

		}else
		{
			windObj.GetComponent<SpriteRenderer>().enabled = false;
		}

		windObj.GetComponent<Wind>().alive = true;

	}

	protected override void Fresh()
	{
		// Volume fades in over the first second and out over the last three: with 9 s in total at
		// age 7.5, the fade-out term is 1.5 / 3 = 0.5.
		float lifeTime = Mathf.Min(1, ((float)age.TotalSeconds));

		float eventualDead = Mathf.Min(3, ((float)(totalTime.TotalSeconds - age.TotalSeconds))) / 3;

		float power = Mathf.Min(1, smallValue / 10);

		volume = lifeTime * eventualDead * power;

		// One gust spawns per 1500 / smallValue ms, so a value of 15 gives one every 100 ms. At
		// most one spawns per call.
		if (age.TotalMilliseconds * smallValue / 1500 > windNum)
		{
			windNum ++;
			GameObject smallWind = GameObject.Find("SmallWind");
			smallWind = GamePlace.NewPrefabInstance(smallWind);
			smallWind.transform.parent = effects.transform;
			smallWind.transform.localScale = gameObject.transform.localScale;
			smallWind.transform.localPosition = new Vector3(Random.Range(-0.5f, 4f), Random.Range(0.075f, 0.55f), Random.Range(-1f, -3f));
			smallWind.GetComponent<Animator>().SetInteger("Type", Random.Range(1 ,3));
		}


		for (int i = 0; i < enemyList.Length; i++)
		{

			if (enemyList[i].ability.moveable)
			{
				// The base push falls with weight and with the square root of the distance below
				// 3, so enemies at Position 3 or more get nothing from this term.
				float sukena = 35 / enemyList[i].ability.weight;

				sukena *= Mathf.Sqrt(Mathf.Max(0, 3 - enemyList[i].Position));

				if (star1)
				{
					// With star1, enemies under 1.5 get an extra burst during the first second
					// that fades with age.
					if (age.TotalSeconds < 1 && enemyList[i].Position < 1.5f)
					{
						sukena += (1.5f - enemyList[i].Position) * (Mathf.Min(25, smallValue) * (float)(1 - age.TotalSeconds) * 50) / enemyList[i].ability.weight;
					}
				}


				// Enemies past VikingGuardian.FirstPosition in pixels are pushed at a quarter of
				// the rate.
				if (GamePlace.LengthToPixel(enemyList[i].Position) > VikingGuardian.FirstPosition)
				{
					sukena /= 4;
				}

				enemyList[i].Position += (float)((smallValue * sukena) * lastFreshTimeSpan.TotalSeconds * (star2 ? 0.009f : 0.007f));

			}
		}

		if (age > totalTime)
		{
            // The tutorial is told the wind has ended before the object is destroyed.
            Stage.Tutorial(TutorialEvent.END_WIND, null);
			GameObject.Destroy(this.gameObject, 0);
		}

	}

}
