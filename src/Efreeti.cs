/*
 * Runs a summoner that walks toward lower positions until it reaches a random stay point between 2
 * and 2.8. It then counts change-state calls and enters SUMMON_SKELETONS whenever the count
 * exceeds six times the skeletons raised. Atacked records the attacker and sets ATACK, and
 * Transform later transforms that attacker.
 */
using UnityEngine;

public class Efreeti : Person {

	public const int SUMMON_SKELETONS=5;

	private float stayPosition;
	private int rised;
	private int changeStateNum;
	private Person atacker;

	protected override void StartSettings() {
		stayPosition=Random.Range(2f,2.8f);
		rised=0;
		changeStateNum=0;
	}

	public void Rise() {
		// Integer Random.Range excludes the upper bound, so each roll is 1 or 2 and each skeleton
		// is a knight half the time.
		bool b1=Random.Range(1,3)==1;
		bool b2=Random.Range(1,3)==1;
		Person.StartNewPerson(b1 ? SKELETON_KNIGHT : SKELETON,
		                          Enemy,
		                          GamePlace.LengthToPixel(Position-0.3f),
		                          null);
		Person.StartNewPerson(b2 ? SKELETON_KNIGHT : SKELETON,
		                          Enemy,
		                          GamePlace.LengthToPixel(Position+0.3f),
		                          null);
		rised+=2;
	}

	protected override void Move (double seconds) {
		if(Position>stayPosition) {
			Position-=(float)(seconds*GamePlace.PixelToLength(ability.instanceSpeed));
			if(Position<-1) {
				FastDie();
			}
		}
	}

	public override void ChangeState() {
		// Enemies count only once at or before their stay point; friends count every call.
		if(Enemy==false || Position<=stayPosition) {
			changeStateNum++;
		}
		// Example: with rised 0, the first counted call summons; after one Rise, rised is 2, so
		// the count must pass 12.
		State=(changeStateNum>(rised*6)) ? SUMMON_SKELETONS : LIVE;
		Direction=enemy;
		animator.SetBool("enemy",enemy);
		walk=enemy;
	}
	
	public override float Atacked(int type, float value,Person atacker) {
		float v=base.Atacked(type, value,atacker);

		// Ignores attackers in state DEATH or of type CHICKEN.
		if(atacker!=null && atacker.State!=DEATH && atacker.Type!=CHICKEN) {
			State=ATACK;
			this.atacker=atacker;
		}
		return v;
	}

	public void Transform() {
		if(atacker!=null && atacker.State!=DEATH && atacker.Type!=CHICKEN) {
			Transformation.TransformPerson(atacker,0.3f);
		}
	}
}
