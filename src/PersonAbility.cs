/*
 * Holds the combat, movement, immunity and menu-text values for one kind of character, and builds
 * them from a type code. GetPersonAbility picks a stat block in one switch, usually by calling the
 * four-argument constructor and then overwriting single fields. A second switch over the same code
 * then fills the menu name, picture and three description lines. GetEnemyStageMultyplier does not
 * use the stat tables and returns a scaling factor for a few enemy types at given stages. Fields
 * that no case sets keep the initializers below, so an unknown type code yields a plain default
 * block tagged with that code.
 */
using UnityEngine;

/// <summary>
/// This class is only used to group the character properties of a character.
/// </summary>
public class PersonAbility
{
    /// <summary>
    /// Set by GetPersonAbility to the code it was asked for, including a code that matches no case.
    /// </summary>
    public int personType = 0;
    /// <summary>
    /// Only the per-type setup assigns this, and types that never set it, such as FAUN, CHICKEN,
    /// FIRE_SPIDER and SCARECROW, keep 0.
    /// </summary>
    public int gold = 0;
    public float magic = 0;
    /// <summary>
    /// Set only for BAT and WHITE_BAT (25), EFREETI (15), DEMENTOR (12) and ICE_MAGIC (10); every
    /// other type keeps 0.
    /// </summary>
    public float floating = 0;
    /// <summary>
    /// Every value assigned below lies between 0 and 1, from 0.2 for the orc up to 1.0 for the
    /// sandworm.
    /// </summary>
    public float armor = 0; // armor
    /// <summary>
    /// The three immunities are also assigned only values from 0 to 1, and 1 is the largest used.
    /// </summary>
    public float fireImmunity = 0;//tuzvedes
    public float waterImmunity = 0;//vizszigeteles
    public float poisonImmunity = 0;//marco
    /// <summary>
    /// Set only for GIANT_WASP_SPIDER (10) and RAT (20), together with a specialDamageType;
    /// SHADOW_MONK gets a special damage type but keeps 0 here.
    /// </summary>
    public float specialDamageStrength = 0;
    /// <summary>
    /// Only the sandworm case sets this to true.
    /// </summary>
    public bool invisible = false;
    public bool tutorialRun = false;

    /// <summary>
    /// These texts stay empty unless setMenuParams or setAbilityTexts runs. GetPersonAbility calls
    /// setMenuParams for each type in its second switch, and setAbilityTexts only for CHICKEN.
    /// </summary>
    public string name = string.Empty;
    public string picture = string.Empty;
    public string text1 = string.Empty;
    public string text2 = string.Empty;
    public string text3 = string.Empty;
    public string textAbility1 = string.Empty;
    public string textAbility2 = string.Empty;
    public string textAbility3 = string.Empty;

    /// <summary>
    /// The four-argument constructor writes maxHP and instanceHP together, so both start equal;
    /// with the default constructor both stay 20.
    /// </summary>
    public float maxHP = 20;
    public float instanceHP = 20;
    /// <summary>
    /// Several types compute this as a float fraction below, e.g. 8/5 = 1.6 for the two bat types.
    /// </summary>
    public float atackInSeconds = 1;
    public float minSpeed = 10;
    public float maxSpeed = 10;
    /// <summary>
    /// Neither constructor touches instanceSpeed, so it stays 10 even when a type's minSpeed and
    /// maxSpeed differ from it.
    /// </summary>
    public float instanceSpeed = 10;
    public float range = 15;
    /// <summary>
    /// Stays 50 unless a type overrides it. Several ranged types draw it at random, so two calls
    /// for the same type can return different values.
    /// </summary>
    public float longRange = 50;
    public float width = 15;
    public float noseHeight = 30;
    public float weight = 10;
    public float strength = 10; // ok, it is the "dammage" of the  unit.

    /// <summary>
    /// -1 is kept by every type without a special damage; the others store the int value of a
    /// BELNODORObject.SpecialDmageType member.
    /// </summary>
    public int specialDamageType = -1; // Ez is kicsit fura, mert a special Damage az int..

    /// <summary>
    /// All six flags default to true, so each case below lists only the ones it turns off.
    /// </summary>
    public bool resurrectable = true;
    public bool transformable = true;
    public bool moveable = true;
    public bool freezable = true;
    public bool hypnotisable = true;
    public bool shockable = true;

    /// <summary>
    /// Default Constructor.
    /// </summary>
    public PersonAbility()
    {
    }

    /// <summary>
    /// A constructor wich assign the maxLifePoint of the perssonafility.
    /// </summary>
    /// <param name="maxLifePoint"></param>
    /// <param name="strength"></param>
    /// <param name="minSpeed"></param>
    /// <param name="maxSpeed"></param>
    public PersonAbility(float maxLifePoint, float strength, float minSpeed, float maxSpeed)
    {
        // instanceHP starts equal to maxHP. Range, width, weight, noseHeight and atackInSeconds
        // keep their initializers until the caller overwrites them.
        this.maxHP = maxLifePoint;
        this.instanceHP = maxLifePoint;
        this.strength = strength;
        this.minSpeed = minSpeed;
        this.maxSpeed = maxSpeed;
    }

    /// <summary>
    /// Plain assignments. GetPersonAbility calls this only after its stat switch, so the texts land
    /// on the object that is finally returned.
    /// </summary>
    public void setMenuParams(string name, string picture, string text1, string text2, string text3)
    {
        this.name = name;
        this.picture = picture;
        this.text1 = text1;
        this.text2 = text2;
        this.text3 = text3;
        
    }

    /// <summary>
    /// Stores the three ability captions in order. Nothing is parsed or derived from them.
    /// </summary>
    public void setAbilityTexts(string life, string strength, string shield)
    {
        this.textAbility1 = life;
        this.textAbility2 = strength;
        this.textAbility3 = shield;
    }

    /// <summary>
    /// Static Method wich returns the default Character properties.
    /// </summary>
    /// <param name="Type">The TYpe variable names the type of the Character.</param>
    /// <returns>Returns the PersonAbility  values.</returns>
    public static PersonAbility GetPersonAbility(int Type)
    {
        // This object survives only when Type matches no case in the first switch, and then every
        // field keeps its initializer.
        PersonAbility pa = new PersonAbility();

        // Each case assigns pa a fresh object from the constructor (maxHP, strength, minSpeed,
        // maxSpeed) and then overwrites single fields. Any field a case leaves alone keeps its
        // initializer, such as range 15, longRange 50 or noseHeight 30.
        switch (Type)
        {
           
            case Person.GOBLIN: //goblin
                // Goblin: 5 HP, strength 3, speed 10 to 12. Its range of 18 replaces the default
                // 15.
                pa= new PersonAbility(5, 3, 10, 12);   
					pa.atackInSeconds = 1f;
					pa.gold = 3;
                pa.noseHeight = 17;
                pa.width = 15;
                pa.weight = 20;
                pa.range = 18;
                break;
            case Person.ORC: //orc (HARD)
                pa = new PersonAbility(25, 10, 5, 6);
					pa.atackInSeconds = 1.333f;
					pa.gold = 5;
					// (float) converts the double literal 0.2 to the float field, the same as
					// writing 0.2f.
					pa.armor = (float) 0.2;
                pa.noseHeight = 22;
                pa.width = 15;
                pa.weight = 30;
                pa.range = 19;
                break;
            case Person.MERCENARY: //messzirehto
					pa = new PersonAbility(15, 8, 9, 11);
					pa.atackInSeconds = 3f;
                pa.armor = (float) 0.4;
					pa.gold = 5;
                pa.noseHeight = 22;
                pa.width = 15;
                pa.weight = 40;
                pa.range = 30;
                break;
            case Person.ELITE_MERCENARY: //elitarcher
                pa = new PersonAbility(25, 15, 7, 8);
					pa.atackInSeconds = 5f;
					pa.gold = 10;
                pa.noseHeight = 25;
                pa.width = 15;
                pa.weight = 50;
                pa.range = 25;
					pa.armor = (float) 0.75;
                break;
            case Person.GIANT_WASP_SPIDER: //Wasp spider.
                pa = new PersonAbility(20, 10, 8, 10);
					pa.atackInSeconds = 4.28f;
					pa.gold = 8;
                pa.noseHeight = 18;
                pa.width = 40;
                pa.weight = 40;
                pa.range = 15;
					pa.armor = 0.33f;
                pa.specialDamageStrength = 10;
                // The enum member is cast because specialDamageType is stored as a plain int.
                pa.specialDamageType = (int)BELNODORObject.SpecialDmageType.SPIDER;
                pa.resurrectable = false;
                break;
            case Person.WASP_SPIDER_EGG: //Dwarf (magic)
                // Strength and both speeds are 0 and moveable is cleared. Range, weight and
                // atackInSeconds are not set, so they keep 15, 10 and 1.
                pa = new PersonAbility(10, 0, 0, 0);
                pa.noseHeight = 5;
                pa.width = 10;
                pa.gold = 2;
                pa.waterImmunity = 1;
                pa.poisonImmunity = 1;
                pa.moveable = false;
                pa.resurrectable = false;
                pa.transformable = false;
                pa.freezable = false;
                pa.hypnotisable = false;
                break;
            case Person.LITTLE_WASP_SPIDER: //Small Spider  **(BUFFED)*
                // Speeds of 25 to 35 and a range of 1 make this the fastest melee case after the
                // rat and the shadow lion.
                pa = new PersonAbility(3, 5, 25, 35);
					pa.atackInSeconds = 1.43f;
					pa.gold = 1;
                pa.noseHeight = 3;
                pa.weight = 8;
                pa.range = 1;
                pa.resurrectable = false;
                break;
            case Person.BLOOD_SHAMAN: //Shaman (not used)
                pa = new PersonAbility(15, 5, 9, 10);
					pa.atackInSeconds = 3.75f;
					pa.gold = 5;
                // Random.Range with float arguments returns a value from 80 to 100, both ends
                // included, and draws a new value on each call.
                pa.longRange = Random.Range(80f, 100f);
                pa.range = 30;
                pa.noseHeight = 20;
                pa.width = 15;
                pa.weight = 45;
                break;
            case Person.EXECUTIONER:  //janos (HARD)
                pa = new PersonAbility(50, 40, 6, 8);
					pa.atackInSeconds = 1.87f;
					pa.gold = 20;
                pa.range = 25;
                pa.noseHeight = 40;
                pa.width = 20;
                pa.weight = 80;
					pa.atackInSeconds = 3f;
                break;
            case Person.BAT:  //BAT
                pa = new PersonAbility(25, 10, 15, 20);
					// The casts make this a floating-point division giving 1.6; the integer
					// division 8 / 5 would give 1.
					pa.atackInSeconds = (float) 8/ (float) 5;
					pa.gold =8;
                pa.noseHeight = 40;   
                pa.width = 30;
                pa.weight = 10;
                pa.range = 35;
                pa.floating = 25;   
                pa.freezable = false; 
                pa.resurrectable = false; 
                break;
            case Person.RAT: //rat  **(BUFFED)*
                // The rat is given speed 30 to 40, a range of 1, and special damage of 20 of the
                // RAT type.
                pa = new PersonAbility(10, 10, 30, 40);
					pa.atackInSeconds = 3.3333f;
					pa.gold = 3;
                pa.noseHeight = 5;
                pa.width = 20;
                pa.weight = 12;
                pa.range =1;
                pa.resurrectable = false;
                pa.specialDamageStrength = 20;
                pa.specialDamageType = (int)BELNODORObject.SpecialDmageType.RAT;
                break;

 		/* ARCHER */
            case Person.ARCHER:

                pa = new PersonAbility(30, 8, 8, 10);
					pa.atackInSeconds = 0.88235f;
					pa.gold = 10;
                pa.noseHeight = 19;
                pa.width = 15;
                pa.weight = 40;
                // Each call draws a longRange from 90 to 110, while the close range is a fixed 35.
                pa.longRange = Random.Range(90f, 110f);
                pa.range = 35;			
					 
				 	break;


		/* NECROMANCER */

			//giant_skeleton
            case Person.CHICKEN:
                pa = new PersonAbility(20, 11, 10, 12);
                    // This is the only case that sets ability texts. CHICKEN has no case in the
                    // second switch, so its name, picture and description lines stay empty.
                    pa.setAbilityTexts("???", "???","-");
					pa.atackInSeconds = 1.6667f;
					pa.noseHeight = 15;
                pa.width = 15;
                pa.weight = 10;
                pa.range = 2;
                pa.resurrectable = false;
                pa.transformable = false;
                break;


			//faun
            case Person.FAUN:
                // Strength is 0 and neither atackInSeconds nor range is set, so they keep 1 and
                // 15. Only ICE_MAGIC (80) gets a higher speed than this 60.
                pa = new PersonAbility(15, 0, 60, 60);
                pa.noseHeight = 18;
                pa.width = 10;
                pa.weight = 30;
                break;

			//skeleton
            case Person.SKELETON:
                // Skeleton and skeleton knight share the attack interval 1.714, width 16 and range
                // 18. The knight adds armor and lower water immunity.
                pa = new PersonAbility(30, 10, 9, 11);
					pa.atackInSeconds = 1.714f;
					pa.gold = 5;
                pa.noseHeight = 17;
                pa.width = 16;
                pa.weight = 25;
                pa.range = 18;
                pa.resurrectable = false;
                pa.waterImmunity = (float)0.8;               
 				break;

			//skeleton warrior
            case Person.SKELETON_KNIGHT:
                pa = new PersonAbility(30, 15, 8, 10);
					pa.atackInSeconds = 1.714f;
					pa.gold = 7;
					pa.noseHeight = 18;
                pa.width = 16;
                pa.weight = 45;
                pa.range = 18;
                pa.resurrectable = false;
                pa.waterImmunity = (float)0.65;//vizszigeteles
					// (float)2 / (float)5 gives an armor of 0.4.
					pa.armor = (float) 2/ (float) 5; ;//arm			  
 				break;

			//fire ghost
            case Person.EFREETI:
                // Strength is 0, so atackInSeconds and range are left at their defaults.
                pa = new PersonAbility(85, 0, 6, 8);
					pa.gold = 25;
                pa.noseHeight = 40;
                pa.width = 22;
                pa.weight = 85;
                pa.floating = 15;
                pa.resurrectable = false;
 				break;

			//sand worm
            case Person.SANDWORM:
                // noseHeight 0 and invisible true. The sandworm is the only case with armor and
                // all three immunities at 1.0, and it also turns off moving, shocking, hypnosis
                // and transforming.
                pa = new PersonAbility(50, 20, 14, 16);
					pa.atackInSeconds = 1.714f;
					pa.gold = 6;
                pa.noseHeight = 0;
                pa.width = 35;
                pa.range = 22;
                pa.weight = 80;
                pa.resurrectable = false;
                pa.moveable = false;
                pa.shockable = false;
                pa.hypnotisable = false;
                pa.transformable = false;
                pa.waterImmunity = 1.0f;
                pa.fireImmunity = 1.0f;
                pa.armor = 1.0f;
                pa.poisonImmunity = 1.0f;                
                pa.invisible = true;
  				break;

		/* PIRATES */
			//jack
            case Person.JACK:
                // JACK, JIM and JOHN share every value except HP and strength: 58/20, 55/22 and
                // 60/18.
                pa = new PersonAbility(58 , 20,12, 13);
					pa.atackInSeconds = 2.8125f;
					pa.gold = 10;
                pa.noseHeight = 16;
                pa.width = 10;
                pa.weight = 55;
                pa.range = 26;
                pa.waterImmunity= (float) 0.5;
 				break;
			//jim
            case Person.JIM:
                pa = new PersonAbility(55, 22, 12, 13);
					pa.atackInSeconds = 2.8125f;
					pa.gold = 10;
                pa.noseHeight = 16;
                pa.width = 10;
                pa.weight = 55;
                pa.range = 26;
                pa.waterImmunity = (float)0.5;
				break;
			//john
            case Person.JOHN:
                pa = new PersonAbility(60, 18, 12, 13);
					pa.atackInSeconds = 2.8125f;
					pa.gold = 10;
                pa.noseHeight = 16;
                pa.width = 10;
                pa.weight = 55;
                pa.range = 26;
                pa.waterImmunity = (float)0.5;
 				break;
			//captain bill
            case Person.CAPTAIN_BILL:
                pa = new PersonAbility(80, 30, 12 , 13);
					pa.atackInSeconds = 0.8696f;
					pa.gold = 20;
                pa.noseHeight = 18;
                pa.width = 10;
                pa.weight = 80;
                // Both arguments are ints, so the int overload of Random.Range runs: the result is
                // a whole number from 55 to 59, the upper bound excluded, and is then stored as a
                // float.
                pa.longRange = Random.Range(55, 60); 
                pa.range = 10;
                pa.waterImmunity = (float)0.5;
 				break;
			//spectral ship 
            case Person.BOMBER_MAN:
                // 1000 HP and strength 750 with speed 30 to 45. The interval (float)7 / (float)1.4
                // evaluates to about 5 seconds.
                pa = new PersonAbility(1000, 750, 30 , 45);
					pa.atackInSeconds = (float) 7/ (float) 1.4;
					pa.gold = 12;
                pa.noseHeight = 40;
                pa.width = 20;
                pa.weight = 80;
                pa.range = -5;
 				break;
		/* DARK ELVS */
			//bomber
            case Person.SHADOW_MONK:
					pa = new PersonAbility(100, 10, 6, 7);
						pa.atackInSeconds = 6f;
						pa.gold = 15;
					pa.weight = 40;
					pa.noseHeight = 35;
					pa.width = 15;
					pa.range = 10;
					// longRange is drawn from 45 to 60 per call. The FIRE special damage type is
					// set here with specialDamageStrength left at 0.
					pa.longRange = Random.Range(45f, 60f); 
					pa.fireImmunity = (float) 0.8;
					pa.specialDamageType = (int) BELNODORObject.SpecialDmageType.FIRE;
 				break;
			//dark elf
            case Person.DARK_ELF:
					pa = new PersonAbility(90, 15, 6, 7);
						pa.atackInSeconds = 1f;
						pa.gold = 20;
						pa.noseHeight = 22;
						pa.width = 15;
						pa.weight = 40;
						// Each call draws a longRange from 110 to 130, the widest random range of
						// any type.
						pa.longRange = Random.Range(110f, 130f); 
						pa.range = 35;
						pa.armor = 0.5f;
					 	break;
            case Person.DRUID: //druid
                pa = new PersonAbility(70, 15, 5, 6);
					pa.atackInSeconds = 1.4444f;
					pa.gold = 30;
                pa.noseHeight = 19;
                pa.width = 15;
                pa.weight = 40;
                pa.range = 40;
                break; 
			//shadow lion
            case Person.SHADOW_LION:
                // Shadow lion: speed 40 to 50 and width 45, one of the widest bodies after the
                // dragon.
                pa = new PersonAbility(90, 30, 40 , 50);
					pa.atackInSeconds = 0.857f;
					pa.gold = 20;
                pa.noseHeight = 22;
                pa.width = 45;
                pa.weight = 50;
                pa.range = 20;
                pa.resurrectable = false;
                break;
			//vampire
            case Person.WHITE_BAT:
                // Identical to BAT except HP 70, strength 20 and gold 15.
                pa = new PersonAbility(70, 20, 15, 20);
                pa.atackInSeconds = (float)8 / (float)5;
                pa.gold = 15;
                pa.noseHeight = 40;   
			pa.width = 30;
			pa.weight = 10;
			pa.range = 35;
			pa.floating = 25; 	  
                pa.freezable = false; 
                pa.resurrectable = false;
                break;
        
		  /* VIKING CLAN */
		 //viking
            case Person.VIKING_WARIOR:   
                    // Viking warrior: strength 55 and an attack interval of 4.444 seconds.
                    pa = new PersonAbility(120, 55, 22 , 27);
					pa.atackInSeconds = 4.444f;
					pa.gold = 20;
                pa.noseHeight = 19;
                pa.width = 15;
                pa.weight = 40;
                pa.range = 25;
            	break;
			//viking giant		
            case Person.VIKING_GUARDIAN:
                // Viking guardian: 200 HP, armor 0.75, water immunity 0.6 and weight 160.
                pa = new PersonAbility(200, 30, 8 , 7);
					pa.atackInSeconds = 1f;
					pa.gold = 30;
					pa.armor = (float) 0.75;
					pa.waterImmunity= (float) 0.6;
                pa.noseHeight = 25;
                pa.width = 40;
                pa.weight = 160;
                pa.range = 10;
            break;

			//viking shaman
            case Person.SOUL_SHAMAN:
                pa = new PersonAbility(120, 30, 10, 12);
                pa.atackInSeconds = (float) 20 / (float) 12.5;
					pa.gold = 35;
                pa.atackInSeconds = 3f;
                pa.noseHeight = 17;
                pa.width = 15;
                pa.weight = 60;
                pa.range = 40;
            	break;



			//gargoyle
            case Person.ICE_SPIDER:
					// ICE_SPIDER, BLACK_WIDOW, WHITE_WALKER and FIRE_SPIDER set only HP, strength,
					// speeds, gold and some flags. Their shape and timing fields keep the
					// defaults: noseHeight 30, width 15, weight 10, range 15, and one attack per
					// second.
					pa = new PersonAbility(30, 50, 9, 11);
					pa.gold = 3;
				 	pa.resurrectable = false;
				 break;

			// Gargoyle <- Fenrir
            case Person.ICE_SPIDER_EGG:
					// Like WASP_SPIDER_EGG, this type has zero strength and speed and cannot move;
					// it has water immunity 1 but no poison immunity.
					pa = new PersonAbility(15, 0, 0, 0);
					pa.gold = 9;
					pa.waterImmunity = 1;
					pa.resurrectable = false;
					pa.transformable = false;
					pa.moveable = false;
					pa.freezable = false;
					pa.hypnotisable = false;
				break;

			// Ice Spider
            case Person.BLACK_WIDOW:
					pa = new PersonAbility(30, 10, 9, 11);
					pa.gold = 15;
				    pa.resurrectable = false;
				break;

			//white spider
            case Person.WHITE_WALKER:
					pa = new PersonAbility(30, 10, 9, 11);
                    pa.gold = 10;
               	break;


            case Person.FIRE_SPIDER:
					pa = new PersonAbility(30, 10, 9, 11);
				    pa.resurrectable = false;
				break;

          
            case Person.DEMENTOR:
                pa = new PersonAbility(100, 100, 10, 20);
                // The interval is (float)30 / (float)5 = 6 seconds.
                pa.atackInSeconds = (float)30 / (float)5;
                pa.gold = 15;
                pa.noseHeight = 30;
                pa.width = 12;
                pa.weight = 30;
                pa.floating = 12;
                pa.freezable = false;
                pa.resurrectable = false;
                break;

            case Person.DOOM_DRAGON:
                // longRange is a fixed 120 instead of a random draw. range is not set, so it stays
                // 15.
                pa = new PersonAbility(1000, 50, 5, 6);
					pa.atackInSeconds = 2.8125f;
					pa.gold = 40;
                pa.noseHeight = 25;
                pa.width = 60;
                pa.weight = 500;
                pa.longRange = (float)120;
                pa.resurrectable = false;
                pa.hypnotisable = false;
                pa.freezable = false;
                break;

            case Person.BALROG:
                // Speeds of 1.5 are set, but moveable is cleared as well.
                pa = new PersonAbility(1000, 100, (float) 1.5, (float)1.5);
					pa.gold = 100;
                pa.resurrectable = false;
                pa.transformable = false;
                pa.moveable = false;
                pa.freezable = false;
                pa.hypnotisable = false;
				break;

			//Fenrir.
            case Person.WOLF:

                // The base values come from Points.GetFenrirAbility, given the current evolution
                // level and current stage from the saved data. The lines after the call overwrite
                // shape, ranges, flags and attack interval on whatever object it returns.
                pa = Points.GetFenrirAbility(_Save.saveData.CurrentEvolution.Level, _Save.saveData.CurrentStages.currentStage);
                pa.noseHeight = 15;
                pa.width = 22;
                pa.weight = 50;
                pa.range = 17;
                pa.longRange = (float)75;
                pa.resurrectable = false;
                pa.transformable = false;
                pa.moveable = false;
                pa.hypnotisable = false;
                // 0.75 * 4 gives an interval of 3 seconds.
                pa.atackInSeconds = (float) 0.75* 4;
                break;

			//Default Warrior.
            case Person.GOLEM_PERSON:
                // The constructor copies these values as given, so maxHP and instanceHP both start
                // at -50 and strength at -10.
                pa = new PersonAbility(-50, -10, 0, 0);
					pa.noseHeight = 26;
                pa.width = 20;
                pa.weight = 10;
                pa.range = 28;
                pa.resurrectable = false;
                pa.transformable = false;
                pa.moveable = false;
                pa.hypnotisable = false;
					pa.armor = 0.8f;
					pa.atackInSeconds = 2.7f;
					pa.fireImmunity = (float) 0.85;
                break;

            case Person.ICE_MAGIC:
                // 0.1 HP and speed 80, but moveable is cleared and floating is 10.
                pa = new PersonAbility(0.1f, 0, 80, 80);
                pa.waterImmunity = 1;
                pa.moveable = false;
                pa.resurrectable = false;
                pa.transformable = false;
                pa.freezable = false;
                pa.hypnotisable = false;
                pa.floating = 10;
                break;

            case Person.SCARECROW:
                // Scarecrow: 10 HP, zero strength and speed; moveable is left true.
                pa = new PersonAbility(10, 0, 0, 0);
                pa.noseHeight = 25;
                pa.width = 22;
                pa.weight = 35;
                pa.resurrectable = false;
                pa.transformable = false;
                pa.hypnotisable = false;
                break;

		}

		// This switch must run after the first one: each stat case assigns a new object to pa, so
		// texts set earlier would be lost. WOLF, SCARECROW, ICE_MAGIC, CHICKEN, GOLEM_PERSON and
		// both egg types have no case here and keep empty menu texts.
		switch (Type)
		{

		case Person.GOBLIN:
			/* GOBLIN */
			{
				pa.setMenuParams("Goblin", "DialogEnemy_Goblin", "Small evil creatures.", "Not the toughest of warriors,", "but there are lots of them.");
				break;
			}
            case Person.ORC:
            {
                pa.setMenuParams("Orc", "DialogEnemy_Ogre", "Especially ugly humanoids", "width weak armor", "and even weaker mind.");
                break;
            }
            case Person.MERCENARY:
            {
                pa.setMenuParams("Mercenary", "DialogEnemy_Mercenary", "These thugs are lowly", "mercenaries that", "enjoy pillaging.");
                break;
            }
            case Person.ELITE_MERCENARY:
            {
                pa.setMenuParams("Elite Mercenary", "DialogEnemy_Elite", "Highly trained, evil knights,", "width armor that is almost", "impenetrable to swords.");
                break;
            }
			case Person.GIANT_WASP_SPIDER:
			{
				pa.setMenuParams("Giant Wasp spider",  "DialogEnemy_Giant_Spider", "Terrible infernal creatures width", "venomous claws, they lay eggs on the", "paths, spawning spider hatchlings.");
				break;
			}
			case Person.LITTLE_WASP_SPIDER:
			{
				pa.setMenuParams("Little Wasp Spider", "DialogEnemy_WaspSpider", "Very fast vicious creatures", "that can kill you", "faster than, you think.");				
				break;
			}
			case Person.BLOOD_SHAMAN:
			{
				pa.setMenuParams("Blood Shaman", "DialogEnemy_Shaman", "Vicious magician with ancient", " knowledge that can cast healing", "spells for itself or nearby allies.");				
				break;
			}
			case Person.EXECUTIONER:
			{
				pa.setMenuParams("Executioner", "DialogEnemy_Executioner", "Almost unstoppable killing force,", "a strike from its axe delivers", "a swift death.");
				break;
			}
			case Person.BAT:
			{
				pa.setMenuParams("Vampire Bat", "DialogEnemy_Bat", "Giant winged creatures made", "out of shadows, stalking the", "night in search of prey.");
				break;
			}
			case Person.RAT:
			{
				pa.setMenuParams("Rat", "DialogEnemy_Rat", "Vicious rodents with razor", "sharp teeth that can tear", "through almost anything.");
				break;
			}
			case Person.ARCHER:
			{
				pa.setMenuParams("Archer", "DialogEnemy_Archer", "Deadly accurate archers that", "will shoot at nearby soldiers", "in their path.");
				break;
			}
			case Person.FAUN:
			{
				pa.setMenuParams("Faun", "DialogEnemy_Faun", "A very quick creature,", "that loves the shimmering of gold more,", "than the taste of blood.");
				break;
			}
			case Person.SKELETON:
			{
				pa.setMenuParams("Skeleton", "DialogEnemy_Skeleton", "Mindless automatons that", "obey orders given", "by their evil masters.");
				break;
			}
			case Person.SKELETON_KNIGHT:
			{
				pa.setMenuParams("Knight Skeleton", "DialogEnemy_SkeletonKnight", "Skeleton Knights are the", "reanimated bones of", "once great warriors.");
				break;
			}
			case Person.EFREETI:
			{
				pa.setMenuParams("Efreeti", "DialogEnemy_Efreeti", "Efreetis do not grant any wishes,", "but summons undead minions", "to do their bidding.");
				break;
			}
			case Person.SANDWORM:
			{
				pa.setMenuParams("Sandworm", "DialogEnemy_Sandworm", "Ravenous carnivores, always on", "the prowl as they shift through", "the sands, like a shark at sea.");
				break;
			}
			case Person.JACK:
			{
				pa.setMenuParams("Jack", "DialogEnemy_Jack", "Everybody calls him Handsome Jack", "cause he is the most beautiful", "pirate of the seven seas.");
				break;
			}
			case Person.JIM:
			{
				pa.setMenuParams("Jim", "DialogEnemy_Jim", "Not even the captain can look at the", "horrible, hideous, deformed face of", "Ugly Jim when he gives orders to him.");
				break;
			}
			case Person.JOHN:
			{
				// John's first and third description lines are empty strings, so only the middle
				// line has text.
				pa.setMenuParams("John", "DialogEnemy_John", string.Empty, "John is OK.", string.Empty);
				break;
			}
			case Person.CAPTAIN_BILL:
			{
				pa.setMenuParams("Captain Bill", "DialogEnemy_CaptainBill", "Once was just sellswords with a sharp", "blade, but now He is the commander", "of the most feared pirate ship ever.");
				break;
			}
			case Person.BOMBER_MAN:
			{
				pa.setMenuParams("Bomber", "DialogEnemy_Bomber", "Fast, strong and almost unsoppable.", "Here's a tip:", "He hates fire.");
				break;
			}
			case Person.DARK_ELF:
			{
				pa.setMenuParams("Dark Elf", "DialogEnemy_DarkElf", "Claimed by darkness.", "These tested archers can", "regenerate their wounds quickly.");
				break;
			}
			case Person.DRUID:
			{
				pa.setMenuParams("Druid", "DialogEnemy_Druid", "Highly skilled black mage,", "master of the dark arts,", "and lord of ice.");
				break;
			}
			case Person.SHADOW_LION:
			{
				pa.setMenuParams("Shadow Lion", "DialogEnemy_ShadowLion", "Fast and gruesome predator", "in the serve of dark elves.", "Created only to seek and destroy.");
				break;
			}
			case Person.WHITE_BAT:
			{
				pa.setMenuParams("Pale Bat", "DialogEnemy_White", "Vile winged creatures that can", "fly over most spells and", "also quickly regenerate themselves.");
				break;
			}
			case Person.VIKING_WARIOR:
			{
				pa.setMenuParams("Viking Warrior", "DialogEnemy_Viking", "Swift & agile.", "viking wariors are the bane of", "anyone standing in their way.");
				break;
			}
			case Person.VIKING_GUARDIAN:
			{
				pa.setMenuParams("Jarl Olaf", "DialogEnemy_VikingGuardian", "Chief of the tribe", "uses his magic shield to protect", "the village from danger.");
				break;
			}
			case Person.SOUL_SHAMAN:
			{
				pa.setMenuParams("Soul Shaman", "DialogEnemy_SoulShaman", "Priestesses of Thor, god of thunder.", "When at deaths door she summons", "ancient and mystic power.");
				break;
			}
			case Person.ICE_SPIDER:
			{
				pa.setMenuParams("Ice Spider", "DialogEnemy_IceSpider", "text1", "text2", "text3");
				break;
			}
			case Person.BLACK_WIDOW:
			{
				pa.setMenuParams("Black Widow", "DialogEnemy_BlackWidow", "text1", "text2", "text3");
				break;
			}
			case Person.WHITE_WALKER:
			{
				pa.setMenuParams("White Walker", "DialogEnemy_WhiteWalker", "text1", "text2", "text3");
				break;
			}
			case Person.FIRE_SPIDER:
			{
				pa.setMenuParams("Fire Spider", "DialogEnemy_FireSpider", "text1", "text2", "text3");
				break;
			}
			case Person.SHADOW_MONK:
			{
				pa.setMenuParams("Shadow Monk", "DialogEnemy_ShadowMonk", ",Master of the dark arts,", "text2", "text3");
				break;
			}
			case Person.DEMENTOR:
			{
				pa.setMenuParams("Dementor", "DialogEnemy_Dementor", "text1", "text2", "text3");
				break;
			}
			case Person.DOOM_DRAGON:
			{
				pa.setMenuParams("Dragon of Doom", "DialogEnemy_Dragon", "text1", "text2", "text3");
				break;
			}
			case Person.BALROG:
			{
				pa.setMenuParams("Balrog of Dundarnia", "DialogEnemy_Balrog", "text1", "text2", "text3");
				break;
			}
		}

		// Assigned last, so personType holds the requested code even when neither switch matched.
		pa.personType = Type;
		return pa;
	}

	/// <summary>
	/// Returns 1 for every type and stage not listed. Example: ELITE_MERCENARY at stage 4 gives 3,
	/// while MERCENARY at stage 4 gives 1 because only its stages 2 and 3 raise it.
	/// </summary>
	public static float GetEnemyStageMultyplier(int type, int stage)
	{
		switch (type)
		{
			//BASIC ENEMIES
			//MERCENARY
			case Person.MERCENARY:
				{if (stage == 2) return 1.5f;
				else if (stage == 3) return 2f;
				else return 1f;}
			//MERCENARY_LEADER
			case Person.ELITE_MERCENARY:
				{if (stage == 2) return 1.5f;
				else if (stage == 3) return 2f;
				else if (stage == 4) return 3f;
				else if (stage == 5) return 4f;
				else return 1f;}

			//HARDEST ENEMIES
			//JANOS VITEZ
			case Person.EXECUTIONER:
				{if (stage == 4) return 2f;				
				else if (stage == 5) return 2f;
				else return 1f;}
				
			//ARCHER
			case Person.ARCHER:
				{if (stage == 5) return 2f;
				else return 1f;}
 			
		}
		// Reached only by types without a case, since every listed case returns on all its
		// branches.
		return 1f;
	}



}
