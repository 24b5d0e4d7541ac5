/*
 * Runs a bomber that keeps walking and sets its own HP to 0 once a target is in range. Explonde
 * hits every person on both sides, plus the wizard, lying within 0.25 of a point 0.13 from its
 * position. The hit is fire damage equal to strength divided by atackInSeconds.
 */
using UnityEngine;

public class Bomber : Person {


	public override void ChangeState() {
		Person p=null;
		if(enemy) {
			p=FindFriendInRange(false,false);
			bool w=isWisardInRange(false);
			// An enemy bomber triggers on a friend or the wizard in range; a friendly one triggers
			// on an enemy.
			actualHP=(w || p!=null) ? 0 : actualHP;
		}
		else {
			p=FindEnemyInRange(false);
			actualHP=p==null ? actualHP : 0;
		}
		// walk stays on, and Direction follows the side on every call.
		Direction=enemy;
		walk=true;
	}

	protected override void Move (double seconds) {
		// A nonzero floating ability ignores mud; otherwise speed is scaled by Mud.slower.
		float mud=ability.floating!=0 ? 1 : Mud.slower;
		Position-=(float)(seconds*mud*GamePlace.PixelToLength(ability.instanceSpeed))*(Direction ? 1 : -1);
		// Removed once it leaves the range from -1 to 4.
		if(Position<-1 || Position>4) {
			Destroy();
		}
	}


	
	/// <summary>
	/// The damage type of his blast; he hates fire, so a fire hit zeroes his HP.
	/// </summary>
	private const int SPELL = Spell.FIRE_DAMAGE;

	/// <summary>
	/// A fire hit zeroes its HP.
	/// </summary>
	public override float Atacked(int type,float value) {
		float v=base.Atacked(type,value);
		if(type==SPELL) {
			actualHP=0;
		}
		return v;
	}
	
	public  void Explonde() {
		foreach(Person p in GamePlace.enemies.GetComponentsInChildren<Person>()) {
			ExpPerson(p);
		}
		foreach(Person p in GamePlace.friends.GetComponentsInChildren<Person>()) {
			ExpPerson(p);
		}
		// Null stands for the wizard and is handled in the else branch.
		ExpPerson(null);
	}

	void ExpPerson(Person p) {
		if(p!=null) {
			float d=Mathf.Abs(p.Distance(Position+0.13f*(enemy ? 1 : -1)));
			if(d<0.25) {
				p.Atacked(SPELL,ability.strength/ability.atackInSeconds,this);
			}
		} else {
			// Example: an enemy bomber at 1.0 centres the blast at 1.13, so a wizard at 1.3 (d
			// 0.17) is hit and one at 1.4 (d 0.27) is not.
			float d=Mathf.Abs(Wizard.Position-(Position+0.13f*(enemy ? 1 : -1)));
			if(d<0.25) {
				Wizard.Atacked(SPELL,ability.strength/ability.atackInSeconds,this);
			}
		}
	}
}
