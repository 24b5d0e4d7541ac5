/*
 * Holds a player's long-lived record: which enemies have been met, tutorial and settings flags, a
 * stored value per achievement, whether the boss was killed, and a paused counter. All of it is
 * saved through ISerializable with one named key per value. GetAchivement builds the display
 * description and threshold for an achievement id from its stored value. Progress enters through
 * IncreaseAchivementValue, which routes single-game achievements through a static per-battle
 * counter that TaraOneGameAchivements resets. SetAchivementValue keeps only the larger value,
 * triggers the unlock animation when the threshold is first crossed, and saves on change. Training
 * mode never changes achievement data.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
[Serializable()]
    
    
    public class GameHistory : ISerializable
    {   
		/// <summary>
		/// Only the first 30 entries of otherDatas are scanned by getUnlockedTutorialList.
		/// </summary>
		private const int TIPS = 30;
		
		/// <summary>
		/// Achievement ids index achivements and achivementTemps (35 entries, ids 0 to 34) and
		/// select the case in GetAchivement. The picture and sprite names are built from them.
		/// </summary>
		public const int ACHI_BEAT_GIMLI            = 0;
		public const int ACHI_TIM                   = 1;
		public const int ACHI_GOOD_COMPANION        = 2;
		public const int ACHI_COIN_COLLECTOR        = 3;
		public const int ACHI_VULCAN                = 4;
		public const int ACHI_RIPLEY                = 5;
		public const int ACHI_THE_DOC               = 6;
		public const int ACHI_OPPENHEIMER           = 7;
		public const int ACHI_MUAD_DIB              = 8;
		public const int ACHI_PUPPPET_MASTER        = 9;
		public const int ACHI_MR_FREEZE             = 10;
		public const int ACHI_GOOD_BORGIA           = 11;
		public const int ACHI_TAKE_WHAT_YA_CAN      = 12;
		public const int ACHI_THE_BAD_GUY           = 13;
		public const int ACHI_ITS_ALIVE             = 14;
		public const int ACHI_PHELPS                = 15;
		public const int ACHI_HUMAN_OR_WOLF         = 16;
		public const int ACHI_AVATAR_STATE          = 17;
		public const int ACHI_HIPPOCRATES           = 18;
		public const int ACHI_HEAR_ME_ROAR          = 19;
		public const int ACHI_EXPECTO_PATRONUM      = 20;
		public const int ACHI_GOTTA_CACH_EM_ALL     = 21;
		public const int ACHI_ST_GEORGE             = 22;
		public const int ACHI_CIRCE                 = 23;
		public const int ACHI_BRABEHEART            = 24;
		public const int ACHI_OTP_75_PERCENT        = 25;
		public const int ACHI_OTP_50_PERCENT        = 26;
		public const int ACHI_OTP_35_PERCENT        = 27;
		public const int ACHI_OTP_25_PERCENT        = 28;
		public const int ACHI_OTP_15_PERCENT        = 29;
		public const int ACHI_OTP_10_PERCENT        = 30;
		public const int ACHI_OTP_5_PERCENT         = 31;
		public const int ACHI_OTP_3_PERCENT         = 32;
		public const int ACHI_OTP_2_PERCENT         = 33;
		public const int ACHI_OTP_1_PERCENT         = 34;
		
		/// <summary>
		/// Indexes into otherDatas. That one array holds both these settings flags and the tutorial
		/// tip flags.
		/// </summary>
		public const int DATA_HELP_SYSTEM				=0;
		public const int DATA_DIFFICULTY_SETTED			=1;
		public const int DATA_DIFFICULTY_VETERAN		=2;
		
		public bool bossKilled = false;
		public int paused = 0;
        /// <summary>
        /// One flag per enemy type; a god history starts with all of them set.
        /// </summary>
        public bool[] enemies      = new bool[36];
		/// <summary>
		/// Stored value per achievement: either the best single-game result or a running total.
		/// SetAchivementValue never lowers it.
		/// </summary>
		public int[] achivements   = new int[35];
		public bool[] otherDatas   = new bool[35]; 
		
		/// <summary>
		/// Per-battle counters for the single-game achievements. They are static and not
		/// serialized, so every instance shares them and they are not kept in saves.
		/// </summary>
		public static int[] achivementTemps   = new int[35];
		/// <summary>
		/// Achievements listed here are measured within one battle rather than accumulated over all
		/// games.
		/// </summary>
		public static int[] oneGameAchivements = new int[] {ACHI_TIM, ACHI_BEAT_GIMLI , ACHI_COIN_COLLECTOR , ACHI_GOOD_COMPANION};
		
		public int[] Achivements {
			get {
				return achivements;
			}
			set {
				achivements = value;
			}
		}
		
        /// <summary>
        /// A god history marks every enemy as met, every achievement at its threshold and the boss
        /// as killed. Otherwise everything starts at zero or false, except the help system flag,
        /// which starts true.
        /// </summary>
        public GameHistory(bool god)
        {
			for (int i=0;i<enemies.Length;i++) {
				enemies[i] = god;
			}
			for (int i=0;i<otherDatas.Length;i++) {
				otherDatas[i] = false;
			}
			otherDatas[DATA_HELP_SYSTEM] = true;
			
			for (int i=0;i<Achivements.Length;i++) {
				// GetAchivement reads Achivements[i] while building the description, which is
				// still 0 here; only its minimumPoint is used.
				Achivements[i] = god ? GetAchivement(i).minimumPoint : 0;
			}
            bossKilled = god;
			paused=0;
        }

		/// <summary>
		/// Keys must match GetObjectData, and otherDatas is stored under the tutorials_ prefix.
		/// GetValue throws on a missing key, so changing array lengths or key names makes existing
		/// saves fail to load.
		/// </summary>
		public GameHistory (SerializationInfo info, StreamingContext ctxt)
		{ 
			//Get the values from info and assign them to the appropriate properties
			for (int i=0; i<enemies.Length;i++) {
            	enemies[i] = (bool)info.GetValue("enemies_"+i, typeof(bool));
			}
			for (int i=0; i<otherDatas.Length;i++) {
            	otherDatas[i] = (bool)info.GetValue("tutorials_"+i, typeof(bool));
			}
			
			for (int i=0;i<achivements.Length;i++) {
				achivements[i]=(int)info.GetValue("achivements_"+i, typeof(int));
			}
			
			bossKilled = (bool)info.GetValue("bossKilled", typeof(bool));
			paused = (int)info.GetValue("paused", typeof(int));
			
		}
		
		/// <summary>
		/// Writes to the saved history, not to an instance; no save is triggered here.
		/// </summary>
		public static void SetTip(int i, bool b) {
			_Save.saveData.CurrentGameHistory.otherDatas[i]=b;	
		}
		
		public static System.Collections.Generic.List<int> getUnlockedTutorialList() {
			System.Collections.Generic.List<int> ret  = new System.Collections.Generic.List<int>();
			// Returns the indexes of the set flags among the first TIPS entries, in ascending
			// order.
			for (int i=0;i<TIPS;i++) {
				if (_Save.saveData.CurrentGameHistory.otherDatas[i]) {
					ret.Add(i);
				}
			}
			return ret;
		}		
		
		/// <summary>
		/// Each case pairs a threshold with title and text lines for display and carries the
		/// current stored value. Unavailable entries use a threshold of 1 and placeholder text. An
		/// id outside 0 to 34 throws IndexOutOfRangeException when Achivements[num] is read.
		/// </summary>
		public Achivement GetAchivement(int num) {
			Achivement res;
			switch(num) {
			case ACHI_BEAT_GIMLI: 				res = new Achivement(43,Achivements[num],"Beat Gimli"			,
 			                                 "Kill more orcs and goblins","than gimli in the","battle of Helm's Deep","killed goblins","in one battle:"); break;
			case ACHI_TIM: 				  		res = new Achivement(15,Achivements[num],"Some Call Me Tim"		,
  			                                 "Summon up fire","without flint","or tinder","fire spells","in one fight:"); break;
			case ACHI_GOOD_COMPANION:     		res = new Achivement(20,Achivements[num],"Good Companion"		,
  			                                 "Achieve a life long","friendship with","a not human","Enemies killed by","Fenrir in 1 fight:"); break;
			case ACHI_COIN_COLLECTOR:     		res = new Achivement(99,Achivements[num],"Coin Collector"		,
  			                                 "collect as many coins","in one fight, which equals" ,"one green mushroom","coins collected"," in one fight:"); break;
			case ACHI_VULCAN:             		res = new Achivement(450,Achivements[num],"Vulcan"			    ,
 			                                 "Live Long","And","Prosper","longest life","in seconds:"); break;
			case ACHI_RIPLEY:             		res = new Achivement(5,Achivements[num],"Like Ripley"			    ,
  			                                 "Burn all","eggs without","mercy","Eggs","Destroyed:"); break;
			case ACHI_THE_DOC:            		res = new Achivement(50,Achivements[num],"The Doc"				    ,
  			                                 "the only power source capable", "of generating 1.21 gigawatts of","electricity is a bolt of lightning",
 			                                 "gem value in one","lightnig spells:"); break;
			case ACHI_OPPENHEIMER:        		res = new Achivement(75,Achivements[num],"Oppenheimer"		    ,
  			                                 "Unleash the","greatest energy","in the game","gem value in","one spell:"); break;
			case ACHI_MUAD_DIB:           		res = new Achivement(1,Achivements[num],"???"					    ,string.Empty,
 			                                 "- not available yet  -",string.Empty,string.Empty,string.Empty); break;
			case ACHI_PUPPPET_MASTER:     		res = new Achivement(1,Achivements[num],"???"					    ,string.Empty,
 			                                 "- not available yet  -",string.Empty,string.Empty,string.Empty); break;
			case ACHI_MR_FREEZE: 				res = new Achivement(1,Achivements[num],"???"							,string.Empty,
 			                                 "- not available yet  -",string.Empty,string.Empty,string.Empty); break;
			case ACHI_GOOD_BORGIA:       		res = new Achivement(150,Achivements[num],"A Borgia"		   	    ,
 			                                 "Kill your","enemies with","Poison",
 			                                 "enemies killed","by poison:"); break;
			case ACHI_TAKE_WHAT_YA_CAN:     	res = new Achivement(999,Achivements[num],"Take what ye can!"	 	    ,
 			                                 "Give nothin' back!", string.Empty, string.Empty,
			                                 "stealed gold","from pirates:"); break;
			case ACHI_THE_BAD_GUY:        		res = new Achivement(10,Achivements[num],"The bad guy"				    ,
 			                                 "Join the dark side! We teach","you everything about warfare,","except for shooting, sorry.",
			                                 "shots missed with","blunderbuss:"); break;
			case ACHI_ITS_ALIVE:          		res = new Achivement(150,Achivements[num],"It's Alive!!!"		    ,
 			                                 "Hahahhaha ahahihihi hihi", "HuHuHu Hahaha!!!!", string.Empty,
			                                 "Enemies", "Resurrected:"); break;
			case ACHI_PHELPS:   				res = new Achivement(1,Achivements[num],"???"		   	    ,string.Empty,
 			                                 "- not available yet  -",string.Empty,string.Empty,string.Empty); break;
			case ACHI_HUMAN_OR_WOLF:      		res = new Achivement(100,Achivements[num],"Human or Wolf"		  	    ,
 			                                 "Be the connection","between the human world","and nature",
			                                 "direwolf", "summoned:" ); break;
			case ACHI_AVATAR_STATE:       		res = new Achivement(1,Achivements[num],"???"      			    ,string.Empty,
 			                                 "- NOT AVAILABLE YET  -",string.Empty,string.Empty,string.Empty); break;
			case ACHI_HIPPOCRATES:        		res = new Achivement(100,Achivements[num],"Hippocrates"			    ,
 			                                 "Be the greatest", "doctor in",         "The history",
			                                 "allies", "healed:"); break;
			case ACHI_HEAR_ME_ROAR:       		res = new Achivement(9900,Achivements[num],"Hear Me Roar"		 	    ,
 			                                 "Make your family","The richest power","of the continent",
			                                 "all the golds","collected /100:"); break;
			case ACHI_EXPECTO_PATRONUM:   		res = new Achivement(1,Achivements[num],"???"						    ,string.Empty,
 			                                 "- not available yet  -",string.Empty,string.Empty,string.Empty); break;
			case ACHI_GOTTA_CACH_EM_ALL:  		res = new Achivement(1,Achivements[num],"???"					    	,string.Empty,
 			                                 "- not available yet  -",string.Empty,string.Empty,string.Empty); break;
			case ACHI_ST_GEORGE:          		res = new Achivement(1,Achivements[num],"???"						    ,string.Empty,
 			                                 "- not available yet  -",string.Empty,string.Empty,string.Empty); break;
			case ACHI_CIRCE: 					res = new Achivement(1,Achivements[num],"???"							,string.Empty,
 			                                 "- not available yet  -",string.Empty,string.Empty,string.Empty); break;
			case ACHI_BRABEHEART:         		res = new Achivement(1,Achivements[num],"???"						    ,string.Empty,
 			                                 "- not available yet  -",string.Empty,string.Empty,string.Empty); break;
			
			case ACHI_OTP_75_PERCENT:     	res = new Achivement(1,Achivements[num],"Degree"						    ,
 			                                 "Rank in the top","75% of Defend Your Kingdom","players on the planet earth",
				                                 string.Empty, string.Empty); break;
			case ACHI_OTP_50_PERCENT:     	res = new Achivement(1,Achivements[num],"Silver Degree"				    ,
 			                                 "Rank in the top","50% of Defend Your Kingdom","players on the planet earth",
				                                 string.Empty, string.Empty); break;
			case ACHI_OTP_35_PERCENT:     res = new Achivement(1,Achivements[num],"Gold Degree"				    ,
 			                                 "Rank in the top","35% of Defend Your Kingdom","players on the planet earth",
				                                 string.Empty, string.Empty); break;
			case ACHI_OTP_25_PERCENT:     res = new Achivement(1,Achivements[num],"Silver Medal"				    ,
 			                                 "Rank in the top","25% of Defend Your Kingdom","players on the planet earth",
				                                 string.Empty, string.Empty); break;
			case ACHI_OTP_15_PERCENT:     res = new Achivement(1,Achivements[num],"Gold Medal"				    ,
 			                                 "Rank in the top","15 % of Defend Your Kingdom","players on the planet earth",
				                                 string.Empty, string.Empty); break;
			case ACHI_OTP_10_PERCENT:     res = new Achivement(1,Achivements[num],"Silver Goblet"				    ,
 			                                 "Rank in the top","10 % of Defend Your Kingdom","players on the planet earth",
				                                 string.Empty, string.Empty); break;
			case ACHI_OTP_5_PERCENT:      res = new Achivement(1,Achivements[num],"Golden Goblet"				    ,
 			                                 "Rank in the top","5 % of Defend Your Kingdom","players on the planet earth",
				                                 string.Empty, string.Empty); break;
			case ACHI_OTP_3_PERCENT:      res = new Achivement(1,Achivements[num],"Key of the Game"			    ,
				                                 "Rank in the top","3 % of Defend Your Kingdom","players on the planet earth",
				                                 string.Empty, string.Empty); break;
			case ACHI_OTP_2_PERCENT:      res = new Achivement(1,Achivements[num],"Laurels"					    ,
 			                                 "Rank in the top","2 % of Defend Your Kingdom","players on the planet earth",
				                                 string.Empty, string.Empty); break;
			case ACHI_OTP_1_PERCENT:      res = new Achivement(1,Achivements[num],"Crown"						    ,
 			                                 "Rank in the top","1 % of Defend Your Kingdom","players on the planet earth",
				                                 string.Empty, string.Empty); break;
			
			default:                      	    res = new Achivement(123,Achivements[num],"ACHIVEMENT"			    ,
 			                                 "Text1","Text2","Text3",
 			                                 "reached","value:"); break;
			}
			// The picture name is the id followed by a fixed suffix; for example, id 3 gives
			// 3_DialogAchivement.
			res.picture=num+"_DialogAchivement";
			return res;
		}
		/// <summary>
		/// Clears the battle counters of the single-game achievements. In training the counters are
		/// left as they were.
		/// </summary>
		public static void TaraOneGameAchivements() {
			if (GamePlace.Mode != GameMode.TRAINING) {
				foreach (int achivement in oneGameAchivements) {
					achivementTemps[achivement]=0;
				}
			}
		}
		
		public void IncreaseAchivementValue(int achivement, int value) {
			// Ignored in training and while the game is paused.
			if (GamePlace.Mode != GameMode.TRAINING && !GamePlace.Pause) {			
				if (Array.IndexOf(oneGameAchivements,achivement)>=0) {
					// Single-game achievements add to the battle counter and submit the counter
					// total. SetAchivementValue keeps the larger of that total and the stored
					// value, so the stored value is the best battle. With a stored 40 and a
					// counter going from 3 to 5, the stored value stays 40.
					achivementTemps[achivement]+=value;
					SetAchivementValue(achivement, achivementTemps[achivement]);
				} else {
        			// Other achievements accumulate: a stored 40 plus 5 submits 45.
        			SetAchivementValue(achivement, Achivements[achivement]+value);
				}
			}
		}
		
		public void SetAchivementValue(int achivement, int value, bool show) {
			if (GamePlace.Mode != GameMode.TRAINING) {
				// The old value is kept so both the unlock check and the save check compare
				// against it.
				int oldData = Achivements[achivement];			
				int minData = this.GetAchivement(achivement).minimumPoint;
				
				// Lower submissions never reduce the stored value.
				Achivements[achivement] = Math.Max(Achivements[achivement],value);
	
				// The popup fires only on the call that crosses the threshold from below, and only
				// when show is set, so later calls past the threshold stay silent.
				if (Achivements[achivement]>=minData && oldData<minData && show) {
					
					string s= achivement+"_Achivement";
					// Loads a sprite named by the id plus _Achivement from Resources and triggers
					// the New animation. GameObject.Find returns null if no active object named
					// NewAchivement exists, so this path expects one in the scene.
					GameObject.Find("NewAchivement").GetComponent<SpriteRenderer>().sprite=Resources.Load(s,typeof(Sprite)) as Sprite;
					GameObject.Find("NewAchivement").GetComponent<Animator>().SetTrigger("New");
				}
				// Saves only when the stored value actually changed.
				if (Achivements[achivement]!=oldData) _Save.Save();
			}
		}
		/// <summary>
		/// Shorthand that always shows the unlock popup.
		/// </summary>
		public void SetAchivementValue(int achivement, int value) {
			this.SetAchivementValue(achivement, value,true);
		}

		/// <summary>
		/// Writes under the keys the serialization constructor reads; achivementTemps is not
		/// stored.
		/// </summary>
		public void GetObjectData (SerializationInfo info, StreamingContext ctxt)
		{
			for (int i=0;i<enemies.Length;i++) {
				info.AddValue("enemies_"+i,enemies[i]);
			}
			for (int i=0;i<otherDatas.Length;i++) {
				info.AddValue("tutorials_"+i,otherDatas[i]);
			}
			for (int i=0;i<achivements.Length;i++) {
				info.AddValue("achivements_"+i,achivements[i]);
			}
			info.AddValue("bossKilled",bossKilled);
			info.AddValue("paused",paused);
		}
	}
