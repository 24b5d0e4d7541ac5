/*
 * Runs a guardian that walks in as an enemy and halts at a random guard line, moving further
 * forward when hit from beyond its reach. A shared static list lets FirstPosition report the
 * foremost living enemy guardian's pixel position and set firstPerson, refreshed at most every 0.2
 * s.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class VikingGuardian : Person {

    private static List<VikingGuardian> guardians;
    private static bool setted;

    private int guardPosition;
    private int auxGuardPosition;

    private static DateTime fresh;
    public static float FirstPosition {
        get {
            // Cached for 0.2 s. 5000 means no living enemy guardian was found, and errors such as
            // a null list leave that value.
            if ((DateTime.Now - VikingGuardian.fresh).TotalSeconds > 0.2f) {
                VikingGuardian.firstPosition = 5000f;
                try {
                    foreach (VikingGuardian guardian in guardians) {
                        if (guardian.actualHP > 0 && guardian.Enemy && GamePlace.LengthToPixel(guardian.Position) < firstPosition) {
                            VikingGuardian.firstPosition = GamePlace.LengthToPixel(guardian.Position);
                            VikingGuardian.firstPerson = guardian;
                        }
                    }
                }
                catch (Exception) {
                }
                VikingGuardian.fresh = DateTime.Now;
            }
            return VikingGuardian.firstPosition;
        }
    }

    private static float firstPosition = 500;

    public VikingGuardian()	{
		 
	}

    public static void Restart() {
        if (guardians != null) {
            guardians.Clear();
        }
    }

    private void Start() {
        if (!setted) {
            guardians = new List<VikingGuardian>();
            setted = true;
        }
    }

    protected override void StartSettings() {
        guardians.Add(this);
        // Random.Range with ints gives 120 to 159 pixels; 500 means no attacker-driven override
        // yet.
        guardPosition = UnityEngine.Random.Range(120, 160);
        auxGuardPosition = 500;
        VikingGuardian.fresh = DateTime.Now;
    }

    public override void ChangeState() {
        if (enemy) {
            this.EnemyChangeState();
        }
        else {
            this.FriendChangeState();
        }
        // Stops at the nearer of the two lines, while Direction is set to enemy on every call.
        bool stop = Position < GamePlace.PixelToLength(Mathf.Min(guardPosition, auxGuardPosition));
        this.Direction = enemy;
        animator.SetBool("enemy", enemy && !stop);
        this.walk = enemy && !stop;
    }

    public override float Atacked(int type, float value, Person atacker) {
        if (atacker != null && atacker.FacePosition <= this.FacePosition - GamePlace.PixelToLength(this.ability.range) &&  atacker.actualHP > 0) {
            // Moves the line so the attacker falls within reach: an attacker face at 100 px with
            // range 30 gives 129.
            auxGuardPosition = (int)(GamePlace.LengthToPixel(atacker.FacePosition) + this.ability.range - 1);
        }
        return base.Atacked(type, value, atacker);
    }

    public static VikingGuardian firstPerson;
}
