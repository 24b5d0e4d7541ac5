/*
 * Launches an arrow on a ballistic arc toward a target point and sticks it into what it hits.
 * NewArrow instantiates the prefab, fills the launch fields and calls Set, which precomputes the
 * launch speeds and flight times. Fresh, driven by the Effect base, then evaluates the closed-form
 * trajectory from age each frame and tests for hits. Once the arrow is stuck, Fresh waits for its
 * victim's death and then calls Determinate.
 */
using System;
using UnityEngine;

public class Arrow : Effect {

    private Person archer;
    private float value;
    private Vector2 beginPosition;
    private Vector2 endPosition;
    private float maxY;

    public static void NewArrow(
        Vector2 begin, Vector2 end, float v, float height, Person archer) {
        GameObject effect = GamePlace.NewPrefabInstance(GameObject.Find("Arrow"));
        effect.transform.parent = Effect.effects.transform;
        effect.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        effect.transform.localPosition = new Vector3(begin.x, begin.y, 0);
        effect.GetComponent<Arrow>().value = v;
        effect.GetComponent<Arrow>().beginPosition = begin;
        effect.GetComponent<Arrow>().endPosition = end;
        effect.GetComponent<Arrow>().archer = archer;
        effect.GetComponent<Arrow>().maxY = height;
        effect.GetComponent<Arrow>().Set();
    }

    public static void NewArrow(
        Vector2 begin, Vector2 end, float v, Person archer) {
        Arrow.NewArrow(begin, end, v, -1, archer);
    }

    private float r;
    private float g;

    private float beginY;
    private float endY;
    private float beginX;
    private float endX;

    private float elevation;
    private float length;
    private float vY0;
    private float tElev;
    private float tDescent;
    private float tTarget;
    private float vX0;
  
     
    private Person target;
    private bool inTarget;

	private void Set() {
        r = 6;
        g = 25;
        beginY = beginPosition.y * r;
        endY = endPosition.y * r;
        beginX = beginPosition.x * r;
        endX = endPosition.x * r;


        // Positive when the target lies to the left; x later decreases by vX0 * t, so the sign of
        // length sets the flight direction.
        length = beginX - endX;

        // A height of zero or less triggers this. Example: begin.x 3 and end.x 1 give length 12,
        // and a random 2.2 makes the apex 2.2. The apex is then raised if needed to clear the
        // start by 0.1 and to reach the end height.
        if (maxY <= 0f) {
            maxY = Mathf.Min(Mathf.Abs(length), UnityEngine.Random.Range(2.0f, 2.5f));
            maxY = Mathf.Max(beginY + 0.1f, maxY);
            maxY = Mathf.Max(endY, maxY);
        }

        elevation = maxY - beginY;

        // Projectile formulas with g = 25. With begin and end at height 0 and an apex of 2.2, vY0
        // = sqrt(110) ≈ 10.5 and tElev ≈ 0.42 s. tDescent is also 0.42 s, so vX0 ≈ 12 / 0.84 ≈
        // 14.3.
        vY0 = Mathf.Sqrt(elevation * g * 2);
        tElev = vY0 / g;
        tDescent = Mathf.Sqrt((maxY - endY) * g * 2) / g;

        tTarget = tElev + tDescent;
        vX0 = length / tTarget;

        target = null;
        inTarget = false;
        alive = true;
    }

	protected override void Fresh() {
        if (!inTarget) {
            float t = (float)age.TotalSeconds;
            float vy = vY0 - g * t;
            float y = beginY + (Mathf.Sqrt(elevation * g * 2) * t - t * t * g / 2);
            float fX = beginX - vX0 * t;

            // Degrees of the velocity direction. Negative angles are moved into the 0 to 180
            // range, offset by 45, and turned by 180 when the arrow flies right.
            float rotation = 57.29578f * Mathf.Atan(vX0 / vy);
            rotation = rotation > 0 ? rotation : 180 + rotation;
            rotation -= 45;
            rotation = endX > beginX ? rotation + 180 : rotation;

            Quaternion angle = Quaternion.AngleAxis(rotation, new Vector3(0, 0, 1));

            transform.localRotation = angle;
            transform.localPosition = new Vector3(fX / r, y / r, transform.localPosition.z);

            if (y <= 0) {
                inTarget = true;
                GetComponent<Animator>().SetTrigger("in");
                y = 0;
            }
            transform.localPosition = new Vector3(fX / r, y / r, transform.localPosition.z);
            // Enemy archers hit friends and the rest hit enemies. A hit needs zero horizontal
            // distance and y between the victim's floating and nose heights, and the arrow is
            // reparented so it follows the victim.
            Person[] list = archer.Enemy ? Effect.friendList : Effect.enemyList;
            foreach (Person p in list) {
                if (p.Distance(fX / r) == 0 && GamePlace.PixelToLength(p.ability.noseHeight) > y / r && GamePlace.PixelToLength(p.ability.floating) < y / r && p.State != Person.DEATH) {
                    target = p;
                    inTarget = true;
                    this.transform.parent = p.transform;
                    GetComponent<Animator>().SetTrigger("in");
                    p.Atacked(Spell.MECHANIC_DAMAGE, value, archer);
                    break;
                }
            }
            // Only enemy arrows strike the wizard, once their x passes the wizard's position.
            if (target == null && archer.Enemy &&  fX / r < GamePlace.PixelToLength(Wizard.PositionInPixel)
                && Wizard.ActualHP > 0) {
                inTarget = true;
                GetComponent<Animator>().SetTrigger("in");
                this.transform.parent = Effect.wizard.transform;
                Wizard.Atacked(Spell.MECHANIC_DAMAGE, value, archer);
            }
        }
        else {
            // Arrows without a person target, including those stuck in the ground, call
            // Determinate only when the wizard's HP is at or below zero.
            if (target != null) {
                if (target.State == Person.DEATH) {
                    this.Determinate();
                }
            }
            else if (Wizard.ActualHP <= 0) {
                this.Determinate();
            }
        }
	}

}
