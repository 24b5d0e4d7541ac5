/*
 * An enemy that alternates between hidden and exposed. Outside ATACK, StateChanged makes it
 * invisible, fully armored and immune to fire and water, and attacking exposes it.
 * EnemyChangeState re-evaluates only when more than two seconds have passed since the last actual
 * state change, so its state can't flip on every call. lastStateChanged starts at DateTime's
 * default, so the first check always passes.
 */
using UnityEngine;
using System;

public class SandWorm : Person {
	
	private DateTime lastStateChanged;

	public SandWorm() {
	}

	public override void StateChanged()
	{
		if (State == ATACK)
		{
			ability.shockable = true;
			ability.hypnotisable = true;
			ability.invisible = false;
			ability.transformable = true;
			ability.waterImmunity = 0;
			ability.fireImmunity = 0;
			ability.armor = 0;
			ability.noseHeight = 25;
		}
		else
		{
			ability.shockable = false;
			ability.hypnotisable = false;
			ability.invisible = true;
			ability.transformable = false;
			ability.waterImmunity = 1;
			ability.fireImmunity = 1;
			ability.armor = 1;
			ability.noseHeight = 0;
		}
	}

	public override void EnemyChangeState()
	{
		if ((DateTime.Now-lastStateChanged).TotalSeconds > 2)
		{
			oponent = FindFriendInRange(false,false);
			if (oponent==null)
				wizardIsOponent = isWisardInRange(false);
			int state = wizardIsOponent || (oponent!=null && oponent.State!=DEATH)?ATACK:LIVE;
			if (state != State)
				lastStateChanged = DateTime.Now;
			State = (wizardIsOponent || (oponent!=null && oponent.State!=DEATH))?ATACK:LIVE;
		}
	}
}
