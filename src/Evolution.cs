/*
 * Holds a player's progression: gold, experience, the star count spent on each ability, and the
 * owned and equipped clothes, weapons and staves. It persists all of this through ISerializable,
 * with one named key per value. Experience maps to a level from 0 to 30 through Points.LevelMin,
 * and upgrade stars are spent out of the total stage stars. The static helpers read the saved
 * evolution in _Save.saveData.CurrentEvolution rather than an instance, and SpecilGemProbability
 * turns the universal upgrade level and the current stage into a value per gem type. addEXP and
 * the Gold setter each call _Save.Save.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
[Serializable()]
    
    
    public class Evolution : ISerializable
    {
	/// <summary>
	/// Ability ids double as indexes into upgrades and as the cases getUpgrade switches on. They
	/// run from 0 to 17, so upgradesLength must stay one more than the highest id.
	/// </summary>
	public const int WATER_CANNON 	= 0;
	public const int FIRE_BALL 		= 1;
	public const int EARTH_SPIKES 	= 2;
	public const int WIND 			= 3;
	public const int HEAL 			= 4;
	public const int WEAPON 		= 5;
	public const int WATER_DRAGON 	= 6;
	public const int LIGHTNING 		= 7;
	public const int HYPNOSIS 		= 8;
	public const int POISON 		= 9;
	public const int SHIELD 		= 10;
	public const int GOLEM_SPELL 	= 11;
	public const int PHOENIX 		= 12;
	public const int MUD 			= 13;
	public const int FREEZE 		= 14;
	public const int SERENITY 		= 15;
	public const int FENRIR	 		= 16;
	public const int UNIVERSAL 		= 17;
	
	public const int upgradesLength = 18;
		public float gold = 0;
		/// <summary>
		/// Changed only by addEXP and by deserialization; read through EXP and Level.
		/// </summary>
		private float exp = 0;
		
		/// <summary>
		/// Stars spent on each ability, indexed by the ids above. UsedStars sums this array.
		/// </summary>
		public int[] upgrades = new int[upgradesLength];
		/// <summary>
		/// Ownership per item slot. Serialization assumes exactly 10 entries in each of these
		/// arrays.
		/// </summary>
		public int[] clothes = new int[10];
		public int[] weapons = new int[10];
		public int[] staves = new int[10];
		
		/// <summary>
		/// Index of the equipped item in each array. All start at slot 0, the item owned by
		/// default.
		/// </summary>
		public int currentClothe = 0;
		public int currentStave = 0;
		public int currentWeapon = 0;
		
        /// <summary>
        /// Builds a fresh progression with no gold or experience, where only the first clothe,
        /// weapon and stave are owned and equipped.
        /// </summary>
        public Evolution(bool god)
        {
            gold=0;
			exp=0;
			foreach (int upgrade in upgrades) {
				upgrades[upgrade]=0;
			}
			for (int i=1;i<10;i++) {
				clothes[i]=0;
				weapons[i]=0;
				staves[i]=0;
			}
			clothes[0]=1;
			weapons[0]=1;
			staves[0]=1;
			
			currentClothe=0;
			currentStave=0;
			currentWeapon=0;  
		}

	/// <summary>
	/// Deserialization constructor. Field initializers have already allocated the arrays, so each
	/// slot is filled from its key. Key names must match GetObjectData exactly.
	/// SerializationInfo.GetValue throws when a key is absent, so renaming or adding a key makes
	/// older saves fail to load.
	/// </summary>
	public Evolution (SerializationInfo info, StreamingContext ctxt)
	{ 
		//Get the values from info and assign them to the appropriate properties
		gold = (float) info.GetValue ("gold", typeof(float));
		exp = (float) info.GetValue("exp", typeof(float));
		for (int i=0;i<upgrades.Length;i++) {
			upgrades[i]=(int)info.GetValue("upgrade_"+i,typeof(int));
		}
		for (int i=0;i<10;i++) {
			clothes[i]=(int)info.GetValue("clothe_"+i,typeof(int));
			weapons[i]=(int)info.GetValue("weapon_"+i,typeof(int));
			staves[i]=(int)info.GetValue("staves_"+i,typeof(int));
		}
		currentClothe = (int) info.GetValue("currentClothe",typeof(int));
		currentStave = (int) info.GetValue("currentStave",typeof(int));
		currentWeapon = (int) info.GetValue("currentWeapon",typeof(int));
	}
	
		public int Level {
			get {
				// Returns the first i for which exp is still below the threshold of level i+1.
				// With exp below LevelMin(1) the level is 0, and exp at or above LevelMin(30)
				// reaches the cap of 30.
				for (int i=0;i<30;i++) {
					if (exp< Points.LevelMin(i+1)) 
						return i;
				}
				return 30;
			}
		}
		
		public static int UsedStars {
			get {
				int usedStars=0;
				// Reads the saved evolution, not this instance, and counts one star per upgrade
				// level across all abilities.
				foreach (int upgrade in _Save.saveData.CurrentEvolution.upgrades) {
					usedStars+=upgrade;
				}
				return usedStars;
			}
		}
		
		public static int FreeStars {
			get {
				// Stars earned across stages minus the stars spent. IsUpgradable requires this to
				// be positive.
				return _Save.saveData.CurrentStages.AllStar-UsedStars;
			}
		}
		
		public static float SpecilGemProbability(int sg) {
			bool isInTutorialModeOrTutorial;
			// Coal and gold return 0 when this flag is set.
			if(GamePlace.Mode==GameMode.TUTORIAL || GamePlace.Mode==GameMode.TUTORIAL)
				isInTutorialModeOrTutorial=true;
			else
				isInTutorialModeOrTutorial=false;
			// Amber, amethyst and diamond share one total, set by the universal upgrade level.
			if(sg==Gem.AMBER || sg==Gem.AMETYST || sg==Gem.DIAMOND) {
				int universalLevel=_Save.saveData.CurrentEvolution.upgrades[UNIVERSAL];
				// Level 0 gives 2.0 (but the amber case still returns 0), levels 1 and 2 give 3.5, and
				// level 3 or more gives 5.0.
				float gemValue=universalLevel>=1 ? (universalLevel>=3 ? 5.0f : 3.5f) : 2.0f;
				// Amethyst joins at universal level 2; diamond joins only at exactly level 4.
				bool amethystUnlocked=universalLevel>=2;
				bool diamondUnlocked=universalLevel==4;
				// The divisor splits gemValue among the unlocked special gems in the ratio 1 :
				// 0.35 : 0.25, so their values sum to gemValue. At level 2: gemValue 3.5, divisor
				// 1.35, amber 3.5/1.35 ≈ 2.59, amethyst 3.5·0.35/1.35 ≈ 0.91. At level 4: gemValue
				// 5, divisor 1.6, amber 3.125, amethyst 1.094, diamond 0.781.
				float divisor=1f+(amethystUnlocked?0.35f:0f)+(diamondUnlocked?0.25f:0f);
				switch(sg) {
				case Gem.AMBER:
					return universalLevel>=1 ? gemValue*(1f/divisor) : 0;
				case Gem.AMETYST:
					return amethystUnlocked ? gemValue*(0.35f/divisor) : 0;
				case Gem.DIAMOND:
					return diamondUnlocked ? gemValue*(0.25f/divisor) : 0;
				}
			}
			else
				switch (sg) {
				case Gem.STONE:
					// Stage 1 in challenge mode is fixed at 30. Otherwise the value comes from the
					// per-stage table indexed by the current stage.
					return (_Save.saveData.CurrentStages.currentStage==1 && GamePlace.Mode==GameMode.CHALLENGE)?30:(StageInformation.stoneProbability[_Save.saveData.CurrentStages.currentStage]);
				case Gem.COAL:
					return isInTutorialModeOrTutorial?0:StageInformation.coalProbability[_Save.saveData.CurrentStages.currentStage];
				case Gem.GOLD:
					return isInTutorialModeOrTutorial? 0:StageInformation.goldProbability[_Save.saveData.CurrentStages.currentStage];
				case Gem.SILVER:
					// The wolf gem needs Fenrir unlocked, the wolf gem enabled, normal mode and
					// no wolf gem on the field. If any of these fails the weight is 0.
					bool isFenrirRealted=IsAbilityUnlocked(FENRIR);
					bool isFenrirActive=Wolf.wolfGemEnable && GamePlace.Mode==GameMode.NORMAL && !(GemFrame.IsGemOnField(Gem.SILVER));
					return (isFenrirRealted && isFenrirActive)? 8: 0;
				}
				
			// Any gem id not handled above gets 0.
			return 0;
		}
		
	public float EXP {
		get { return exp; }
        }

	public void addEXP(float i)
	{
		// No experience is gained in training or tutorial mode.
		if (GamePlace.Mode!=GameMode.TRAINING && GamePlace.Mode!=GameMode.TUTORIAL) {
			float mul = Points.LevelXP_Multiplier(Level,_Save.saveData.CurrentStages.currentStage);
			// Gain is scaled by both the time multiplier and the level/stage multiplier. For
			// example, a base of 10 with a time multiplier of 2 and a mul of 1.5 adds 30. Every
			// gain is saved at once.
			exp += i*GamePlace.timeMultiplier() * mul;
			_Save.Save();
		}
	}
	
	public float Gold {
		get { return gold; }
		// Setting through the property saves; writing the public gold field directly does not.
		set {
			gold=value;
			_Save.Save();
		}
	}
	
	public int getLevelMin() {
		// Level 0 has a floor of 0 instead of a Points lookup.
		if (Level != 0) return Points.LevelMin(Level);
		else return 0;
	}
	
	public int getNextLevelMin() {
		// -1 marks the level cap of 30, where there is no next threshold.
		if (Level<30) return Points.LevelMin(Level+1);
		else return -1;
	}
	
	public static bool IsUpgradable (int upgrade) {
		Upgrade upg = getUpgrade(upgrade);
		
		// An ability can take another star only when it is unlocked, an unspent stage star exists,
		// and its saved level is below the maxValue of its Upgrade description.
		return  (IsAbilityUnlocked(upgrade) 
		    && FreeStars>0 && upg.maxValue>_Save.saveData.CurrentEvolution.upgrades[upgrade]);
	}
	
	public static bool IsSomethingUpgradable () {
		// Stops at the first ability that passes IsUpgradable.
		for (int i=0;i<upgradesLength;i++) {
			if (IsUpgradable(i)) return true;
		}
		return false;
	}
	
	public static bool IsAbilityUnlocked(int n) {
		// An ability unlocks once the stage before its minStage has at least one star; for a
		// minStage of 4, that is stage 3.
		int requiredStageNm=getUpgrade(n).minStage-1;
		bool stagingCompleted =  (_Save.saveData.CurrentStages.GetStageStar(requiredStageNm) >= 1);
		// True only in tutorial mode while the current stage is that required stage, so the
		// tutorial can offer the ability before that stage is starred.
		bool inTutorialMode=!(GamePlace.Mode != GameMode.TUTORIAL) && !(requiredStageNm != _Save.saveData.CurrentStages.currentStage);
		return (stagingCompleted || inTutorialMode);
	}
	
	public static Upgrade getUpgrade(int i) {
		// A default Upgrade is returned for any id outside the cases below.
		Upgrade tmp = new Upgrade();
		switch(i) {
		case WATER_CANNON:
			tmp = new Upgrade("WATER CANNON", 
			                  "DialogUpgrade_0001", 
			                  "Pushes back and hurts the nearest enemy",
			                  "1 star: Increases attack range", 
			                  "2 stars: Increases power & effectiveness", 
			                  1);
			break;
		case FIRE_BALL:
			tmp = new Upgrade("FIREBALL",
			                  "DialogUpgrade_0000",
			                  "Explodes upon contact with nearest enemy.",
			                  "1 star: bigger range of the explosion",
			                  "2 stars: Increases damage", 
			                  1);
			break;
		case EARTH_SPIKES:
			tmp = new Upgrade("EARTH SPIKES",
			                  "DialogUpgrade_0002",
			                  "pointy spikes inflicts mechanical damage.", 
			                  "1 star: Maximises range", 
			                  "2 stars: Increases effectiveness", 
			                  1);
			break;
		case WIND:
			tmp = new Upgrade("WIND", 
			                  "DialogUpgrade_0003",
			                  "Slows down or pushes enemies back.",
			                  "1 star: the spell begins with a big gust", 
			                  "2 stars: Spell has increased effect", 
			                  1);
			break;
		case HEAL:
			tmp = new Upgrade("HEAL",
			                  "DialogUpgrade_0004", 
			                  " Restores HP and heals poisoning", 
			                  "1 star: Increases effect", 
			                  "2 stars: Heals all allies",
			                  2);
			break;
		case WEAPON:
			tmp = new Upgrade("USE WEAPON", 
			                  "DialogUpgrade_0006", 
			                  "Inflicts heavy damage near to wizard.", 
			                  "1 star: long arm", 
			                  "2 stars:  blade dance", 
			                  2);
			break;
		case WATER_DRAGON:
			tmp = new Upgrade("MIZUCHI", 
			                  "DialogUpgrade_0013",
			                  "Powerful water spirit",
			                  " can be summoned 2 times in 1 battle.",
			                  "1 star: stronger   2 stars: 3rd summoning",
			                  3);
			break;
		case LIGHTNING:
			tmp = new Upgrade("LIGHTNING",
			                  "DialogUpgrade_0005", 
			                  "Shock the nearest enemy",
			                  "1 star: Chance of spreading to other enemies",
			                  "2 stars: Increases chance of spreading", 
			                  3);
			break;
		case POISON:
			tmp = new Upgrade("POISONOUS GAS",
			                  "DialogUpgrade_0007", 
			                  "Poisoned enemy loses their HP slowly.", 
			                  "1 star: lower speed & lower armor", 
			                  "2 stars: Increases effect duration", 
			                  4);
			break;
		case GOLEM_SPELL:
			tmp = new Upgrade("GOLEM", 
			                  "DialogUpgrade_0011",
			                  "Stone guardian, no more than 2",
			                  "allowed on the field at once.", 
			                  "1 star: 4 golems      2 stars: stronger", 
			                  4);
			break;
		case SHIELD:
			tmp = new Upgrade("FORCE SHIELD", 
			                  "DialogUpgrade_0010",
			                  "Offers protection from attacks,",
			                  "poisoning and freezing.", 
			                  "1 star: Returns attack   2 stars: stronger", 
			                  5);
			break;
		case MUD:
			tmp = new Upgrade("MYSTIC MUD", 
			                  "DialogUpgrade_0014",
			                  "Makes non flying enemies move slower.", 
			                  "1 star: Increases duration",
			                  "2 stars: Increases effectiveness",
			                  6);
			break;
		case PHOENIX:
			tmp = new Upgrade("CURSE OF THE PHOENIX",
			                  "DialogUpgrade_0015",
			                  "Encursed enemies that return after",
			                  "death, to fight by your side", 
			                  "1s: Increases duration  2s: hotter fire", 
			                  7);
			break;
		case FREEZE:
			 tmp = new Upgrade("FREESE", 
			                  "DialogUpgrade_0008",
			                  "Text1",
			                  "Text2",
			                  "Text3",
			                  8);
			break;
		case HYPNOSIS:
			tmp = new Upgrade("HYPNOSIS",
			                  "DialogUpgrade_0012",
			                  "Text1",
			                  "Text2",
			                  "Text3", 
			                  9);
			break;
		case SERENITY:
			tmp = new Upgrade("SERENITY AURA",
			                  "DialogUpgrade_0016",
			                  "Text1", 
			                  "Text2",
			                  "Text3", 
			                  10);
			break;
		case UNIVERSAL:
			tmp = new Upgrade("AMBER", 
			                  "DialogUpgrade_0017",
			                  "Can substitute stones of any colour",
			                  "1 star: more gems   2 star: Ametyst",
			                  "3 star: more gems   4 star: Diamond",
			                  4,4);
			break;
		case FENRIR:
			tmp = new Upgrade("FENRIR THE DIREWOLF",
			                  "DialogUpgrade_0019",
			                  "loyal friend and powerful ally",
			                  "1 star: Autoheals  2: Increases damage", 
			                  "3: block & repulse  4: range attack",
			                  3,4);
			break;
		}

		return tmp;
	}
		
		/// <summary>
		/// Writes every value under the same keys the serialization constructor reads. The item
		/// loops assume 10 entries per array.
		/// </summary>
		public void GetObjectData (SerializationInfo info, StreamingContext ctxt)
		{
			info.AddValue("gold",gold);
			info.AddValue("exp",exp);
			for (int i=0;i<upgrades.Length;i++) {
				info.AddValue("upgrade_"+i,upgrades[i]);
			}
			for (int i=0;i<10;i++) {
				info.AddValue("clothe_"+i,clothes[i]);
				info.AddValue("weapon_"+i,weapons[i]);
				info.AddValue("staves_"+i,staves[i]);
			}
			info.AddValue("currentClothe",currentClothe);
			info.AddValue("currentStave",currentStave);
			info.AddValue("currentWeapon",currentWeapon);
		}
	}
