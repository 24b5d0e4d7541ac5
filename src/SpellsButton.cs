/*
 * Shows the spells help dialog while the button is held and hides it on release, pausing the game
 * meanwhile. In and Out slide the button in or out through its animator and switch its collider on
 * or off.
 */
using UnityEngine;

public class SpellsButton : MonoBehaviour {

	/// <summary>
	/// Static and set by Start, so In and Out need Start to have run, and they act on the last
	/// instance started.
	/// </summary>
	private static Animator anim ;
	private static CircleCollider2D coll ;
	
	private void Start () {
		anim = GetComponent<Animator>();
		coll = GetComponent<CircleCollider2D> ();
	}

	public static void In( ){
		anim.SetBool("in", true);
        coll.enabled = true;
	}
	public static void Out( ){
		anim.SetBool("in", false);
        coll.enabled = false;
	}

	/// <summary>
	/// Opens the SPELLS help page. The dialog and shadow animators are turned off first so they don't
	/// override the position, scale and colour set here.
	/// </summary>
	private void OnMouseDown(){
		GameObject dialogPanel = GameObject.Find ("Dialog");
		GameObject shadow = GameObject.Find("DialogShadow");
		dialogPanel.GetComponent<Animator>().enabled = false;
		shadow.GetComponent<Animator>().enabled = false;
		Dialog.setPageEnabled(Dialog.SPELLS);
		shadow.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1);
		dialogPanel.GetComponent<Renderer>().enabled = true;
        shadow.GetComponent<Renderer>().enabled = true;
        GamePlace.PauseOn(false);
		dialogPanel.transform.localPosition = new Vector3 (0,0,-20f);
		dialogPanel.transform.localScale = new Vector3 (1.15f,1.15f,1f);
        GameObject.Find("DialogShadow").GetComponent<Renderer>().enabled = true;
        Stage.Tutorial(TutorialEvent.HELP, null);
        anim.SetBool("click", true);
    }

    /// <summary>
    /// Undoes OnMouseDown: the animators take over again, the panel is hidden, the game resumes and
    /// the tutorial gets the back-from-help event.
    /// </summary>
    void OnMouseUp(){
		GameObject dialogPanel = GameObject.Find("Dialog");
        GameObject shadow = GameObject.Find("DialogShadow");
        dialogPanel.GetComponent<Animator>().enabled = true;
        shadow.GetComponent<Animator>().enabled = true;
        dialogPanel.GetComponent<Renderer>().enabled = false;
        anim.SetBool("click", false);
        GamePlace.PauseOff();
        Stage.Tutorial(TutorialEvent.BACK_FROM_HELP, null);
    }
}
