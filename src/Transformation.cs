/*
 * Turns enemies into chickens one every 0.25 s. Each round it picks the living, transformable
 * enemy with the lowest HP, and it stops when the count is reached or no candidate is left.
 */
using UnityEngine;
using System.Collections;

public class Transformation : Effect {

	public static IEnumerator Transform(int transformable, float rate) {
		int transformed = 0;

		yield return new WaitForSeconds(0.3f);

		bool end = false;

		while(transformable > transformed && !end) {
			Person selected = null;

			for(int i = 0; i < enemyList.Length; i++) {
				// On equal HP the earlier enemy in the list is kept.
				if(selected == null || enemyList[i].actualHP < selected.actualHP) {
					if(enemyList[i].State != Person.DEATH && enemyList[i].ability.transformable) {
						selected = enemyList[i];
					}
				}
			}
			if(selected != null) {
				TransformPerson(selected, rate);
			}
			else {
				end = true;
			}
			transformed++;
			yield return new WaitForSeconds(0.25f);
		}
	}

	public static void TransformPerson(Person selected, float rate) {
		// Read before FastDie so the chicken joins the same side.
		bool enemy = selected.Enemy;

		selected.FastDie();

		PersonAbility ability = PersonAbility.GetPersonAbility(Person.CHICKEN);
		
		// The chicken's HP and strength are scaled by rate, and it keeps the original gold.
		ability.maxHP = selected.actualHP*rate;
		ability.instanceHP = selected.actualHP*rate;
		ability.strength = selected.ability.strength*rate;
		ability.gold = selected.ability.gold;
		
		Person.StartNewPerson(Person.CHICKEN, enemy, GamePlace.LengthToPixel(selected.Position), ability);

		AudioSource chickenSound = GameObject.Find("SpellChickenSound").GetComponent<AudioSource>();

        // The sound is not restarted while playing, so quick transformations do not overlap.
        if (!chickenSound.isPlaying) {
            chickenSound.Play();
        }
	}
}
