/*
 * Runs a boss that fights normally and switches to ROAR once its change-state count passes 50
 * times one more than its roars so far. Each Roar fires 25 double-damage arrows from x 4.7 at
 * random x between 0 and 3.2, which raises the threshold by 50.
 */
using UnityEngine;

public class Captain : Person {
	
	public const int ROAR=5;

	private int roared;
	/// <summary>
	/// Counts ChangeState calls; together with roared it decides when to roar.
	/// </summary>
	private int changeStateNum;
	protected override void StartSettings() {
		roared=0;
		changeStateNum=0;
	}

	public override void ChangeState() {
		changeStateNum++;
		if(enemy) {
			EnemyChangeState();
		} else {
			FriendChangeState();
		}
		Direction=enemy;
		animator.SetBool("enemy",enemy);
		// Only enemy captains walk.
		walk=enemy;
	}
	
	public override void EnemyChangeState() {
		
		Person p=FindFriendInRange(true,false);
		oponent=(p!=null && p.State!=DEATH) ? p : null;
		if(oponent==null) wizardIsOponent=isWisardInRange(true);
		State=((wizardIsOponent || oponent!=null) && Position<3.35f) ? ATACK : LIVE;
		if(State==LIVE) {
			// Example: with 0 roars, ROAR is chosen once the count reaches 51; after one Roar it
			// needs 101.
			State=(changeStateNum>(roared+1)*(50)) ? ROAR : LIVE;
		}
	}
	
	public override void FriendChangeState() {
		Person p=FindEnemyInRange(true);
		oponent=(p!=null && (p.State==ATACK || p.State==LIVE)) ? p : null;
		State=(changeStateNum>(roared+1)*(50)) ? ROAR : LIVE;
		if(State==LIVE) {
			State=(changeStateNum>(roared+1)*(50)) ? ROAR : LIVE;
		}
	}
	
	public void Roar() {
		for(int i=0 ; i<25 ; i++) {
			Arrow.NewArrow(new Vector2(4.7f,0.27f),
			               new Vector2(Random.Range(0,3.2f),0),
			               2*ability.strength/ability.atackInSeconds,
			               Random.Range(4f,6.5f),
			               this);
		}
		roared++;
	}

	public override float AtackOponent() {
		return base.AtackOponent();
	}



}
