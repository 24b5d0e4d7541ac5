/*
 * Controls the player's wolf companion. It is summoned as a friend, hunts enemies that recently
 * hit it or else the nearest one, and patrols a small band when none are near. Position is driven
 * by a signed speed factor that ChangeState, Time and Move update together, while the leap attack
 * overrides normal movement through the static jumping flag. Static fields hold the recent
 * attackers, cooldowns and the defend and jump flags, shared by every Wolf instance. Saved Fenrir
 * upgrades enable healing, a timed power strike, damage reflection and the leap; after death a 30
 * s coroutine sets wolfGemEnable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Wolf : Person {

    private const int LAST_ATACKERS_SIZE = 5;
    /// <summary>
    /// The five most recent distinct attackers, newest at index 0, used to choose whom to chase.
    /// </summary>
    private static Person[] lastAtackers = new Person[Wolf.LAST_ATACKERS_SIZE];

    public const int RUN = 5;

    private const float GUARD_POS_MIN = 0.6f;
    private const float RESURRECT_TIME = 30f;
    private const float LONG_STRIKE_TIME = 20f;
    private const float POWER_ATACK_TIME = 5f;

    private static DateTime lastLongStrike;
    private static bool jumping;
    private static float jumpBase;
    private static bool defending;
    private static DateTime ExrtaStrike;

    private float speed;

    public static bool wolfGemEnable {get;private set;}

    #region FenrirUpgrades
    public enum FenrirUpgrades {
        AUTOHEAL,
        POWER_ATACK,
        BLOCK,
        RANGA_ATACK
    }

    /// <summary>
    /// An upgrade is on when its enum index is below the saved Fenrir level; for example, level 2
    /// enables AUTOHEAL and POWER_ATACK.
    /// </summary>
    public bool IsFenrirUpgraded (FenrirUpgrades fu) {
        return (int)fu < _Save.saveData.CurrentEvolution.upgrades[Evolution.FENRIR];
    }

    #endregion FenrirUpgrades

    #region StartWolf

    public static void StartWolf() {
        _Save.saveData.CurrentGameHistory.IncreaseAchivementValue(GameHistory.ACHI_HUMAN_OR_WOLF, 1);

        GameObject wolf = null;
        float position = 75f;
        // Reuses an existing wolf under friends and keeps its position; otherwise a new instance
        // starts at 75 px.
        try {
            wolf = GamePlace.friends.transform.Find("Wolf(Clone)").gameObject;
            position = GamePlace.LengthToPixel(wolf.GetComponent<Person>().Position);
        }
        catch (NullReferenceException) {
            wolf = GamePlace.NewPrefabInstance(GameObject.Find("Wolf"));
        }
        Person.StartNewPerson(Person.WOLF, false, position, null,  wolf, false);
        Wolf.wolfGemEnable = false;
        Wolf.lastLongStrike = DateTime.Now;
        Wolf.ExrtaStrike = DateTime.Now;
        Wolf.jumping = false;
        Wolf.defending = false;
        for (int a = 0; a < Wolf.LAST_ATACKERS_SIZE; a++ ) {
            Wolf.lastAtackers[a] = null;
        }
        wolf.transform.Find("wolfGrave").GetComponent<CorpEffect>().enabled = false;
    }

    #endregion StartWolf

    #region MyAddiction
    protected override void StartSettings() {
    }

    public override int State {
        get { return state; }
        set {
            // Once dead, the state is frozen unless the revive flag lets it move to INSTANTINATED.
            if (this.state != Person.DEATH || (value == Person.INSTANTINATED && wolfGemEnable)) {
                this.state = value;
                animator.SetInteger("life", state);
            }
            // INSTANTINATED also resets facing, and StateChanged runs on every assignment, even a
            // refused one.
            if (value == Person.INSTANTINATED) {
                this.Direction = this.enemy;
            }
            this.StateChanged();
        }
    }

    protected override void Die() {
        base.Die();

		for (int a = 0; a < Wolf.LAST_ATACKERS_SIZE; a++ ) {
            Wolf.lastAtackers[a] = null;
        }

        // If the revive flag is already set, the timer is not started.
        if (!wolfGemEnable) {
            StartCoroutine(this.RestartableCoroutine());
        }
        this.transform.Find("wolfGrave").GetComponent<CorpEffect>().enabled = true;
    }

    public override void FastDie() {
        // The coroutine runs on the template Wolf object because this instance is destroyed next,
        // which would stop a coroutine it owned.
        GameObject.Find("Wolf").GetComponent<MonoBehaviour>().StartCoroutine(this.RestartableCoroutine());
        this.Destroy();
    }

    #endregion MyAddiction

    #region Atacked
    public override float Atacked (int type, float value, Person atacker) {
        float lastHP = this.actualHP;
        // With BLOCK, while defending, a quarter of the damage is sent back to the attacker, and
        // the wolf's own HP is not reduced here.
        if (this.IsFenrirUpgraded(FenrirUpgrades.BLOCK) && defending && atacker != null) {
            atacker.Atacked(type, value / 4, this);
        }
        else {
            base.Atacked(type, value, atacker);
        }
        bool addAtacked = true;
        // Skips an attacker already listed by ID; otherwise entries shift one place and the oldest
        // drops off.
        for (int a = 0; a < Wolf.LAST_ATACKERS_SIZE && addAtacked; a++ ) {
            if ( Wolf.lastAtackers[a] != null ) {
                if (atacker == null || Wolf.lastAtackers[a].ID == atacker.ID) {
                    addAtacked = false;
                }
            }
        }
        if (addAtacked) {
            for (int a = Wolf.LAST_ATACKERS_SIZE - 1; a >= 1; a-- ) {
                Wolf.lastAtackers[a] = Wolf.lastAtackers[a - 1];
            }
            Wolf.lastAtackers[0] = atacker;
        }
        return lastHP - this.actualHP;
    }

    #endregion Atacked

    #region ChangeState

    public IEnumerator RestartableCoroutine() {
        yield return new WaitForSeconds(RESURRECT_TIME);
        wolfGemEnable = true;
    }

    public static void RestartGame() {
        wolfGemEnable = true;
    }

    public void ChS() {
        // ChangeState is skipped during a leap, so it cannot change state or facing mid-jump.
        if (!Wolf.jumping) {
            this.ChangeState();
        }
    }

    //atualiza todas as informações pertinentes ao lobo
    public override void ChangeState() {
        bool fight = false;
        if (this.oponent != null) {
            if (this.oponent.ability.invisible || !this.oponent.Enemy) { this.oponent = null; }
            else {
                // Fights only when facing right, with the opponent's face within range + 0.05
                // ahead and its position past this face − 0.2.
                bool areaCheck = !this.Direction && this.oponent.FacePosition <
                    this.FacePosition + GamePlace.PixelToLength(this.ability.range) + 0.05f &&
                    this.oponent.Position > this.FacePosition - 0.2f;
                if (areaCheck) {
                    fight = true;
                }
            }
        }
        this.State = fight ? Person.ATACK : Person.LIVE;
        
        if (fight) {
            this.Direction = false;

        }

        // Picks a new target: the closest recent attacker that is alive, visible, an enemy and
        // below 3.3. 10000 is the none-found marker.
        if (this.State != Person.ATACK || this.oponent == null || this.oponent.State == Person.DEATH) {
            float min = 10000;
            for (int a = 0; a < Wolf.LAST_ATACKERS_SIZE; a++) {
                Person aux = Wolf.lastAtackers[a];
                if (aux != null) {
                    if (aux.State != Person.DEATH && !aux.ability.invisible &&
                        aux.Enemy && aux.Position < 3.3) {

                        if (min > Math.Abs(aux.Position - this.Position)) {
                            min = Math.Abs(aux.Position - this.Position);
                            this.oponent = aux;
                        }
                    }
                    else { aux = null; }
                }
            }
            if (min == 10000) {
                float minEnemy = 10000;
                // The fallback takes the living enemy with the smallest position below 3.3. With
                // none, the wolf runs back into the 0.6 to 1 guard band or rests inside it.
                foreach (Person enemy in GamePlace.enemies.GetComponentsInChildren<Person>()) {
                    if (enemy != null && enemy.State != Person.DEATH && 
                        enemy.Position < minEnemy && enemy.Position < 3.3) {
                        minEnemy = enemy.Position;
                        this.oponent = enemy;
                    }
                }
                if (minEnemy == 10000) {
                    this.State = this.Position > 1f || this.Position < GUARD_POS_MIN ? Wolf.RUN : Person.LIVE;
                }
                else {
                    this.State = Wolf.RUN;
                }

            }
            else {
                this.State = Wolf.RUN;

            }
        }
        if (this.State == Person.LIVE) {
            this.Direction = false;

        }
        else if (this.State == Person.ATACK && this.IsFenrirUpgraded(FenrirUpgrades.POWER_ATACK)) {
            if ((DateTime.Now - Wolf.ExrtaStrike).TotalSeconds > (double)Wolf.POWER_ATACK_TIME) {
                this.animator.SetTrigger("scratch");
                Wolf.ExrtaStrike = DateTime.Now;
            }
        }


    }
    #endregion ChangeState

    #region Time

    protected override void Time(double seconds) {
        if (this.IsFenrirUpgraded(FenrirUpgrades.AUTOHEAL) && this.State != Person.DEATH) {
            // AUTOHEAL restores 1% of maxHP per second.
            this.actualHP += this.ability.maxHP * (float)seconds * 0.01f;
        }

        if (this.State == RUN || Wolf.jumping) {
            // speed is a factor in −1..1, and negative means Direction true. With instanceSpeed 30
            // and 0.1 s steps, running adds 0.2 per step and reaches ±1 in 0.5 s. Braking removes
            // 0.6 per step and snaps to 0.
            float runSpeedTimed = (float)seconds * this.ability.instanceSpeed / 15f; // runSpeedTimed = variacao da velocidade possivel no tempo passado durante uma corrida
            int signal = this.Direction ? -1 : 1;
            this.speed = Math.Abs(this.speed + (runSpeedTimed * signal)) > 1 ? signal : this.speed + (runSpeedTimed * signal);
        }
        else if (this.speed != 0) {
            float runSpeedTimed = (float)seconds * this.ability.instanceSpeed / 5f;
            int signal = this.speed > 0 ? -1 : 1;
            this.speed = runSpeedTimed > Math.Abs(this.speed) ? 0 : this.speed + (runSpeedTimed * signal);
        }

        if (this.speed != 0 || Wolf.jumping) {
            this.Move(seconds);
        }
    }

    protected override void Move(double seconds) {
        if (!Wolf.jumping) {
            if (State == RUN) {
                if (oponent != null && oponent.State != Person.DEATH) {
                    // Between 0.35 and 0.45 behind the opponent the current direction is kept, so
                    // the wolf does not flip every frame.
                    if (this.Position < this.oponent.Position - 0.45) {
                        this.Direction = false;
                    }
                    else if (Position > oponent.Position - 0.35) {
                        this.Direction = true;
                    }

                }
                else if (this.Position < GUARD_POS_MIN) {
                    this.Direction = false;
                }
                else if (this.Position > 1f) {
                    this.Direction = true;
                }
            }
            
            // Floating wolves ignore mud; the step is speed × mud × the per-second instance speed
            // converted to length.
            float mud = ability.floating != 0 ? 1 : Mud.slower;
            this.Position += this.speed * mud * ((float)seconds * GamePlace.PixelToLength(this.ability.instanceSpeed));
        }
        else {
            float distJump = Math.Abs(this.Position - Wolf.jumpBase);
            // Leap speed rises with distance from the start and falls back after 0.5: at 0.2 it is
            // 2.4, at 0.4 it is 3.8, and from 0.5 on it is 1.
            float extraSpeed = 1f + Math.Max(0f, (distJump < 0.5f) ? (7f * distJump) : (0.6f - 5f * distJump));
            this.Position += (this.Direction ? -1 : 1) * (float)seconds * extraSpeed;
        }
    }

    #endregion Time

    #region AtackOponent

    /// <summary>
    /// The same hit as a normal attack with triple damage.
    /// </summary>
    public void ExtraScratch() {
        AtackOponentNormal(3);
    }

    public override float AtackOponent() {
        return AtackOponentNormal(1);
    }

    public float AtackOponentNormal(float multiplier) {
        // defending stays set until EndAtack, so BLOCK reflection covers the whole attack.
        defending = true;
        if (this.oponent != null && this.oponent.actualHP > 0) {
            // Damage scales with wizard stamina: Stamina × multiplier × strength / atackInSeconds.
            float lastHP = this.oponent.Atacked(Spell.MECHANIC_DAMAGE, Wizard.Stamina * multiplier * ability.strength / ability.atackInSeconds, this);
            if (this.oponent.actualHP <= 0) {
                _Save.saveData.CurrentGameHistory.IncreaseAchivementValue(GameHistory.ACHI_GOOD_COMPANION, 1);
            }
            return lastHP;
        }
        return 0;
    }

    public void EndAtack () {
        defending = false;
    }

    public void TryToStartRangeAtack () {
        if (this.IsFenrirUpgraded(FenrirUpgrades.RANGA_ATACK)) {
            if ((DateTime.Now - Wolf.lastLongStrike).TotalSeconds >= Wolf.LONG_STRIKE_TIME) {
                // Needs at least two living enemies within 1 unit in the facing direction; the
                // signed distance is positive only ahead.
                int count = 0;
                foreach (Person p in GamePlace.enemies.GetComponentsInChildren<Person>()) {
                    if (p.State != Person.DEATH) {
                        float distance = this.Position - p.Position;
                        distance *= this.Direction ? 1 : -1;
                        if (distance > 0 && distance < 1) {
                            count++;
                            if (count > 1) {
                                break;
                            }
                        }
                    }
                }
                if (count > 1) {
                    this.animator.SetTrigger("range");
                }
            }
        }
    }

    /// <summary>
    /// Records the leap origin for Move and RangeAtack and restarts the 20 s cooldown.
    /// </summary>
    public void StartRangeAtack () {
        Wolf.jumping = true;
        Wolf.jumpBase = this.Position;
        Wolf.lastLongStrike = DateTime.Now;
        GameObject.Find("BattleWolfAtackSound").GetComponent<AudioSource>().Play();
    }

    public void RangeAtack () {
        foreach (Person p in GamePlace.enemies.GetComponentsInChildren<Person>()) {
            if (p.State != Person.DEATH) {
                // Hits every living enemy between the leap origin and 0.15 beyond the current
                // position, at double normal damage.
                bool hitLeapingRight = Wolf.jumpBase < p.Position && p.Position < Position + 0.15;
                bool hitLeapingLeft = Position - 0.15 < p.Position && p.Position < Wolf.jumpBase;
                if (hitLeapingRight || hitLeapingLeft)  {
                    p.Atacked(Spell.MECHANIC_DAMAGE, Wizard.Stamina * 2 * this.ability.strength / this.ability.atackInSeconds, this);
                    if (p.actualHP <= 0) {
                        _Save.saveData.CurrentGameHistory.IncreaseAchivementValue(GameHistory.ACHI_GOOD_COMPANION, 1);
                    }
                }
                Wolf.defending = true;
            }
        }
    }

    public void EndRangeAtack () {
        Wolf.jumping = false;
    }

    #endregion
}
