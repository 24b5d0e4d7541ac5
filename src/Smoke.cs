/*
 * Deals damage over time to a person, or to the wizard when person is null, with lifetime measured
 * against the effect's age. At level 1, an enemy's armor and speed are cut while the smoke lasts,
 * and Heal restores them. The smoke removes itself three seconds after healing.
 */
using UnityEngine;

public class Smoke: Effect {

    private ParticleSystem ps;
    private Person person;
    private float lifeTime;
    private bool healed;
    private System.TimeSpan healTime;

	private static bool star1;

    public float value { get; private set; }

	public void StartSmoke(Person p, float t, float v) {
		star1 = _Save.saveData.CurrentEvolution.upgrades[Evolution.POISON] >= 1;
        person = p;
        lifeTime = t;
        value = v;
        healed = false;
        ps = gameObject.GetComponent<ParticleSystem>();
        ps.Play();

		try {
			if(star1 && p.Enemy) {
				person.ability.armor /= 3;
				// Speed is divided by 2 minus poisonImmunity, so immunity 0.5 divides it by 1.5.
				// Heal multiplies by the same factor.
				person.ability.instanceSpeed /= 1f + (1f - person.ability.poisonImmunity);
			}
		}
		catch(System.Exception) {
		}
        alive = true;
    }

	public void ExpandLifeTime(float time) {
		lifeTime += time;
	}

	public void SetLifeTime(float time) {
		lifeTime = (float)age.TotalSeconds + time;
	}

    public void Heal() {
        ps.Stop();
        healTime = age;
        healed = true;
		if(person != null && star1 && person.Enemy) {
			person.ability.armor *= 3f;
			person.ability.instanceSpeed *= 1f + (1f - person.ability.poisonImmunity);
		}
    }

    protected override void Fresh() {
        if(!healed) {
			try{
	            // A null person throws here, which sends the wizard case into the catch.
	            person.Atacked(Spell.POISON_DAMAGE, (float)lastFreshTimeSpan.TotalSeconds*value);
	            if(age.TotalSeconds > lifeTime || person.actualHP <= 0f) {
	                Heal();
	            }
			}
			catch(System.Exception) {
				// Wizard smoke never deals a tick larger than current HP and never takes the
				// wizard below a fiftieth of max HP; it heals instead. In the tutorial the age
				// check is skipped, so this floor is its only way to end.
				if(Wizard.ActualHP > (float)lastFreshTimeSpan.TotalSeconds * value && Wizard.ActualHP > Wizard.Abilities.maxHP/50f) {

					Wizard.Atacked(Spell.POISON_DAMAGE, (float)lastFreshTimeSpan.TotalSeconds*value, null);
					if(GamePlace.Mode != GameMode.TUTORIAL){
			            if(age.TotalSeconds > lifeTime || Wizard.ActualHP <= 0f) {
							ps.Stop();
							healTime = age;
							healed = true;
			            }
					}
				}
				else {
					Heal();
				}
			}

        }
        else if((age - healTime).TotalSeconds >= 3) {
            Determinate();
        }
    }
}
