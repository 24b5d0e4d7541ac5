/*
 * Casts a chain lightning bolt along the lane. NewLightningSpell reads the upgrade flags and
 * starts StartSpell, which waits briefly and then runs DoLightning with a new list of struck enemy
 * IDs. DoLightning spawns a start flash and a cropped bolt, and moves the bolt's front forward
 * until it strikes one enemy or runs out of lane. It then damages that enemy and stops it for a
 * while. When upgraded, each strike can start another DoLightning from the struck enemy at reduced
 * power, and every fork shares the same ID list so that no enemy is chosen twice in one cast.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Lightning : Effect {

	/// <summary>
	/// Animator power level from 1 to 3, recomputed in each DoLightning from the current chain
	/// strength.
	/// </summary>
	private int size;

	static bool star1;
	static bool star2;

	public void NewLightningSpell(float val, float value) {
		// Upgrade level 1 enables forking and level 2 makes forks stronger; the flags are
		// static, so a newer cast changes them for chains already running.
		star1 = _Save.saveData.CurrentEvolution.upgrades[Evolution.LIGHTNING] >= 1;
		star2 = _Save.saveData.CurrentEvolution.upgrades[Evolution.LIGHTNING] == 2;
		StartCoroutine(GameObject.Find("Lightning").GetComponent<Lightning>().StartSpell(val, value));
	}
	public IEnumerator StartSpell(float val, float value) {
		alive = true;
		yield return new WaitForSeconds(0.31f);
		List<int> PersonIDs = new List<int>();
		StartCoroutine(DoLightning(0f, val, value, PersonIDs));
	}
	private IEnumerator DoLightning(float posBegin, float val, float value, List<int> PersonIDs) {
		GetComponent<CorpEffect>().enabled = true;
		// Integer division, then a clamp: val 7 gives 2, val 2 gives 0 and is raised to 1, and val
		// 12 gives 4 and is capped at 3.
		size = Mathf.Max(1, Mathf.Min(3, (int)val / 3));
		Vector3 scale = new Vector3(1f,1f,1f);
		float position = posBegin;

		GameObject lightningBeginInstance = GamePlace.NewPrefabInstance(GameObject.Find("LightningBegin"));
		lightningBeginInstance.transform.parent = effects.transform;
		lightningBeginInstance.transform.localScale = scale;
		lightningBeginInstance.transform.localPosition = new Vector3(Mathf.Max(0.45f, position) + 0.1f, 0.175f, -1f);
		lightningBeginInstance.GetComponent<Animator>().SetTrigger("Start");

		yield return new WaitForSeconds(0.15f);

		GameObject lightningInstance = GamePlace.NewPrefabInstance(this.gameObject);
		lightningInstance.transform.parent = effects.transform;
		lightningInstance.transform.localScale = scale;
		lightningInstance.transform.localPosition = new Vector3(0.55f, 0.03f, 0f);
		lightningInstance.GetComponent<CorpEffect>().borderLeft = true;
		lightningInstance.GetComponent<CorpEffect>().borderRight = true;
		lightningInstance.GetComponent<Animator>().SetInteger("Power", size);
		lightningInstance.GetComponent<Animator>().SetTrigger("Start");

		CorpEffect corp = lightningInstance.GetComponent<CorpEffect>();

		// The crop's left edge stays at the origin while its right edge follows the front, so the
		// bolt grows.
		corp.left = Mathf.Max(0.45f, position) + 0.1f;
		bool end = false;

		Person selected = null;

		// The front moves 0.2 per 0.02 s step, and the search stops past 3.6.
		while(position < 3.6f && !end) {
			position += 0.2f;
			corp.right = position;

			float minPos = 1000f;

			for(int i = 0; i < enemyList.Length; i++) {
				bool had = PersonIDs.Contains(enemyList[i].ID);
				// Only enemies the bolt front has passed count, the nearest one wins, and state DEATH,
				// non-shockable and high-floating enemies are skipped; only the one struck is added
				// to the list.
				if(!had && position > enemyList[i].Position && minPos > enemyList[i].Position && enemyList[i].BackPosition > 0.35f &&
						enemyList[i].State != Person.DEATH && enemyList[i].ability.shockable && enemyList[i].ability.floating < 20) {

						selected = enemyList[i];
						// Because Position minus 0.1 is stored, a later enemy replaces the pick
						// only if it is more than 0.1 nearer.
						minPos = enemyList[i].Position - 0.1f;
				}
				while(GamePlace.Pause) {
					yield return new WaitForSeconds(0.01f);
				}
			}
			if(selected != null) {
				PersonIDs.Add(selected.ID);
				bool shielded = selected.Type == Person.VIKING_GUARDIAN;
				position = selected.Position;
				corp.right = position + 0.2f;

				GameObject lightningEndInstance = GamePlace.NewPrefabInstance(GameObject.Find("LightningEnd"));
				lightningEndInstance.transform.parent = effects.transform;
				lightningEndInstance.transform.localPosition = new Vector3(position + 0.1f, 0f, -1f);
				lightningEndInstance.transform.localScale = scale;

				lightningEndInstance.GetComponent<Animator>().SetTrigger("Start");

				// A BOMBER_MAN is never stopped or restarted around the strike.
				if(selected.Type != Person.BOMBER_MAN) {
					selected.StopPerson();
				}

				// The shield bearer (the viking chief) takes only a fifth of the damage and also stops the chain below.
				selected.Atacked(Spell.FIRE_DAMAGE, 0.04f * value * Wizard.Magic * (shielded ? 0.2f : 1f));
				Stage.Tutorial(TutorialEvent.LIGHTNING_STRIKE, null);

				// Chain strength decays at each strike. At level 2, val 10 forks at 5 and then
				// 2.5, and 1.25 stops. At level 1, 10 becomes 3 and then 0.9, giving two strikes.
				// Without upgrades there is no fork.
				val = star1 ? (star2 ? val*0.5f : val*0.3f) : 0f;

				// Fork damage falls to 40 percent at each step: value, then 0.4 value, then 0.16
				// value.
				value *= 0.4f;

				if(val >= 2f && !shielded) {
					StartCoroutine(DoLightning(position + 0.001f, val, value, PersonIDs));
				}

				// The struck enemy stays stopped for 0.75 s; end then leaves the loop after a
				// further 0.5 s.
				yield return new WaitForSeconds(0.75f);

				if(selected.Type != Person.BOMBER_MAN) {
					selected.StartPerson();
				}

				yield return new WaitForSeconds(0.5f);

				end = true;
			}
			yield return new WaitForSeconds(0.02f);
		}

		// About 0.59 s more of pause-aware waiting keeps the bolt visible before it is destroyed.
		for(int i = 1; i < 60; i++) {
			yield return new WaitForSeconds(0.01f);
			while(GamePlace.Pause) {
				yield return new WaitForSeconds(0.01f);
			}
		}
		Destroy(lightningInstance, 0f);
	}
}
