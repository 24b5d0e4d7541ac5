/*
 * Handles one board gem: its kind, level and orientation pick its sprite, and mouse input turns
 * into either a tap or a drag. A tap runs the OneClick coroutine, which offers the gem to the
 * GemTable. A drag locks onto one of three axes (horizontal, 60° or 120°), projects the pointer's
 * movement onto that axis and passes it to GemFrame.Slide. Slide stores a target screen position
 * and raises the update flag. Update then asks GemFrame.getHidden for a visibility value and calls
 * autoScale, which places, fades and shrinks the gem in world space. GemPosition is a small
 * integer grid coordinate compared by value.
 */
using UnityEngine;
using System.Collections;

public class Gem : BELNODORObject {
	public const int WATER = 1;
	public const int FIRE = 2;
	public const int EARTH = 3;
	public const int AIR = 4;
	public const int SOUL = 5;
	public const int STONE = 6;
	public const int AMBER = 7;
	public const int AMETYST = 8;
	public const int DIAMOND = 9;
	public const int COAL = 10;
	public const int SILVER = 11;
	public const int GOLD = 12;
	
	public const int BaseGemMaxNum = 5;
	
	public bool selected;
	public bool update;
	public bool fullsize;
	public int updateAxis;
	
	public PolygonCollider2D pCollider;
	
	private SpriteRenderer spriteRenderer;

	public Vector2 virtualPos;
	public GemInfo gemInfo = new GemInfo(0, 1);
	private bool orientationUp = true;
	
	private Vector2 beginClickPoint;
	
	private int slidingNum;
	private GemTable gemTable;

	public Gem ()
	{
	}

	public int Value {
		get {
			return gemInfo.value;
		}
		set {
			// Only levels of the form 1, 4, 7, … are accepted, and any others are ignored; larger
			// ones are capped, so 28 becomes 25.
			if((value-1)%3==0){
				int val = Mathf.Min(25,value);
				gemInfo.value = val;
				ChangeSprite();
			}
		}
	}

	// 1 water
	// 2 fire
	// 3 earth
	// 4 air
	// 5 soul
	// 6 stone
	// 7 ambe
	// 8 amet
	// 9 diam
	// 10 coal
	// 11 silv
	// 12 gold
	public int Type {
		get {
			return gemInfo.type;
		}
		set {
			if(value != gemInfo.type){
				gemInfo.type = value;
				ChangeSprite();
			}
		}
	}

	public bool OrientationUp {
		get {
			return orientationUp;
		}
		set {
			orientationUp = value;
			ChangeSprite ();
		}
	}
	
	public void setParams(int type, int value, bool orientationUp){
		this.gemInfo.type = type;
		// A value outside 1..25 or off the 3-step leaves the previous level in place.
		if((value-1)%3==0&&value>=1&&value<=25){
			this.gemInfo.value = value;
		} 
		// Coal at level 13 or above becomes a random type from 1 to 6 at level 25. If it rolls
		// STONE (6), ChangeSprite then turns it into FIRE, because stone may only be level 1.
		if(type==COAL && value>=13){
			this.gemInfo.value = 25;
			this.gemInfo.type = Random.Range(1,7);
		}
		this.orientationUp = orientationUp;
		ChangeSprite();
	}
	
	// Use this for initialization
	void Start () {
		base.Start();
		
		gemTable = GameObject.Find("GemTable").GetComponent<GemTable>();
		pCollider = GetComponent<PolygonCollider2D>();
		// The renderer is taken from the first result, which is used as the visible sprite from
		// then on.
		spriteRenderer = GetComponentsInChildren<SpriteRenderer>()[0];
		
		slidingNum = 0;
		selected = false;
		update = false;
		fullsize = false;
	}
	
	private float minSlide;
	
	private void OnMouseDown(){
		// This is the dead zone before a drag picks an axis: 20 px on a 1000 px tall screen.
		minSlide = screenHeight/50.0f;
        beginClickPoint = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		beginObjectPoint = new Vector2(getScreenSpace().x, getScreenSpace().y);
		// The pointer's y is flipped to top-origin screen space. The stored offset, plus full
		// width and half height, makes dragObjectPoint minus those amounts equal the pointer's
		// displacement since the press.
		offset = beginObjectPoint - new Vector2(Input.mousePosition.x, screenHeight - Input.mousePosition.y);
		offset = offset + new Vector2(getScreenSpace().width,getScreenSpace().height*0.5f);
		
		dragAxis = 0;
	}
	
	private Vector2 beginObjectPoint;
	private Vector2 offset;
	
	// x y are in unity coordinates
	private Vector2 dragObjectPoint;
	
	
	
	public int dragAxis;
	
	private void OnMouseDrag(){
		if(!GetComponentsInChildren<Animation>()[0].GetComponent<Animation>().IsPlaying("gemin") && !selected){
			// *objectPoint* have to be in unity coordinates
			dragObjectPoint = new Vector2(Input.mousePosition.x, (screenHeight - Input.mousePosition.y)) + offset;
			
			float maxDistance = Mathf.Sqrt(
				Mathf.Pow(dragObjectPoint.x - beginObjectPoint.x, 2)
				+ Mathf.Pow(dragObjectPoint.y - beginObjectPoint.y, 2));
			
			// The drag is ignored once the dragged point is more than 18 horizontal spacings from
			// where it started.
			if(maxDistance > 9*GemFrame.distanceHorizontalPix*2) return;
			
			// here i am checking horizontal slide of the movemente and assigning axis
	        Vector2 slideTotal = new Vector2(dragObjectPoint.x - getScreenSpace().width - beginObjectPoint.x, -(dragObjectPoint.y - getScreenSpace().height/2 - beginObjectPoint.y));
			// Calculate angle of displacement

			float slide = slideTotal.y/(slideTotal.x==0?0.00001f:slideTotal.x);
			
			// Converts radians to degrees. Negative angles are folded so the result is the line's
			// direction from 0 to 180 degrees, whichever way the pointer moves.
			float horizontalAngle = 57.29578F*Mathf.Atan(slide);
			if(horizontalAngle < 0){
				horizontalAngle += 180;
			}

			// do nothing if it's so little movement
			if(slideTotal.magnitude > minSlide || dragAxis != 0){
				
				// we do not determinate axis if we already have it
				if(dragAxis==0){
					// Worked example: a displacement of (10, 17) gives atan(1.7) ≈ 59.5°, so axis
					// 2.
					if(horizontalAngle <= 30 || horizontalAngle > 150){
						dragAxis = 1;
					}else if(horizontalAngle > 30 && horizontalAngle <= 90){
						dragAxis = 2;
					}else{
						dragAxis = 3;
					}
				}
				
				if(!GemFrame.sliding) GemFrame.Drag(this);
				
				float x = slideTotal.x;
				float y = slideTotal.y;
				
				float x1 = 0;
				float y1 = 0;
				
				float dAngle = 0;

				
				switch(dragAxis){
				case 1:
					dAngle = 0;
					break;
				case 2:
					dAngle = Mathf.PI/3;
					break;
				case 3:
					dAngle = Mathf.PI*2/3;
					break;
				}
				
				
				// alpha is rebuilt as the full 0..2π direction. A zero-length move gives NaN and
				// is skipped.
				float alpha = Mathf.Atan(y/x);
				if(alpha == 0 && slideTotal.x < 0) {
					alpha = Mathf.PI;
				}
				
				if(!float.IsNaN(alpha)){
					if(alpha < 0){
						alpha += Mathf.PI;
					}
					
					// dropping y and from up-left quadrant to positive
					if(y < 0) {
						alpha += Mathf.PI;
					}
					float r = Mathf.Sqrt(Mathf.Pow(x,2) + Mathf.Pow(y,2));
					
					// Scalar projection onto the axis. For example, on axis 1 a move of (30, 10)
					// gives d = 30, so x1 = 30 and y1 = 0.
					float d = Mathf.Cos(dAngle - alpha)*r;
					
					x1 = d*Mathf.Cos(dAngle);
					y1 = d*Mathf.Sin(dAngle);
					

					// y1 is negated because GemFrame works in top-origin screen space.
					GemFrame.Slide(x1,-y1,dragAxis);
				}
			}
		}
	}
	
	void OnMouseUp(){
		Vector2 cur = beginClickPoint - new Vector2 (Input.mousePosition.x, Input.mousePosition.y);
		
		// A release counts as a tap only if no axis was chosen and the pointer moved at most 5 px
		// (squared length 25).
		if(dragAxis == 0 && cur.sqrMagnitude <= 25){
			StartCoroutine(OneClick());
		}else{
			GemFrame.Drop (dragAxis);
		}
	}

	public void SetBegin(){
		// Records the current screen position as the base that Slide offsets from, and turns off
		// the collider for the slide.
		beginObjectPoint = new Vector2(getScreenSpace().x, getScreenSpace().y);
		pCollider.enabled = false;
	}
	
	public void GoToVirtualPos(){
		setScreenSpace(virtualPos.x, virtualPos.y, getScreenSpace().width, getScreenSpace().height);
	}
	
	public void Slide(float x, float y, int axis){
		virtualPos.x = beginObjectPoint.x + x;
		virtualPos.y = beginObjectPoint.y + y;
		update = true;
		updateAxis = axis;
	}
	
	/// <summary>
	/// a is the visibility from GemFrame.getHidden. As a falls, the gem shifts along the axis, up
	/// to 0.75 of a spacing, toward the screen centre or the reference row.
	/// </summary>
	public void autoScale(float a, int axis){
		float dx = 0;
		float dy = 0;
		
		switch(axis){
		case 1:
			if(virtualPos.x > BELNODORObject.screenWidth/2)
				dx = -GemFrame.distanceHorizontalPix*2*0.75f*(1-a);
			else 
				dx = GemFrame.distanceHorizontalPix*2*0.75f*(1-a);
			break;
		case 2:
			if(virtualPos.y > GemFrame.positionArray[3][0].y){
				dx = GemFrame.distanceHorizontalPix*0.75f*(1-a);
				dy = GemFrame.distanceVerticalPix*0.75f*(1-a);
			}else{
				dx = -GemFrame.distanceHorizontalPix*0.75f*(1-a);
				dy = -GemFrame.distanceVerticalPix*0.75f*(1-a);
			}
			break;
		case 3:
			if(virtualPos.y > GemFrame.positionArray[3][0].y){
				dx = GemFrame.distanceHorizontalPix*-0.75f*(1-a);
				dy = GemFrame.distanceVerticalPix*0.75f*(1-a);
			}else{
				dx = -GemFrame.distanceHorizontalPix*-0.75f*(1-a);
				dy = -GemFrame.distanceVerticalPix*0.75f*(1-a);
			}
			break;
		}
		
		float vx = this.virtualPos.x + dx;
		float vy = screenHeight - (this.virtualPos.y + dy);
		
		// Maps pixel coordinates into orthographic world units, so a point at screenWidth/2 maps
		// to x = 0.
		float zx = orthographicWidth*vx*2/screenWidth - orthographicWidth;
		float zy = orthographicHeight*vy*2/screenHeight - orthographicHeight;
		
		float dz = 1;
		if(a<=1){
			// This reduces to a², pushing visible gems further toward the camera.
			dz = 1 - (1-Mathf.Pow(a,2));
		}

		this.transform.position = new Vector3(zx,zy, -0.5f - dz);
		
		if(!(a == 1 && fullsize)){
			// Scale runs from 5/6 at a = 0 to 1 at a = 1. When a stays at 1 and the gem is already
			// full size, the work is skipped.
			float s = (1-(1-Mathf.Pow(a,2))/6);
			GetComponentsInChildren<Transform>()[1].localScale = new Vector3(s, s, 1);
			
			if(a < 0.05){
				// A nearly invisible gem also loses its collider, so it cannot be clicked.
				spriteRenderer.enabled = false;
				pCollider.enabled = false;
				
			}else{
				spriteRenderer.enabled = true;
				spriteRenderer.color = new Color(1,1,1,a);
			}
			
			if(a<1){
				GemFrame.setGemFrameShadowAlpha(a);
			}
			fullsize = false;
		}
		if(a >= 1) fullsize = true;
	}
	
	private IEnumerator OneClick(){
		if(!GemFrame.tutorialLock || (GemFrame.tutorialClickEnable && GemFrame.clickableGem.Equals(this))){
			// Only base gems (types 1–5) without a GemLock child can be added. GemFrame is
			// disabled for the whole step and re-enabled even when AddGem refuses.
			if( Type <= BaseGemMaxNum && GetComponentInChildren<GemLock>()==null){
				GemFrame.Disable();
				if(gemTable.AddGem(this)){
					GemFrame.NewGem(this,orientationUp, false, true);
					selected=false;
	
					// The entry animation plays at triple speed for 0.18 s, and its speed is reset
					// before joins are checked.
					GetComponentsInChildren<Animation>()[0].GetComponent<Animation>()["gemin"].speed = 3;
					GetComponentsInChildren<Animation>()[0].Play("gemin");
					Vector3 pos = GetComponentsInChildren<Transform>()[1].localPosition;
					GetComponentsInChildren<Transform>()[1].localPosition = new Vector3(pos.x,pos.y,0);
						
					yield return new WaitForSeconds(0.18F);
						
			
					GetComponentsInChildren<Animation>()[0].GetComponent<Animation>()["gemin"].speed = 1;
					
					GemFrame.checkJoin(true);
				}
				GemFrame.Enable();
			}
		}
	}

	
	/// <summary>
	/// The resource name is "Gem", then a kind code, then Up or Down, then the level unless it is
	/// 1. For example, FIRE, up, level 4 gives "GemReUp4".
	/// </summary>
	private void ChangeSprite(){
		if(gemInfo.type==STONE &&	gemInfo.value!=1 ){//cannot be stone lv > 1
			gemInfo.type = FIRE;
		}
		string st = "Gem";
		switch(gemInfo.type){
		case EARTH:
			st+="Br";
		break;
		case FIRE:
			st+="Re";
			break;
		case SOUL:
			st+="Gr";
			break;
		case AIR:
			st+="Cy";
			break;
		case WATER:
			st+="Bl";
			break;
		case AMBER:
		case AMETYST:
		case DIAMOND:
			st+="Uni";
			break;
		case COAL:
			st+="Coal";
			break;
		case SILVER:
			st+="Silv";
			break;
		case STONE:
			st+="Stone";
			break;
		case GOLD:
			st+="Gold";
			break;
		}
		if(orientationUp){
			st+="Up";
		}else{
			st+="Down";
		}
		if(gemInfo.value != 1)
			st += gemInfo.value;
		
		spriteRenderer.sprite = Resources.Load(st,typeof(Sprite)) as Sprite;
	}
	
	void Update () {
		if(update){
		
			float computedAlpha = GemFrame.getHidden(virtualPos.x,virtualPos.y,orientationUp);
		
			// A negative result is treated as alpha 0. slidingNum lets exactly one more autoScale
			// run after the last non-negative value, so the gem is fully faded once and then left
			// alone.
			if(computedAlpha>=0){
				slidingNum = 2;
			}else{
				computedAlpha = 0;
			}
			if(slidingNum > 0){
				slidingNum--;
				autoScale(computedAlpha, updateAxis);
			}
			// The flag is cleared here, so each Slide call yields at most one placement.
			update = false;
		}
	}
}

public class GemPosition{
	public int x;
	public int y;
	
	public GemPosition(int x, int y){
		this.x=x;
		this.y=y;
	}
	
	/// <summary>
	/// Value comparison of grid cells. These are overloads, not overrides of object.Equals.
	/// </summary>
	public bool Equals(GemPosition gp){
		return (x == gp.x && y == gp.y);
	}
	
	public bool Equals(int x, int y){
		return (this.x == x && this.y == y);
	}
	
}
