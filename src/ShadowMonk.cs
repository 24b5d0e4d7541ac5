/*
 * A person that fights through Pray and uses long-range targeting in both state checks. On each
 * Pray call where prayNum modulo 6 is below the cached monk count, it plays a Pray effect on
 * itself and on its target or the wizard, then recounts SHADOW_MONK persons on its side. Strength
 * becomes the base strength times that count before attacking, so three monks each hit three times
 * as hard.
 */
using UnityEngine;
using System;



public class ShadowMonk : Person {
    private int prayNum, monkNum;
	private float defaultStrength;

	public ShadowMonk() {
	
	}

	protected override void StartSettings()
	{
		prayNum = 0;
		monkNum = 1;
		defaultStrength = ability.strength;
	}

    public void Pray()
    {
        prayNum ++;
        // With monkNum 2, effects and the recount happen on calls where prayNum % 6 is 0 or 1.
        if (prayNum % 6 < monkNum)
		{
			startEffect(this);
			startEffect(wizardIsOponent?null:oponent);
			GameObject group = Enemy?GamePlace.enemies:GamePlace.friends;
			int count = 0;
			foreach(Person p in group.GetComponentsInChildren<Person>())
			{
                count += p.Type == SHADOW_MONK ? 1 : 0;
			}
			monkNum = count;
		}
		ability.strength = defaultStrength*monkNum;
        AtackOponent();
    }

	private void startEffect(Person person)
	{
		GameObject attackedGO = person!=null?person.gameObject:GameObject.Find("Wizard");
		float posX = person!=null?0.025f:0.228f;
		GameObject pray = GameObject.Find("Pray");
		GameObject prayInstance = GamePlace.NewPrefabInstance(pray);
		prayInstance.transform.parent = attackedGO.transform;
		prayInstance.transform.localScale = pray.transform.localScale;
		prayInstance.transform.localPosition = new Vector3(posX, 0, 0);
		prayInstance.GetComponent<Animator>().SetTrigger("praying");
	}
    
    public override void EnemyChangeState()
    {
		Person person = FindFriendInRange(true,false);
		oponent = person!=null && person.State!=DEATH?person:null;
		if (oponent==null)
			wizardIsOponent = isWisardInRange(true);
		else
			wizardIsOponent = false;
		State = (wizardIsOponent || oponent!=null) && Position < 3.35f?ATACK:LIVE;
    }

	public override void FriendChangeState()
	{
		Person person = FindEnemyInRange(true);
		oponent = person!=null && (person.State==ATACK || person.State==LIVE)?person:null;
		State  = oponent!=null?ATACK:LIVE;
	}
}
