/*
 * Fades an AudioSource in or out on a coroutine started through the MonoBehaviour on a scene
 * object named Dummy, which must exist. Fading in climbs from 0 to the saved music volume and
 * starts playback. Fading out falls from the current volume and pauses the source at 0.
 */
using System;
using System.Collections;
using UnityEngine;


internal class Audio
{
	public static void FadeOut(AudioSource audio,float seconds,bool end)
	{
		GameObject.Find("Dummy").GetComponent<MonoBehaviour>().StartCoroutine(Audio.FadeCoroutine(audio,seconds,false,end));
	}

	public static void FadeIn(AudioSource audio,float seconds,bool continueing)
	{
		if( !continueing)
		{
			audio.time=0.0f;
		}
		GameObject.Find("Dummy").GetComponent<MonoBehaviour>().StartCoroutine(Audio.FadeCoroutine(audio,seconds,true,!continueing));
	}

	private static IEnumerator FadeCoroutine(AudioSource audio,float allSeconds,bool up,bool end)
	{
		if( up && end)
		{
			audio.time=0.0f;
		}
		float maxVolume=(up ? _Save.saveData.Music : audio.volume);
		float vol=(up ? 0.0f : maxVolume);
		
		DateTime startTime=DateTime.Now;

		yield return new WaitForSeconds(0.05f);
		if( up)
		{
			audio.volume=vol;
			audio.Play();

		}

		while( (up && vol<maxVolume) ||
		    (!up && vol>0.0f))
		{
			DateTime now=DateTime.Now;
			float seconds=(float)((now-startTime).TotalSeconds);
			// This is wall-clock progress, and the volume is then clamped to 0..max. For example,
			// 0.5 s into a 2 s fade-out from 0.8 gives rate 0.25 and volume 0.6.
			float rate=seconds/allSeconds;

			vol=(up ? maxVolume*rate : maxVolume*(1.0f-rate));
			if( vol<=0.0f)
			{
				vol=0.0f;
			}
			if( vol>=maxVolume)
			{
				vol=maxVolume;
			}

			audio.volume=vol;
			yield return new WaitForEndOfFrame();
		}
		if( !up && end)
		{
			audio.time=0.0f;
		}
		if( !up && vol==0.0f)
		{
			audio.Pause();
		}
	}
}
