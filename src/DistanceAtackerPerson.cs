using UnityEngine;

public class DistanceAtackerPerson : Person {

	/// <summary>
	/// As an enemy it skips targets in state DEATH and only attacks while Position &lt; 3.35.
	/// </summary>
	public override void EnemyChangeState() {
		Person p=FindFriendInRange(true,false);
		oponent=(p!=null && p.State!=DEATH) ? p : null;
		if(oponent==null) wizardIsOponent=isWisardInRange(true);
		State=((wizardIsOponent || oponent!=null) && Position<3.35f) ? ATACK : LIVE;
	}
	
	public override void FriendChangeState() {
		Person p=FindEnemyInRange(true);
		oponent=(p!=null && (p.State==ATACK || p.State==LIVE)) ? p : null;
		State=(oponent!=null) ? ATACK : LIVE;
	}

}
