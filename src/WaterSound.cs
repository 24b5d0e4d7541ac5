/*
 * Plays one looping water sound whose volume follows the strongest live Water or WaterCannon
 * effect, and pauses it when none exist or the game is paused.
 */
using UnityEngine;

public class WaterSound : MonoBehaviour {

	AudioSource auds;
	void Start () {
		auds = GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
		Water[] waters = GamePlace.effects.transform.GetComponentsInChildren<Water>();
		WaterCannon[] waterCannons = GamePlace.effects.transform.GetComponentsInChildren<WaterCannon>();
		if (waters.Length > 0 || waterCannons.Length > 0)
		{
			if (GamePlace.Pause == false)
			{
				float waterMax = -0.2f;

				foreach (Water water in waters)
				{
					// Each Water fades in over its first second. The maximum starts at -0.2, so
					// with no Water the shift and scale below give 0; a height of 0.15 after 1 s
					// maps to (0.15 + 0.2) / 0.35 = 1.
					float waterLiveSeed = water.actualHeight;
					waterLiveSeed -= Mathf.Max(0, 1 - (float)water.age.TotalSeconds);
					waterMax = waterLiveSeed > waterMax ? waterLiveSeed : waterMax;
				}
				waterMax += 0.2f;
				waterMax /= 0.35f;
				waterMax = waterMax > 1 ? 1 : waterMax;				

				foreach (WaterCannon waterCannon in waterCannons)
				{
					// Cannons are compared after that scaling, at half their jet length.
					float waterLiveSeed = waterCannon.actualLength * 0.5f;
					waterMax = waterLiveSeed > waterMax ? waterLiveSeed : waterMax;
				}

				auds.volume = _Save.saveData.Sounds * waterMax;
				if (auds.isPlaying == false)
				{
					auds.Play();
				}
			}
			else
			{
				if (auds.isPlaying == true)
				{
					auds.Pause();
				}
			}

		}
		else
		{
			if (auds.isPlaying == true)
			{
				auds.Pause();
			}									
		}
	}
}
