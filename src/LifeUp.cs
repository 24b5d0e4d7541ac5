/*
 * Healing effects. Awake caches the scene's LifeUp template and heal sound in statics, which
 * HealPerson uses. WizardLifeUp spawns a heal for the wizard sized from the spell value and max
 * HP; with star2 it also heals friends that have no Hypnosis child. HealPerson spawns a heal for
 * any person still alive. Each heal adds HP over its first ten Heal calls, and Fresh destroys it
 * only after those ten calls and once Determinatable has been called.
 */
using UnityEngine;

public class LifeUp : Effect
{
    private float value;
    private Person person;
    private bool resurrect;
    private int upNum;
    private bool determinatable;

    private static GameObject healObject;
    private static AudioSource aud;

    private static bool star1;
    private static bool star2;


    private void Awake()
    {
        healObject = GameObject.Find("LifeUp");
        aud = GameObject.Find("SpellHealSound").GetComponent<AudioSource>();
    }

    public void WizardLifeUp(float val, float value)
    {
        star1 = _Save.saveData.CurrentEvolution.upgrades[Evolution.HEAL] >= 1;
        star2 = _Save.saveData.CurrentEvolution.upgrades[Evolution.HEAL] == 2;

        // For example, val 10 at Level 20 gives 20/40 = 0.5. val 0 means resurrect and gives 100,
        // which the cap below lowers to 1.2.
        float rate = (val * 2) / (_Save.saveData.CurrentEvolution.Level + 20);
        rate = val > 0 ? rate : 100;
        rate = Mathf.Min(1.2f, rate);

        GameObject effect = GamePlace.NewPrefabInstance(gameObject);
        effect.transform.parent = Effect.effects.transform;
        effect.transform.localScale = gameObject.transform.localScale;
        effect.transform.localPosition = new Vector3(0.03f, 0.26f, 0);
        effect.GetComponent<LifeUp>().person = null;
        effect.GetComponent<LifeUp>().upNum = 0;
        effect.GetComponent<LifeUp>().value = Wizard.Abilities.maxHP * rate;
        effect.GetComponent<LifeUp>().resurrect = val == 0;
        effect.GetComponent<LifeUp>().alive = true;
        effect.GetComponent<Animator>().SetTrigger("LifeUp");

        if (!aud.isPlaying)
        {
            aud.Play();
        }

        // A strong cast (val 4 or more) or a resurrection also cures the wizard's poisoning.
        if (val >= 4 || val == 0)
        {
            HealFromPoisoning(Effect.wizard.transform);
        }

        if (star2 && val > 0)
        {
            foreach (Person p in Effect.friends.GetComponentsInChildren<Person>())
            {
                Hypnosis hyg = p.gameObject.GetComponentInChildren<Hypnosis>(); 
                if (hyg == null)
                {
                    // Friends heal at half the wizard's rate and are only cured of poison when val
                    // is at least 4.
                    HealPerson(p, rate / 2, val >= 4);
                    _Save.saveData.CurrentGameHistory.IncreaseAchivementValue(GameHistory.ACHI_HIPPOCRATES, 1);
                }
            }
        }
    }


    public static void HealPerson(Person p, float rate, bool healFromPoison)
    {
        if (p.actualHP > 0)
        {
            GameObject effect = GamePlace.NewPrefabInstance(healObject);
            effect.transform.parent = Effect.effects.transform;
            effect.transform.localScale = healObject.transform.localScale;
            // The effect is drawn slightly ahead of the face, offset more for friends than for
            // enemies.
            effect.transform.localPosition = new Vector3(p.Enemy ? p.FacePosition - 0.2f : p.FacePosition - 0.3f, 0.26f, 0);
            effect.GetComponent<LifeUp>().person = p;
            effect.GetComponent<LifeUp>().upNum = 0;
            effect.GetComponent<LifeUp>().value = p.ability.maxHP * rate;
            effect.GetComponent<LifeUp>().alive = true;
            effect.GetComponent<LifeUp>().resurrect = false;
            effect.GetComponent<Animator>().SetTrigger("LifeUp");

            if (healFromPoison)
            {
                HealFromPoisoning(p.transform);
            }
        }
    }


    private static void HealFromPoisoning(Transform go)
    {
        try
        {
            // With no Smoke child, smoke is null and Heal throws; the empty catch turns that into
            // doing nothing.
            Smoke smoke = go.GetComponentInChildren<Smoke>();
            smoke.Heal();
        }
        catch (System.Exception)
        {

        }
    }

    public void Heal()
    {
        // The first star increases the effect, as its upgrade text says: 1.2 against 0.9.
        float abilityBonus = star1 ? 1.2f : 0.9f;

        if (upNum < 10)
        {
            upNum++;
            if (person == null)
            {
                // resurrect lets the heal proceed even when the wizard is at 0 HP.
                if (Wizard.ActualHP > 0 || resurrect)
                {
                    // Over the ten calls the factor (10 - upNum) runs 9, 8, …, 0 and sums to 45,
                    // and 45 * 0.0222222 ≈ 1. So the total is about value * abilityBonus; for
                    // example, value 100 without star1 gives about 90.
                    Wizard.ActualHP += 0.0222222f * value * abilityBonus * (10 - upNum);
                }
            }
            else
            {
                if (person.actualHP > 0)
                {
                    person.actualHP += 0.0222222f * value * abilityBonus * (10 - upNum);
                }
            }
        }
    }

    protected override void Fresh()
    {
        // Both conditions are needed: all ten heal steps done, and Determinatable called.
        if (upNum >= 10 && determinatable)
        {
            Destroy(gameObject);
        }
    }
    public void Determinatable()
    {
        determinatable = true;
    }
}
