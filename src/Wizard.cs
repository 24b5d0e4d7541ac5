/*
 * Runs the player's wizard in a Unity scene, keeping HP, shield, serenity and derived stats in
 * static members so other code can reach them without an instance. Start, on the Wizard object,
 * keeps only the equipped stave and weapon, builds the ability set from save data and finds every
 * scene object by name. It then calls Restart, which depends on those lookups. Hits enter through
 * Atacked and go either to the shield or to the ActualHP setter, which redraws the life bar and
 * ends the game or, in training, heals and clears enemies. StartSpell scales a spell, grants
 * experience and plays stave or weapon moves as coroutines; Update fades the serenity overlays and
 * the shield strike-back flash.
 */
using UnityEngine;
using System;
using System.Collections;

public class Wizard : MonoBehaviour {

	/// <summary>
	/// Animators for the body, the kept stave and the kept weapon; Restart, Pause, Freeze and
	/// ActualHP drive their speed and "Alive" flag together.
	/// </summary>
	private static Animator wizardAnim;
	private static Animator staveAnim;
	private static Animator weaponAnim;

	private static GameObject wizard;
	private static GameObject stave;
	private static GameObject weapon;
	public static GameObject Weapons;
	private static GameObject staveEffect1;
	private static SpriteRenderer serenityLayer1;
	private static SpriteRenderer serenityLayer2;
	private static SpriteRenderer serenityLayer3;
	private static SpriteRenderer serenityLayer4;
	private static EasySprite_Additive serenityFor;
	private static Animator serenityAnimator;

	/// <summary>
	/// Wall-clock time of the previous Update, used to turn serenity drain into a per-second rate;
	/// it is refreshed even while paused, so paused time is not drained.
	/// </summary>
	private DateTime lastUpdate;

	private static Animator Shield;
	private static Animator ShieldBack;
	private static SpriteRenderer ShieldStrikeBack;

	private static GameObject wizardBarBack;
	private static GameObject lifeBar_p;
	private static GameObject lifeBar_m;
	private static GameObject StaminaBar_p;
	private static GameObject StaminaBar_m;
	private static GameObject ShieldBar_m;

	/// <summary>
	/// Backing value for ActualHP; read directly where the setter's side effects must be avoided.
	/// </summary>
	private static float lifePoint;

	private static float shieldMaxPoint;
	public static float shieldPoint;
	/// <summary>
	/// shieldUpStart times the position slide and the one-second threshold in Atacked;
	/// shieldDownStart starts the 0.75 s grace window in isShieldOn.
	/// </summary>
	private static DateTime shieldUpStart;
	private static DateTime shieldDownStart;
	/// <summary>
	/// Last time a hit landed on a raised shield; Update fades the strike-back sprite from this
	/// moment.
	/// </summary>
	private static DateTime lastAtackedTime;

	/// <summary>
	/// Serenity charge; the real value drains in Update and the shown value is copied from it
	/// before the overlay alphas are computed.
	/// </summary>
	private static float serenityRealValue;
	private static float serenityShownValue;

	/// <summary>
	/// Set by EndGame so later hits are ignored; Restart clears it.
	/// </summary>
	private static bool invulnerable;

	/*RPGStats Variables*/ 

	private static WizardAbility ability;

	/// <summary>
	/// A 0..1 multiplier that falls with elapsed game time. It is fixed at 1 in training and
	/// tutorial. Otherwise the stage's stamina time divided by 500 sets breakpoints at 100, 200,
	/// 500 and 1000 times that scale, with targets 1, 0.9, 0.7, 0.3 and 0. Magic, Strength and the
	/// stamina bar all read it.
	/// </summary>
	public static float Stamina
	{get{
			if (GamePlace.Mode == GameMode.TRAINING || GamePlace.Mode == GameMode.TUTORIAL)
				return 1;
			float second = (float)GamePlace.getTime().TotalSeconds;
			float staminaTime = StageInformation.stageStaminaTime[_Save.saveData.CurrentStages.currentStage] / 500f;
			if(second < 100*staminaTime)
				return BELNODORObject.LinearFuction(second, 0, 100*staminaTime, 1f, 0.9f);
			else if (second < 200*staminaTime)
				return BELNODORObject.LinearFuction(second, 100*staminaTime, 200*staminaTime, 0.9f, 0.7f);
			else if (second < 500*staminaTime)
				return BELNODORObject.LinearFuction(second, 200*staminaTime, 500*staminaTime, 0.7f, 0.3f);
			else
				return BELNODORObject.LinearFuction(second, 500*staminaTime, 1000*staminaTime, 0.3f, 0f);
		}}

	public static float Magic
	{get{return Stamina*ability.magic;}}

	public static float Strength
	{get{return Stamina*ability.strength;}}

	public static float Range
	{get{return ability.range;}}

	public static WizardAbility Abilities
	{get{return ability;}}

	/// <summary>
	/// While the shield counts as on, the elapsed time since it was raised, capped at one second,
	/// is mapped from 0..1 onto 30..52 pixels; otherwise the position is 30.
	/// </summary>
	public static float PositionInPixel
	{
		get{
			if(isShieldOn()){
				return BELNODORObject.LinearFuction(Mathf.Min(1, (float)(DateTime.Now - shieldUpStart).TotalSeconds), 0, 1, 30, 52f);
			}
			return 30f;
		}
	}
	
	/// <summary>
	/// Pixels divided by 100, so the resting 30 becomes 0.3.
	/// </summary>
	public static float Position
	{
		get{
			return PositionInPixel / 100f;
		}
	}

	/// <summary>
	/// Static methods cannot start coroutines themselves, so StartSpell starts them on this
	/// component found on the Wizard object.
	/// </summary>
	private static MonoBehaviour staticObject;

	public static GameObject getStave()
	{
		return stave;
	}

	public static GameObject getWeapon()
	{
		return weapon;
	}

	public static float ActualHP 
	{
		get{return lifePoint;}
		set {
			// The guard drops damage once HP is zero or below, but any higher value, such as
			// Restart's maxHP, still revives.
			if(lifePoint > 0 || value > lifePoint)
			{
				lifePoint = value;
				// HP is clamped to maxHP before the bar is redrawn, so overheal is lost.
				if(lifePoint > ability.maxHP)
					lifePoint = ability.maxHP;
				setLifebar(ability.maxHP,lifePoint);
				if(lifePoint <= 0){
					if(GamePlace.Mode != GameMode.TRAINING)
					{
						lifePoint = 0;
						wizardAnim.SetBool("Alive" , false);
						staveAnim.SetBool("Alive" , false);
						weaponAnim.SetBool("Alive" , false);
						GamePlace.EndGame();
					}
					else{
						Spell.NewSpell(Evolution.HEAL , 0 , 0);
						Person[] enemies = GamePlace.enemies.GetComponentsInChildren<Person>();
						foreach(Person e in enemies)
							e.actualHP = 0;
					}
				}
			}
		}}

	/// <summary>
	/// Stops (b true) or resumes the gem table, the Wizard object's animator and the weapon
	/// animator in one call.
	/// </summary>
	public static void Freeze(bool b)
	{
		GemTable.Freeze(b);
		GameObject.Find("Wizard").GetComponent<Animator>().speed = b ? 0 : 1;
		weapon.GetComponent<Animator>().speed = b ? 0 : 1;
	}

	// Use this for initialization
	void Start () {
		staticObject = GameObject.Find("Wizard").GetComponent<MonoBehaviour>();
		wizardAnim = gameObject.GetComponent<Animator>();
		wizard = GameObject.Find("Wizard");
		string staveName = "Stave_"+_Save.saveData.CurrentEvolution.currentStave;
		// Each child of "Staves" whose string form contains the saved stave name has its renderer
		// enabled and becomes the stave; every other child is destroyed. The weapon loop below
		// does the same for "Weapons".
		foreach(Transform t in GameObject.Find("Staves").transform)
		{
			GameObject s = t.gameObject;
			if(s.ToString().Contains(staveName))
			{
                s.GetComponent<Renderer>().enabled = true;
				stave = s;
			}
			else
				Destroy(s);
		}
		string weaponName = "Weapon_"+_Save.saveData.CurrentEvolution.currentWeapon;
		foreach(Transform t in GameObject.Find("Weapons").transform)
		{
			GameObject w = t.gameObject;
			if(w.ToString().Contains(weaponName))
			{
                w.GetComponent<Renderer>().enabled = true;
				weapon = w;
			}
			else
				Destroy(w);
		}
		Weapons = GameObject.Find ("Weapons");
		staveAnim = stave.GetComponent<Animator>();
		weaponAnim = weapon.GetComponent<Animator>();
		staveEffect1 = GameObject.Find("StaveEffect1");

		// The saved level is capped by the stage's maximum level before the ability is built.
		int level = Mathf.Min(_Save.saveData.CurrentEvolution.Level, _Save.saveData.CurrentStages.MaxStageLevel);

		// The ability set is built from the level, the stage, and each equipped clothe, weapon and
		// stave index together with that item's entry in its save array.
		ability = Points.GetAbility(
			level,
			_Save.saveData.CurrentStages.currentStage,
			_Save.saveData.CurrentEvolution.currentClothe,
			_Save.saveData.CurrentEvolution.clothes[_Save.saveData.CurrentEvolution.currentClothe],
			_Save.saveData.CurrentEvolution.currentWeapon,
			_Save.saveData.CurrentEvolution.weapons[_Save.saveData.CurrentEvolution.currentWeapon],
			_Save.saveData.CurrentEvolution.currentStave,
			_Save.saveData.CurrentEvolution.staves[_Save.saveData.CurrentEvolution.currentStave]);

		// Tints the stave effect per stave index; indices without a case keep the effect's
		// existing colour settings.
		switch(_Save.saveData.CurrentEvolution.currentStave){
		case 1:
			staveEffect1.GetComponent<EasySprite_HSV>()._HueShift = 341.1f;
			staveEffect1.GetComponent<EasySprite_HSV>()._Saturation = 1.61f;
			break;
		case 3:
			staveEffect1.GetComponent<EasySprite_HSV>()._HueShift = 46.2f;
			staveEffect1.GetComponent<EasySprite_HSV>()._Saturation = 3.21f;
			staveEffect1.GetComponent<EasySprite_HSV>()._ValueBrightness = 0.8f;
			break;
		case 4:
			staveEffect1.GetComponent<EasySprite_HSV>()._HueShift = 276.6f;
			staveEffect1.GetComponent<EasySprite_HSV>()._Saturation = 0.85f;
			staveEffect1.GetComponent<EasySprite_HSV>()._ValueBrightness = 1.13f;
			break;
		case 5:
			staveEffect1.GetComponent<EasySprite_HSV>()._HueShift = 202.6f;
			staveEffect1.GetComponent<EasySprite_HSV>()._Saturation = 0.36f;
			staveEffect1.GetComponent<EasySprite_HSV>()._ValueBrightness = 1.13f;
			break;
		case 6:
			staveEffect1.GetComponent<EasySprite_HSV>()._HueShift = 51.9f;
			staveEffect1.GetComponent<EasySprite_HSV>()._Saturation = 2.67f;
			staveEffect1.GetComponent<EasySprite_HSV>()._ValueBrightness = 0.75f;
			break;
		case 7:
			staveEffect1.GetComponent<EasySprite_HSV>()._HueShift = 230.2f;
			staveEffect1.GetComponent<EasySprite_HSV>()._Saturation = 0.62f;
			staveEffect1.GetComponent<EasySprite_HSV>()._ValueBrightness = 1.29f;
			break;
		case 8:
			staveEffect1.GetComponent<EasySprite_HSV>()._HueShift = 143.9f;
			staveEffect1.GetComponent<EasySprite_HSV>()._Saturation = 0.87f;
			staveEffect1.GetComponent<EasySprite_HSV>()._ValueBrightness = 0.34f;
			break;
		case 9:
			staveEffect1.GetComponent<EasySprite_HSV>()._HueShift = 0f;
			staveEffect1.GetComponent<EasySprite_HSV>()._Saturation = 0.68f;
			staveEffect1.GetComponent<EasySprite_HSV>()._ValueBrightness = 1.78f;
			break;
		}

		// The saved item indices are passed to the animators as integers, which select the
		// matching animation variant.
		wizardAnim.SetInteger("Wizard" , _Save.saveData.CurrentEvolution.currentClothe);
		staveAnim.SetInteger("Stave" , _Save.saveData.CurrentEvolution.currentStave);
		weaponAnim.SetInteger("Weapon" , _Save.saveData.CurrentEvolution.currentWeapon);

		serenityLayer1 = GameObject.Find("Layer1").GetComponent<SpriteRenderer>();
		serenityLayer2 = GameObject.Find("Layer2").GetComponent<SpriteRenderer>();
		serenityLayer3 = GameObject.Find("Layer3").GetComponent<SpriteRenderer>();
		serenityLayer4 = GameObject.Find("Layer4").GetComponent<SpriteRenderer>();
		serenityFor = GameObject.Find("SerenityFor").GetComponent<EasySprite_Additive>();
		serenityAnimator = GameObject.Find ("SerenityEffect").GetComponent<Animator>();

		wizardBarBack = GameObject.Find("WizardLifeBar");
		lifeBar_p = GameObject.Find("WizardLife+");
		lifeBar_m = GameObject.Find("WizardLife-");
		StaminaBar_p = GameObject.Find ("Stamina+");
		StaminaBar_m = GameObject.Find ("Stamina-");


		ShieldBar_m = GameObject.Find("ShildBar--");
		Shield = GameObject.Find("Shield").GetComponent<Animator>();
		ShieldBack = GameObject.Find("ShieldBack").GetComponent<Animator>();
		ShieldStrikeBack = GameObject.Find("ShieldStrikeBack").GetComponent<SpriteRenderer>();

		// Starting one minute in the past makes Update's strike-back alpha 1 - min(1, 120) = 0, so
		// no flash shows at load.
		lastAtackedTime = DateTime.Now - new TimeSpan(0, 1, 0);

		// Restart relies on every reference found above, so it must stay last in Start.
		Restart();
	}

	/// <summary>
	/// Returns the wizard to a fresh state for a new run: full HP, no serenity, vulnerable, shield
	/// dropped and overlays hidden.
	/// </summary>
	public static void Restart ()
	{
		ActualHP = ability.maxHP;

		serenityRealValue = 0;
		serenityShownValue = 0;

		invulnerable = false;

		// Shield capacity is twice maxHP, or three times once the shield upgrade reaches level 2.
		shieldMaxPoint = ability.maxHP * (_Save.saveData.CurrentEvolution.upgrades [Evolution.SHIELD] >= 2 ? 3 : 2);
		// A shield still up is cleared to zero points and sent out with the "quick" flag, which
		// Update uses to keep its animators running during a pause.
		if(isShieldOn())
		{
			shieldPoint = 0;
			Shield.speed = 1;
			Shield.SetBool("quick" , true);
			Shield.SetBool("in" , false);
			ShieldBack.speed = 1;
			ShieldBack.SetBool("quick" , true);
			ShieldBack.SetBool("in" , false);
		}
		StaminaBar_m.transform.localScale = new Vector3(0 , 1 , 1);

		wizardAnim.SetBool("Alive" , true);
		staveAnim.SetBool("Alive" , true);
		weaponAnim.SetBool("Alive" , true);
		// GetComponentInChildren yields null when no Smoke child exists, so reading gameObject
		// throws; the catch lets the reset go on. The Ice removal below works the same way.
		try{
			Destroy(wizard.GetComponentInChildren<Smoke>().gameObject);
		}catch(Exception e){}

		serenityLayer1.color = new Color(1,1,1,0);
		serenityLayer2.color = new Color(1,1,1,0);
		serenityLayer3.color = new Color(1,1,1,0);
		serenityLayer4.color = new Color(1,1,1,0);
		serenityFor._Alpha = 0;

		serenityLayer1.enabled = false;
		serenityLayer2.enabled = false;
		serenityLayer3.enabled = false;
		serenityLayer4.enabled = false;

		serenityFor.enabled = false;
		serenityFor.GetComponent<SpriteRenderer>().enabled = false;
		Pause(false);
		try{
			Destroy(wizard.GetComponentInChildren<Ice>().gameObject);
		}catch(Exception e){}
	}

	public static void ShieldUp (float value)
	{
		// Incoming shield value is scaled by magic, at 0.03 per magic point or 0.04 with the shield
		// upgrade at level 2. For example, a value of 100 with magic 50 gives 150 points at 0.03, and
		// the total is then capped at shieldMaxPoint.
		value *= (ability.magic * (_Save.saveData.CurrentEvolution.upgrades [Evolution.SHIELD] >= 2 ? 0.04f : 0.03f));

		// Both timestamps restart: shieldUpStart begins the position slide, and shieldDownStart is
		// cleared along with it.
		shieldPoint = Mathf.Min(value + shieldPoint, shieldMaxPoint);
		shieldUpStart = DateTime.Now;
		shieldDownStart = DateTime.Now;
		// FreshShield runs before "in" is set, so its empty-shield branch cannot fire for the
		// shield being raised here.
		FreshShield ();
		Shield.SetBool("in" , true);
		ShieldBack.SetBool("in" , true);
	}

	/// <summary>
	/// Redraws the shield bar from the remaining fraction. The bar's scale is the used share, so 30
	/// of 120 points gives 0.75. When the shield has run out while still "in", it is sent out and
	/// the grace window starts.
	/// </summary>
	private static void FreshShield()
	{
		Shield.SetBool("quick" , false);
		ShieldBack.SetBool("quick" , false);
		float shield;

		shield = 1-(shieldPoint / shieldMaxPoint);
		ShieldBar_m.transform.localScale = new Vector3(shield > 1 ? 1 : shield,1,1);
		if(shieldPoint <= 0 && Shield.GetBool("in"))
		{
			shieldPoint = 0;
			Shield.SetBool("in" , false);
			ShieldBack.SetBool("in" , false);
			shieldDownStart = DateTime.Now;

			// Every Arrow under the Wizard object is destroyed when the shield breaks.
			foreach(Arrow a in GameObject.Find("Wizard").GetComponentsInChildren<Arrow>())
				Destroy(a.gameObject);
		}
	}

	/// <summary>
	/// The "-" bar is scaled to the missing share of HP, so 75 of 100 gives 0.25. At full HP the
	/// width is 0, and the whole bar group, the stamina bars included, is hidden.
	/// </summary>
	private static void setLifebar(float max , float current)
	{
		float lifebarWidth;
		lifebarWidth = 1-(current/max);
		lifeBar_m.transform.localScale = new Vector3(lifebarWidth,1 , 1);
		bool b = lifebarWidth > 0;
		wizardBarBack.GetComponent<Renderer>().enabled = b;
		lifeBar_p.GetComponent<Renderer>().enabled = b;
		lifeBar_m.GetComponent<Renderer>().enabled = b;
		StaminaBar_p.GetComponent<Renderer>().enabled = b;
		StaminaBar_m.GetComponent<Renderer>().enabled = b;

	}

	/// <summary>
	/// Sets the three animators and both effect animators to speed 0 or 1. Every particle system
	/// under the wizard is paused or played with them.
	/// </summary>
	public static void Pause(bool pause)
	{
		wizardAnim.speed = pause ? 0 : 1;
		staveAnim.speed = pause ? 0 : 1;
		weaponAnim.speed = pause ? 0 : 1;
		GameObject.Find("StaveEffect1").GetComponent<Animator>().speed = pause ? 0 : 1;
		GameObject.Find ("WeaponEffect1").GetComponent<Animator>().speed = pause ? 0 : 1;

		ParticleSystem[] pss = wizard.GetComponentsInChildren<ParticleSystem>();
		foreach (ParticleSystem ps in pss) {
			if(pause)
				ps.Pause();
			else
				ps.Play();
		}
	}

	/// <summary>
	/// Returns the HP actually lost. A hit taken by the shield returns 0, and this includes the
	/// 0.75 s grace after it breaks, when points stay clamped at 0.
	/// </summary>
	public static float Atacked(int type, float value,Person p)
	{
		if(!invulnerable)
		{
			// Calculates how many HPs really left the Wizard
			float beforeHit = lifePoint;
			if(isShieldOn())
			{
				shieldPoint -= value;
				shieldPoint = Mathf.Max(shieldPoint, 0);
				FreshShield();
				// With the shield upgrade at level 1 or higher, a live attacker is hit back for a quarter
				// of the blocked damage.
				if(_Save.saveData.CurrentEvolution.upgrades[Evolution.SHIELD] >= 1 && p != null && p.State != Person.DEATH)
				{
					p.Atacked(type , value/4f , p);
				}
			}
			else{
				AtackWithoutShield(type , value);
			}
			// Record for achivements
			if (Shield.GetBool("in") && (DateTime.Now - shieldUpStart).TotalSeconds > 1) {
				lastAtackedTime = DateTime.Now;
			}
			return beforeHit - lifePoint;
		}
		return 0;
	}

	/// <summary>
	/// Applies a hit straight to HP through the ActualHP setter, so clamping, the life bar and
	/// death handling all run.
	/// </summary>
	private static void AtackWithoutShield(int type, float value)
	{
		Sounds.PlaySound(Sounds.HMMM);
		// In the tutorial a hit that would leave under 5 HP sets HP to 5 instead; for example, HP
		// 20 and a hit of 18 gives 5.
		if (GamePlace.Mode == GameMode.TUTORIAL && ActualHP < value + 5)
			ActualHP = 5;
		else
		{
			switch(type){
			case Spell.MECHANIC_DAMAGE:
				// Mechanic damage is reduced by sqrt(armor)%. For example, armor 400 gives sqrt 20,
				// a factor of 0.8, so 50 damage becomes 40. Armor of 10000 or more would make the
				// factor 0 or negative.
				float check = 1 - (Mathf.Sqrt(ability.armor)/100f);
				if(check <= 0)
					Debug.Log("ERROR");
				float x =  (value) * check;
				ActualHP -= x;
				break;
			case Spell.POISON_DAMAGE:
				ActualHP -= (value);
				break;
			default:
				ActualHP -= (value);
				break;
			}
		}
	}

	/// <summary>
	/// Gold is credited only while the wizard lives and outside tutorial and training.
	/// </summary>
	public static void AddGold(int gold , int type)
	{
		if (lifePoint > 0 && GamePlace.Mode != GameMode.TUTORIAL && GamePlace.Mode != GameMode.TRAINING) {
			float staminaPrice = (GamePlace.Mode == GameMode.CHALLENGE && _Save.saveData.CurrentStages.currentStage == 0 ? 0.15f : 1f);
			// For example, 100 gold at a time multiplier of 2 gives 50, or 7.5 in challenge mode
			// on stage 0. The achievements receive it truncated to an int, so 7.5 adds 7.
			float goldPrice = gold / GamePlace.timeMultiplier () * staminaPrice;
			_Save.saveData.CurrentEvolution.Gold += goldPrice;
			// Gold taken from the pirates (types 17-20)
			if (type == Person.CAPTAIN_BILL || type == Person.JIM || type == Person.JACK || type == Person.JOHN) {
				_Save.saveData.CurrentGameHistory.IncreaseAchivementValue (
					GameHistory.ACHI_TAKE_WHAT_YA_CAN, (int)goldPrice);
			}
			// The faun's gold still counts toward the total but not toward the gold-earned
			// achievement.
			if(type != Person.FAUN)
				_Save.saveData.CurrentGameHistory.IncreaseAchivementValue(GameHistory.ACHI_HEAR_ME_ROAR, (int)goldPrice);
		}
	}
	
	/// <summary>
	/// Reads the scoreboard's count, not the saved gold total.
	/// </summary>
	public static int GetGold()
	{
		return ScoreBoard.getGold();
	}


	/************************SPELLS***************************/

	public static void StartSpell(int type , int value)
	{

		// Serenity doubles the value before power and experience are derived, so both grow with
		// it.
		if (IsInSerenity ()) {
			value *= 2;
		}
		float power;
		// Power rises in three pieces: 4 gives 3·16 = 48, 10 gives 100 + 100 = 200, and 30 gives
		// 600 + 10·40 = 1000.
		if(value <= 5)
			power = value*value*3;
		else if (value <= 25)
			power = 10*value + value*value;
		else 
			power = 600 + (value-20)*40;
		// The squared term is capped at 900, so 10 gives 10 + 10 = 20 experience and 40 gives 40 +
		// 90 = 130.
		float exp = value + Mathf.Min(value*value, 900)*0.1f;

		if(GamePlace.Mode != GameMode.TUTORIAL){
			_Save.saveData.CurrentEvolution.addEXP(exp);
		}


		Spell.NewSpell(
			type,
			value,
			power
			);

		switch(type){
		case Evolution.EARTH_SPIKES:
			staticObject.StartCoroutine(SwordMove2(1,2));
			break;
		case Evolution.LIGHTNING:
			staticObject.StartCoroutine(StaveMove2(1.5f,0));
			break;
		case Evolution.FIRE_BALL:
			staticObject.StartCoroutine(StaveMove2(0.5f,0));
			break;
		case Evolution.HEAL:
			StaveMove1();
			break;
		case Evolution.WIND:
			StaveMove1();
			break;
		case Evolution.WATER_CANNON:
			// The wait grows with the fourth root of 3·value: 27 gives sqrt(sqrt(81)) = 3, times
			// 1.8 is 5.4, plus 0.75 is 6.15 s.
			float holdTime = Mathf.Sqrt(Mathf.Sqrt(value*3))*1.8f;
			staticObject.StartCoroutine(StaveMove2(holdTime + 0.75f,0));
			break;
		case Evolution.WATER_DRAGON:
			staticObject.StartCoroutine(SwordMove2(3,1));
			break;
		case Evolution.WEAPON:
			UseWeapon();
			break;
		case Evolution.SHIELD:
			StaveMove1();
			break;
		case Evolution.MUD:
			StaveMove1();
			break;
		case Evolution.FREEZE:
			staticObject.StartCoroutine(StaveMove2(0.7f,1));
			break;
		case Evolution.HYPNOSIS:
			staticObject.StartCoroutine(StaveMove2(1.5f,0));
			break;
		case Evolution.POISON:
			StaveMove1();
			break;
		case Evolution.GOLEM_SPELL:
			staticObject.StartCoroutine(SwordMove2(2,2));
			break;
		case Evolution.SERENITY: // for achivement
			// The serenity case plays no animation and records the value, doubled if serenity was
			// already active.
			_Save.saveData.CurrentGameHistory.SetAchivementValue (GameHistory.ACHI_AVATAR_STATE, value);
			break;
		}
	}

	public static void StaveMove1()
	{
		staveAnim.SetTrigger("move1");
		staveEffect1.GetComponent<Animator>().SetTrigger("effect1");
		GameObject.Find("SpellSound").GetComponent<AudioSource>().Play();
	}

	/// <summary>
	/// Fires "move2begin", then "move2" num times spaced by time, then waits time once more and
	/// fires "move2end". With num 0, only the start, one wait and the end happen.
	/// </summary>
	public static IEnumerator StaveMove2(float time, int num)
	{
		staveAnim.SetTrigger("move2begin");
		for(int i = 0; i < num; i++)
		{
			staveAnim.SetTrigger("move2");
			if(i != num - 1)
				yield return new WaitForSeconds(time);
		}
		yield return new WaitForSeconds(time);
		staveAnim.SetTrigger("move2end");

	}

	public static void UseWeapon()
	{
		weaponAnim.SetTrigger("move1");
	}

	/// <summary>
	/// The weapon holds "move2" while WeaponEffect1 plays effect number color after a 0.5 s lead.
	/// The effect lasts 0.35 s per num, so 3 gives 1.05 s.
	/// </summary>
	public static IEnumerator SwordMove2(int num , int color)
	{
		weaponAnim.SetBool("move2" , true);
		yield return new WaitForSeconds(0.5f);
		GameObject.Find ("WeaponEffect1").GetComponent<Animator>().SetBool("start" , true);
		GameObject.Find ("WeaponEffect1").GetComponent<Animator>().SetInteger("effectNum" , color);
		yield return new WaitForSeconds(0.35f * num);
		GameObject.Find ("WeaponEffect1").GetComponent<Animator>().SetBool("start" , false);
		weaponAnim.SetBool("move2" , false);
	}

	/// <summary>
	/// Same sequence as StaveMove2 with a 0.5 s lead, but as an instance method its coroutine must
	/// be started on this component.
	/// </summary>
	public IEnumerator StaveShot(float time, int num)
	{
		staveAnim.SetTrigger("move2begin");
		yield return new WaitForSeconds(0.5f);
		for(int i = 0; i < num; i++)
		{
			staveAnim.SetTrigger("move2");
			if(i != num - 1)
				yield return new WaitForSeconds(time);
		}
		yield return new WaitForSeconds(time);
		staveAnim.SetTrigger("move2end");
	}

	/// <summary>
	/// Adds ten times the small value plus the big one, so 3 and 20 add 50.
	/// </summary>
	public static void StartSerenity(float smallValue , float bigValue)
	{
		serenityRealValue += smallValue * 10 + bigValue;
	}

	/// <summary>
	/// Any positive charge counts as serenity, which doubles spell values in StartSpell.
	/// </summary>
	public static bool IsInSerenity()
	{
		return serenityRealValue > 0;
	}

	public void PrivelinDance()
	{

	}

	// Update is called once per frame
	void Update () {
		// Shield animators freeze during a pause unless "quick" is set, so Restart's fast drop
		// still plays.
		serenityAnimator.speed = GamePlace.Pause ? 0 : 1;
		Shield.speed = GamePlace.Pause && !Shield.GetBool("quick") ? 0 : 1;
		ShieldBack.speed = GamePlace.Pause && !Shield.GetBool("quick") ? 0 : 1;
		TimeSpan dt = DateTime.Now - lastUpdate;
		if (!GamePlace.Pause) {
			// Charge drains at 20 per second while positive, and at 400 per second once the wizard
			// is dead. The drain stops once the value reaches zero or below.
			serenityRealValue -= (float)dt.TotalSeconds * 20 * (0 < serenityRealValue ? 1 : 0) * (lifePoint > 0 ? 1 : 20);
			serenityShownValue = serenityRealValue;
			
			// Overlay layers fade in over overlapping bands: layer 1 over 0–200, layer 2 over
			// 200–500, layer 3 over 400–700, layer 4 over 600–900 and the front effect over 0–500.
			// For example, 350 gives alphas 1, 0.5, hidden, hidden and 0.7. A layer renders only
			// above 0.05.
			float sl1 = Mathf.Min (1, serenityShownValue / 200);
			serenityLayer1.color = new Color (1, 1, 1, sl1);
			serenityLayer1.enabled = sl1 > 0.05f;
			
			float sl2 = Mathf.Min (1, (serenityShownValue - 200) / 300);
			serenityLayer2.color = new Color (1, 1, 1, sl2);
			serenityLayer2.enabled = sl2 > 0.05f;
			
			float sl3 = Mathf.Min (1, (serenityShownValue - 400) / 300);
			serenityLayer3.color = new Color (1, 1, 1, sl3);
			serenityLayer3.enabled = sl3 > 0.05f;
			
			float sl4 = Mathf.Min (1, (serenityShownValue - 600) / 300);
			serenityLayer4.color = new Color (1, 1, 1, sl4);
			serenityLayer4.enabled = sl4 > 0.05f;
			
			float slf = Mathf.Min (1, serenityShownValue / 500);
			serenityFor._Alpha = slf;
			serenityFor.GetComponent<SpriteRenderer>().enabled = slf > 0.05f;
			serenityFor.enabled = slf > 0.05f;
			
			StaminaBar_m.transform.localScale = new Vector3 (1 - Stamina, 1, 1);

		}
		lastUpdate = DateTime.Now;
		if (_Save.saveData.CurrentEvolution.upgrades [Evolution.SHIELD] >= 1) {
			float sl;
			// The strike-back sprite goes from opaque to clear over the half second after a
			// blocked hit; for example, 0.25 s later its alpha is 0.5.
			sl = 1 - Mathf.Min (1, 2 * (float)(DateTime.Now - lastAtackedTime).TotalSeconds);
			ShieldStrikeBack.color = new Color (1, 1, 1, sl);
		}
	}

	/// <summary>
	/// The shield counts as on while points remain and for 0.75 s after shieldDownStart, so hits in
	/// that window still go to the shield.
	/// </summary>
	public static bool isShieldOn()
	{
		return (shieldPoint > 0) || (DateTime.Now - shieldDownStart).TotalSeconds < 0.75;
	}
	
	/// <summary>
	/// Only sets the invulnerable flag, which makes Atacked ignore further hits until Restart.
	/// </summary>
	public static void EndGame()
	{
		invulnerable = true;
	}
}

/// <summary>
/// A struct, so each assignment copies the type and value pair.
/// </summary>
public struct GemInfo {
	public int type;
	public int value;
	public GemInfo(int type , int value){
		this.type = type;
		this.value = value;
	}
}
