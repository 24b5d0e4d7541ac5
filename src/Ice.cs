/*
 * StartIce stops the given person or, for null, freezes the wizard. It adds 1,000,000 to the
 * person's weight and, with makeWeaker on an enemy, divides its HP by 1.6. Fresh melts the ice
 * once, when its life runs out or the frozen one reaches 0 HP. Melting undoes each of those
 * changes and plays the crack sound.
 */
using UnityEngine;

public class Ice : Effect
{
    private Animator anim;
    private Person person;
    private float lifeTime;
    private bool melted;
    private bool weaker;

    public void StartIce(Person p, float t, bool makeWeaker)
    {
        GameObject.Find("SpellIceSound").GetComponent<AudioSource>().Play();
        // Weakening applies only to a non-null person that is an enemy at the moment it is frozen.
        weaker = makeWeaker && p != null && p.Enemy;
        person = p;
        lifeTime = t;
        melted = false;
        anim = GetComponent<Animator>();
        anim.SetTrigger("start");

        if (person != null)
        {
            person.StopPerson();

            if (weaker && person.Enemy)
            {
                // Star1 ice divides an enemy's HP by 1.6 while frozen; melting multiplies it back,
                // whichever side the person is on by then.
                person.ability.maxHP /= 1.6f;
                person.actualHP /= 1.6f;
            }
            person.ability.weight += 1000000;
        }
        else
        {
            Wizard.Freeze(true);
        }
        alive = true;
    }

    public void ExpandLifeTime(float time)
    {
        // Time added after melting has no effect, because Fresh does nothing once melted is set.
        lifeTime += time;
    }

    protected override void Fresh()
    {
        if (!melted)
        {
            // && binds tighter than ||, so this means timeout, or a person at 0 HP, or no person
            // and the wizard at 0 HP.
            if (age.TotalSeconds > lifeTime || person!= null && person.actualHP <= 0 || person == null && Wizard.ActualHP <= 0)
            {
                if (person != null)
                {
                    anim.SetTrigger("end");
                    person.StartPerson();
                    if (weaker)
                    {
                        person.ability.maxHP *= 1.6f;
                        person.actualHP *= 1.6f;
                    }
                    person.ability.weight -= 1000000;
                    melted = true;
                }
                else 
                {
                    anim.SetTrigger("end");
                    Wizard.Freeze(false);
                    melted = true;
                }
                GameObject.Find("SpellIceCrackSound").GetComponent<AudioSource>().Play();
            
            }
        }
    }

}
