/*
 * Throws a poison flask that arcs along the lane and explodes at the marker. PoisonEnemies applies
 * smoke to living enemies within 0.65 of the impact point. PoisonEnemy and PoisonWizard attach a
 * Smoke child to the target, or extend or reset the one it already has, and that Smoke then deals
 * damage over time.
 */
using UnityEngine;

public class Poison : Effect {

    private Animator anim;
    private float spellPos;
    private bool exploded;
    private float time;
    private float val;

	private static bool star2;

	public void NewPoison(float val) {
		star2 = _Save.saveData.CurrentEvolution.upgrades[Evolution.POISON] == 2;

		GameObject spell = GamePlace.NewPrefabInstance(gameObject);

		spell.transform.position = this.transform.position;
		spell.transform.parent = effects.transform;
		spell.transform.localScale = gameObject.transform.localScale;

		spell.GetComponent<Poison>().val = val;

		spell.GetComponent<Poison>().startSpell();
		// Smoke duration: val 25 gives 2.5 + 10 = 12.5 seconds.
		spell.GetComponent<Poison>().time = val / 10 + Mathf.Sqrt(val)*2;
	}

	private void startSpell() {
		anim = transform.GetComponent<Animator>();
        spellPos = GamePlace.MarkerPosition;

        exploded = false;

        alive = true;
    }

    public void PoisonEnemies() {
		for(int i = 0; i < enemyList.Length; i++) {

            float dist = enemyList[i].Distance(spellPos);

			if(dist < 0.65 && enemyList[i].State != Person.DEATH) {

				// Full strength within 0.15 of the impact and half at 0.3, down to about 0.23 at
				// the 0.65 limit.
				float distance_val = Mathf.Min(1f, 0.15f / dist);

				PoisonEnemy(enemyList[i], distance_val*val*Wizard.Magic*0.25f, time*(star2 ? 1.3f : 1f), true);
			}
		}
	}

	public static void PoisonEnemy(Person p, float val, float time, bool expanfLifeTime) {
		if(p.ability.poisonImmunity < 1f) {
			try {
				// With no Smoke child this is null, so the call below throws and the catch creates
				// new smoke.
				Smoke smk = p.GetComponentInChildren<Smoke>();
				if(expanfLifeTime) {
					smk.ExpandLifeTime(time);
				}
				else {
					smk.SetLifeTime(time);
				}
			}
			catch(System.Exception) {
				GameObject smoke = GamePlace.NewPrefabInstance(GameObject.Find("Smoke"));

				smoke.transform.parent = p.transform;
				smoke.transform.localScale = p.gameObject.transform.localScale;
				// Enemy smoke is scaled by Magic/100 and friendly smoke by 1, then randomized by
				// plus or minus 15 percent.
				float normal_magic = (p.Enemy ? Wizard.Magic / 100f : 1f);
				float addition_value = 0.66f;
				smoke.transform.localPosition = new Vector3(0,0.25f,-0.01f);
				smoke.GetComponent<Smoke>().StartSmoke(p, time, normal_magic*addition_value*val*UnityEngine.Random.Range(0.85f, 1.15f));
			}
		}
	}

	public static void PoisonWizard(float val, float time, bool expanfLifeTime) {
		if(Wizard.isShieldOn() == false) {
			try {
				Smoke smk = Effect.wizard.GetComponentInChildren<Smoke>();
				if(expanfLifeTime) {
					smk.ExpandLifeTime(time);
				}
				else {
					smk.SetLifeTime(time);
				}
			}
			catch(System.Exception) {
				GameObject smoke = GamePlace.NewPrefabInstance(GameObject.Find("Smoke"));

				smoke.transform.parent = Effect.wizard.transform;
				smoke.transform.localScale = Effect.wizard.gameObject.transform.localScale;
				smoke.transform.localPosition = new Vector3(0.26f, 0.25f, -0.01f);

				smoke.GetComponent<Smoke>().StartSmoke(null, time, val*UnityEngine.Random.Range(0.85f, 1.15f));
			}
		}
	}

	protected override void Fresh() {
		if(!exploded) {
		    double normal_age = age.TotalSeconds / 1;
		    // Over the first second the flask moves from 0.1 to spellPos on a sine arc that peaks
		    // at 0.6 halfway.
		    double length = normal_age * (spellPos - 0.1) + 0.1;
			float hight = Mathf.Sin((float)(normal_age*Mathf.PI))*0.6f;
			// Hidden while below 0.25, near the launch point.
			renderer.enabled = (length > 0.25);
			transform.localPosition = new Vector3((float)length, hight,0);
			transform.Rotate(new Vector3(0,0,1), -3f);

			if(length >= spellPos)
                Explode();
		}
    }

    private void Explode() {
        transform.localPosition = new Vector3(spellPos, 0, 0);
        transform.rotation = new Quaternion(0,0,0,1);
        exploded = true;
        anim.SetTrigger("start");
    }
}
