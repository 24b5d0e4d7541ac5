/*
 * Plays a 3, 2, 1, go countdown. StartCountDown sets countigDown, plays the reverse sound and
 * disables the Gameplace collider. Update then advances one step per interval, swapping sprite and
 * animation and playing a beep at rising pitch. The go step clears the flag, fades in
 * GamePlace.music1 over 0.2 s and starts the game.
 */
using System;
using UnityEngine;

public class CountDown:MonoBehaviour
{
	private System.DateTime begin;
	private SpriteRenderer spriteRenderer;
	public static bool countigDown=false;
	/// <summary>
	/// -1 keeps Update idle until StartCountDown sets 4. After the go step the count reaches 0 and
	/// Update stops again.
	/// </summary>
	private int count=-1;

	private void Start()
	{
		spriteRenderer=GetComponent<SpriteRenderer>();
	}

	/// <summary>
	/// カウントダウンスタート
	/// </summary>
	public void StartCountDown()
	{
		countigDown=true;
		begin=DateTime.Now;
		GameObject.Find("CountDownReverseSound").GetComponent<AudioSource>().Play();
		count=4;
		GameObject.Find("Gameplace").GetComponent<Collider2D>().enabled=false;
	}

	/// <summary>
	/// 時間を見て必要なら更新
	/// </summary>
	private void Update()
	{
		if(count>0)
		{
			// The whole time since the last step, so a late frame still moves the count on.
			float miliSecond=(float)(DateTime.Now-begin).TotalMilliseconds;
			if(miliSecond>400)
			{
				// The go step (count 1) needs over 800 ms instead of 400. For example, 600 ms
				// after 1 appears nothing happens, and go fires once 800 ms have passed.
				if(!(miliSecond<=800&&count<=1))
				{
					begin=DateTime.Now;
					switch(count)
					{
					case 4:
						spriteRenderer.sprite=Resources.Load("3",typeof(Sprite)) as Sprite;
						GetComponent<Animation>().Play("countdown");
						GameObject.Find("CountDownSound").GetComponent<AudioSource>().pitch=0.75f;
						GameObject.Find("CountDownSound").GetComponent<AudioSource>().Play();
						break;
					case 3:
						spriteRenderer.sprite=Resources.Load("2",typeof(Sprite)) as Sprite;
						GetComponent<Animation>().Play("countdown");
						GameObject.Find("CountDownSound").GetComponent<AudioSource>().pitch=1.1f;
						GameObject.Find("CountDownSound").GetComponent<AudioSource>().Play();
						break;
					case 2:
						spriteRenderer.sprite=Resources.Load("1",typeof(Sprite)) as Sprite;
						GetComponent<Animation>().Play("countdown");
						GameObject.Find("CountDownSound").GetComponent<AudioSource>().pitch=1.5f;
						GameObject.Find("CountDownSound").GetComponent<AudioSource>().Play();
						break;
					case 1:
						spriteRenderer.sprite=Resources.Load("go",typeof(Sprite)) as Sprite;
						GetComponent<Animation>().Play("go");
						countigDown=false;
						GameObject.Find("GongSound").GetComponent<AudioSource>().Play();
						Audio.FadeIn(GamePlace.music1,0.2f,false);
						GamePlace.StartGame();
						break;
					}
				    count--;
				}
			}
		}
	}
	
}
