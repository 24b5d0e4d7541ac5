/*
 * Spawns a wave that moves across the lane, rises and falls, and damages and pushes enemies whose
 * nose height its water reaches. Summonable and NewSpell share the static count that Restart
 * clears. Each Fresh sets the height from the wave's age and moves it forward at a speed reduced
 * by the damage it deals. The wave is held at the first viking guardian and destroyed after 22
 * seconds.
 */
using UnityEngine;

/// <summary>
/// A wave that pushes and damages enemies, limited in how many are summoned in a battle.
/// </summary>
public class Water : Effect {

    public float actualHeight;
    private float maxHeight;
    private float val;
    public float scale;

	static bool star1 = false;
    static bool star2;

    static int summoned;

    public static bool Summonable {
        get {
            // Two waves a battle, three at upgrade level 2; Restart resets the count.
            return summoned < 2 || (star2 && summoned < 3);
        }
    }

    public static void NewSpell(float val) {
		star1 = _Save.saveData.CurrentEvolution.upgrades[Evolution.WATER_DRAGON] >= 1;
		star2 = _Save.saveData.CurrentEvolution.upgrades[Evolution.WATER_DRAGON] == 2;

        summoned++;

        GameObject newWater = GamePlace.NewPrefabInstance(GameObject.Find("Water"));

        newWater.transform.parent = effects.transform;
        newWater.transform.localScale = new Vector3(1f, 1f, 1f);
        newWater.GetComponent<Animator>().SetTrigger("start");
		// val 16 gives 0.14 + 0.208 = 0.348, capped at 0.6. The scale becomes 0.948, and the wave
		// starts left of the origin at about -0.19.
		newWater.GetComponent<Water>().maxHeight = Mathf.Min(0.6f, Mathf.Sqrt(val)*0.035f + val*0.013f);

		float scalen = (newWater.GetComponent<Water>().maxHeight + 0.6f)*1f;

        newWater.GetComponent<Water>().scale = scalen;
		newWater.transform.localScale = new Vector3(scalen, scalen, 1f);
		newWater.transform.localPosition = new Vector3(-0.2f*scalen, 0f, 0f);
        newWater.GetComponent<Water>().val = val;
		newWater.GetComponent<Water>().alive = true;
	}

    public static void Restart() {
        summoned = 0;
    }

	protected override void Fresh() {
        float actualWater = transform.localPosition.x;

        // Base advance is 0.45 per second. Each point of damage dealt this frame lowers it by
        // 0.0005, but it never goes below zero.
        float MINDISTANCE = (float)lastFreshTimeSpan.TotalSeconds * 0.45f;
        float change = 0.0035f * Mathf.Cos((float)age.TotalSeconds * 12f);
        // A cosine with phase -0.2 - 0.025 min(val,30) + 0.1t drives the height. It peaks at
        // maxHeight when the phase is 0, which is t = 2 + 0.25 min(val,30), or 6 s for val 16. A
        // 0.0035 ripple is added.
        float newActualHeight = change - 1f + Mathf.Cos(-0.1f - Mathf.Min(val, 30f) * 0.025f + (float)(age.TotalSeconds * 0.1f) - 0.1f);

        actualHeight = maxHeight + newActualHeight;

        // Past the first viking guardian the front is held back and pushes that guardian instead,
        // more strongly while the wave is high.
        if(actualWater > GamePlace.PixelToLength(VikingGuardian.FirstPosition)) {
            actualWater = GamePlace.PixelToLength(VikingGuardian.FirstPosition);
			if(VikingGuardian.firstPerson != null) {
				VikingGuardian.firstPerson.Position += 0.01f * Mathf.Max(actualHeight, 0f);
			}
        }
        for(int i = 0; i < enemyList.Length; i++) {

            float petrol_width = 3.5f + 0.7f;

            float petrol_start = transform.localPosition.x;
            float petrol_end = transform.localPosition.x - (petrol_width * scale);

            float petrol_person_position = enemyList[i].Position;

            // The wave spans 4.2 times scale behind its front. Depth is the distance to the nearer
            // edge, clamped to 0..1, and is 0 outside the wave.
            float min = Mathf.Min(petrol_start - petrol_person_position, petrol_person_position - petrol_end);
            min = Mathf.Max(Mathf.Min(min, 1f), 0);

            // Positive only when the water top plus 0.1 is above the enemy's nose.
            float water_dist = min * (actualHeight + 0.1f - GamePlace.PixelToLength(enemyList[i].ability.noseHeight));
            // Push is 0.01 per frame, scaled by how much of the nose height is covered and divided
            // by weight.
            float min_water_dist = Mathf.Max(0, Mathf.Min(1, actualHeight / GamePlace.PixelToLength(enemyList[i].ability.noseHeight)));

            if(water_dist > 0f) {
	            float massive_value = (float)(water_dist * Wizard.Magic * lastFreshTimeSpan.TotalMilliseconds * 0.005f);
				float petrol_addition_value = star1 ? 1.25f : 1f;
				MINDISTANCE -= 0.0005f * enemyList[i].Atacked(Spell.WATER_DAMAGE, (massive_value*(val/10f))*petrol_addition_value);

                if(enemyList[i].ability.moveable) {
                    enemyList[i].Position += min_water_dist * 0.01f / enemyList[i].ability.weight;
                }
            }
        }
        actualWater += Mathf.Max(MINDISTANCE, 0);
        transform.localPosition = new Vector3(actualWater, actualHeight, -1);

        if(age.TotalSeconds > 22)
            Destroy(gameObject);
    }
}
