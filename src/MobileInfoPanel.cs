/*
 * Shows a battery bar and a four-digit clock on a panel, and hides the whole panel when the
 * battery cannot be read or the saved showInfo flag is off. Start looks up the sprite objects by
 * name into static fields and may clear showInfo in the save data. Update then calls FreshPanel on
 * every 250th frame, which rescales and tints the bar and swaps in the digit sprites.
 */
using UnityEngine;
using System;

public class MobileInfoPanel : MonoBehaviour
{
	public static GameObject battery = null;
	public static GameObject hour1;
	public static GameObject hour2;
	public static GameObject minute1;
	public static GameObject minute2;
	public static GameObject pause;
	/// <summary>
	/// Frame counter; it starts at 0, so the very first Update already refreshes the panel.
	/// </summary>
	int updates = 0;
	
	void Start ()
	{
		battery = GameObject.Find("battery");
		hour1 = GameObject.Find("hour1");
		hour2 = GameObject.Find("hour2");
		minute1 = GameObject.Find("minute1");
		minute2 = GameObject.Find("minute2");
		try
		{
		pause = GameObject.Find("pauseButton");
		}
		catch
		{}
		
		float batteryValue = PlatformDependent.GetBattery(); //0%-100% - >>> 0-1
		
		if(batteryValue <= 0) //there is no info or some bugs...
		{
			_Save.saveData.showInfo = false;
		}
		
		BELNODORObject.SetEnableWidthChildren(gameObject, _Save.saveData.showInfo);
		
		if(_Save.saveData.showInfo && pause != null)
		{
			pause.transform.localPosition = new Vector3(3.37f, 0.385f, -5);
		}
		
		//remove onceuser doesnt need to know this any more
		if(pause != null && (_Save.saveData.CurrentGameHistory.paused > 10) )
		{
			pause.renderer.enabled = false;
		}
		
	}
	
	void Update()
	{
		if(updates % 250 == 0)
		{
			FreshPanel();
		}
		updates++;
	}
	
	
	public void FreshPanel()
	{
		float batteryValue = PlatformDependent.GetBattery(); //0%-100% - >>> 0-1
		
		if(_Save.saveData.showInfo)
		{
			BELNODORObject.SetEnableWidthChildren(gameObject, true);
			
			// A negative reading, which is how GetBattery reports unknown, is drawn as a full bar.
			// Exactly 0 stays 0 and gives an empty red bar, since anything at or below 0.2 turns
			// red.
			if(batteryValue < 0) //some error
				batteryValue = 1;
			
			battery.transform.localScale = new Vector3(batteryValue, 1, 1);
			battery.GetComponent<SpriteRenderer>().color = batteryValue>0.2f ? new Color(1,1,1) : new Color(1,0,0);
			
			//clock...
			hour1.GetComponent<SpriteRenderer>().sprite = Resources.Load("clock"+(DateTime.Now.Hour/10).ToString(), typeof(Sprite)) as Sprite;
			// Each digit picks a sprite named clock plus one digit; at 14:07 the four loads are
			// clock1, clock4, clock0 and clock7.
			hour2.GetComponent<SpriteRenderer>().sprite = Resources.Load("clock"+(DateTime.Now.Hour%10).ToString(), typeof(Sprite)) as Sprite;
			minute1.GetComponent<SpriteRenderer>().sprite = Resources.Load("clock"+(DateTime.Now.Minute/10).ToString(), typeof(Sprite)) as Sprite;
			minute2.GetComponent<SpriteRenderer>().sprite = Resources.Load("clock"+(DateTime.Now.Minute%10).ToString(), typeof(Sprite)) as Sprite;
		}
		else
		{
			BELNODORObject.SetEnableWidthChildren(gameObject, false);
		}
		
		
		
	}
	
}
