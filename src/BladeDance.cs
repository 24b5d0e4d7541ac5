/*
 * Dance copies the wizard object into the effects container when the Enemies object has a Person
 * child. It turns the copy into a BladeDance, which Fresh drives through up to three strikes. Each
 * strike picks the living enemy nearer than 3.45 with the most HP. If the copy is already within
 * 0.1 of that enemy, it hits; otherwise it slides toward it, stretching and fading with distance,
 * until it is within 0.05. Once the strikes are used up, or no target is left, the copy fades out
 * and destroys itself.
 */
using UnityEngine;

public class BladeDance : Effect
{
    private int allAtack;
    private float value;

    private SpriteRenderer sprite;

    private int atackNum;
    private float realPos;
    private System.DateTime atackTime;
    private Person enemy;

    public static void Dance(float value)
    {
        if (GameObject.Find("Enemies").GetComponentInChildren<Person>() != null)
        {
            GameObject dance = Instantiate(wizard.gameObject, wizard.transform.position, wizard.transform.rotation) as GameObject;
            dance.transform.parent = effects.transform;
            dance.transform.localScale = wizard.transform.localScale;

            GamePlace.KillAllChildren(dance);

            // The copy shows the same clothing as the wizard, and its Wizard component is switched
            // off so that only BladeDance drives it.
            dance.GetComponent<Animator>().SetInteger("Wizard", _Save.saveData.CurrentEvolution.currentClothe);
            dance.GetComponent<Wizard>().enabled = false;
            BladeDance bd = dance.GetComponent<BladeDance>();
            bd.enabled = true;
            bd.allAtack = 3;
            bd.atackNum = 0;
            bd.value = value;
            bd.enemy = null;
            bd.sprite = dance.GetComponent<SpriteRenderer>();
            bd.realPos = dance.transform.localPosition.x - 0.1f;
            // atackTime is set 10 s in the past so that the 0.25 s gate in Fresh is already open
            // on the first frame.
            bd.atackTime = System.DateTime.Now - new System.TimeSpan(0, 0, 10);
            bd.alive = true;
        }
    }

    protected override void Fresh()
    {
        // The fade-out branch below runs once atackNum reaches allAtack (3), or once it is forced
        // to 100 when no target remains.
        if (atackNum < allAtack)
        {
            if ((System.DateTime.Now - atackTime).TotalSeconds >= 0.25)
            {
                if (enemy == null)
                {
                    //find the strogest enemy
                    Person selected = null;
                    for (int i = 0; i < enemyList.Length; i++)
                    {
                        // Picks the enemy with the highest actualHP among those not in state DEATH and
                        // closer than 3.45.
                        if (selected == null || enemyList[i].actualHP > selected.actualHP)
                        {
                            if (enemyList[i].State != Person.DEATH && enemyList[i].Position < 3.45f)
                            {
                                selected = enemyList[i];
                            }
                        }
                    }
                    if (selected != null)
                    {
                        // Within 0.1 counts as arrived. Damage is value * Strength * 0.005; for
                        // example, value 200 and Strength 10 deal 10. The 0.25 s gate then waits
                        // from this strike.
                        if (Mathf.Abs(selected.Position - realPos) < 0.1)
                        {
                            selected.Atacked(Spell.MECHANIC_DAMAGE, value * Wizard.Strength * 0.005f);
                            atackTime = System.DateTime.Now;
                            newCut();
                            atackNum++;
                        }
                        else
                        {
                            enemy = selected;
                        }
                    }
                    else
                    {
                        // 100 is above allAtack, so the dance ends early and fades out.
                        atackNum = 100;
                    }
                }
                else
                {
                    float distance = enemy.Position - realPos;
                    bool left = distance > 0;
                    // Speed per second is 9.75 * (|distance| + 0.15). For example, at distance 1.0
                    // with a 0.02 s frame, the copy moves about 0.224 toward the target.
                    realPos += (float)lastFreshTimeSpan.TotalSeconds * 75 * ((left ? 1 : -1) * 0.13f * (Mathf.Abs(distance) + 0.15f));
                    // The sprite is drawn 0.1 left of realPos when facing right and 0.35 right of
                    // it when facing left.
                    transform.localPosition = new Vector3(realPos + (left ? -0.1f : 0.35f), 0, -1f);

                    // The copy stretches with distance. At distance 1.2 the scale is 3, and within
                    // 0.2 it stays 1. A negative x scale mirrors it to face left.
                    float scale = 2 * Mathf.Max(0, Mathf.Abs(distance) - 0.2f) + 1;
                    transform.localScale = new Vector3((left ? 1 : -1) * scale, 1, 1);

                    // Alpha is min(0.85, (0.4 + 0.5/|distance|) / 5). At distance 1 that gives
                    // 0.18, so the copy is faint while far away and reaches 0.85 near the target.
                    sprite.color = new Vector4(1, 1, 1, Mathf.Min(0.85f, (0.4f + 0.5f / Mathf.Abs(distance)) / 5f));

                    // Clearing enemy makes the next frame choose again; being this close then
                    // passes the 0.1 check and strikes.
                    if (Mathf.Abs(enemy.Position - realPos) < 0.05)
                    {
                        enemy = null;
                    }
                }
            }
        }
        else
        {
            float alpha = sprite.color.a;
            // Fading at 0.5 alpha per second takes about 1.5 s to get from 0.85 to below 0.1.
            alpha -= 0.5f * (float)lastFreshTimeSpan.TotalSeconds;
            sprite.color = new Vector4(1, 1, 1, alpha);
            if (alpha < 0.1)
            {
                Destroy(gameObject);
            }
        }
    }

    private void newCut()
    {
        // The scene object named BladeDance is the template. The cut is parented to the copy, so
        // it follows the copy's position and facing.
        GameObject cut = GameObject.Find("BladeDance");
        GameObject dance = GamePlace.NewPrefabInstance(cut);
        dance.transform.parent = transform;
        dance.transform.localScale = cut.transform.localScale;
        dance.transform.localPosition = new Vector3(0.28f, 0.195f, -0.1f);
        dance.GetComponent<Animator>().SetTrigger("start");
    }

    private void setWizardAlpha(float alpha)
    {
        // The same alpha goes to the wizard, stave and weapon sprites so they fade together.
        wizard.gameObject.GetComponent<SpriteRenderer>().color = new Vector4(1,1,1, alpha);
        Wizard.getStave().GetComponent<SpriteRenderer>().color = new Vector4(1,1,1, alpha);
        Wizard.getWeapon().GetComponent<SpriteRenderer>().color = new Vector4(1,1,1, alpha);
    }

 
}
