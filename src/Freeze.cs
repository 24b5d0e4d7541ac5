/*
 * NewFreese stores the upgrade level in static star flags. It then copies the spell to the marker
 * position with a freeze time derived from val and Wizard.Magic, and starts its animation.
 * FreeseEnemies applies that time to each freezable, living enemy within 0.45 of the spell
 * position. FreesePerson and FreeseWizard either lengthen an Ice already on the target or attach a
 * new Ice from the scene template. They tell the two cases apart by the exception thrown when
 * GetComponentInChildren finds no Ice and returns null.
 */
using UnityEngine;
using System;

public class Freeze : Effect 
{
    private Animator anim;
    private float spellPos;

    private float time;

    /// <summary>
    /// These flags are static, so Ice started by FreesePerson or FreeseWizard uses star1 from the
    /// most recent NewFreese cast.
    /// </summary>
    private static bool star1;
    private static bool star2;

    public void NewFreese(float val)
    {
        star1 = _Save.saveData.CurrentEvolution.upgrades[Evolution.FREEZE] >= 1;
        star2 = _Save.saveData.CurrentEvolution.upgrades[Evolution.FREEZE] == 2;
        Debug.Log("star2 is not used !!!    value: " + star2);

        GameObject effect = GamePlace.NewPrefabInstance(gameObject);
        effect.transform.parent = Effect.effects.transform;
        effect.transform.position = transform.position;
        effect.transform.localScale = gameObject.transform.localScale;

        // For example, val 8 and Magic 2 give 8 * sqrt(4) * sqrt(100) / 100 = 1.6.
        effect.GetComponent<Freeze>().time = val * Mathf.Sqrt(0.5f * val) * Mathf.Sqrt(50 * Wizard.Magic) / 100;

        effect.GetComponent<Freeze>().startSpell();
    }

    void startSpell()
    {
        anim = GetComponent<Animator>();
        // spellPos is kept so that FreeseEnemies measures distance from where the spell was cast.
        spellPos = GamePlace.MarkerPosition;
        transform.localPosition = new Vector3(spellPos, 0, 0);
        anim.SetTrigger("start");
    }

    /// <summary>
    /// Hits enemies within 0.45 of the spell position that are not in state DEATH and can be frozen;
    /// each counts toward the achievement.
    /// </summary>
    public void FreeseEnemies()
    {
        for (int i = 0; i < enemyList.Length; i++)
        {
            float distance = enemyList[i].Distance(spellPos);
            if (distance < 0.45 && enemyList[i].State != Person.DEATH && enemyList[i].ability.freezable)
            {
                FreesePerson(enemyList[i], time);                          
                
                _Save.saveData.CurrentGameHistory.IncreaseAchivementValue(GameHistory.ACHI_MR_FREEZE, 1);
            }
        }
    }

    public static void FreesePerson(Person p, float time)
    {
        if (p.ability.freezable)
        {
            try
            {
                Ice ice = p.GetComponentInChildren<Ice>();
                // Freezing an already frozen person adds half the new time instead of stacking a
                // second Ice.
                ice.ExpandLifeTime(time / 2);
            }
            catch (Exception)
            {
                GameObject iceCube = GamePlace.NewPrefabInstance(GameObject.Find("Ice"));
                iceCube.transform.parent = p.transform;
                iceCube.transform.localScale = new Vector3(1, 1, 1);
                iceCube.transform.localPosition = new Vector3(0, 0, -0.0001f);
                // A new Ice stops the person and, with star1, weakens it (see Ice.StartIce).
                iceCube.GetComponent<Ice>().StartIce(p, time, star1);
            }
        }
    }



    internal static void FreeseWizard(float time)
    {
        // While the wizard's shield is on, the wizard cannot be frozen.
        if (!Wizard.isShieldOn())
        {
            try
            {
                Ice ice = GameObject.Find("Wizard").transform.GetComponentInChildren<Ice>();
                // Refreezing the wizard adds a third of the new time.
                ice.ExpandLifeTime(time/3);
            }
            catch (Exception)
            {
                GameObject iceCube = GamePlace.NewPrefabInstance(GameObject.Find("Ice"));
                iceCube.transform.parent = GameObject.Find("Wizard").transform;
                iceCube.transform.localScale = new Vector3(1, 1, 1);
                iceCube.transform.localPosition = new Vector3(0.15f, 0, -0.2f);
                // A null person tells Ice to freeze the wizard instead of a Person.
                iceCube.GetComponent<Ice>().StartIce(null, time, star1);
            }
        }
    }
}
