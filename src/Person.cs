/*
 * Base behavior for combatants on a one-dimensional lane, covering spawning, stat scaling,
 * targeting, damage, movement and death. StartNewPerson clones a prefab, sets and scales its
 * PersonAbility, and moves it to INSTANTINATED. Born later sets LIVE. Update measures wall-clock
 * time since the last frame and, unless paused or stopped, passes it to Time, which subclasses
 * override. ChangeState picks a target through the Find*InRange helpers and switches between LIVE
 * and ATACK. AtackOponent deals damage through Atacked. The actualHP setter calls Die, which may
 * arm a skeleton resurrection that Destroy carries out.
 */
using UnityEngine;
using System;

public class Person: BELNODORObject {

	/// <summary>
	/// Kind codes go in Type, and negative codes are the eggs, ice magic and scarecrow. PREFAB
	/// through DEATH are a separate set of values for state and for the animator's "life" integer,
	/// so 0 means GOBLIN in one set and PREFAB in the other.
	/// </summary>
	public const int GOBLIN = 0, ORC = 1, MERCENARY = 2, ELITE_MERCENARY = 3, GIANT_WASP_SPIDER = 4, 
					LITTLE_WASP_SPIDER = 5, BLOOD_SHAMAN = 6, EXECUTIONER = 7, BAT = 8, ARCHER = 9, RAT = 10, 
					SHADOW_MONK = 11, EFREETI = 12, SKELETON = 13, SKELETON_KNIGHT = 14, 
					SANDWORM = 15, FIRE_SPIDER = 16, JACK = 17, JIM = 18, JOHN = 19, CAPTAIN_BILL = 20, BOMBER_MAN = 21,
					FAUN = 22, DARK_ELF = 23, DRUID = 24, SHADOW_LION = 25, WHITE_BAT = 26, VIKING_WARIOR = 27, SOUL_SHAMAN = 28,
					VIKING_GUARDIAN = 29, ICE_SPIDER = 30, BLACK_WIDOW = 31, WHITE_WALKER = 32, DEMENTOR = 33, 
					DOOM_DRAGON = 34, BALROG = 35, WOLF = 36, GOLEM_PERSON = 37, CHICKEN = 38, WASP_SPIDER_EGG = -1,
					ICE_SPIDER_EGG = -2, ICE_MAGIC = -3, SCARECROW = -4,
						PREFAB = 0, INSTANTINATED = 1, LIVE = 2, ATACK = 3, DEATH = 4;

	/// <summary>
	/// Damage codes understood by Atacked. Any other code takes its default branch, which armor and
	/// immunities don't reduce.
	/// </summary>
	private const int PHYSICAL_DAMAGE = 1, FIRE_DAMAGE = 2, WATER_DAMAGE = 3, POISON_DAMAGE = 4;

	protected Animator animator;
	protected LifeBar lifeBar;
	/// <summary>
	/// Set by Die when the resurrection roll succeeds. Destroy raises a friendly skeleton whenever
	/// it is above zero.
	/// </summary>
	protected float resurrectPoint;
	protected TimeSpan bornTime;
	public int Type, ID;
	
	protected TimeSpan Age{
		get{
			return GamePlace.getTime() - bornTime;
		}
	}

	/// <summary>
	/// Wall-clock time of the previous Update, from which the elapsed seconds are derived.
	/// </summary>
	protected DateTime lastUpdate;

	protected int state;
	/// <summary>
	/// Once state is DEATH it and the animator never change again. Even so, INSTANTINATED still
	/// resets Direction and StateChanged runs on every assignment, so overrides are also called
	/// after death.
	/// </summary>
	public virtual int State {
		get {
			return state;
		}
		set {
		if (state != DEATH) { 
				state = value;
				animator.SetInteger("life",state);
			}
			if (value == INSTANTINATED)
				Direction = enemy;
			StateChanged();
		}
	}

	public virtual void StateChanged()
	{
	}

	/// <summary>
	/// enemy picks the side. walk gates Move in Time, and ChangeState sets it equal to enemy, so by
	/// default only enemies advance.
	/// </summary>
	protected bool enemy, walk;
	
	/// <summary>
	/// The current target: oponent when it is a person, wizardIsOponent when it is the wizard.
	/// AtackOponent checks oponent first.
	/// </summary>
	protected Person oponent;
	protected bool wizardIsOponent;
	
	/// <summary>
	/// A counter, so StopPerson and StartPerson must be paired; two stops need two starts. Any
	/// non-zero value freezes the animator and skips Time.
	/// </summary>
	protected int stopped;

	public PersonAbility ability;

	/// <summary>
	/// Starts as true, so the first unpaused Update finds a mismatch and syncs child animators and
	/// particle systems once.
	/// </summary>
	private bool lastPauseState = true;
	
	/// <summary>
	/// Reparenting into the enemies or friends group is what lets FindEnemyInRange and
	/// FindFriendInRange see this person.
	/// </summary>
	public bool Enemy {
		get {
			return enemy;
		}
		set {
			enemy = value;
			if (enemy)
				transform.parent = GamePlace.enemies.transform;
			else
				transform.parent = GamePlace.friends.transform;
		}
	}
	public void StopPerson()
	{
		stopped++;
	}
	public void StartPerson()
	{
		stopped--;
	}

	/// <summary>
	/// The low end of the body on the lane, in length units, with ability.width in pixels as its
	/// extent. The transform sits at the face end, so a flipped friend is drawn at position plus
	/// width.
	/// </summary>
	private float position;
	
    public float Position
    {
        get
        {
            return position;
        }
		set{
			position = value;
			transform.localPosition = new Vector3(Direction?position:position+GamePlace.PixelToLength(ability.width), transform.localPosition.y, transform.localPosition.z);
		}
    }

	/// <summary>
	/// For an enemy (Direction true) at 2.0 with width w, the face is 2.0 and the back is 2.0 plus
	/// w. For a friend it is the reverse.
	/// </summary>
	public float FacePosition {
		get {
			return Direction?position:position+GamePlace.PixelToLength(ability.width);
        }
	}
	
	public float BackPosition {
		get {
            return Direction?position + GamePlace.PixelToLength(ability.width):position;
        }
	}

	/// <summary>
	/// Returns 0 when p lies strictly between face and back, otherwise the distance to the nearer
	/// edge. For example, with face 2 and back 2.5, p 2.2 gives 0 and p 3 gives 0.5.
	/// </summary>
	public float Distance(float p)
	{
		if ((p<FacePosition && p>BackPosition) || (p>FacePosition && p<BackPosition))
			return 0;
		return Mathf.Min(Mathf.Abs(p-FacePosition), Mathf.Abs(p-BackPosition));
	}
	
	/// <summary>
	/// True means facing and moving toward lower positions in Move. The setter resets the scale to
	/// ±1 and re-places the transform at the face end.
	/// </summary>
	public bool Direction {
		get{
			return transform.localScale.x>0;
		}
		set{
			transform.localScale = new Vector3(value?1:-1, 1, 1);
			transform.localPosition = new Vector3(value?position:position+GamePlace.PixelToLength(ability.width), transform.localPosition.y, transform.localPosition.z);
		}
	}

	/// <summary>
	/// Enemies are not damaged once the wizard is dead, but they can still be healed; in training the
	/// wizard's fall kills them. The value is capped at maxHP, and the first drop to 0 or below
	/// triggers Die exactly once.
	/// </summary>
	public float actualHP {
		get{
			return ability.instanceHP;
		}
		set{
			// A rejected write leaves HP unchanged, so Atacked then reports 0 damage. lifeBar must
			// already be assigned; StartNewPerson sets it before its first actualHP write.
			if (Wizard.ActualHP>0 || !enemy || value>ability.instanceHP || GamePlace.Mode==GameMode.TRAINING) {
				ability.instanceHP = value<=ability.maxHP?value:ability.maxHP;
				lifeBar.setLifebar(ability.maxHP, ability.instanceHP);
				if (ability.instanceHP<=0 && State != DEATH)
					Die();
			}
		}
	}

	/// <summary>
	/// Each call clones a named scene object as its template, and GameObject.Find locates only
	/// active objects. Codes without a case here, such as WOLF, BALROG or ICE_SPIDER, return null,
	/// so callers spawning them have to pass instanceObject.
	/// </summary>
	public static GameObject getGameObject(int type)
	{
		switch (type) {
		case GOLEM_PERSON:
			return GamePlace.NewPrefabInstance(GameObject.Find("StoneGuardian"));
		case GOBLIN:
			return GamePlace.NewPrefabInstance(GameObject.Find("Goblin"));
		case ORC:
			return GamePlace.NewPrefabInstance(GameObject.Find("Ogre"));
		case MERCENARY:
			return GamePlace.NewPrefabInstance(GameObject.Find("Mercenary"));
		case ELITE_MERCENARY:
			return GamePlace.NewPrefabInstance(GameObject.Find("Elite"));
		case EXECUTIONER:
			return GamePlace.NewPrefabInstance(GameObject.Find("Executioner"));
		case BLOOD_SHAMAN:
			return GamePlace.NewPrefabInstance(GameObject.Find("BloodShaman"));
		case GIANT_WASP_SPIDER:
			return GamePlace.NewPrefabInstance(GameObject.Find("GiantWaspSpider"));
		case LITTLE_WASP_SPIDER:
			return GamePlace.NewPrefabInstance(GameObject.Find("WaspSpider"));
		case WASP_SPIDER_EGG:
			return GamePlace.NewPrefabInstance(GameObject.Find("WaspSpiderEggs"));
		case BAT:
			return GamePlace.NewPrefabInstance(GameObject.Find("Bat"));
		case RAT:
			return GamePlace.NewPrefabInstance(GameObject.Find("Rat"));
		case SHADOW_MONK:
			return GamePlace.NewPrefabInstance(GameObject.Find("ShadowMonk"));
		case ARCHER:
			return GamePlace.NewPrefabInstance(GameObject.Find("Archer"));
		case SKELETON:
			return GamePlace.NewPrefabInstance(GameObject.Find("Skeleton"));
		case SKELETON_KNIGHT:
			return GamePlace.NewPrefabInstance(GameObject.Find("SkeletonKnight"));
		case EFREETI:
			return GamePlace.NewPrefabInstance(GameObject.Find("Efreeti"));
		case SANDWORM:
			return GamePlace.NewPrefabInstance(GameObject.Find("SandWorm"));
		case CAPTAIN_BILL:
			return GamePlace.NewPrefabInstance(GameObject.Find("Captain"));
		case JACK:
			return GamePlace.NewPrefabInstance(GameObject.Find("Jack"));
		case JIM:
			return GamePlace.NewPrefabInstance(GameObject.Find("Jim"));
		case JOHN:
			return GamePlace.NewPrefabInstance(GameObject.Find("John"));
		case CHICKEN:
			return GamePlace.NewPrefabInstance(GameObject.Find("Chick"));
		case FAUN:
			return GamePlace.NewPrefabInstance(GameObject.Find("Faun"));
		case BOMBER_MAN:
			return GamePlace.NewPrefabInstance(GameObject.Find("Bomber"));
		case DARK_ELF:
			return GamePlace.NewPrefabInstance(GameObject.Find("DarkElf"));
		case DRUID:
			return GamePlace.NewPrefabInstance(GameObject.Find("Druid"));
		case SHADOW_LION:
			return GamePlace.NewPrefabInstance(GameObject.Find("ShadowLion"));
		case ICE_MAGIC:
			return GamePlace.NewPrefabInstance(GameObject.Find("IceMagic"));
		case DOOM_DRAGON:
			return GamePlace.NewPrefabInstance(GameObject.Find("Dragon"));
		case WHITE_BAT:
			return GamePlace.NewPrefabInstance(GameObject.Find("WhiteBat"));
		case VIKING_WARIOR:
			return GamePlace.NewPrefabInstance(GameObject.Find("Viking"));
		case VIKING_GUARDIAN:
			return GamePlace.NewPrefabInstance(GameObject.Find("VikingGuardian"));
		case SOUL_SHAMAN:
			return GamePlace.NewPrefabInstance(GameObject.Find("SoulShaman"));
		case DEMENTOR:
			return GamePlace.NewPrefabInstance(GameObject.Find("Dementor"));
		case SCARECROW:
			return GamePlace.NewPrefabInstance(GameObject.Find("ScareCrow"));
		default:
			break;
		}
		return null;
	}

	/// <summary>
	/// The order of steps matters. The ability is scaled before actualHP is set, lifeBar and
	/// animator are fetched before HP or State are written, and position and Enemy are set before
	/// State INSTANTINATED applies Direction. StartSettings runs last so overrides see the final
	/// stats.
	/// </summary>
	public static void StartNewPerson(int type, bool enemy, float pos, PersonAbility personAbility, GameObject instanceObject, bool star)
	{
        try
        {
            // Marks the type as encountered. Any exception, for example from a code the record
            // can't hold, is swallowed so spawning goes on.
            _Save.saveData.CurrentGameHistory.enemies[type] = true;
        }
		catch(Exception ){ }

        if (instanceObject == null)
        {
            instanceObject = getGameObject(type);
        }

		Person person = instanceObject.GetComponent<Person>();

		// A supplied PersonAbility is used directly, so all the scaling below also changes the
		// caller's object.
		if (personAbility != null)
		{
			person.ability = personAbility;
		}
		else
		{
			person.ability = PersonAbility.GetPersonAbility(type);
		}

		// Negative stats are turned positive. For example, maxHP -50 becomes 50, and instanceHP is
		// flipped with it.
		if (person.ability.maxHP < 0)
		{
			person.ability.maxHP *= -1;
			person.ability.instanceHP *= -1;
		}

		if (person.ability.strength < 0)
		{
			person.ability.strength *= -1;
		}

		// When the veteran flag is set, enemies outside the tutorial get 20% more strength and HP, e.g.
		// 100 HP becomes 120. The stage multiplier is then applied on top of that.
		if (_Save.saveData.CurrentGameHistory.otherDatas[GameHistory.DATA_DIFFICULTY_VETERAN] && enemy && GamePlace.Mode!=GameMode.TUTORIAL)
		{
			person.ability.strength *= 1.2f;
			person.ability.maxHP *= 1.2f;
			person.ability.instanceHP *= 1.2f;
		}

	    // The multiplier uses the 1-based stage number and applies to both sides. With a
	    // multiplier of 1.5, a veteran-boosted 120 HP becomes 180.
	    person.ability.maxHP *= PersonAbility.GetEnemyStageMultyplier(type, _Save.saveData.CurrentStages.currentStage+1);
	    person.ability.instanceHP *= PersonAbility.GetEnemyStageMultyplier(type, _Save.saveData.CurrentStages.currentStage+1);
        person.ability.strength *= PersonAbility.GetEnemyStageMultyplier(type, _Save.saveData.CurrentStages.currentStage+1);

		person.lifeBar = person.GetComponentInChildren<LifeBar>();
		person.animator = person.GetComponentInChildren<Animator>();
		person.Type = type;
		// The incremented global counter becomes this person's ID, which FindFriendInRange
		// compares to match opponents.
		GamePlace.personNum ++;
        try
        {
			person.lifeBar.GetComponent<LifeBar>().Visibility = true;
        }
        catch (Exception)
        {}
		person.ID = GamePlace.personNum;
		// pos arrives in pixels. position is stored in length units, and Enemy then reparents the
		// object into its group.
		person.position = GamePlace.PixelToLength(pos);
		person.Enemy = enemy;
		person.animator.SetBool("enemy", enemy);
		person.walk = false;
		// Scale is reset so Direction reads true until State INSTANTINATED sets the real facing.
		person.transform.localScale = new Vector3(1, 1, 1);
		person.resurrectPoint = 0;

        // Wolves get a fixed depth of -3. Everyone else gets a random depth in [-1, 0], shifted by
        // noseHeight/7 pixels. The value is used as the z coordinate below.
        float y;
        if (type == WOLF)
            y = -3;
        else
            y = UnityEngine.Random.Range(0f, -1f) - (1 - GamePlace.PixelToLength(person.ability.noseHeight/7));

		person.transform.localPosition = new Vector3(GamePlace.PixelToLength(pos), 0, y);

		// Each instance draws its own speed between minSpeed and maxSpeed.
		person.ability.instanceSpeed = UnityEngine.Random.Range(person.ability.minSpeed, person.ability.maxSpeed);
		// Goes through the setter so the life bar is drawn full.
		person.actualHP = person.ability.maxHP;
		person.oponent = null;
		person.stopped = 0;
		person.wizardIsOponent = false;
		// Starting the clock now keeps the first Update from seeing a large elapsed time.
		person.lastUpdate = DateTime.Now;
		// INSTANTINATED makes the setter apply Direction equal to enemy, which places the
		// transform. bornTime, and so Age, is taken after that.
		person.State = INSTANTINATED;
		person.bornTime = GamePlace.getTime();
		// A hook for subclasses. ShadowMonk, for example, reads the fully scaled strength here.
		person.StartSettings();

        if (star)
        {
            PixelStars.StartNewStar(person);
        }
    }

    /// <summary>
    /// Convenience overloads that default to the enemy side, a spawn point of 365 pixels and no
    /// template object. The Champion variants also attach a star.
    /// </summary>
    public static void StartNewPerson(int type, bool enemy, float pos, PersonAbility personAbility)
    {
        StartNewPerson(type, enemy, pos, personAbility, null, false);
    }
	
	public static void StartNewPerson(int type, float position)
	{
		StartNewPerson(type, true, position, null);
    }
	
	public static void StartNewPerson(int type)
	{
		StartNewPerson(type, true, 365F, null);
	}
    
    public static void StartNewChampion(int type)
    {
        StartNewPerson(type, true, 365F, null, null, true);
    }

    public static void StartNewChampion(int type, float position)
    {
        StartNewPerson(type, true, position, null, null, true);
    }

    public static void StartNewChampion(int type, float position, PersonAbility pa)
    {
        StartNewPerson(type, true, position, pa, null, true);
    }


    public static void StartNewPersonWidthStar(int type, PersonAbility personAbility)
    {
        StartNewPerson(type, true, 365F, personAbility, null, true);
    }

    public static void StartNewPerson(int type, PersonAbility personAbility)
    {
        StartNewPerson(type, true, 365F, personAbility);
    }

	protected virtual void StartSettings()
	{
	}

	public void Born()
	{
		State = LIVE;
	}

	public virtual float Atacked(int type, float value)
	{
		return this.Atacked(type, value, null);
	}

	/// <summary>
	/// Returns the HP actually lost, so clamped or rejected writes make it smaller and a negative
	/// value heals. For example, 20 physical damage against armor 0.25 on an enemy gives 15. A
	/// person already at 0 HP or below returns 0.
	/// </summary>
	public virtual float Atacked(int type, float value, Person atacker)
	{
		float oldHP = actualHP;
		if (actualHP > 0)
		{
			// Damage to friends is divided by Wizard.Stamina, so a stamina of 2 halves it.
			float staminaFactor = enemy ? 1 : 1 / Wizard.Stamina;

			switch (type)
			{
			    case PHYSICAL_DAMAGE:
					actualHP -= value * staminaFactor * (1 - ability.armor);
			        break;
			    case FIRE_DAMAGE:
					actualHP -= value * staminaFactor * (1 - ability.fireImmunity);
					// The egg achievement counts only kills made by fire damage.
					if( Type == ICE_SPIDER_EGG || Type == WASP_SPIDER_EGG)
					{
						if (actualHP <= 0)
						{
							_Save.saveData.CurrentGameHistory.IncreaseAchivementValue(GameHistory.ACHI_RIPLEY, 1);
						}
					}
			        break;
			    case WATER_DAMAGE:
					actualHP -= value * staminaFactor * (1 - ability.waterImmunity);
			        break;
			    case POISON_DAMAGE:
					actualHP -= value * staminaFactor * (1 - ability.poisonImmunity);
					if (actualHP <= 0)
					{
						_Save.saveData.CurrentGameHistory.IncreaseAchivementValue(GameHistory.ACHI_GOOD_BORGIA, 1);
					}
					break;
			default:
					actualHP -= value*staminaFactor;
			        break;
			}
            // Counts kills made by an attacker that carries a Hypnosis component.
            if (atacker != null && atacker.GetComponentInChildren<Hypnosis>() != null && actualHP <= 0)
			{
				_Save.saveData.CurrentGameHistory.IncreaseAchivementValue(GameHistory.ACHI_PUPPPET_MASTER, 1);
			}
		}
		float damage = oldHP - actualHP;
		return damage;
	}

    /// <summary>
    /// Per-call damage is strength divided by atackInSeconds. For example, strength 30 with
    /// atackInSeconds 1.5 gives 20, and friends multiply that by Wizard.Stamina.
    /// </summary>
    public virtual float AtackOponent()
    {
        float damage = 0;
		// When the person has no special damage type, the base hit is also sent as Spell.NO_TYPE;
		// otherwise it is physical.
		int type = ability.specialDamageType==Spell.NO_TYPE?Spell.NO_TYPE:PHYSICAL_DAMAGE;
        if (oponent != null)
        {
            float staminaFactor = enemy ? 1 : Wizard.Stamina;
            damage += oponent.Atacked(type, staminaFactor * ability.strength / ability.atackInSeconds, this);
            // The special damage follows as a second hit. Poison is instead handed to Poison with
            // strength that is not divided by atackInSeconds.
            if (ability.specialDamageType != POISON_DAMAGE)
            {
                damage += oponent.Atacked(ability.specialDamageType, staminaFactor * ability.specialDamageStrength / ability.atackInSeconds, this);
            }
			else
			{
				Poison.PoisonEnemy(oponent, staminaFactor*ability.specialDamageStrength, 18, false);
			}
        }
        else if (wizardIsOponent)
        {
			// Stamina is not applied to hits on the wizard.
			Wizard.Atacked(type, ability.strength / ability.atackInSeconds, this);
            if (ability.specialDamageType != POISON_DAMAGE)
            {
                damage += Wizard.Atacked(ability.specialDamageType, ability.specialDamageStrength / ability.atackInSeconds, this);
            }
			else
			{
				Poison.PoisonWizard(ability.specialDamageStrength, 18, false);
			}
        }
        return damage;
    }

	/// <summary>
	/// Enemies with tutorialRun skip targeting and keep their state. Both sides then refresh facing
	/// and walk, so enemies walk and friends stand.
	/// </summary>
	public virtual void ChangeState()
	{
		if (enemy) 
		{
			if(!ability.tutorialRun)
				EnemyChangeState();
		}
		else
			FriendChangeState();
		Direction = enemy;
		animator.SetBool("enemy", enemy);
		walk = enemy;
	}

	public virtual void EnemyChangeState()
	{
		// Enemies only target a friend that already has this person as its opponent, matched by
		// ID.
		Person person = FindFriendInRange(false,true);
		oponent = person!=null && person.State!=DEATH?person:null;
		if (oponent==null)
			wizardIsOponent = isWisardInRange(false);
		// An enemy at Position 3.35 or beyond stays LIVE and keeps walking even with a target in
		// reach.
		State = (wizardIsOponent || oponent!=null) && Position < 3.35f?ATACK:LIVE;
	}

	public virtual void FriendChangeState()
	{
		Person person = FindEnemyInRange(false);
		// Friends engage only enemies that are LIVE or ATACK, so INSTANTINATED and dead ones are
		// ignored.
		oponent = person!=null && (person.State==ATACK || person.State==LIVE)?person:null;
		State  = oponent!=null?ATACK:LIVE;
	}
	
	/// <summary>
	/// Resurrection is spawned first, then Unity's Object.Destroy removes the object at the end of
	/// the frame.
	/// </summary>
	public virtual void Destroy()
	{
		if (resurrectPoint>0)
			Resurrect();
			
		Destroy(this.gameObject);
	}

	public void setFloating(int f)
	{
		ability.floating = f;
	}

	public virtual void FastDie()
	{
		Destroy();
	}

	protected virtual void Die()
	{	
		// DEATH is set first, which keeps later actualHP writes from calling Die again.
		State = DEATH;

		int tmpGold = ability.gold;
		// Gold is paid only outside the tutorial and while the wizard lives.
		if (tmpGold>0 && GamePlace.Mode!=GameMode.TUTORIAL && Wizard.ActualHP>0)
		{
			GameObject coins = GameObject.Find("Coins");
			GameObject coinsObject = GamePlace.NewPrefabInstance(coins);
			coinsObject.transform.parent = GamePlace.effects.transform;
			Vector3 pos = new Vector3(lifeBar.transform.position.x-1.6f, Mathf.Min(3.9f, lifeBar.transform.position.y), lifeBar.transform.position.z-1);
			coinsObject.transform.position = pos;
			coinsObject.transform.localScale = new Vector3(1f, 1f, 1f);
			SpriteRenderer[] coinSprites = coinsObject.GetComponentsInChildren<SpriteRenderer>();
			// Larger rewards hide fewer coin sprites. Gold below 10 hides 3, 10 to 24 hides 2, 25
			// to 99 hides 1, and 100 or more hides none. The Coins prefab therefore needs at least
			// three SpriteRenderers.
			int hiddenCoins = tmpGold>=10?tmpGold>=25?tmpGold>=100?0:1:2:3;
			for (int i=0; i<hiddenCoins; i++)
				coinSprites[i].enabled = false;
			coinsObject.GetComponent<Animator>().SetBool("started", true);
			Wizard.AddGold(tmpGold,Type);
		}

		// rp is the square root of the smoke value divided by stamina, and it must exceed 3.5
		// after a random factor of 0.2 to 1.5. With value 16 and stamina 1, rp is 4 and succeeds
		// when the factor is above 0.875.
		if (ability.resurrectable && _Save.saveData.CurrentEvolution.upgrades[Evolution.POISON] == 3)
		{
			Smoke s = gameObject.GetComponentInChildren<Smoke>();
			if (s != null)
			{
				float rp = Mathf.Sqrt(s.value)/Wizard.Stamina, rnd = rp*UnityEngine.Random.Range(0.2f, 1.5f);
				if (rnd>3.5f)
				{
					resurrectPoint = rp;
				}
			}
		}

		if (Type == GOBLIN || Type == ORC)
		{
			_Save.saveData.CurrentGameHistory.IncreaseAchivementValue(GameHistory.ACHI_BEAT_GIMLI, 1);
		}

		Stage.Tutorial(TutorialEvent.ENEMY_KILLED, ID);

		if (Type == GOLEM_PERSON)
		{	
			GemTable.showSpellIcon(GemTable.GetSpellType());
		}
	}

	/// <summary>
	/// Spawns a friendly skeleton, a knight if armor is above 0.1, at this position. rp is capped
	/// at 7. HP is rp·strength/5, at most half the wizard's HP, and strength is rp·strength/15, at
	/// most the wizard's strength. For example, rp 6 with strength 30 gives 36 HP and strength 12.
	/// </summary>
	private void Resurrect()
	{
		Debug.Log("aaa");
		resurrectPoint = Mathf.Min(resurrectPoint, 7);
		PersonAbility personAbility = PersonAbility.GetPersonAbility(ability.armor > 0.1F?SKELETON_KNIGHT:SKELETON);
        
		personAbility.maxHP = Mathf.Min(resurrectPoint * ability.strength / 5, Wizard.ActualHP/2);

		personAbility.instanceHP = personAbility.maxHP;

		personAbility.strength = Mathf.Min(resurrectPoint * ability.strength / 15, Wizard.Strength);

		personAbility.gold = 0;
		personAbility.armor = ability.armor;

		Debug.Log("bbb");

		StartNewPerson(ability.armor>0.1F?SKELETON_KNIGHT:SKELETON, false, GamePlace.LengthToPixel(position), personAbility);
		Debug.Log("ccc");
		_Save.saveData.CurrentGameHistory.IncreaseAchivementValue(GameHistory.ACHI_ITS_ALIVE, 1);
		Debug.Log("ddd");
	}


	/// <summary>
	/// Returns the first match in hierarchy order, not the nearest. Inside the loop, enemy is the
	/// loop variable rather than the field. Long range adds 5 for friends and pulls the back test
	/// in by the normal range.
	/// </summary>
	protected virtual Person FindEnemyInRange(bool longRange)
	{
		float range = longRange?(ability.longRange+(enemy?0:5)):ability.range;

        foreach(Person enemy in GamePlace.enemies.transform.GetComponentsInChildren<Person>())
		{
			float p = longRange?enemy.BackPosition-GamePlace.PixelToLength(ability.range):enemy.BackPosition;
			if (enemy.FacePosition < FacePosition + GamePlace.PixelToLength(range) && p > FacePosition && !enemy.ability.invisible && enemy.actualHP>0) 
			{
				return enemy;
			}
		}
        return null;
	}

	/// <summary>
	/// A mirror of FindEnemyInRange toward lower positions. When JustOpponentOfMe is set, only
	/// friends already targeting this person qualify.
	/// </summary>
	protected virtual Person FindFriendInRange(bool longRange, bool JustOpponentOfMe)
	{
		float range = longRange?ability.longRange:ability.range;

        foreach (Person friend in GamePlace.friends.transform.GetComponentsInChildren<Person>())
		{
			float p = longRange?friend.BackPosition+GamePlace.PixelToLength(ability.range):friend.BackPosition;
			if (friend.FacePosition > FacePosition - GamePlace.PixelToLength(range) && p < FacePosition && !friend.ability.invisible && friend.actualHP>0) 
			{
				if (!JustOpponentOfMe || (friend.oponent != null && friend.oponent.ID == this.ID))
					return friend;
			}
		}
        return null;
	}
	

	protected virtual bool isWisardInRange(bool longRange)
	{
		float range = longRange?ability.longRange:ability.range;

		// Compares against Position, the low end of the body, and is true only while the wizard is
		// alive.
		return GamePlace.PixelToLength(Wizard.PositionInPixel) > Position-GamePlace.PixelToLength(range) && Wizard.ActualHP>0;
	}

    void Update()
    {
		if (State != PREFAB) {
			// lastUpdate advances even while paused, so paused time is discarded instead of being
			// applied on resume.
			double seconds = (DateTime.Now-lastUpdate).TotalSeconds;
			lastUpdate = DateTime.Now;
			animator.speed = GamePlace.Pause || stopped!=0?0:1;

			if (lastPauseState != GamePlace.Pause)
			{
				Animator[] animators = gameObject.GetComponentsInChildren<Animator>();
				// animators[0] is the same component as animator, whose speed the line above
				// already sets.
				for (int i=1; i<animators.Length; i++)
				{
					animators[i].speed = GamePlace.Pause?0:1;
				}

				ParticleSystem[] particleSystems = gameObject.GetComponentsInChildren<ParticleSystem>();
				for (int i=0; i<particleSystems.Length; i++)
				{
					if (GamePlace.Pause)
					{
						particleSystems[i].Pause();
					}
					else
					{
						particleSystems[i].Play();
						
						// On resume, a dead person's particles are stopped rather than resumed.
						if (State == DEATH)
						{
							particleSystems[i].Stop();
						}
					}
				}

				lastPauseState = GamePlace.Pause;
			}

			if (!GamePlace.Pause && stopped==0)
			{
				Time(seconds);
			}
		}
    }

    protected virtual void Time(double seconds)
    {
        if (walk && state == LIVE)
        {
            Move(seconds);
        }
    }

	/// <summary>
	/// Speed is in pixels per second and is scaled by Mud.slower unless the person floats. Leaving
	/// the range [-1, 4] destroys the person. Otherwise it is clamped at the wizard's pixel
	/// position minus 2 plus range.
	/// </summary>
	protected virtual void Move(double seconds)
    {
        float floating = ability.floating!=0?1:Mud.slower;
		Position -= (float) (seconds*GamePlace.PixelToLength(ability.instanceSpeed*floating)) * (Direction?1:-1);
		if (Position<-1 || Position>4)
			Destroy();
        else if (!ability.tutorialRun && Wizard.ActualHP > 0 && Position < GamePlace.PixelToLength(Wizard.PositionInPixel-2+ability.range))
            Position = GamePlace.PixelToLength(Wizard.PositionInPixel - 2 + ability.range);
    }
}
