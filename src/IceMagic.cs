/*
 * A summoned ice effect that freezes the first freezable opponent in range for five seconds, and,
 * when it fights for the enemy side, freezes the wizard instead if no friend is in range at all.
 * Start caches the IceSparkle child as a template. Each ChangeState call while alive and unspent
 * clones that sparkle with a random offset and rotation. Once a freeze sets destroy, or HP has
 * fallen to zero, the next ChangeState removes the game object.
 */
using UnityEngine;
using System;

public class IceMagic : Person{

    private GameObject sparkle;
    private bool destroy;

	public IceMagic() {
	
	}

    public void Start()
    {
        sparkle = transform.gameObject.transform.Find("IceSparkle").gameObject;
        walk = true;
        destroy = false;
    }

    public override void ChangeState()
    {
        if (actualHP > 0 && !destroy)
        {
            if (enemy)
                EnemyChangeState();
            else
                FriendChangeState();
            Direction = enemy;
            animator.SetBool("enemy", enemy);
            GameObject s = GamePlace.NewPrefabInstance(sparkle);
            s.transform.parent = GamePlace.effects.transform;
            s.transform.position = sparkle.transform.position + new Vector3(UnityEngine.Random.Range(-0.2f, 0.2f), UnityEngine.Random.Range(-0.2f, 0.2f), 0);
            s.transform.Rotate(new Vector3(0f, 0f, 1), UnityEngine.Random.Range(-90f, 90f));
            s.transform.localScale = new Vector3(1f, 1f, 1f);
            s.GetComponent<Animator>().SetTrigger("start");
        }
        else
        {
           GameObject.Destroy(this.gameObject); 
        }
    }

    public override void EnemyChangeState()
    {
        Person person = FindFriendInRange(false,false);
        FreeseThisPerson(person);
        if (person == null && isWisardInRange(false))
        {
            Freeze.FreeseWizard(5f);
            destroy = true;
        }
    }

    public override void FriendChangeState()
    {
        Person person = FindEnemyInRange(false);
        FreeseThisPerson(person);
    }

    /// <summary>
    /// A target that isn't freezable is ignored, so destroy stays false and the effect keeps
    /// sparkling and retries on the next state change.
    /// </summary>
    private void FreeseThisPerson(Person person)
    {
        if (person != null && person.ability.freezable)
        {
            Freeze.FreesePerson(person, 5f);
            destroy = true;
        }
    }
}
