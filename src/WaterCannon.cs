/*
 * Drives the water-jet spell: a jet extends toward enemies, pushes and damages the nearest one it
 * reaches, then retracts and removes itself. StartWaterCannon builds one instance from the scene's
 * template and sets its val, value and lifetime. Each Fresh call eases the jet's length and tip
 * toward targets that shrink with age, lets AtackEnemy stop the tip at the nearest eligible enemy,
 * and updates the three sprites to match. WaterSound reads actualLength to set its volume.
 */
using UnityEngine;
using System.Collections;

public class WaterCannon : Effect  {

	GameObject waterRay;
	GameObject water1;
	GameObject water2;
	
	CorpEffect waterRayRen;
	SpriteRenderer water1Ren;
	CorpEffect water2Ren;
	
	/// <summary>
	/// val sets the lifetime and the push power; value sets the length and part of the damage.
	/// </summary>
	float val;
	float value;
	
	public float actualLength;
	
	System.TimeSpan endTime;
	System.TimeSpan lastFresh;
	const float secondDistance = 5;

	float actualAtackPoint;
	
	static bool star1;
	static bool star2;


	public static IEnumerator StartWaterCannon(float val, float value)
	{
		// The upgrade sets the tier: star1 covers levels 1 and 2, star2 only level 2. These are
		// static, so the latest cast sets them for every live jet.
		star1 = _Save.saveData.CurrentEvolution.upgrades[Evolution.WATER_CANNON] >= 1;
		star2 = _Save.saveData.CurrentEvolution.upgrades[Evolution.WATER_CANNON] == 2;
		
		// The delay runs before anything is created, so the jet appears only after 0.3 s.
		yield return new WaitForSeconds(0.3f);
		
		GameObject waterCannonObj = GameObject.Find("WaterCannon");
		waterCannonObj = GamePlace.NewPrefabInstance(waterCannonObj);
		waterCannonObj.transform.parent = GamePlace.effects.transform;

		WaterCannon waterCannon = waterCannonObj.GetComponent<WaterCannon>();

		waterCannon.waterRay = waterCannon.transform.FindChild("waterRay").gameObject;
		waterCannon.water1 = waterCannon.transform.FindChild("water0").gameObject;
		waterCannon.water2 = waterCannon.transform.FindChild("water1").gameObject;

		waterCannon.waterRayRen = waterCannon.waterRay.GetComponent<CorpEffect>();
		waterCannon.water1Ren = waterCannon.water1.GetComponent<SpriteRenderer>();
		waterCannon.water2Ren = waterCannon.water2.GetComponent<CorpEffect>();

		waterCannon.value = 0;
		waterCannon.actualLength = 0;
		waterCannon.actualAtackPoint = -1;
		waterCannon.endTime = System.TimeSpan.FromSeconds(-1);
		
		waterCannon.transform.localPosition = new Vector3(0, 0, -1);
		waterCannon.transform.localScale = new Vector3(1, 1, 1);
		
		waterCannon.waterRay.transform.localScale = new Vector3(0, 0, 0);
		waterCannon.water1.transform.localScale = new Vector3(0, 0, 0);
		waterCannon.water2.transform.localScale = new Vector3(0, 0, 0);
		waterCannon.lastFresh = new System.TimeSpan();

		waterCannon.alive = true;
		waterCannon.value = value;
		waterCannon.val = val;



		// Lifetime grows with the fourth root of 3 × val: val 27 gives 81, then 9, then 3, and 3 ×
		// 1.8 is 5.4 s.
		waterCannon.endTime = System.TimeSpan.FromSeconds(Mathf.Sqrt(Mathf.Sqrt(val*3)) * 1.8f);
	}

	protected override void Fresh ()
	{

		// Normalized age is 0 at cast and 1 at endTime. Past 1 the target length is 0, so the jet
		// keeps updating until its length falls below 0.01 and only then is destroyed.
		float age = (float)(this.age.TotalSeconds / this.endTime.TotalSeconds);


		if (age <= 1 || actualLength > 0.01f)
		{
			float actualPower = Mathf.Max(0,this.val * (1f - age)) * (star2 ? 1f : 0.75f);

			// Example with value 49 and star1: the cap is min(7 / 7, 1.65) = 1; at age 0.5,
			// destLen is min(sqrt 7 ≈ 2.65 × 0.5 × 0.85 ≈ 1.12, 1) = 1.
			float length = Mathf.Min(Mathf.Sqrt(this.value) / 7f, star1 ? 1.65f : 1.25f);
			float destLen = Mathf.Max( Mathf.Min(Mathf.Sqrt(Mathf.Sqrt(this.value)) * (1 - age) * (star1 ? 0.85f : 0.6f), length) , 0);
		    
			// Seconds since the previous Fresh; this local hides the field, which is then advanced
			// to the current age.
			float lastFresh = (float)(this.age - this.lastFresh).TotalSeconds;
            this.lastFresh = this.age;


            float percent = Mathf.Abs(destLen - actualLength);
            // Moves toward the target by a step proportional to the gap and the frame time, so the
            // jet eases in: a 0.5 gap over 0.02 s moves it 0.05.
            actualLength += (destLen > actualLength ? 1 : -1) * (lastFresh * percent * 5f);


			// The tip aims just past the jet's end and eases twice as fast as the length, starting
			// from -1.
			float attactPoint = 0.57f + this.actualLength * 0.88f;

			float percent2 = Mathf.Abs(attactPoint - actualAtackPoint);
			actualAtackPoint += (attactPoint > actualAtackPoint ? 2f : -2f) * (lastFresh * percent2 * 5f);

			
			// AtackEnemy never returns more than the nearest target's position, so an enemy holds
			// the tip back.
			actualAtackPoint = AtackEnemy(actualAtackPoint, lastFresh, actualPower);


			waterRay.transform.localScale = new Vector3(this.actualLength, Mathf.Max(this.actualLength,0.83f), 1);
		
			float scale = 0.5f + this.actualLength / 2f;
			water1.transform.localScale = new Vector3(scale, scale, 1);

			float scale2 = 0.2f + this.actualLength * 1.2f;
			water2.transform.localScale = new Vector3(scale2, scale2, 1);

			// This is how far the tip is held back, relative to the jet length; the guard avoids
			// dividing by zero. The splash rises by half of this value, capped at 0.225.
			float attactPoint1 = (attactPoint - actualAtackPoint) / (this.actualLength == 0? 0.00001f : this.actualLength);
			float attactPoint2 = 0.005f + (attactPoint1 > 0? attactPoint1 * 0.5f : 0);

			attactPoint2 = Mathf.Min(0.225f, attactPoint2);

            this.actualAtackPoint = Mathf.Max(this.actualAtackPoint, water1.transform.localPosition.x);

			water2.transform.localPosition = new Vector3(this.actualAtackPoint, attactPoint2, -0.1f);

			waterRayRen.right = this.actualAtackPoint + 0.1f;
			waterRayRen.bottom = Mathf.Min(attactPoint2 - 0.005f, 0.125f);
			// The sprites fade in with length and are fully opaque from a length of 0.125 on.
			waterRayRen._Alpha = Mathf.Min(1, 8 * this.actualLength);
			water2Ren._Alpha = Mathf.Min(1, 8 * this.actualLength);
			water1Ren.color = new Color(1, 1, 1, 8 * this.actualLength);
		}
		else 
		{
			GameObject.Destroy(this.gameObject);		
		}

	}
	/// <summary>
	/// Picks the enemy with the lowest Position below 350 that is alive, visible and has floating
	/// under 16. If that enemy is nearer than the tip, it is pushed to a higher Position by power ×
	/// 1.3 × frame time / weight. It also takes damage split evenly between mechanic and water,
	/// scaled by (level + 30) / 30, which is 2 at level 30.
	/// </summary>
	float AtackEnemy(float atackPoint, float freshTime, float dinamicPower)
	{
		//spell atack
		float fromPoint = 350;
		Person p = null;
		foreach (Person person in Effect.enemyList) {
			if (person.Position < fromPoint
			    && person.actualHP > 0
			    && !person.ability.invisible
			    && person.ability.floating  < 16 ) {
				fromPoint = person.Position;
				p = person;
			}
		}

		if (fromPoint < atackPoint) {
			// p is non-null here whenever atackPoint is at most 350, since fromPoint drops below
			// its starting 350 only when a target is chosen.
			p.Position += (dinamicPower * 1.3f * freshTime / p.ability.weight);
			float addPower = (dinamicPower + this.value * 0.5f) * freshTime
				* 0.275f * (star2? 1 : 0.75f) * (_Save.saveData.CurrentEvolution.Level + 30) / 30;

			p.Atacked(Spell.MECHANIC_DAMAGE, addPower/ 2);
			p.Atacked(Spell.WATER_DAMAGE, addPower/ 2);
		}

		// With no target, fromPoint stays 350, so the tip is returned unchanged.
		return Mathf.Min(atackPoint, fromPoint) ;

	}

}
