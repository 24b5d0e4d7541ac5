/*
 * Runs a person that regains 7.5% of maxHP per second while alive. Every 15 seconds it forces an
 * ATACK, and the next AtackOponent adds a freeze or a summon on top of the normal attack.
 */
using UnityEngine;

public class Druid : Person {

	private System.DateTime lastShot;
	private bool shot;

	protected override void StartSettings() {
		lastShot=System.DateTime.Now;
		shot=false;
	}

	public override void ChangeState() {
		base.ChangeState();
		if(state!=DEATH) {
			// Uses wall-clock DateTime.Now, so these 15 seconds keep passing while the game is
			// paused.
			if((System.DateTime.Now-lastShot).TotalSeconds>15) {
				lastShot=System.DateTime.Now;
				shot=true;
				State=ATACK;
			}
		}
	}

	public override float AtackOponent() {
		float v=base.AtackOponent();
		if(shot) {
			if(oponent==null) {
				// With no opponent it summons ICE_MAGIC 40 px ahead; otherwise it freezes the
				// opponent for 5.
				float pos=GamePlace.LengthToPixel(Position)-(Enemy ? 1 : -1)*40;
				Person.StartNewPerson(ICE_MAGIC,enemy,pos,null);
			} else {
				Freeze.FreesePerson(oponent,5);
			}
			// Clearing the flag limits the extra effect to once per 15-second window.
			shot=false;
		}
		return v;
	}

	protected override void Time(double seconds) {
		base.Time(seconds);
		if(actualHP>0) {
			actualHP+=(float)seconds*ability.maxHP*0.075f;
		}
	}
}
