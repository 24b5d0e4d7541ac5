using UnityEngine;

public abstract class Spell : MonoBehaviour {

    public const int NO_TYPE = 0;
    public const int MECHANIC_DAMAGE = 1;
    public const int FIRE_DAMAGE = 2;
    public const int WATER_DAMAGE = 3;
    public const int POISON_DAMAGE = 4;

	/// <summary>
	/// Routes a spell type code to its effect; codes with no case do nothing beyond the achievement
	/// update.
	/// </summary>
	public static void NewSpell(int type, float val, float value) {
		_Save.saveData.CurrentGameHistory.SetAchivementValue(7, (int)val);

		switch(type) {
		case Spell.MECHANIC_DAMAGE:
			GameObject.Find("FireBall").GetComponent<FireBall>().NewFireBall(val, value);
			_Save.saveData.CurrentGameHistory.IncreaseAchivementValue(1, 1);
			break;
		case Spell.NO_TYPE:
			// The coroutine runs on GamePlace.dummy so it does not depend on a spell object being
			// active.
			GamePlace.dummy.StartCoroutine(WaterCannon.StartWaterCannon(val, value));
			break;
		case 6:
			Water.NewSpell(val);
			break;
		case Spell.FIRE_DAMAGE:
			GameObject.Find("EarthSpike").GetComponent<EarthSpikes>().NewEarthSpikesSpell(val, value);
			break;
		case 4:
			GameObject.Find("LifeUp").GetComponent<LifeUp>().WizardLifeUp(val, value);
			break;
		case 5:
			GamePlace.dummy.StartCoroutine(SwordCut.Cut(value, (int)val));
			break;
		case 3:
			Wind.NewWind(val);
			break;
		case 7:
			GameObject.Find("Lightning").GetComponent<Lightning>().NewLightningSpell(val, value);
			_Save.saveData.CurrentGameHistory.SetAchivementValue(6, (int)val);
			break;
		case 14:
			// Type codes are matched as raw numbers here; the named constants cover only some of
			// them.
			GameObject.Find("Freeze").GetComponent<Freeze>().NewFreese(val);
			break;
		case 9:
			GameObject.Find("Poison").GetComponent<Poison>().NewPoison(val);
			break;
		case 10:
			Wizard.ShieldUp(value);
			break;
        case 8:
            GamePlace.dummy.StartCoroutine(Hypnosis.StartHypno(val, value));
            break;
        case 11:
            SummonGuardian.Summon(val, value);
            break;
		case 15:
			Wizard.StartSerenity(val, value);
			break;
		case 13:
			Mud.MudSpell(val);
			break;
		case 12:
			GameObject.Find("Phoenix").GetComponent<Phoenix>().NewPhoenix((int)val, value, GamePlace.MarkerPosition);
			break;
		}
	}
}
