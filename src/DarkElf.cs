/*
 * An Archer that regains 7.5% of maxHP per second while alive.
 */
using UnityEngine;

public class DarkElf : Archer {

	protected override void Time(double seconds) {
		base.Time(seconds);
		if(actualHP>0) {
			actualHP+=(float)seconds*ability.maxHP*0.075f;
		}
	}
}
