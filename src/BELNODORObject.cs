/*
 * On the first Start, works out how much the game area is letterboxed when the screen is taller
 * than sideRate allows, and keeps the offsets in static fields shared by every instance.
 * getScreenSpace and setScreenSpace shift y by that offset in opposite directions. Static helpers
 * toggle renderers and colliders through a hierarchy, map values linearly and load scenes.
 */
using System;
using UnityEngine;

public class BELNODORObject:Object2D
{
	/// <summary>
	/// 画面比率
	/// </summary>
	public const float sideRate=0.625f;

	/// <summary>
	/// Special damage of a unit, as the damage type ids Person.Atacked switches on (2 fire, 4 poison,
	/// any other id is not mitigated).
	/// </summary>
	public enum SpecialDmageType { FIRE = 2, SPIDER = 4, RAT = 5 }

	protected static float screenWidth,screenHeight;
	protected static float orthographicWidth,orthographicHeight;
	protected static float gameOffsetOrtographic=0.0f;
	protected static float gameOffset=0.0f;

	private static bool setted=false;

	public static float ScreenHeight
	{
		get
		{
			
			// Caps the height at two thirds of the width. For example, 1000 wide and 800 tall
			// gives 0.8, which is above 0.667, so 666.7 is returned.
			float h=Screen.height,w=Screen.width;
			float rate=2/3.0f;
			if( h/w>rate)
			{
				h=Screen.width*rate;
			}
		return h;
		}
	}

	public static float OrtographicHeight
	{
		get
		{
			
			Camera cam=Camera.main;
			float w=Screen.width,h=Screen.height;
			float size=cam.orthographicSize;
			float rate=2/3.0f;
			if( h/w>rate)
			{
				h=Screen.width*rate;
				size*=h/Screen.height;
			}
			return size;
		}
	}
	
	public static void LoadScene(string s)
	{
		Application.LoadLevel(s);
	}
	protected void Start()
	{
		// setted is private and never reset in this class, so only the first instance to start
		// fills the shared fields.
		if (!setted)
		{
			Camera cam = Camera.main;
			screenWidth = Screen.width;
			screenHeight = Screen.height;
			orthographicHeight = cam.orthographicSize;
			orthographicWidth = orthographicHeight * cam.aspect;
			if (screenHeight / screenWidth > sideRate)
			{
				// Example: 1000 by 800 gives 0.8 > 0.625, so rate is 0.78125, gameOffset is 87.5
				// pixels, the game height is 625 pixels and the orthographic offset is 0.109375 of
				// the camera size.
				float rate = sideRate / (screenHeight / screenWidth);
				gameOffset = Screen.height * (1.0f - rate) / 2.0f;
				screenHeight = Screen.height - gameOffset * 2.0f;
				gameOffsetOrtographic = cam.orthographicSize * (1.0f - screenHeight / Screen.height) / 2.0f;
				orthographicHeight = cam.orthographicSize;
				orthographicWidth = orthographicHeight * cam.aspect;
			}
			setted = true;
		}
	}
	/// <summary>
	/// Declared with "new", so this runs only when called through a BELNODORObject reference, not
	/// an Object2D one.
	/// </summary>
	public new Rect getScreenSpace()
	{
		// Without letterboxing nothing is shifted. Otherwise y is reduced by gameOffset, which
		// undoes the shift setScreenSpace adds.
		if( gameOffset==0.0f)
		{
			return base.getScreenSpace();
		}
		float x=base.getScreenSpace().x;
		float y=base.getScreenSpace().y-gameOffset;
		float width=base.getScreenSpace().width;
		float height=base.getScreenSpace().height;
		return new Rect(x,y,width,height);
	}

	public new void setScreenSpace(Rect rect)
	{
		if( gameOffset==0.0f)
		{
			base.setScreenSpace(rect);
			return;
		}
		float x=rect.x;
		float y=rect.y+gameOffset;
		float width=rect.width;
		float height=rect.height;
		base.setScreenSpace(new Rect(x,y,width,height));
	}

	public void setScreenSpace(float x,float y,float width,float height)
	{
		setScreenSpace(new Rect(x,y,width,height));
	}

	public static void SetEnable(GameObject go,bool b)
	{
		// Each component sits in its own try, so when one is missing the exception is swallowed
		// and the rest are still set.
		try
		{
			go.GetComponent<SpriteRenderer>().enabled=b;
		}
		catch( Exception e)
		{
		}

		try
		{
			go.GetComponent<MeshRenderer>().enabled=b;
		}
		catch( Exception e)
		{
		}
		
		try
		{
			go.GetComponent<BoxCollider2D>().enabled=b;
		}
		catch( Exception e)
		{
		}
		
		try
		{
			go.GetComponent<CircleCollider2D>().enabled=b;
		}
		catch( Exception e)
		{
		}
	}
	public static void SetEnableWidthChildren(GameObject go,bool b)
	{
		SetEnable(go,b);
		foreach( Transform child in go.transform)
		{
			SetEnableWidthChildren(child.gameObject,b);
		}
	}
	public void SetEnableWidthChildren(bool b)
	{
		SetEnable(gameObject,b);
		foreach( Transform child in gameObject.transform)
		{
			SetEnableWidthChildren(child.gameObject,b);
		}
	}

	/// <summary>
	/// Maps input from minIn..maxIn onto minOut..maxOut without clamping. For example, 5 on 0..10
	/// mapped to 100..200 gives 150.
	/// </summary>
	public static float LinearFuction(float input,float minIn,float maxIn,float minOut,float maxOut)
	{
		return(input-minIn)*(maxOut-minOut)/(maxIn-minIn)+minOut;
	}

	public void PlaySound(int n)
	{
		Sounds.PlaySound(n);
	}
}
