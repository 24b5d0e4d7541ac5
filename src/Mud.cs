/*
 * Raises a mud layer whose duration builds up from casts in a shared static seconds pool. Each
 * Fresh spends the elapsed time from the pool, moves the height toward a target set by the time
 * left, and publishes the static slow factor. Restart, or running out of time, hides the mud.
 */
using UnityEngine;

public class Mud : Effect {

	static float height;
	static float seconds;
	public static float slower;

	static bool star1;
	static bool star2;

	void Start() {
		seconds = 0f;
		slower = 1f;
	}

	public static void Restart() {
		height = 0f;
		seconds = 0f;
		slower = 1f;
		GameObject.Find("Mud").GetComponent<Mud>().Alive = false;
	}

	public static void MudSpell(float smallValue) {
		star1 = _Save.saveData.CurrentEvolution.upgrades[Evolution.MUD] >= 1;
		star2 = _Save.saveData.CurrentEvolution.upgrades[Evolution.MUD] == 2;

		// Casts stack: a cast of 10 adds 14 seconds, or 18.2 at level 1.
		seconds += smallValue * 1.4f * (star1 ? 1.3f : 1f);
		GameObject.Find("Mud").GetComponent<Mud>().Alive = true;
	}

	protected override void Fresh() {
		if(seconds > 0f) {
			float per_seconds = (float)lastFreshTimeSpan.TotalSeconds;

			seconds = Mathf.Max(seconds - per_seconds, 0f);
			float maxHeight = Mathf.Min(Mathf.Sqrt(seconds) * 3f, 10f);
			// Height rises by at most 3 per second but drops at once when the target falls. For
			// example, 4 seconds left give a target of 6.
			float height_plus = Mathf.Min(maxHeight - height, (float)(lastFreshTimeSpan.TotalSeconds) * 3f);
			height += height_plus;

			if(height == 0f) {
				Alive = false;
			}

			transform.localScale = new Vector3(5.5f, height/6f, 1f);

			float normal_slower = star2 ? 0.4f : 0.5f;

			// At height 1 or below the factor is 1; above that it falls toward 0.5 (0.4 at level
			// 2). Height 6 gives 0.5 + 0.5/6, about 0.58.
			slower = normal_slower + (1f - normal_slower) / Mathf.Max(1f, height);
		}
	}

	bool Alive {
		set {
			GameObject.Find("Mud").GetComponent<EasySprite_Jelly>().enabled = value;
			GameObject.Find("Mud").renderer.enabled = value;
			GameObject.Find("MudTop").renderer.enabled = value;
			this.alive = value;
		}
	}
}
