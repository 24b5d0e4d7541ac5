/*
 * NewFireBall copies the template under the effects container and configures the copy through
 * SetFireBall. The copy waits until its age passes 310 ms, then fires a small launch explosion,
 * shows its sprite and flies right from x 0.1. It explodes on the first enemy it overlaps that
 * passes the DEATH, nose and floating checks. The blast hurts every enemy within expSize, with
 * damage falling off toward the edge, and the ball then destroys itself. The ball also destroys
 * itself once its x exceeds 3.5.
 */
using UnityEngine;

public class FireBall : Effect 
{
    private Animator anim;
    private int size;
    private float expSize;
    private float value;
    private bool afterStartExp;
    private bool afterSound;

    private bool star1;
    private bool star2;

    public void NewFireBall(float val, float value)
    {
        GameObject effect = GamePlace.NewPrefabInstance(gameObject);
        effect.transform.parent = Effect.effects.transform;
        effect.transform.localScale = gameObject.transform.localScale;
        effect.GetComponent<FireBall>().SetFireBall(val, value);
    }

    public void SetFireBall(float val, float bigValue)
    {
        // Read here, on the spawned copy: Instantiate does not copy the template's private fields.
        star1 = _Save.saveData.CurrentEvolution.upgrades[Evolution.FIRE_BALL] >= 1;
        star2 = _Save.saveData.CurrentEvolution.upgrades[Evolution.FIRE_BALL] == 2;
        anim = gameObject.GetComponent<Animator>();
        size = Mathf.Max(1, Mathf.Min(5, (int)val / 4));
        // For example, val 16 gives (4 + 4) / 15 ≈ 0.533, or about 0.693 with star1.
        expSize = (Mathf.Sqrt(val) + 4) / 15 * (star1 ? 1.3f : 1);
        afterStartExp = false;
        afterSound = false;
        value = bigValue;
        alive = true;
    }

    protected override void Fresh()
    {
        if (!afterSound)
        {
            afterSound = true;
        }
        if (!afterStartExp)
        {
            if (age.TotalMilliseconds > 310)
            {
                GameObject expSmall = GamePlace.NewPrefabInstance(GameObject.Find("FireBigExp"));
                expSmall.transform.parent = Effect.effects.transform;
                expSmall.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                expSmall.transform.localPosition = new Vector3(0.5f, 0.18f, -0.02f);
                expSmall.GetComponent<Animator>().SetTrigger("start");

                afterStartExp = true;
                anim.SetInteger("size", size);
                gameObject.GetComponent<SpriteRenderer>().enabled = true;
            }
        }
        if (afterStartExp)
        {
            // The ball moves 1 unit per 800 ms after launch, so it is at 0.1 at 310 ms and passes
            // 3.5 after about 3030 ms.
            float pos = (float)(0.1f + (age.TotalMilliseconds - 310) / 800);
            transform.localPosition = new Vector3(pos, 0.05f, -0.01f);
            bool explodeNow = false;
            for (int i = 0; i < enemyList.Length; i++)
            {
                // The ball's front is at x + 0.5. Together with the BackPosition check below, this
                // means the ball overlaps the enemy.
                if (transform.localPosition.x + 0.5f > enemyList[i].Position)
                {
                    // It explodes only on an enemy not in state DEATH whose nose is high enough and
                    // who is not floating too high for its size.
                    if (enemyList[i].BackPosition > transform.localPosition.x && enemyList[i].State != Person.DEATH && enemyList[i].ability.noseHeight > 16-size && enemyList[i].ability.floating < 20 + size * 2)
                    {
                        // The sprite is hidden right away; the break keeps only the first
                        // qualifying enemy.
                        GetComponent<Renderer>().enabled = false;
                        explodeNow = true;
                        break;

                    }
                }
            }
            if (explodeNow)
            {
                GameObject exp = GamePlace.NewPrefabInstance(GameObject.Find("FireBigExp"));
                exp.transform.parent = Effect.effects.transform;
                exp.transform.localScale = new Vector3(expSize * 1.5f, expSize * 1.5f, expSize * 1.5f);
                exp.transform.localPosition = new Vector3(transform.localPosition.x + 0.5f, 0.18f, -0.02f);
                exp.GetComponent<Animator>().SetTrigger("start");


                Stage.Tutorial(TutorialEvent.FIREBALL_EXP, null);

                for (int i = 0; i < enemyList.Length; i++)
                {
                    float distance = enemyList[i].Distance(transform.localPosition.x + 0.5f);

                    // Every enemy within expSize of the blast centre is hit, not only the one that
                    // triggered it.
                    if (expSize >= distance)
                    {
                        // Enemies beyond the first guardian, with 2 pixels of slack, take 30%
                        // damage.
                        bool behind = GamePlace.LengthToPixel(enemyList[i].Position) > VikingGuardian.FirstPosition - 2;
                        float expRate = (expSize - distance) / expSize;
                        float behindRate = behind ? 0.3f : 1;
                        float star2Rate = star2 ? 1.3f : 1;
                        // Damage is 0.02 * value * Magic * expRate * behindRate * star2Rate. For
                        // example, value 100, Magic 10, half the radius away (expRate 0.5), in
                        // front and without star2 gives 10.
                        enemyList[i].Atacked(Spell.FIRE_DAMAGE, 0.02f * value * Wizard.Magic * expRate * behindRate * star2Rate);
                    }
                }


                Determinate();
            }
            if (pos > 3.5)
            {
                Determinate();
            }
        }
    }
}
