/*
 * Sets one looping wind sound to the loudest live Wind's volume, capped at 1 and scaled by the
 * sound setting, and pauses it when no Wind exists or the game is paused.
 */
using UnityEngine;

public class WindSound : MonoBehaviour 
{
	AudioSource auds;
	void Start () 
	{
		auds = GetComponent<AudioSource>();
	}
	
	void Update () 
	{
		Wind[] windarray = GamePlace.effects.transform.GetComponentsInChildren<Wind>();
		if (windarray.Length > 0 && GamePlace.Pause == false)
		{
			// Starting at 0 keeps a negative Wind volume from pushing the result below silence.
			float windvalue = 0;
			foreach (Wind wind in windarray)
			{
				float ww = wind.volume;
				windvalue = ww > windvalue ? ww : windvalue;

			}
			windvalue = windvalue > 1 ? 1 : windvalue;

			auds.volume = _Save.saveData.Sounds * windvalue;
			if (auds.isPlaying  == false)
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
}
