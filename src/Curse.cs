using UnityEngine;
using System.Collections;

class Curse : Effect
{
    public System.TimeSpan maxAge;

    public Person p;

    public void Activate()
    {
        alive = true;
    }

    /// <summary>
    /// Ends plain when older than maxAge; if the cursed person dies first, it raises a skeleton
    /// from that person's stats.
    /// </summary>
    protected override void Fresh()
    {
        if (maxAge < age)
        {
            StartCoroutine(End(false, 0, 0, 0, 0));
        }
        else if (p.actualHP <= 0)
        {
            StartCoroutine(End(true, p.Position, p.ability.maxHP, p.ability.strength, p.ability.armor));
        }
    }

    /// <summary>
    /// Stats are passed in because the person may be gone after the 1.3 s wait.
    /// </summary>
    private IEnumerator End(bool statSkeleton, float position, float enemyHP, float enemyStrengt, float armor)
    {
        // Ends the curse's Fresh, so one death raises one skeleton, not one for every frame of the wait.
        alive = false;
        transform.parent = GamePlace.effects.transform;
        GetComponent<Animator>().SetBool("cursed", false);
        yield return new WaitForSeconds(1.3f);
        if (statSkeleton)
        {
            // Armoured victims give a SKELETON_KNIGHT, others a SKELETON; the skeleton keeps 75% of strength
            // and max HP, with armour capped at 0.35.
            PersonAbility pa = PersonAbility.GetPersonAbility((armor > 0) ? Person.SKELETON_KNIGHT : Person.SKELETON);
            pa.armor = Mathf.Min(armor, 0.35f);
            pa.strength = enemyStrengt * 0.75f;
            pa.maxHP = enemyHP * 0.75f;
            Person.StartNewPerson((armor > 0) ? Person.SKELETON_KNIGHT : Person.SKELETON, false, GamePlace.LengthToPixel(position), pa);
            _Save.saveData.CurrentGameHistory.IncreaseAchivementValue(GameHistory.ACHI_ITS_ALIVE, 1);
        }
        Destroy(gameObject);
    }
}
