/*
 * Living persons regain 7.5% of maxHP per second after the base per-tick update.
 */
using UnityEngine;

public class Healing : Person {
  
	public Healing () {
	
	}
	
	protected override void Time (double seconds) {
	    base.Time(seconds);
        if (actualHP > 0)
        {
            actualHP += (float)seconds * ability.maxHP * 0.075f;
        }
	}
}
