/*
 * Runs a two-part transition overlay: this object is the top half and the object named
 * "TransferBottom" is the bottom half. StartUp stores both halves' sprites and the top collider in
 * static fields, so it must run before the static ExitScreen or StartScene. ExitScreen closes the
 * halves, stops the music, plays a crash sound and then loads a scene. StartScene opens the halves
 * again, and the visible flag decides whether Scale hides them.
 */
using UnityEngine;

using System.Collections;

public class TransferScreen : BELNODORObject {
	static BELNODORObject bottom;
	static SpriteRenderer bottomSprite;
	static SpriteRenderer topSprite;
	static BoxCollider2D topBoxCollider;
	public static bool visible=true;

	// Use this for initialization
	public void StartUp () {
	
		// Components are fetched by type name and cast; the results are shared by all static
		// members.
		topSprite=(SpriteRenderer)gameObject.GetComponent("SpriteRenderer");
		topBoxCollider=(BoxCollider2D)gameObject.GetComponent("BoxCollider2D");
		
		bottom = GameObject.Find("TransferBottom").GetComponent<BELNODORObject>();
		bottomSprite =(SpriteRenderer)bottom.gameObject.GetComponent("SpriteRenderer");
		
		
		// Centres both halves at fixed depths, with the bottom one unit apart from the top.
		transform.position=new Vector3(0f,0f,-45f);
		bottom.transform.position=new Vector3(0f,0f,-46f);
		Scale();        



	}
	
	
	public void Scale(){
		// Both halves get the same uniform x and y scale, the ratio of the two inherited height
		// values.
		Vector3 s = new Vector3 (ScreenHeight / screenHeight, ScreenHeight / screenHeight, 1);
		GameObject.Find("TransferBottom").transform.transform.localScale=s;
		transform.transform.localScale=s;
		
		// Hidden halves stay disabled until ExitScreen enables them; StartScene sets visible back
		// to true.
		if (!visible){
			topSprite.enabled=false;
			bottomSprite.enabled=false;
		
		}
		
	}
	
	
	/// <summary>
	/// Coroutine: it waits 0.2 s, silences every AudioSource on "Musics", plays the crash sound,
	/// then waits 0.6 s more, so loading starts about 0.8 s after the call.
	/// </summary>
	public static IEnumerator ExitScreen(string nextScene) {

		topSprite.enabled=true;
		bottomSprite.enabled=true;
		topSprite.GetComponent<Animation>().Play("transfertopdown");
		bottomSprite.GetComponent<Animation>().Play("transferbottomup");
		// The collider is on only while closing; StartScene turns it off again.
		topBoxCollider.enabled=true;

		yield return new WaitForSeconds(0.2f);
		foreach (AudioSource audio in GameObject.Find("Musics").GetComponents<AudioSource>()) {audio.Stop(); }


		GameObject.Find("CrashSound").GetComponent<AudioSource>().Play() ;


		yield return new WaitForSeconds(0.6f);

		// "MenuScene" and "GameScene" are routed through their loading scenes; any other name is
		// loaded directly.
		if (nextScene=="MenuScene") {
		LoadScene ("MenuLoadScene");
	}
		else if (nextScene=="GameScene")
		{
			LoadScene ("GameLoadScene");
		
		}
	else {
		LoadScene (nextScene);
	}
	}

	public static void StartScene(){
		topSprite.GetComponent<Animation>().Play("transfertopup");
		bottomSprite.GetComponent<Animation>().Play("transferbottomdown");
		topBoxCollider.enabled=false;
		visible=true;
		MessageText.Clear ();
	}

}
