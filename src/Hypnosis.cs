/*
 * StartHypno runs as a coroutine. After its pause-aware delay it spawns the HypnoStart prefab and
 * locates its HypnoMid and HypnoEnd children by name. It then stretches the beam with the start
 * effect's age and scans enemies each 0.02 s step. When the beam hits, it hides the beam, plays
 * the tip animation and calls Hypno. Hypno attaches a Hypnotise effect under the person and sets
 * p.Enemy to false. That effect's Fresh only starts the end animation, when lifeTime runs out or
 * the person dies; Dehypnotise is what sets Enemy back and destroys it.
 */
using UnityEngine;
using System.Collections;
using System;

public class Hypnosis : Effect
{
    private Animator anim;
    private Person person;
    private float lifeTime;
    private bool healed;

    private static bool star1;
    private static bool star2;

    /// <summary>
    /// Waits 0.3 s of unpaused time, then grows a beam until it meets a visible enemy not in state
    /// DEATH, or gives up after a length of 160.
    /// </summary>
    public static IEnumerator StartHypno(float val, float value)
    {
        star1 = _Save.saveData.CurrentEvolution.upgrades[Evolution.HYPNOSIS] >= 1;
        star2 = _Save.saveData.CurrentEvolution.upgrades[Evolution.HYPNOSIS] == 2;
        Debug.Log("star1 is not used !!!    value: " + star1);
        
        float waited = 0;
        while (waited <= 0.3)
        {
            yield return new WaitForSeconds(0.02f);
            if (!GamePlace.Pause)
            {
                waited += 0.02f;
            }
        }

        GameObject instStart = GamePlace.NewPrefabInstance(GameObject.Find("HypnoStart"));
        instStart.transform.parent = Effect.effects.transform;
        instStart.transform.localScale = new Vector3(2,2,2);
        instStart.transform.localPosition = new Vector3(0.51f, 0.19f, -1.5f);
        instStart.GetComponent<Animator>().SetTrigger("start");
        // The start object's Effect age serves as the beam's clock from here on.
        Effect start = instStart.GetComponent<Effect>();

        GameObject instMid = null;
        GameObject instEnd = null;
        foreach(Transform child in instStart.transform){
            if (child.name.Contains("HypnoMid"))
            {
                instMid = child.gameObject;
            }
            else if (child.name.Contains("HypnoEnd")) 
            {
                instEnd = child.gameObject;
            }
        }

        float getForceTime = 0.3f;
        yield return new WaitForSeconds(0.1f);
        // The beam does not grow until the start effect is at least 0.3 s old.
        while (start.age.TotalSeconds < getForceTime)
        {
            yield return new WaitForSeconds(0.05f);
        }

        bool end = false;
        while (!end)
        {
            yield return new WaitForSeconds(0.02f);

            // The beam grows 400 units per second of age; for example, 0.1 s after the wait it is
            // 40 long.
            float length = (float)(start.age.TotalSeconds - getForceTime) * 400;
            // The start piece shrinks as the beam grows: scale 2 at length 0, 1 at length 30.
            float scale = Mathf.Min(1, 30 / (length + 30)) * 2;
            instStart.transform.localScale = new Vector3(scale, scale, scale);
            // Dividing by scale cancels the parent's scale, so the middle and tip keep their
            // intended size and position as the start shrinks.
            instMid.transform.localScale = new Vector3(length / scale, 1, 1);
            instMid.transform.localPosition = new Vector3(length / scale / 100f, 0, -0.1f);
            instEnd.transform.localPosition = new Vector3(length / scale / 50f, 0, 0);

            Person selected = null;
            // This works out to 0.51 + length/50. For example, the tip is at 1.31 at length 40 and
            // at 3.71 at the 160 cut-off.
            float pos = instStart.transform.localPosition.x + instEnd.transform.localPosition.x * instStart.transform.localScale.x;
            for (int i = 0; i < enemyList.Length; i++)
            {
                // The tip must be past the enemy's front and within 0.5 of its back.
                if (pos > enemyList[i].Position && enemyList[i].BackPosition > pos - 0.5f)
                {
                    if (!enemyList[i].ability.invisible && enemyList[i].State != Person.DEATH)
                    {
                        selected = enemyList[i];
                        break;
                    }
                }
            }

            if (selected != null)
            {
                end = true;
                yield return new WaitForSeconds(0.04f);
                instStart.renderer.enabled = false;
                instMid.renderer.enabled = false;
                // The tip is rescaled against the parent scale so its animation plays at normal
                // size.
                instEnd.transform.localScale = new Vector3(1 / scale, 1 / scale, 1);
                instEnd.GetComponent<Animator>().SetTrigger("start");
                // star2 makes the hypnosis last 1.5 times longer.
                float time = val * (star2 ? 1.5f : 1);
                Hypno(selected, time);
            }
            else
            {
                if (length > 160)
                {
                    end = true;
                    Destroy(instStart);
                }
            }
        }
    }

    public static void Hypno(Person p, float time)
    {
        // The person needs a child named lifeBar; the marker is placed just below and in front of
        // it.
        Vector3 pos = p.transform.Find("lifeBar").transform.localPosition;
        GameObject hypno = GamePlace.NewPrefabInstance(GameObject.Find("Hypnotise"));
        hypno.transform.parent = p.transform;
        Vector3 newPos = new Vector3(pos.x - 0.1f, pos.y - 0.2f, pos.z - 0.02f);
        hypno.transform.localPosition = newPos;
        hypno.transform.localScale = new Vector3(1,1,1);
        hypno.GetComponent<CorpEffect>().enabled = true;
        Hypnosis h = hypno.GetComponent<Hypnosis>();
        h.person = p;
        h.lifeTime = time;
        h.healed = false;
        h.anim = h.GetComponent<Animator>();
        h.anim.SetTrigger("start");
        // Clearing Enemy moves the person to the player's side until Dehypnotise sets it back.
        p.Enemy = false;
        hypno.GetComponent<Hypnosis>().alive = true;

        if (p.Type == Person.SANDWORM)
        {
            _Save.saveData.CurrentGameHistory.IncreaseAchivementValue(GameHistory.ACHI_MUAD_DIB, 1);
        }
    }

    protected override void Fresh()
    {
        if (!healed)
        {
            // The healed flag makes the end animation trigger only once.
            if (age.TotalSeconds > lifeTime || person.actualHP <= 0)
            {
                anim.SetTrigger("end");
                healed = true;
            }
        }
    }

    public void Dehypnotise()
    {
        person.Enemy = true;
        Destroy(gameObject);
    }

}
