/*
 * Runs an enemy shaman that, once badly hurt, enters a MAGIC state and later a timed bear
 * transformation that heals it and dims the stage. Atacked switches to MAGIC below a fifth of max
 * HP and clears the freezable, transformable and hypnotisable flags. Transform starts the bear
 * phase, during which Time heals and fades the scene while damage is ignored; EndTransform
 * restores the flags. All shamans share a static list and the stage and ship renderers.
 * Overlapping transformations are coordinated: the earliest one darkens the scene and the latest
 * brightens it back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SoulShaman : Person {

    public static List<SoulShaman> shamans;
    private static SpriteRenderer stage;
    private static SpriteRenderer ship;

    public const int MAGIC = 5;

    private bool bearState;
    private float startTransformTime;

    public SoulShaman()	{
		 
	}

    /// <summary>
    /// True when this shaman has the latest start time among those in bear state; equal times make
    /// several shamans count as last at once.
    /// </summary>
    private bool amITheLast {
        get {
            float max = -10f;
            foreach (SoulShaman soul in shamans) {
                if (soul != null && soul.bearState) {
                    max = Mathf.Max(soul.startTransformTime, max);
                }
            }
            return max == startTransformTime;
        }
    }

    /// <summary>
    /// Mirror of amITheLast using the earliest start time.
    /// </summary>
    private bool amITheFtirst {
        get {
            float min = 100000f;
            foreach (SoulShaman soul in shamans) {
                if (soul.bearState) {
                    min = Mathf.Min(soul.startTransformTime, min);
                }
            }
            return min == startTransformTime;
        }
    }

    /// <summary>
    /// Exceptions are swallowed, for example when the renderers were never found because no shaman
    /// started.
    /// </summary>
    public static void Restart() {
        try {
            if (shamans != null) {
                shamans.Clear();
                SoulShaman.stage.color = new Color(1, 1, 1);
                SoulShaman.ship.color = new Color(1, 1, 1);
            }
        }
        catch (Exception) {
        }
    }

    protected override void StartSettings() {
        SoulShaman.stage = GameObject.Find("7_Level").GetComponent<SpriteRenderer>();
        SoulShaman.ship = GameObject.Find("stage_7_Ship").GetComponent<SpriteRenderer>();
        // The list is created lazily: adding to a null list throws, and the catch builds the list.
        try {
            shamans.Add(this);
        }
        catch {
            shamans = new List<SoulShaman>();
            shamans.Add(this);
        }
        this.bearState = false;
        this.startTransformTime = -100f;
    }

    public override void EnemyChangeState() {
        Person f = this.FindFriendInRange(false, true);
        // A friend that is in state DEATH is ignored as an opponent.
        this.oponent = f != null && f.State != Person.DEATH ? f : null;
        if (this.oponent == null) { this.wizardIsOponent = this.isWisardInRange(true); }
        // Attacks only while its position is below 3.35, even with an opponent in range.
        this.State = (this.wizardIsOponent || this.oponent != null) && this.Position < 3.35f ? Person.ATACK : Person.LIVE;

    }
    public override void FriendChangeState()
    {
        Person e = this.FindEnemyInRange(false);
        // As a friend it targets only enemies that are attacking or alive, and it leaves bear
        // state.
        this.oponent = e != null && (e.State == Person.ATACK || e.State == Person.LIVE) ? e : null;
        this.State = this.oponent != null ? Person.ATACK : Person.LIVE;
        this.bearState = false;
    }

    public void Transform() {
        if (actualHP > 0) {
            // The start time drives both the scene fade and the 2.8 s heal; the z shift of 2 is
            // undone in EndTransform.
            startTransformTime = (float)GamePlace.getTime().TotalSeconds;
            this.transform.localPosition = new Vector3(
                this.transform.localPosition.x, 
                this.transform.localPosition.y, 
                this.transform.localPosition.z - 2f);
            bearState = true;
            GameObject.Find("ThunderSound").GetComponent<AudioSource>().Play();
        }
    }

    public void CS() {
        this.ChangeState();
    }

    #region Time

    private const float TO_DARK_TIME = 1f;
    private const float FROM_DARK_TIME = 0.6f;
    private const float DARK_BACK = 0.3f;
    private const float DARK_SHIP = 0.5f;
    private const float TRANSFORM_TIME = 2.8f;

    protected override void Time(double seconds) {
        if (bearState) {
            float t = (float)GamePlace.getTime().TotalSeconds;
            if (this.amITheFtirst) {
                float transformTime = t - startTransformTime;
                if (transformTime < TO_DARK_TIME) {
                    // Darkens over the first second. At 0.5 s the background is 1 − 0.35 = 0.65
                    // and the ship 0.75; they end at 0.3 and 0.5, matching DARK_BACK and
                    // DARK_SHIP.
                    float back = 1f - transformTime / TO_DARK_TIME * 0.7f;
                    float ship = 1f - transformTime / TO_DARK_TIME * DARK_SHIP;
                    stage.color = new Color(back, back, back);
                    SoulShaman.ship.color = new Color(ship, ship, ship);
                }
            }
            if (this.amITheLast) {
                float transformTime = t - startTransformTime;
                // Brightens back during the last 0.6 s, from 2.2 s to 2.8 s, going from the dark
                // values up to 1.
                if (transformTime > TRANSFORM_TIME - FROM_DARK_TIME) {
                    float back = BELNODORObject.LinearFuction(transformTime, TRANSFORM_TIME - FROM_DARK_TIME, TRANSFORM_TIME, DARK_BACK, 1f);
                    float ship = BELNODORObject.LinearFuction(transformTime, TRANSFORM_TIME - FROM_DARK_TIME, TRANSFORM_TIME, DARK_SHIP, 1f);
                    SoulShaman.stage.color = new Color(back, back, back);
                    SoulShaman.ship.color = new Color(ship, ship, ship);
                }
            }

            // Heals maxHP / 2.8 per second, so a full transformation restores the whole maxHP;
            // base.Time is skipped meanwhile.
            this.actualHP += (float)seconds * this.ability.maxHP / TRANSFORM_TIME;

        }
        else {
            base.Time(seconds);
        }
    }

    #endregion

    #region Atack
    public void BearStateAtack(int range) {
        // The radius is range × 0.25. Friends are measured from the shaman's centre and take
        // strength × 7 / (dist + 0.5); for example, strength 10 at dist 0.5 deals 70.
        float r = range * 0.25f;
        foreach (Person person in GamePlace.friends.GetComponentsInChildren<Person>()) {
            float dist = person.Distance(this.Position + GamePlace.PixelToLength(this.ability.width / 2f));
            if (r >= Mathf.Abs(dist)) {
                person.Atacked(Spell.FIRE_DAMAGE, this.ability.strength * 7 / (dist + 0.5f), this);
            }
        }
        float wizardDist = this.Position - Wizard.Position;
        if (wizardDist < r) {
            Wizard.Atacked(Spell.FIRE_DAMAGE, this.ability.strength * 5 / (wizardDist + 0.5f), this);
        }
    }

    #endregion Atack

    #region Atacked
    public override float Atacked(int type, float value, Person atacker) {
        // During bear state all damage is ignored and 0 is returned.
        if (!bearState) {
            float lastHP = base.Atacked(type, value, atacker);
            if (this.actualHP < this.ability.maxHP / 5 && this.actualHP > 0 && this.State != SoulShaman.MAGIC) {
                this.State = SoulShaman.MAGIC;
                this.ability.transformable = false;
                this.ability.freezable = false;
                this.ability.hypnotisable = false;
            }
            return lastHP;
        }
        return 0;
    }

    #endregion Atacked

    private void EndTransform() {
        this.ability.freezable = true;
        this.ability.transformable = true;
        this.ability.hypnotisable = true;
        bearState = false;
        this.transform.localPosition = new Vector3(
            this.transform.localPosition.x,
            this.transform.localPosition.y,
            this.transform.localPosition.z + 2f);
    }
}
