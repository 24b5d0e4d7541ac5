/*
 * Swings the wizard's weapon once. At level 2 it also starts BladeDance. A sound plays after 0.15
 * s, and after another 0.15 s each living enemy within reach takes damage.
 */
using UnityEngine;
using System.Collections;

public class SwordCut : Effect {

	static bool star1;
	static bool star2;

    public static IEnumerator Cut(float bigValue, int smallValue) {
		star1 = _Save.saveData.CurrentEvolution.upgrades[Evolution.WEAPON] >= 1;
		star2 = _Save.saveData.CurrentEvolution.upgrades[Evolution.WEAPON] == 2;

		if(star2) {
			BladeDance.Dance(bigValue);
		}
		
		yield return new WaitForSeconds(0.15f);

		bool enemyMissed = true;

		if(_Save.saveData.CurrentEvolution.currentWeapon != 4) {
			GameObject.Find("BattleSwordSound1").GetComponent<AudioSource>().Play();
		}
		else {
			GameObject.Find("BlastSound1").GetComponent<AudioSource>().Play();
		}

		yield return new WaitForSeconds(0.15f);

        // Reach is 55 pixels plus Wizard.Range, with 30 pixels more at level 1.
        float enemyMinPosition = GamePlace.PixelToLength(55f + Wizard.Range);
        enemyMinPosition += GamePlace.PixelToLength(star1 ? 30 : 0);

        for(int i = 0; i < enemyList.Length; i++) {
			if((enemyList[i].Position <= enemyMinPosition) 
					&& (enemyList[i].BackPosition > GamePlace.PixelToLength(40f)) && enemyList[i].actualHP > 0f) {

				// Damage scales with 1/Position, so an enemy at 0.5 takes twice what one at 1.0
				// takes.
				enemyList[i].Atacked(Spell.MECHANIC_DAMAGE, 1f / enemyList[i].Position * bigValue * Wizard.Strength*0.02f);
				enemyMissed = false;
			}
		}

		// ACHI_THE_BAD_GUY counts swings with weapon 4 that hit nothing.
		if(enemyMissed && _Save.saveData.CurrentEvolution.currentWeapon == 4) {
			_Save.saveData.CurrentGameHistory.IncreaseAchivementValue(GameHistory.ACHI_THE_BAD_GUY,1);
		}
	}
}
