/*
 * Places a phoenix clone at a lane position. Its Fresh fires ten damage pulses at enemies within
 * 0.5 of it. On the first pulse only, it also curses resurrectable, living enemies that carry no
 * curse yet. The clone is destroyed only after all ten pulses and after Determinatable has been
 * called.
 */
using UnityEngine;

public class Phoenix : Effect {

	int val;
	float value;
	int atackEnemy;
	bool determinatable;

	static bool star1;
	static bool star2;

	public void NewPhoenix(int smallValue, float bigValue, float position) {
		star1 = _Save.saveData.CurrentEvolution.upgrades[Evolution.PHOENIX] >= 1;
		star2 = _Save.saveData.CurrentEvolution.upgrades[Evolution.PHOENIX] == 2;

		GameObject spell = GamePlace.NewPrefabInstance(gameObject);

		spell.transform.parent = effects.transform;
		spell.transform.localScale = gameObject.transform.localScale;
		spell.transform.localPosition = new Vector3(position, 0f, -0.01f);
		spell.GetComponent<Phoenix>().SetPhoenix(smallValue, bigValue);
	}

	public void SetPhoenix(int val, float value) {
		atackEnemy = 0;
		this.value = value;
		this.val = val;
		alive = true;
		gameObject.GetComponent<Animator>().SetTrigger("start");
	}

	protected override void Fresh() {
		// Pulses fire at 250, 300, and so on up to 700 ms of age, with at most one pulse per
		// Fresh.
		if(age.TotalMilliseconds > (atackEnemy + 5)*50 && atackEnemy < 10) {
			atackEnemy++;
			for(int i = 0; i < enemyList.Length; i++) {

				float dist = enemyList[i].Distance(transform.localPosition.x);
				float range = 0.5f;

				if(range >= dist) {
					float time_value = star2 ? 2 : 1;

					// Damage falls linearly to zero at the range edge and doubles at level 2.
					enemyList[i].Atacked(Spell.FIRE_DAMAGE, (range - dist) * time_value * 0.0004f * value * Wizard.Magic);

					if(enemyList[i].ability.resurrectable &&
						enemyList[i].actualHP > 0f &&
						enemyList[i].GetComponentInChildren<Curse>() == null &&
                        atackEnemy == 1) {
						Encourse(enemyList[i], val);
					}
				}
			}
		}

		if(atackEnemy == 10 && determinatable) {
			Destroy(gameObject);
		}
	}

	private void Encourse(Person person, int val) {
		GameObject curse = GamePlace.NewPrefabInstance(GameObject.Find("Curse"));
		curse.transform.parent = person.transform;
		curse.GetComponent<Curse>().p = person;

		// The curse lasts val seconds at level 1; otherwise it is 70 percent of val, truncated, so
		// val 7 gives 4 seconds.
		int time = star1 ? val : (int)(val * 0.7f);

		curse.GetComponent<Curse>().maxAge = new System.TimeSpan(0, 0, 0, time);
		curse.GetComponent<Curse>().Activate();
						
		Vector3 cursePos = new Vector3(0.03f, 0f, 0f);

		curse.transform.localPosition = cursePos;

		float width = person.ability.width;
		// The shield bearer's (the viking chief's) curse is drawn half as wide.
		width *= person.Type == Person.VIKING_GUARDIAN ? 0.5f : 1f;

		// The curse is sized to the target: an ability width of 30 gives scale 1.
		curse.transform.localScale = new Vector3(width/30f, 1f, 1f);

		curse.GetComponent<Animator>().enabled = true;

		curse.GetComponent<Animator>().SetBool("cursed", true);
	}

	public void Determinatable() {
		determinatable = true;
	}
}
