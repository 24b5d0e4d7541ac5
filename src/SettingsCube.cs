/*
 * Drives a four-faced menu cube that the player spins by dragging vertically and selects by
 * tapping. Update integrates the spin speed with friction and a pull toward whole 90 degree stops.
 * ShowSprites then works out which quarter turn faces the viewer, which face sprites are drawn,
 * how bright they are, and a shine animation. The mouse handlers share clickPoint, rotated,
 * rotatedTemp and tempSpeed: a drag sets rotatedTemp and samples tempSpeed, release folds them
 * into rotated and speed, and a release without movement calls Click, which acts on the nearest
 * face.
 */
using UnityEngine;
using System;

public class SettingsCube : MonoBehaviour
{
	private SpriteRenderer exit;
	private SpriteRenderer shop;
	private SpriteRenderer slots;
	private SpriteRenderer settings;
	private SpriteRenderer choosen1;
	private SpriteRenderer choosen2;
	private SpriteRenderer choosen3;
	private DateTime lastUpdate;
	
	private float rotated;
	private float rotatedTemp;
	private Vector3 clickPoint;
	private float firstPoint;
	private float curPoint;
	private float lastDragPoint;
	private DateTime lastDragTime;
	private float tempSpeed;
	
	private float speed;
	private int cubeState = 0;
	private int lastCubeState;
	
	private GameObject shining = null;
	int shiningNum = 0;
	
	/// <summary>
	/// Hides Component.transform, so every transform use in this class moves the RotatingLeftCube
	/// object, while gameObject.transform in OnMouseUp still refers to this object.
	/// </summary>
	private new Transform transform;

	void Start ()
	{
		transform = GameObject.Find("RotatingLeftCube").transform;
		
		lastUpdate = DateTime.Now;
		
		this.rotated = 0;
		this.rotatedTemp = 0;
		this.speed = 0;
		// Starting at 1 means that while the cube rests in quarter 1, the scene's initial enabled
		// flags are kept until the quarter first changes.
		this.lastCubeState = 1;
		
		settings = GameObject.Find("settings").GetComponent<SpriteRenderer>();
		exit = GameObject.Find("exit").GetComponent<SpriteRenderer>();
		
		// Full saves use extra_gold as the shop face and hide full_game; demo saves do the
		// reverse.
		if(!_Save.saveData.isDemo)
		{
			GameObject.Find("full_game").GetComponent<SpriteRenderer>().enabled = false;
			shop = GameObject.Find("extra_gold").GetComponent<SpriteRenderer>();
		}
		else
		{
			shiningNum = 0;
			GameObject.Find("extra_gold").GetComponent<SpriteRenderer>().enabled = false;
			shop = GameObject.Find("full_game").GetComponent<SpriteRenderer>();
		}
		slots = GameObject.Find("change_slot").GetComponent<SpriteRenderer>();
		choosen1 = GameObject.Find("ChoosenGame1").GetComponent<SpriteRenderer>();
		choosen2 = GameObject.Find("ChoosenGame2").GetComponent<SpriteRenderer>();
		choosen3 = GameObject.Find("ChoosenGame3").GetComponent<SpriteRenderer>();
		
		switch(_Save.saveData.CurrentGame)
		{
			case 1:
				choosen1.enabled = true;
				break;
			case 2:
				choosen2.enabled = true;
				break;
			case 3:
				choosen3.enabled = true;
				break;
			}
			
		shining = GameObject.Find("CubeShining");
	}
	
	void ShowSprites()
	{
		float offs = rotated + rotatedTemp;
		
		// Brings offs into 0 to 360, e.g. -30 becomes 330, so each quarter maps to cubeState 1 to
		// 4.
		while(offs < 0)
			offs += 360;
		
		offs = offs % 360;
		
		if (offs < 90)
		{
			cubeState = 1;
		}
		else if (offs < 180)
		{
			cubeState = 2;
		}
		else if (offs < 270)
		{
			cubeState = 3;
		}
		else
		{
			cubeState = 4;
		}
		
		// The shine turns on only after more than 5 consecutive calls within 10 degrees of 90, and
		// turns off only outside 50 to 130, so small wobbles near the edge leave it as it is.
		if (offs > 80 && offs < 100)
		{
			shiningNum++;
			if(shiningNum > 5)
			{
				shining.GetComponent<Animator>().SetBool("in", true);
			}
		}
		else
		{
			shiningNum = 0;
			if (offs < 50 || offs > 130)
			{
				shining.GetComponent<Animator>().SetBool("in", false);
			}
		}
		
		float with;
		// Alpha of the chosen-slot markers: 1 at 180 degrees and 0 at 120 and 240.
		float choosenOffs = 1 - Mathf.Abs(offs - 180) / 60;
		
		switch(cubeState)
		{
			case 1:
				// Brightness ramps with the angle inside the quarter: 0.35 at its start and about
				// 1.0 at 38 degrees in.
				with = (offs % 90) / 58.499996f + 0.35f;
				shop.color = new Color(with, with, with, 1);
				break;
			case 2:
				with = ((offs - 90) % 90) / 58.499996f + 0.35f;
				slots.color = new Color(with, with, with, 1);
				choosen1.color = new Color(1,1,1, choosenOffs);
				choosen2.color = new Color(1,1,1, choosenOffs);
				choosen3.color = new Color(1,1,1, choosenOffs);
				break;
			case 3:
				with = ((offs - 180) % 90) / 58.499996f + 0.35f;
				settings.color = new Color(with, with, with, 1);
				choosen1.color = new Color(1,1,1, choosenOffs);
				choosen2.color = new Color(1,1,1, choosenOffs);
				choosen3.color = new Color(1,1,1, choosenOffs);
				break;
			case 4:
				with = (offs - 270) / 58.499996f + 0.35f;
				exit.color = new Color(with, with, with, 1);
				break;
		}
		
		
		
		if(cubeState != lastCubeState)
		{
			lastCubeState = cubeState;
			switch(cubeState)
			{
				// Each quarter shows the two faces bordering it, and resets some hidden faces'
				// tint to white.
				case 1:
					exit.enabled = true;
					shop.enabled = true;
					slots.enabled = false;
					settings.enabled = false;
					settings.color = new Color(1,1,1,1);
					slots.color = new Color(1,1,1,1);
					break;
				case 2:
					exit.enabled = false;
					shop.enabled = true;
					slots.enabled = true;
					settings.enabled = false;
					settings.color = new Color(1,1,1,1);
					exit.color = new Color(1,1,1,1);
					break;
				case 3:
					exit.enabled = false;
					shop.enabled = false;
					slots.enabled = true;
					settings.enabled = true;
					shop.color = new Color(1,1,1,1);
					exit.color = new Color(1,1,1,1);
					break;
				case 4:
					exit.enabled = true;
					shop.enabled = false;
					slots.enabled = false;
					settings.enabled = true;
					shop.color = new Color(1,1,1,1);
					break;
			}
		}
	}
	
	void Update()
	{
		DateTime nowTime = DateTime.Now;
		float msTime = (float)(nowTime - lastUpdate).TotalMilliseconds;
		
		if(msTime > 12)
		{
			lastUpdate = nowTime;
			
			// Capping the step at 100 ms stops a long frame gap from becoming one large jump.
			if(msTime > 100)
				msTime = 100;
			
			Vector3 angles = new Vector3(speed * msTime * 2.2f, 0, 0);
			transform.Rotate(angles);
			this.rotated += speed * msTime * 2.2f;
			
			float tSpeed = Mathf.Abs(speed);
			float s = (speed >= 0) ? 1 : -1;
			
			// Speed above 1 is capped without decay. Between 0.04 and 1 it is multiplied by (1 -
			// sqrt(speed)/100) per ms, so 0.25 loses about 8% over 16 ms. Below 0.04 it falls by a
			// factor of 0.8 per ms.
			if(tSpeed > 1)
				tSpeed = 1;
			else if(tSpeed > 0.04)
			{
				float acc = 1 - (Mathf.Sqrt(tSpeed) / 100);
				tSpeed *= Mathf.Pow(acc, msTime);
			}
			else
				tSpeed *= Mathf.Pow(0.8f, msTime);
			
			speed = tSpeed * s;
			
			// sin(4(45 + rotated)) equals -sin(4 rotated), so this pushes rotated back toward the
			// nearest multiple of 90 and away from the 45 degree midpoints, letting the cube
			// settle on a face.
			speed += Mathf.Sin((45 + rotated) * Mathf.Deg2Rad * 4) / 20;
			
			ShowSprites();
		}
	}
	
	void OnMouseDown()
	{
		clickPoint = Input.mousePosition;
		
		this.firstPoint = (Input.mousePosition.y / Screen.height);
		this.lastDragPoint = this.firstPoint;
		this.lastDragTime = DateTime.Now;
		this.tempSpeed = 0;
		
		transform.localScale = new Vector3(1.025f, 1.025f, 1.025f);
	}
	
	void OnMouseDrag()
	{
		// Moving more than 5 pixels from the press point cancels the tap and undoes the press
		// enlargement.
		if((clickPoint - Input.mousePosition).sqrMagnitude > 25)
		{
			clickPoint = new Vector3();
			transform.localScale = new Vector3(1f, 1f, 1f);
		}
		
		curPoint = (Input.mousePosition.y / Screen.height);
		if(curPoint != firstPoint)
		{
			speed = 0;
		}
		else
		{
			speed = speed * 0.9f;
		}
		
		// Dragging across the full screen height turns the cube 200 degrees, held in rotatedTemp
		// until release.
		float buf = (curPoint - firstPoint) * 200;
		
		transform.localEulerAngles = new Vector3(buf + rotated, 0, 0);
		rotatedTemp = buf;
		
		// Release velocity is sampled at most every 25 ms, as the change in normalized y per ms
		// times 50.
		if((DateTime.Now - lastDragTime).TotalMilliseconds > 25)
		{
			tempSpeed = (curPoint - lastDragPoint) / (float)(DateTime.Now - lastDragTime).TotalMilliseconds;
			tempSpeed *= 50;
			
			lastDragPoint = curPoint;
			lastDragTime = DateTime.Now;
		}
	}
	
	void OnMouseUp()
	{
		transform.localScale = new Vector3(1f, 1f, 1f);
		
		if((clickPoint - Input.mousePosition).sqrMagnitude <= 25)
		{
			var bCollider = GetComponent<BoxCollider2D>();
			float top    = gameObject.transform.localPosition.y;
			float height = bCollider.size.y * gameObject.transform.localScale.y;
			float point = Camera.main.ScreenToWorldPoint(Input.mousePosition).y;
			
			// Only taps within a fifth of the collider height above or below the object's y count,
			// i.e. its middle 40%.
			if( (point < (top + (height / 5))) && (point > (top - (height / 5))) )
			{
				// Click reads rotated before rotatedTemp is folded in below, which is small here
				// because a tap moved at most 5 pixels.
				Click();
			}
		}
		
		rotated += rotatedTemp;
		rotatedTemp = 0;
		curPoint = (Input.mousePosition.y / Screen.height);
		
		speed = tempSpeed;
	}

	void Click()
	{
		float offs = rotated;
		
		while(offs < 0)
			offs += 360;
		
		// Rounds to the nearest face: 100 degrees gives 145/90 + 1 = 2, and 330 gives 5, which
		// wraps to 1.
		int when = ((int)(offs % 360 + 45) / 90) + 1;
		
		if(when == 5)
			when = 1;
		
		// Face 1 saves and quits, 2 opens the shop dialog or the web shop in demo, 3 the slot
		// chooser, and 4 the settings.
		switch(when)
		{
			case 1:
				_Save.Save();
				Application.Quit();
				break;
			case 2:
				if(!_Save.saveData.isDemo)
				{
					GameObject.Find("Dialog").GetComponent<MenuBigDialog>().DialogSlideIn(2);
				}
				else
				{
					PlatformDependent.OpenWebShop();
				}
				break;
			case 3:
				GameObject.Find("Dialog").GetComponent<MenuBigDialog>().DialogSlideIn(MenuBigDialog.CHANGE_SLOT);
				break;
			case 4:
				GameObject.Find("Dialog").GetComponent<MenuBigDialog>().DialogSlideIn(MenuBigDialog.SETTINGS);
				break;
		}
	}
}
