/*
 * Drives the level-select cube. A drag, an arrow button or leftover speed turns RotatingRightCube
 * around Y, and each face at a multiple of 90 degrees stands for one level. The committed angle
 * lives in rotated and the uncommitted drag offset in rotatedTemp, and their sum decides which
 * face is current. Update applies speed with decay and a pull toward the nearest face, clamps the
 * angle, then calls ShowSprites, which fades the level and coming-soon sprites, triggers the medal
 * and calls FreshSides when the face changes. ChangeMedal and the static I, Unlocked and
 * InDemoGame all round that sum to the nearest face index, counted from 0.
 */
using UnityEngine;
using System;

/*
 * Used: LevelSelect_MainMenu
 * What did: 	* A lot of graphics animations
 * 				* Rotation rules and physics.
 * 				* Medal sprite showing also.
 * */
public class LevelSelectCube : ButtonBar
{
	/// <summary>
	/// Level face sprites: lN is the playable image of level N and lNL its locked image; level 1
	/// has no locked image.
	/// </summary>
	private SpriteRenderer l1;
	private SpriteRenderer l2;
	private SpriteRenderer l2L;
	private SpriteRenderer l3;
	private SpriteRenderer l3L;
	private SpriteRenderer l4;
	private SpriteRenderer l4L;
	private SpriteRenderer l5;
	private SpriteRenderer l5L;
	private SpriteRenderer l6;
	private SpriteRenderer l6L;
	private SpriteRenderer l7;
	private SpriteRenderer l7L;
	private SpriteRenderer l8;
	private SpriteRenderer l8L;
	private SpriteRenderer l9;
	private SpriteRenderer l9L;
	private SpriteRenderer l10;
	private SpriteRenderer l10L;

	/// <summary>
	/// Coming-soon overlays, one per physical cube side; ShowSprites picks two of them from the
	/// face number modulo 4.
	/// </summary>
	private SpriteRenderer cs1;
	private SpriteRenderer cs2;
	private SpriteRenderer cs3;
	private SpriteRenderer cs4;

	/// <summary>
	/// Time of the last physics step in Update; steps follow wall-clock time, not frames.
	/// </summary>
	private DateTime lastUpdate;
	/// <summary>
	/// Committed rotation in degrees: 0 at the first level's face, plus 90 per level. It is static
	/// so I, Unlocked and InDemoGame can read it without an instance, and Update keeps it between
	/// -20 and 830.
	/// </summary>
	private static float rotated = 0f;
	/// <summary>
	/// Offset of a drag in progress; OnMouseUp adds it to rotated and resets it to 0.
	/// </summary>
	private static float rotatedTemp = 0f;
	private Vector3 clickPoint;
	/// <summary>
	/// Pointer positions are stored as minus x divided by screen height, so a drag scales with
	/// screen height and dragging left gives a positive offset.
	/// </summary>
	private float firstPoint;
	private float curPoint;
	private float lastDragPoint;
	private DateTime lastDragTime;
	/// <summary>
	/// Drag velocity sampled in OnMouseDrag and handed to speed on release; each step turns the
	/// cube by speed times 2.2 degrees per millisecond.
	/// </summary>
	private float tempSpeed;
	private float speed;

	/// <summary>
	/// Face number from ShowSprites: 0 below the first face, 1 to 10 for each 90-degree span from
	/// 0.
	/// </summary>
	private int cubeState;
	private int lastCubeState;

	/// <summary>
	/// Counts consecutive physics steps spent near a face; the medal slides in on the fourth.
	/// </summary>
	private int medalNum;
	
	/// <summary>
	/// Holds the RotatingRightCube's transform, not this component's own object, so every Rotate
	/// and localEulerAngles call in this class turns that cube.
	/// </summary>
	private Transform transform;

	void Start ()
	{
		transform = GameObject.Find ("RotatingRightCube").transform;
		lastUpdate = DateTime.Now;
		// Starts on the saved stage's face, e.g. selectedStage 3 gives 270 degrees, which
		// ShowSprites maps to face 4.
		rotated = _Save.saveData.CurrentStages.selectedStage * 90f;
		transform.Rotate (new Vector3 (0, rotated, 0));
		rotatedTemp = 0;
		speed = 0;

		// With lastCubeState at 1, the first ShowSprites calls FreshSides only when the cube
		// starts away from the first face.
		lastCubeState = 1;

		medalNum = 0;

		l1 = GameObject.Find ("level1").GetComponent<SpriteRenderer> ();

		l2 = GameObject.Find ("level2").GetComponent<SpriteRenderer> ();
		l2L = GameObject.Find ("level2_locked").GetComponent<SpriteRenderer> ();
		
		l3 = GameObject.Find ("level3").GetComponent<SpriteRenderer> ();
		l3L = GameObject.Find ("level3_locked").GetComponent<SpriteRenderer> ();

		l4 = GameObject.Find ("level4").GetComponent<SpriteRenderer> ();
		l4L = GameObject.Find ("level4_locked").GetComponent<SpriteRenderer> ();

		l5 = GameObject.Find ("level5").GetComponent<SpriteRenderer> ();
		l5L = GameObject.Find ("level5_locked").GetComponent<SpriteRenderer> ();

		l6 = GameObject.Find ("level6").GetComponent<SpriteRenderer> ();
		l6L = GameObject.Find ("level6_locked").GetComponent<SpriteRenderer> ();

		l7 = GameObject.Find ("level7").GetComponent<SpriteRenderer> ();
		l7L = GameObject.Find ("level7_locked").GetComponent<SpriteRenderer> ();

		l8 = GameObject.Find ("level8").GetComponent<SpriteRenderer> ();
		l8L = GameObject.Find ("level8_locked").GetComponent<SpriteRenderer> ();

		l9 = GameObject.Find ("level9").GetComponent<SpriteRenderer> ();
		l9L = GameObject.Find ("level9_locked").GetComponent<SpriteRenderer> ();

		l10 = GameObject.Find ("level10").GetComponent<SpriteRenderer> ();
		l10L = GameObject.Find ("level10_locked").GetComponent<SpriteRenderer> ();

		cs1 = GameObject.Find ("ComingSoon1").GetComponent<SpriteRenderer> ();
		cs2 = GameObject.Find ("ComingSoon2").GetComponent<SpriteRenderer> ();
		cs3 = GameObject.Find ("ComingSoon3").GetComponent<SpriteRenderer> ();
		cs4 = GameObject.Find ("ComingSoon4").GetComponent<SpriteRenderer> ();

		// Only the first four levels' sprites are hidden here; the rest keep their scene state
		// until FreshSides runs falseAll.
		l1.enabled = false;
		l2.enabled = false;
		l2L.enabled = false;
		l3.enabled = false;
		l3L.enabled = false;
		l4.enabled = false;
		l4L.enabled = false;
	}

	public override void ButtonUp (string buttonName, GameObject go)
	{
		go.transform.localScale = new Vector3 (1f, 1f, 1f);
		if (buttonName.Equals ("ArrowLeft")) {
			// An arrow release sets a starting speed of 0.55 either way, about 1.2 degrees per
			// millisecond, which Update then decays while the face pull settles the cube.
			speed = -0.55f;
		} else if (buttonName.Equals ("ArrowRight")) {
			speed = .55f;
		}
	}

	public override void ButtonDown (string buttonName, GameObject go)
	{
		go.transform.localScale = new Vector3 (.95f, .95f, .95f);
	}

	//this mega-function used to show sprites
	private void ShowSprites ()
	{
		// The sum includes the live drag offset, so sprites follow the pointer before release. At
		// 900 or more no branch matches and cubeState keeps its last value.
		float f = rotated + rotatedTemp;
		//текущее состояние куба
		if (f < 0) {
			cubeState = 0;
		} else if (f < 90) {
			cubeState = 1;
		} else if (f < 180) {
			cubeState = 2;
		} else if (f < 270) {
			cubeState = 3;
		} else if (f < 360) {
			cubeState = 4;
		} else if (f < 450) {
			cubeState = 5;
		} else if (f < 540) {
			cubeState = 6;
		} else if (f < 630) {
			cubeState = 7;
		} else if (f < 720) {
			cubeState = 8;
		} else if (f < 810) {
			cubeState = 9;
		} else if (f < 900) {
			cubeState = 10;
		}
		// True when f is within 30 degrees of a multiple of 90, e.g. f 100 gives 145 % 90 = 55. C#
		// keeps the sign of % for negative f, so f -10 gives 35 and still counts.
		if ((f + 45) % 90 > 15 && (f + 45) % 90 < 75) {
			// The animator is set to in only on the fourth step in a row, and set to false on
			// every step outside that band.
			medalNum++;
			if (medalNum >= 4) {
				if (medalNum == 4)
					GameObject.Find ("Medal").GetComponent<Animator> ().SetBool ("in", true);
			}
		} else {
			medalNum = 0;
			GameObject.Find ("Medal").GetComponent<Animator> ().SetBool ("in", false);
		}

		// count1 fades in the next face's sprites as f % 90 goes from 30 to 70, and count2 fades
		// out the current ones from 20 to 60. For example, f 135 gives 0.375 for both. Outside
		// those bounds the values fall below 0 or rise above 1.
		float count1 = (((f) % 90) - 30) / 40f;//0-1 - show sprites. <0 - hide left, >1 - show right.
		float count2 = ((90 - (f % 90)) - 30) / 40f;
		float c = 1f;
		// Maps faces to physical sides: faces 1, 5 and 9 use cs1 and cs2, faces 4 and 8 use cs4
		// and cs1. Face 0 gives -1 and falls into default.
		int n = (cubeState - 1) % 4;
		SpriteRenderer cs1T, cs2T;
		switch (n) {
		case 0:
			cs1T = this.cs1;
			cs2T = this.cs2;
			break;
		case 1:
			cs1T = this.cs2;
			cs2T = this.cs3;
			break;
		case 2:
			cs1T = this.cs3;
			cs2T = this.cs4;
			break;
		default:
			cs1T = this.cs4;
			cs2T = this.cs1;
			break;
		}
		// An overlay shows only outside the demo and beyond finishedLevels. cs1T covers the
		// current face and cs2T the next, with the same fades as the level sprites.
		bool cs1b = (cubeState > SaveData.finishedLevels) && !_Save.saveData.isDemo;
		bool cs2b = (cubeState + 1 > SaveData.finishedLevels) && !_Save.saveData.isDemo;

		cs1T.color = new Color (c, c, c, cs1b ? count2 : 0f);
		cs2T.color = new Color (c, c, c, cs2b ? count1 : 0f);
		// This sets alpha only; FreshSides decides whether each sprite is drawn at all. States 0
		// and 10 have no case, so their alphas are left unchanged.
		switch (cubeState) {
		case 1:
			l1.color = new Color (c, c, c, count2);
			l2L.color = new Color (c, c, c, count1);
			l2.color = new Color (c, c, c, count1);
			break;
		case 2:
			l2.color = new Color (c, c, c, count2); 
			l2L.color = new Color (c, c, c, count2);
			l3L.color = new Color (c, c, c, count1);
			l3.color = new Color (c, c, c, count1);
			break;
		case 3:
			l3L.color = new Color (c, c, c, count2);
			l3.color = new Color (c, c, c, count2);
			l4L.color = new Color (c, c, c, count1);
			l4.color = new Color (c, c, c, count1);
			break;
		case 4:
			l4L.color = new Color (c, c, c, count2);
			l4.color = new Color (c, c, c, count2);
			l5L.color = new Color (c, c, c, count1);
			l5.color = new Color (c, c, c, count1);
			break;
		case 5:
			l5L.color = new Color (c, c, c, count2);
			l5.color = new Color (c, c, c, count2);
			l6L.color = new Color (c, c, c, count1);
			l6.color = new Color (c, c, c, count1);
			break;
		case 6:
			l6L.color = new Color (c, c, c, count2);
			l6.color = new Color (c, c, c, count2);
			l7L.color = new Color (c, c, c, count1);
			l7.color = new Color (c, c, c, count1);
			break;
		case 7:
			l7L.color = new Color (c, c, c, count2);
			l7.color = new Color (c, c, c, count2);
			l8L.color = new Color (c, c, c, count1);
			l8.color = new Color (c, c, c, count1);
			break;
		case 8:
			l8L.color = new Color (c, c, c, count2);
			l8.color = new Color (c, c, c, count2);
			l9L.color = new Color (c, c, c, count1);
			l9.color = new Color (c, c, c, count1);
			break;
		case 9:
			l9L.color = new Color (c, c, c, count2);
			l9.color = new Color (c, c, c, count2);
			l10L.color = new Color (c, c, c, count1);
			l10.color = new Color (c, c, c, count1);
			break;
		}

		// Enabling is redone only when the face number changes, while alpha is set every step.
		if (cubeState != lastCubeState) {
			lastCubeState = cubeState;
			FreshSides ();
		}
	}
	
	/// <summary>
	/// Face k shows level k+1 as unlocked only when UnlockedStage &gt;= k; face 1 always shows
	/// level1, as does case 0 (at or just past the first face). Cases 0 and 10 do not call falseAll,
	/// so they only clear the neighbour they leave.
	/// </summary>
	private void FreshSides ()
	{
		switch (cubeState) {
		case 0:
			l1.enabled = true;
			l2.enabled = false;
			l2L.enabled = false;
			break;
		case 1:
			falseAll ();
			l1.enabled = true;
			
			if (_Save.saveData.CurrentStages.UnlockedStage < 1) {
				l2L.enabled = true;
			} else {
				l2.enabled = true;
			}
			break;
		case 2:
			
			falseAll ();
			if (_Save.saveData.CurrentStages.UnlockedStage < 1) {
				l2L.enabled = true;
			} else {
				l2.enabled = true;
			}
			if (_Save.saveData.CurrentStages.UnlockedStage < 2) {  
				l3L.enabled = true;
			} else {
				l3.enabled = true;
			}
			break;
		case 3:
			
			falseAll ();
			if (_Save.saveData.CurrentStages.UnlockedStage < 2) {
				l3L.enabled = true;
			} else {
				l3.enabled = true;
			}
			if (_Save.saveData.CurrentStages.UnlockedStage < 3) {
				l4L.enabled = true;
			} else {
				l4.enabled = true;
			}
			break;
		case 4:
			
			falseAll ();
			if (_Save.saveData.CurrentStages.UnlockedStage < 3) {
				l4L.enabled = true;
			} else {
				l4.enabled = true;
			}
			if (_Save.saveData.CurrentStages.UnlockedStage < 4) {
				l5L.enabled = true;
			} else {
				l5.enabled = true;
			}
			break;
		case 5:
			
			falseAll ();
			if (_Save.saveData.CurrentStages.UnlockedStage < 4) {
				l5L.enabled = true;
			} else {
				l5.enabled = true;
			}
			if (_Save.saveData.CurrentStages.UnlockedStage < 5) {
				l6L.enabled = true;
			} else {
				l6.enabled = true;
			}
			break;
		case 6:
			
			falseAll ();
			if (_Save.saveData.CurrentStages.UnlockedStage < 5) {
				l6L.enabled = true;
			} else {
				l6.enabled = true;
			}
			if (_Save.saveData.CurrentStages.UnlockedStage < 6) {
				l7L.enabled = true;
			} else {
				l7.enabled = true;
			}
			break;
		case 7:
			
			falseAll ();
			if (_Save.saveData.CurrentStages.UnlockedStage < 6) {
				l7L.enabled = true;
			} else {
				l7.enabled = true;
			}
			if (_Save.saveData.CurrentStages.UnlockedStage < 7) {   
				l8L.enabled = true;
			} else {
				l8.enabled = true;
			}
			break;
		case 8:
			
			falseAll ();
			if (_Save.saveData.CurrentStages.UnlockedStage < 7) {
				l8L.enabled = true;
			} else {
				l8.enabled = true;
			}
			if (_Save.saveData.CurrentStages.UnlockedStage < 8) {
				l9L.enabled = true;
			} else {
				l9.enabled = true;
			}
			break;
		case 9:				
			
			falseAll ();
			if (_Save.saveData.CurrentStages.UnlockedStage < 8) {
				l9L.enabled = true;
			} else {
				l9.enabled = true;
			}
			if (_Save.saveData.CurrentStages.UnlockedStage < 9) {
				l10L.enabled = true;
			} else {
				l10.enabled = true;
			}
			break;
		case 10:
			l9.enabled = false;
			l9L.enabled = false;
			if (_Save.saveData.CurrentStages.UnlockedStage < 9) {
				l10L.enabled = true;
			} else {
				l10.enabled = true;
			}
			break;
		}	
	}
	
	public void ChangeMedal ()
	{
		int f = (int)(rotated + rotatedTemp + 45) / 90;
		// DemoHide is true outside the demo, or inside it for faces below demoLevels; when it is
		// false, of these renderers only InFullGame is shown.
		bool DemoHide = f < SaveData.demoLevels || !_Save.saveData.isDemo;
		// A face beyond UnlockedStage shows the blocked star and the unlock count from
		// GetStageUnlockStar in place of the star slot.
		bool showBlocked = f > _Save.saveData.CurrentStages.UnlockedStage;
		GameObject.Find ("BlockedStar").GetComponent<Renderer> ().enabled = showBlocked && DemoHide;
		GameObject.Find ("BlockedText").GetComponent<Renderer> ().enabled = showBlocked && DemoHide;
		GameObject.Find ("BlockedText").GetComponent<TextMesh> ().text = _Save.saveData.CurrentStages.GetStageUnlockStar (f).ToString ();
	
		GameObject.Find ("StarsPlace").GetComponent<Renderer> ().enabled = !showBlocked && DemoHide;
	
		//начинается функция отображения звездочек
		int star = _Save.saveData.CurrentStages.GetStageStar (f);
		// Each medal appears at its threshold and stays for higher counts: 1 tutorial, 2 bronze, 3
		// silver, 4 gold, 5 challenge. For example, 3 shows tutorial, bronze and silver.
		GameObject.Find ("LittleTutorial").GetComponent<Renderer> ().enabled = star >= 1 && DemoHide;
		GameObject.Find ("LittleChallenge").GetComponent<Renderer> ().enabled = star >= 5 && DemoHide;
		GameObject.Find ("LittleGold").GetComponent<Renderer> ().enabled = star >= 4 && DemoHide;
		GameObject.Find ("LittleSilver").GetComponent<Renderer> ().enabled = star >= 3 && DemoHide;
		GameObject.Find ("LittleBronze").GetComponent<Renderer> ().enabled = star >= 2 && DemoHide;
		GameObject.Find ("InFullGame").GetComponent<Renderer> ().enabled = !DemoHide;
	}

	public void Enable ()
	{
		// Re-enables the collider that receives the mouse events, then refreshes the medal panel
		// and face sprites from the current angle.
		GetComponent<BoxCollider2D> ().enabled = true;
		ChangeMedal ();
		FreshSides ();
	}

	public void Disable ()
	{
		GetComponent<BoxCollider2D> ().enabled = false;
	}

	public void falseAll ()
	{
		// Hides every level and locked sprite; the coming-soon overlays are left as they are.
		l1.enabled = false;
		l2.enabled = false;
		l2L.enabled = false;
		l3.enabled = false;
		l3L.enabled = false;
		l4.enabled = false;
		l4L.enabled = false;
		l5.enabled = false;
		l5L.enabled = false;
		l6.enabled = false;
		l6L.enabled = false;
		l7.enabled = false;
		l7L.enabled = false;
		l8.enabled = false;
		l8L.enabled = false;
		l9.enabled = false;
		l9L.enabled = false;
		l10.enabled = false;
		l10L.enabled = false;
	}
	
	void Update ()
	{
		// A step happens only after more than 12 ms, and one step covers at most 50 ms, so a long
		// stall turns the cube no more than a 50 ms step would.
		DateTime newUpdate = DateTime.Now;
		float msdif = (float)(newUpdate - lastUpdate).TotalMilliseconds;
		if (msdif > 12) {                                                    //12 ms is about 84 fps
			lastUpdate = newUpdate;
			if (msdif > 50) {
				msdif = 50;
			}
			// Degrees this step are speed × ms × 2.2, e.g. 0.55 over 16 ms turns 19.36 degrees.
			Vector3 rot = new Vector3 (0, speed * msdif * 2.2f, 0);
			transform.Rotate (rot);
			rotated += speed * msdif * 2.2f;
			// Speeds above 1 are clamped to 1 with no decay this step. Smaller speeds lose a share
			// that grows with speed, plus 10% per 12 ms: e.g. 0.55 over 12 ms becomes 0.55 ×
			// 0.9145 × 0.9 ≈ 0.45.
			float sp = Mathf.Abs (speed);
			float dir = speed >= 0 ? 1 : -1;
			if (sp > 1) {
				sp = 1;
			} else {
				sp *= Mathf.Pow (1 - Mathf.Sqrt (sp) / 100, msdif);
				sp *= Mathf.Pow (0.9f, msdif / 12);
			}
			speed = sp * dir;
			// Adds up to 0.05 toward the nearest face. The sine has a 90-degree period: it is 0 at
			// each face and each midpoint, negative just past a face and positive just before the
			// next. For example, rotated 10 gives sin 220° / 20 ≈ -0.032.
			speed += Mathf.Sin ((45 + rotated) * Mathf.Deg2Rad * 4) / 20f;		//Oscilation (sin graphic)
			
			// Hard limits sit 20 degrees past the first and last faces. The cube is turned by the
			// same correction, so its transform stays in step with rotated.
			if (rotated < -20) {
				speed = 0;
				rot = new Vector3 (0, -(rotated + 20), 0);
				transform.Rotate (rot);
				rotated += -(rotated + 20);
			}
			if (rotated > 810 + 20) {
				speed = 0;
				rot = new Vector3 (0, 810 + 20 - rotated, 0);
				transform.Rotate (rot);
				rotated += 810 + 20 - rotated;
			}
			
			// Sprites and buttons are refreshed only on physics steps.
			ShowSprites ();
			MenuButtonBar.FreshButtons ();
		}
	}
	//mouse reaction below
	private void OnMouseDown ()
	{                                              //if click-drag
		clickPoint = Input.mousePosition;
		firstPoint = -Input.mousePosition.x / Screen.height;            //saving first touch point
		lastDragPoint = this.firstPoint;
		lastDragTime = DateTime.Now;
		// Resetting tempSpeed means a click with no sampled drag releases at zero speed.
		tempSpeed = 0;
	}
	
	private void OnMouseDrag ()
	{                                               //if just cllick and mouse moved 
		clickPoint = new Vector3 ();

		curPoint = -Input.mousePosition.x / Screen.height;
		// Any movement away from the press point stops momentum; Update still applies speed during
		// a drag.
		if (curPoint != firstPoint) {
			speed = 0;
		} else {
			speed = speed * 0.9f;
		}
		
		// One screen height of drag turns 200 degrees. Past either end the offset is pulled back
		// along a power curve: e.g. cur -50 adds 0.2^1.2 × 250 ≈ 36 and shows -14. At -100 or
		// below it is pinned at -18, and at 900 or more at 828.
		float f = (curPoint - firstPoint) * 200;
		float cur = f + rotated;

		if (cur < 0) {
			if (cur > -100) {
				f += Mathf.Pow (-cur / 250, 1.2f) * 250;
			} else {
				f = -rotated - 18;
			}
		}

		if (cur > 810) {
			if (cur < 900) {
				f -= Mathf.Pow ((cur - 810) / 250, 1.2f) * 250;
			} else {
				f = 828 - rotated;
			} 
		}

		// Sets the angle directly instead of calling Rotate, so the cube shows rotated plus the
		// offset while rotated itself stays unchanged.
		transform.localEulerAngles = new Vector3 (0f, f + rotated, 0f);

		rotatedTemp = f;

		// Velocity is sampled at most every 25 ms over the whole interval and scaled by 50; the
		// latest sample becomes the release speed.
		if ((DateTime.Now - lastDragTime).TotalMilliseconds > 25) {
			tempSpeed = (curPoint - lastDragPoint) / (float)((DateTime.Now - lastDragTime).TotalMilliseconds);
			tempSpeed *= 50;
			lastDragPoint = curPoint;
			lastDragTime = DateTime.Now;
		}
	}
	
	void OnMouseUp ()
	{
		// Commits the drag. An angle left past a limit is clamped by the next Update step.
		rotated += rotatedTemp;
		rotatedTemp = 0;
		curPoint = -Input.mousePosition.x / Screen.height;
		speed = tempSpeed;
	}

	void Click (bool b)
	{
	}

	/* STATIC FUNCTIONS  */
	public static int I ()
	{
		// The same nearest-face index as ChangeMedal, counted from 0 for level 1; Unlocked and
		// InDemoGame compare it with save data.
		return (int)(rotated + rotatedTemp + 45) / 90;
	}

	public static bool Unlocked ()
	{
		return _Save.saveData.CurrentStages.UnlockedStage >= I ();
	}

	public static bool InDemoGame() {
		return SaveData.demoLevels > I ();
	}
}
