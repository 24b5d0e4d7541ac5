/*
 * A vertically scrolling menu column driven by a small state machine: Set places it at its out
 * point in the NOT_ACTIVE state, SlideIn moves it down into place, SlideOut moves it back, and
 * Update animates whichever state is current using wall-clock milliseconds. While active, a drag
 * moves the column directly, and on release the sampled drag velocity becomes momentum in Update,
 * with friction and a soft pull back into the allowed range. The ButtonBar callbacks send presses
 * on child buttons through the same drag code. They enlarge the pressed button and toggle a single
 * selected button, then either open a dialog through ShowDialog or close it when nothing is
 * selected.
 */
using System;
using UnityEngine;

public class MenuColumn : ButtonBar
{
	public const int ACTIVE = 1;

	public const int SLIDING_IN = 2;

	public const int SLIDING_OUT = 3;

	public const int NOT_ACTIVE = 4;

	/// <summary>
	/// Holds one of the four constants above; the switch in Update acts only on ACTIVE, SLIDING_IN
	/// and SLIDING_OUT.
	/// </summary>
	private int state;

	private Vector3 outPoint;

	/// <summary>
	/// Lower limit of the scroll range in Update, and the y where SlideIn stops; bottomPoint is the
	/// upper limit. Both are set in Set.
	/// </summary>
	private Vector3 topPoint;

	private Vector3 bottomPoint;

	private float firstY;

	/// <summary>
	/// Pointer y at press time as a fraction of screen height; drags are measured from it.
	/// </summary>
	private float firstMouseY;

	/// <summary>
	/// Momentum in local units per millisecond, applied by Update only in the active state.
	/// </summary>
	private float speed;

	/// <summary>
	/// Velocity sampled while dragging; OnMouseUp copies it into speed.
	/// </summary>
	private float speedTemp;

	private float lastY;

	private DateTime lastDrag;

	/// <summary>
	/// Name of the single selected button, or empty when none is selected; that button stays scaled
	/// up by 1.1.
	/// </summary>
	private string selectedButton;

	private GameObject button;

	/// <summary>
	/// True from a press on an unlocked button until its release, unless a drag cancels the press
	/// first.
	/// </summary>
	private bool buttonDown;

	private DateTime lastUpdate;

	private bool locked;

	public int State
	{
		get
		{
			return this.state;
		}
	}

	public void Activate()
	{
		this.state = ACTIVE;
	}

	private void Start()
	{
		this.selectedButton = string.Empty;
		this.buttonDown = false;
		this.speedTemp = 0f;
		this.lastDrag = DateTime.Now;
		this.StartUp();
	}

	public virtual void StartUp()
	{
	}

	private void Update()
	{
		DateTime now = DateTime.Now;
		// Frame time in milliseconds; every speed in this class is in units per millisecond, so
		// motion is the same at any frame rate.
		float elapsed = (float)(now - this.lastUpdate).TotalMilliseconds;
		this.lastUpdate = now;
		switch (this.state)
		{
		case ACTIVE:
		{
			// Overshoot past either limit is pulled back by 0.5% of the overshoot per millisecond.
			// Example: limit 0, nextY -0.5 and 16 ms give pullBack 0.5*0.005*16 = 0.04, so y
			// becomes -0.46 and speed is multiplied by 0.98^2 = 0.9604.
			float pullBack = 0f;
			float nextY = base.transform.localPosition.y + this.speed * elapsed;
			if (nextY < this.topPoint.y)
			{
				pullBack = (this.topPoint.y - nextY) * 0.005f * elapsed;
				// More than one unit past the limit, momentum stops and y is clamped to exactly
				// one unit past it.
				if (this.topPoint.y - nextY > 1f)
				{
					this.speed = 0f;
					pullBack = this.topPoint.y - nextY - 1f;
				}
				else
				{
					this.speed *= Mathf.Pow(0.98f, 2f);
				}
			}
			if (nextY > this.bottomPoint.y)
			{
				pullBack = (this.bottomPoint.y - nextY) * 0.005f * elapsed;
				if (this.bottomPoint.y - nextY < -1f)
				{
					this.speed = 0f;
					pullBack = this.bottomPoint.y - nextY + 1f;
				}
				else
				{
					this.speed *= Mathf.Pow(0.98f, 2f);
				}
			}
			// Z is forced to 5 while active; SlideOut moves it to 20.
			base.transform.localPosition = new Vector3(base.transform.localPosition.x, nextY + pullBack, 5f);
			// Friction: at 16 ms per frame, speed keeps 0.996^16, about 94% of its value.
			this.speed *= Mathf.Pow(0.996f, elapsed);
			break;
		}
		case SLIDING_IN:
			if (base.transform.localPosition.y > this.topPoint.y)
			{
				// Eases in at 0.007 units/ms plus 1/200 of the remaining distance, capped at 0.06.
				// Example: 10 units away gives 0.057; 20 units away gives 0.107, capped to 0.06.
				float slideSpeed = 0.007f + (base.transform.localPosition.y - this.topPoint.y) / 200f;
				if (slideSpeed > 0.06f)
				{
					slideSpeed = 0.06f;
				}
				base.transform.localPosition -= new Vector3(0f, slideSpeed * elapsed, 0f);
			}
			else
			{
				// The collider disabled by SlideOut returns only on arrival, so the column can't
				// be dragged while it slides.
				base.GetComponent<Collider2D>().enabled = true;
				this.state = ACTIVE;
			}
			break;
		case SLIDING_OUT:
			if (base.transform.localPosition.y < this.outPoint.y)
			{
				// Speed grows with the distance left and falls to 0.001 units/ms near the out
				// point, with no cap; subtracting a negative y moves the column up.
				float slideSpeed = 0.001f + (this.outPoint.y - base.transform.localPosition.y) / 200f;
				base.transform.localPosition -= new Vector3(0f, -slideSpeed * elapsed, 0f);
			}
			else
			{
				this.state = NOT_ACTIVE;
			}
			break;
		}
	}

	public void Set(float spaceHeight, float boardHeight, Vector3 outPoint)
	{
		// Resets the column to its out point in NOT_ACTIVE, so SlideIn must follow before it shows
		// or scrolls. The clamp below keeps bottomPoint.y at or above outPoint.y minus
		// boardHeight.
		this.outPoint = outPoint;
		this.state = NOT_ACTIVE;
		if (spaceHeight > boardHeight)
		{
			spaceHeight = boardHeight;
		}
		this.topPoint = outPoint - new Vector3(0f, boardHeight + (BELNODORObject.OrtographicHeight - Camera.main.orthographicSize), 0f);
		this.bottomPoint = outPoint - new Vector3(0f, spaceHeight, 0f);
		base.transform.localPosition = outPoint;
	}

	private void SelectChanged(string buttonName, GameObject button)
	{
		// An empty name means the selection was cleared, so any open dialog is closed instead of a
		// new one opened.
		if (buttonName != string.Empty)
		{
			this.ShowDialog(buttonName, button);
		}
		else
		{
			MenuDialog.DialogOut();
		}
	}

	protected virtual void ShowDialog(string buttonName, GameObject button)
	{
	}

	public virtual void SlideIn()
	{
		this.state = SLIDING_IN;
		base.transform.localPosition = new Vector3(base.transform.localPosition.x, base.transform.localPosition.y, 5f);
	}

	public virtual void SlideOut()
	{
		// Zeroing speed and disabling the collider stop momentum and further drags; Deselect
		// shrinks the selected button and closes its dialog before the slide starts.
		this.speed = 0f;
		base.transform.localPosition = new Vector3(base.transform.localPosition.x, base.transform.localPosition.y, 20f);
		base.GetComponent<Collider2D>().enabled = false;
		this.Deselect();
		this.state = SLIDING_OUT;
	}

	public static void ShowGold()
	{
		// Gold badges for slots 0 to 9 show when that clothe, weapon or stave can be bought now;
		// the two highlights follow ClothesTable.canBuyNewClothe and
		// WeaponTable.canYouBuyAnyStaveOrWeapon.
		for (int i = 0; i < 10; i++)
		{
			GameObject clotheGold = GameObject.Find(i + "_Clothe_Gold");
			clotheGold.GetComponent<Renderer>().enabled = ClothesTable.CanYouBuyClothe(i);
			GameObject weaponGold = GameObject.Find(i + "_WeaponButon_Gold");
			weaponGold.GetComponent<Renderer>().enabled = WeaponTable.CanYouBuyWeapon(i);
			GameObject staveGold = GameObject.Find(i + "_StaveButon_Gold");
			staveGold.GetComponent<Renderer>().enabled = WeaponTable.CanYouBuyStave(i);
		}
		GameObject.Find("HighlightClothes").GetComponentInChildren<SpriteRenderer>().enabled = ClothesTable.canBuyNewClothe();
		GameObject.Find("HighlightWeapons").GetComponentInChildren<SpriteRenderer>().enabled = WeaponTable.canYouBuyAnyStaveOrWeapon();
	}

	public void Deselect()
	{
		if (this.selectedButton != string.Empty)
		{
			GameObject selectedObject = GameObject.Find(this.selectedButton);
			// 0.9090909 is 1/1.1 and undoes the 1.1 enlargement applied on press.
			this.ChangeScale(selectedObject, 0.9090909f);
			this.selectedButton = string.Empty;
			this.SelectChanged(this.selectedButton, null);
		}
	}

	public virtual void PushBigButton(string Item)
	{
		Debug.Log(Item + " pushed");
	}

	private void OnMouseDown()
	{
		if (this.State == ACTIVE)
		{
			this.firstMouseY = Input.mousePosition.y / BELNODORObject.screenHeight;
			this.firstY = base.transform.localPosition.y;
			this.lastY = base.transform.localPosition.y;
			// lastY was just set to the same y, so speedTemp starts at zero and a tap without a
			// drag releases with no momentum.
			this.speedTemp = (base.transform.localPosition.y - this.lastY) / 50f;
			this.lastY = base.transform.localPosition.y;
			this.lastDrag = DateTime.Now;
		}
	}

	private void OnMouseDrag()
	{
		if (this.State == ACTIVE)
		{
			float mouseY = Input.mousePosition.y / BELNODORObject.screenHeight;
			// Any pointer movement since the press stops momentum, and the column then follows the
			// finger; only an unmoved pointer lets momentum coast on, damped by 0.9 on each drag
			// event.
			if (this.firstMouseY != mouseY)
			{
				this.speed = 0f;
			}
			else
			{
				this.speed *= 0.9f;
			}
			if (this.speed == 0f)
			{
				// Maps a screen fraction to world units through the camera's full view height, 2 ×
				// orthographicSize. Example: with orthographic size 5, a drag of 0.1 screen
				// heights moves the column 1 unit.
				float newY = this.firstY + (mouseY - this.firstMouseY) * Camera.main.orthographicSize * 2f;
				base.transform.localPosition = new Vector3(base.transform.localPosition.x, newY, base.transform.localPosition.z);
			}
			else
			{
				this.firstY = base.transform.localPosition.y;
			}
			DateTime now = DateTime.Now;
			// Velocity is sampled no more often than every 25 ms, in units per millisecond, the
			// same units Update uses for speed.
			if ((now - this.lastDrag).TotalMilliseconds > 25.0)
			{
				this.speedTemp = (base.transform.localPosition.y - this.lastY) / (float)(now - this.lastDrag).TotalMilliseconds;
				this.lastY = base.transform.localPosition.y;
				this.lastDrag = DateTime.Now;
			}
		}
	}

	private void OnMouseUp()
	{
		this.speed = this.speedTemp;
	}

	protected virtual bool isLocked(GameObject go)
	{
		this.locked = false;
		// The last child whose name contains "Locked" decides the result, which is locked when
		// that child's SpriteRenderer is enabled; with no such child the result is false. The
		// result is also stored in the shared locked field.
		foreach (Transform child in go.transform)
		{
			if (child.gameObject.ToString().Contains("Locked"))
			{
				this.locked = false;
				SpriteRenderer spriteRenderer = child.GetComponent<SpriteRenderer>();
				if (spriteRenderer.enabled)
				{
					this.locked = true;
				}
			}
		}
		return this.locked;
	}

	public override void ButtonDown(string buttonName, GameObject go)
	{
		// A press on a button also starts a column drag, so the column scrolls even when the press
		// begins on a button.
		this.OnMouseDown();
		this.locked = this.isLocked(go);
		if (!this.locked)
		{
			this.buttonDown = true;
			GameObject sound = GameObject.Find("ButtonSoundDown");
			sound.GetComponent<AudioSource>().Play();
			// The selected button is already enlarged, so it is not scaled a second time.
			if (this.selectedButton != buttonName)
			{
				this.button = GameObject.Find(buttonName);
				this.ChangeScale(this.button, 1.1f);
			}
		}
	}

	public override void ButtonDrag(string buttonName, GameObject go)
	{
		this.OnMouseDrag();
		if (this.buttonDown)
		{
			float mouseY = Input.mousePosition.y / BELNODORObject.screenHeight;
			// Moving more than 2.5% of screen height from the press point turns the press into a
			// scroll: the press is cancelled and its enlargement undone, unless it is the selected
			// button.
			if (Math.Abs(mouseY - this.firstMouseY) > 0.025f)
			{
				if (this.selectedButton != buttonName)
				{
					this.ChangeScale(this.button, 0.9090909f);
				}
				this.buttonDown = false;
			}
		}
	}

	protected virtual void ChangeScale(GameObject go, float mult)
	{
		go.transform.localScale = new Vector3(go.transform.localScale.x * mult, go.transform.localScale.y * mult, go.transform.localScale.z * mult);
	}

	public override void ButtonUp(string buttonName, GameObject go)
	{
		this.OnMouseUp();
		// Only a press that was not on a locked button and not cancelled by dragging changes the
		// selection.
		if (this.buttonDown)
		{
			if (!this.locked)
			{
				GameObject sound = GameObject.Find("ButtonSoundUp");
				sound.GetComponent<AudioSource>().Play();
			}
			this.buttonDown = false;
			if (this.selectedButton != string.Empty)
			{
				GameObject selectedObject = GameObject.Find(this.selectedButton);
				this.ChangeScale(selectedObject, 0.9090909f);
			}
			// Releasing the selected button again toggles it off. The previous selection is shrunk
			// above, and a newly selected button keeps the 1.1 scale from its press.
			if (this.selectedButton != buttonName)
			{
				this.selectedButton = buttonName;
			}
			else
			{
				this.selectedButton = string.Empty;
			}
			this.SelectChanged(this.selectedButton, go);
		}
	}
}
