/*
 * Runs the finale scene: Start sizes the main camera to the screen shape and places the Skip
 * object. Each Show method fades a named scene object and its children in, holds it, then fades it
 * out, with the fades timed by the wall clock. Any button release ends the scene by loading
 * MenuLoadScene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Finale:ButtonBar
{
	/// <summary>
	/// fadeInの時間(秒)
	/// </summary>
	private const float fadeInTime=2.0f;

	/// <summary>
	/// fadeOutの時間(秒)
	/// </summary>
	private const float fadeOutTime=1.0f;

	private void Start()
	{
		float default_cam_size=18.099415f;
		// BELNODORObject.screenHeight is the static letterboxed height, which is 0 until a
		// BELNODORObject has started. For example, 600 over a width of 1000 gives a size of about
		// 10.86.
		float cam_size=default_cam_size*(BELNODORObject.screenHeight/Screen.width);
		GameObject.Find("Main Camera").GetComponent<Camera>().orthographicSize=cam_size;
		// x sits 0.4 in from the base size. y is one unit below the bottom edge but never under
		// -11, so size 10.86 gives -11 and size 8 gives -9.
		GameObject.Find("Skip").transform.localPosition=new Vector3(default_cam_size-0.4f,
		                                                            Mathf.Max(-11.0f,-(cam_size+1.0f)),
		                                                            1.0f);
	}

	/// <summary>
	/// DYKを表示させる
	/// </summary>
	public void ShowBELNODOR()
	{
		StartCoroutine(ShowForTime(GameObject.Find("BELNODOR"),fadeInTime,fadeInTime,fadeOutTime));
	}

	/// <summary>
	/// BPEを表示させる
	/// </summary>
	public void ShowWELRAVIA()
	{
		StartCoroutine(ShowForTime(GameObject.Find("WELRAVIA"),fadeInTime,fadeInTime,fadeOutTime));
	}

	/// <summary>
	/// MCSを表示させる
	/// </summary>
	public void ShowBRANELOR()
	{
		StartCoroutine(ShowForTime(GameObject.Find("BRANELOR"),fadeInTime,fadeInTime,fadeOutTime));
	}

	/// <summary>
	/// STT(表彰状)を表示させる
	/// </summary>
	public void ShowSTT()
	{
		// STT is held for 5 s rather than for fadeInTime like the others.
		StartCoroutine(ShowForTime(GameObject.Find("STT"),fadeInTime,5.0f,fadeOutTime));
	}

	/// <summary>
	/// GameObjectを一定時間表示させた後に非表示にする
	/// </summary>
	/// <param name="go">GameObject</param>
	/// <param name="fadeInTime">Fade in time.</param>
	/// <param name="time">Showing time.</param>
	/// <param name="fadeOutTime">Fade out time.</param>
	private IEnumerator ShowForTime(GameObject go,float fadeInTime,float time,float fadeOutTime)
	{
		DateTime startTime=System.DateTime.Now;
		DateTime nowTime=startTime;
		
		// Alpha is elapsed time over fadeInTime, capped at 1. The test uses the previous pass's
		// clock, so the last pass always sets full alpha.
		while((nowTime-startTime).TotalSeconds<fadeInTime)
		{
			nowTime=DateTime.Now;
			float rate=Mathf.Min(1.0f,(float)(nowTime-startTime).TotalSeconds/fadeInTime);
			setAlphaWithChildren(go,rate);
			yield return new WaitForEndOfFrame();
		}

		yield return new WaitForSeconds(time);
		
		while((nowTime-startTime).TotalSeconds<fadeInTime+time+fadeOutTime)
		{
			nowTime=DateTime.Now;
			// Alpha falls with the time past fadeInTime plus time. For example, 0.5 s into a 1 s
			// fade-out gives 0.5, and whenever this loop runs its last pass leaves 0.
			float rate=Mathf.Min(1.0f,(float)(nowTime-startTime.AddSeconds(fadeInTime).AddSeconds(time)).TotalSeconds/fadeOutTime);
			setAlphaWithChildren(go,(1.0f-rate));
			yield return new WaitForEndOfFrame();
		}
	}

	/// <summary>
	/// 指定したGameObjectを透明にする
	/// </summary>
	/// <param name="go">GameObject.</param>
	/// <param name="rate">0で透明,1で表示</param>
	private void setAlphaWithChildren(GameObject go,float rate)
	{
		go.GetComponent<Renderer>().enabled=(rate!=0.0f);
		setAlpha(go,rate);
		foreach( Transform child in go.transform)
		{
			setAlphaWithChildren(child.gameObject,rate);
		}
	}

	/// <summary>
	/// 終了; メニューに戻る
	/// </summary>
	private void End()
	{
		LoadScene("MenuLoadScene");
	}


	/// <summary>
	/// GameObjectを透明にする
	/// </summary>
	/// <param name="go">GameObject.</param>
	/// <param name="rate">0で透明,1で表示</param>
	private void setAlpha(GameObject go,float rate)
	{
		try
		{
			// Sets the colour to white with the given alpha, replacing any tint. A missing
			// SpriteRenderer or TextMesh throws and is ignored, so either kind fades.
			go.GetComponent<SpriteRenderer>().color=new Color(1.0f,1.0f,1.0f,rate);
		}
		catch
		{
		}
		try
		{
			go.GetComponent<TextMesh>().color=new Color(1.0f,1.0f,1.0f,rate);
		}
		catch
		{
		}
	}

	/// <summary>
	/// 「Thank you」をかく
	/// </summary>
	public void WriteThanks()
	{
		GameObject.Find("ThankYou").GetComponent<Animator>().SetTrigger("start");
	}

	/// <summary>
	/// ボタンが押された時
	/// </summary>
	/// <param name="buttonName">Button name.</param>
	/// <param name="go">GameObject.</param>
	public override void ButtonUp (string buttonName, GameObject go)
	{
		End();
	}
}
