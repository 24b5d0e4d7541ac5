/*
 * Sends a cast to its effect by spell type ID and records the cast strength for ACHI_OPPENHEIMER.
 * It also defines the damage type codes that effects pass to Atacked. Some spells are reached
 * through a scene object found by name and others through static methods. Coroutine spells run on
 * GamePlace.dummy. A type with no case only updates the achievement.
 */
using UnityEngine;

public abstract class Spell : MonoBehaviour {

    /// <summary>
    /// Damage type codes, passed to Atacked by Lightning, Phoenix, Smoke, SwordCut and Water.
    /// </summary>
    public const int NO_TYPE = 0;
    public const int MECHANIC_DAMAGE = 1;
    public const int FIRE_DAMAGE = 2;
    public const int WATER_DAMAGE = 3;
    public const int POISON_DAMAGE = 4;

	public static void NewSpell(int type, float val, float value) {
		// Records val truncated to an integer.
		_Save.saveData.CurrentGameHistory.SetAchivementValue(GameHistory.ACHI_OPPENHEIMER, (int)val);

		switch(type) {
		case Evolution.FIRE_BALL:
			GameObject.Find("FireBall").GetComponent<FireBall>().NewFireBall(val, value);
			_Save.saveData.CurrentGameHistory.IncreaseAchivementValue(GameHistory.ACHI_TIM, 1);
			break;
		case Evolution.WATER_CANNON:
			// A static coroutine needs a MonoBehaviour to run on, so GamePlace.dummy hosts it.
			GamePlace.dummy.StartCoroutine(WaterCannon.StartWaterCannon(val, value));
			break;
		case Evolution.WATER_DRAGON:
			Water.NewSpell(val);
			break;
		case Evolution.EARTH_SPIKES:
			GameObject.Find("EarthSpike").GetComponent<EarthSpikes>().NewEarthSpikesSpell(val, value);
			break;
		case Evolution.HEAL:
			GameObject.Find("LifeUp").GetComponent<LifeUp>().WizardLifeUp(val, value);
			break;
		case Evolution.WEAPON:
			GamePlace.dummy.StartCoroutine(SwordCut.Cut(value, (int)val));
			break;
		case Evolution.WIND:
			Wind.NewWind(val);
			break;
		case Evolution.LIGHTNING:
			GameObject.Find("Lightning").GetComponent<Lightning>().NewLightningSpell(val, value);
			_Save.saveData.CurrentGameHistory.SetAchivementValue(GameHistory.ACHI_THE_DOC, (int)val);
			break;
		case Evolution.FREEZE:
			GameObject.Find("Freeze").GetComponent<Freeze>().NewFreese(val);
			break;
		case Evolution.POISON:
			GameObject.Find("Poison").GetComponent<Poison>().NewPoison(val);
			break;
		case Evolution.SHIELD:
			Wizard.ShieldUp(value);
			break;
        case Evolution.HYPNOSIS:
            GamePlace.dummy.StartCoroutine(Hypnosis.StartHypno(val, value));
            break;
        case Evolution.GOLEM_SPELL:
            SummonGuardian.Summon(val, value);
            break;
		case Evolution.SERENITY:
			Wizard.StartSerenity(val, value);
			break;
		case Evolution.MUD:
			Mud.MudSpell(val);
			break;
		case Evolution.PHOENIX:
			// The phoenix appears at the current marker position.
			GameObject.Find("Phoenix").GetComponent<Phoenix>().NewPhoenix((int)val, value, GamePlace.MarkerPosition);
			break;
		}
	}
}
