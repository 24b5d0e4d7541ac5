/*
 * Runs a healer that fights like other persons. When it has no target, it enters DANCE if a
 * wounded ally is within ability.longRange pixels. Heal then restores every wounded ally found in
 * a slightly wider range.
 */
using UnityEngine;
using System.Collections.Generic;

public class BloodShaman : Person {

	public const int DANCE= 5;

	public override void EnemyChangeState() {
		Person p=FindFriendInRange(false,true);
		// As an enemy it only picks friends already in ATACK, and falls back to the wizard when
		// there is none.
		oponent=(p!=null && p.State==ATACK) ? p : null;
		if(oponent==null) wizardIsOponent=isWisardInRange(false);
		State=(wizardIsOponent || oponent!=null) ? ATACK : LIVE;
		if(State==LIVE) {
			List<Person> list=FindSickPersons(ability.longRange);
			if(list.Count>0) {
				State=DANCE;
			}
		}
	}

	public override void FriendChangeState() {
		Person p=FindEnemyInRange(false);
		oponent=(p!=null && (p.State==ATACK || p.State==LIVE)) ? p : null;
		State=(oponent!=null) ? ATACK : LIVE;
		if(State==LIVE) {
			List<Person> list=FindSickPersons(ability.longRange);
			if(list.Count>0) {
				State=DANCE;
			}
		}
	}

	public void Heal() {
		// Example: with longRange 100, DANCE triggers within 1.0 length units, while Heal reaches
		// 1.1.
		List<Person> sicks=FindSickPersons(ability.longRange+10);
		foreach(Person p in sicks) {
			LifeUp.HealPerson(p,0.1f,false);
		}
	}

	/// <summary>
	/// Collects same-side persons whose HP is above 0 but below maxHP and whose distance is at most
	/// range pixels; dead and full-health persons are skipped.
	/// </summary>
	private List<Person> FindSickPersons(float range) {
		List<Person> sicks=new List<Person>();

		GameObject group=enemy ? GamePlace.enemies : GamePlace.friends;
		foreach(Person p in group.GetComponentsInChildren<Person>()) {
			float d=Mathf.Abs(Position-p.Position);
			if(p.actualHP>0 && p.actualHP<p.ability.maxHP && d<=GamePlace.PixelToLength(range)) {
				sicks.Add(p);
			}
		}
		return sicks;
	}


}
