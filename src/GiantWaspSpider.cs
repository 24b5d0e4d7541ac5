/*
 * Runs an enemy spider that lays eggs on a period drawn once from 15 to 19 seconds, entering
 * OVIPOSIT each time its age passes the next multiple. Oviposit spawns the egg at Position+0.34,
 * and EndOviposit returns it to LIVE.
 */
using UnityEngine;

public class GiantWaspSpider : Person {
	
	public const int OVIPOSIT= 5;
	private int OvipositTime;
	private int OvipositNum;
	
	protected override void StartSettings() {
		OvipositNum=0;
		// The integer Range excludes 19000, giving 15000 to 18999 ms.
		OvipositTime=Random.Range(15000,19000);
	}
	
	public override void EnemyChangeState() {
		Person p=FindFriendInRange(false,true);
		oponent=(p!=null && p.State==ATACK) ? p : null;
		if(oponent==null) wizardIsOponent=isWisardInRange(false);
		// Example: with 16000 it lays at 16 s, 32 s and 48 s of age.
		if(Age.TotalMilliseconds>=OvipositTime*(OvipositNum+1)) {
			OvipositNum++;
			State=OVIPOSIT;
		} else {
			State=(wizardIsOponent || oponent!=null) ? ATACK : LIVE;
		}
	}

	public void Oviposit() {
		Person.StartNewPerson(WASP_SPIDER_EGG,GamePlace.LengthToPixel(Position+0.34f));
	}

	public void EndOviposit() {
		State=LIVE;
	}
}
