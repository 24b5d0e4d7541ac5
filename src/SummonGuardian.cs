/*
 * Limits and spawns golem allies. Summonable counts living golems among friends against a cap of
 * 2, or 4 at level 1. Summon spawns one golem at the marker, with HP and strength taken from the
 * cast.
 */
using UnityEngine;

public class SummonGuardian : MonoBehaviour {

	static bool star1;
	static bool star2;

	public static bool Summonable {
		get {
			// These are the only writes to the flags, so Summon uses star2 from the latest
			// Summonable check.
			star1 = _Save.saveData.CurrentEvolution.upgrades[Evolution.GOLEM_SPELL] >= 1;
			star2 = _Save.saveData.CurrentEvolution.upgrades[Evolution.GOLEM_SPELL] == 2;

			int normal_max_guardians = star1 ? 4 : 2;

			int alive_guardians = 0;

			Person[] persons = GamePlace.friends.GetComponentsInChildren<Person>();

            foreach(Person pers in persons) {
				if((pers.Type == Person.GOLEM_PERSON) && pers.State != Person.DEATH) {
					alive_guardians++;
				}
			}

			return alive_guardians < normal_max_guardians;
		}
	}

    public static void Summon(float val, float value) {
		// The third tutorial stage uses a fixed 50 HP and 10 strength.
		bool frozen = _Save.saveData.CurrentStages.currentStage == 3 && GamePlace.Mode == GameMode.TUTORIAL;

		PersonAbility ability = PersonAbility.GetPersonAbility(Person.GOLEM_PERSON);

		float star2_price = star2 ? 1.33f : 1f;

		// val 40 and value 200 give 35 + 2 = 37. That is then scaled by Magic and 0.3 for HP, or
		// by Strength and 0.015 for strength, and by 1.33 at level 2.
		float normal_val = Mathf.Min(35f, val) + value*0.01f;
		ability.maxHP = frozen ? 50f : normal_val*Wizard.Magic*0.3f*star2_price;
		ability.instanceHP = ability.maxHP;
		ability.strength = frozen ? 10f : normal_val*Wizard.Strength*0.015f*star2_price;

		Person.StartNewPerson(Person.GOLEM_PERSON, false, GamePlace.LengthToPixel(GamePlace.MarkerPosition) - 5f, ability);
    }
}
