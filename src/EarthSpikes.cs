/*
 * NewEarthSpikesSpell stores the upgrade level in static star flags and spawns one spike copy at
 * local x 0.4, with a power from 1 to 5. After 0.05 s of age, each copy spawns one successor 0.2
 * further right. This continues while its x is under the reach (3.2 with star1, else 2.1) and
 * VikingGuardian.FirstPosition lies more than 25 pixels ahead, so the spikes march forward as a
 * chain. For its first 0.5 s, each copy damages and pushes nearby enemies that do not float too
 * high.
 */
using UnityEngine;

public class EarthSpikes : Effect
{
    private float value;
    private float val;
    private int size;

    private bool duplicated;
    
    /// <summary>
    /// These flags are static, so every copy in a chain reads the flags set by the most recent
    /// cast.
    /// </summary>
    private static bool star1, star2;

    public void NewEarthSpikesSpell(float val, float value)
    {
        star1 = _Save.saveData.CurrentEvolution.upgrades[Evolution.EARTH_SPIKES] >= 1;
        star2 = _Save.saveData.CurrentEvolution.upgrades[Evolution.EARTH_SPIKES] == 2;

        GameObject effect = GamePlace.NewPrefabInstance(gameObject);
        effect.transform.position = transform.position;
        effect.transform.parent = Effect.effects.transform;
        effect.transform.localScale = gameObject.transform.localScale;
        // This uses integer division, clamped to 1..5. For example, val 10 gives 2, val 3 gives 0
        // and is raised to 1, and val 30 gives 7 and is capped at 5.
        int size = Mathf.Max(1, Mathf.Min(5, (int)val / 4));
        effect.GetComponent<EarthSpikes>().NewEarthSpikes(size,val, value, 0.4f);
    }

    public void NewEarthSpikes(int size, float val, float value, float position)
    {
        this.val = val;
        this.value = value;
        this.size = size;
        transform.localPosition = new Vector3(position, 0, 0);
        gameObject.GetComponent<Animator>().SetInteger("Power", size);
        gameObject.GetComponent<Animator>().SetTrigger("Start");
        PlaySound(Sounds.EARTH_SPIKES);

        // A dust cloud appears only when the truncated position/0.2 is odd, so roughly every other
        // spike in the chain gets one.
        if((int)(position/0.2)%2==1){
            GameObject dustcloud = GamePlace.NewPrefabInstance(GameObject.Find("DustCloud"));
            dustcloud.transform.parent = Effect.effects.transform;
            dustcloud.transform.localScale = gameObject.transform.localScale;
            dustcloud.GetComponent<Animator>().SetTrigger("Start");
            dustcloud.transform.GetChild(0).GetComponent<CorpEffect>().enabled = true;
            dustcloud.transform.localPosition = new Vector3(position, 0, -0.01f);
        }

        duplicated = false;
        alive = true;
    }

    protected override void Fresh()
    {
        if(!duplicated){
            if(age.TotalSeconds>0.05){
                if (transform.localPosition.x < (star1 ? 3.2f : 2.1f))
                {
                    if (VikingGuardian.FirstPosition > GamePlace.LengthToPixel(transform.localPosition.x) + 25)
                    {
                        // The flag is set before spawning, so each copy creates at most one
                        // successor.
                        duplicated = true;
                        GameObject effect = GamePlace.NewPrefabInstance(gameObject);
                        effect.transform.position = transform.position;
                        effect.transform.parent = Effect.effects.transform;
                        effect.transform.localScale = gameObject.transform.localScale;
                        effect.GetComponent<EarthSpikes>().NewEarthSpikes(size, val, value, transform.localPosition.x + 0.2f);
                    }
                }
            }
        }
        if (age.TotalSeconds < 0.5)
        {
            for (int i = 0; i < enemyList.Length; i++)
            {
                float distance = enemyList[i].Distance(transform.localPosition.x);
                // Enemies floating at size * 4 or higher are not hit, so stronger casts reach
                // higher floaters.
                if (distance < 0.4 && enemyList[i].ability.floating < size * 4)
                {
                    // Damage is a per-second rate scaled by frame time, falling linearly to zero
                    // at distance 0.4. For example, val 10, value 200, Strength 10, distance 0.2
                    // and no star2 give (10 + 10) * 0.05 * 10 * 0.2 * 2 = 4 per second.
                    enemyList[i].Atacked(Spell.MECHANIC_DAMAGE, (val + value / 20) * 0.05f * Wizard.Strength * (0.4f - distance) * (star2 ? 3f : 2f) * (float)lastFreshTimeSpan.TotalSeconds);
                    if (enemyList[i].ability.moveable)
                    {
                        // The push is per frame and not time-scaled, and it is divided by weight.
                        // For example, size 2 gives 0.0015 / weight. Frozen enemies carry an extra
                        // 1,000,000 weight from Ice, so they barely move.
                        enemyList[i].Position += (size + 3) * 0.0003f / enemyList[i].ability.weight;
                    }
                }
            }
        }
    }
}
