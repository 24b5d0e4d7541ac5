using System;
using System.Linq;
using UnityEngine;
public class Weapon : MonoBehaviour {
	private float distance;
	private DateTime strikeTime;
	public void Strike() {
		// Without the weapon upgrade a strike is ignored and the weapon does not move.
		if (_Save.saveData.CurrentEvolution.upgrades[Evolution.WEAPON] >= 1) {
			strikeTime = DateTime.Now;
			distance = 1f;
		}
	}
	void Update() {
		if (distance != 0) {
			// distance stays at 0.3 for the first 0.6 s, then falls to 0 at 1.5 s, and updates
			// stop once it reaches 0.
			distance = Mathf.Max(Mathf.Min(0.5f - (float) (DateTime.Now - strikeTime).TotalSeconds / 3f, 0.3f), 0f);
			Wizard.Weapons.transform.localPosition = new Vector3(distance, 0, -4f);
		}
	}
}
