using UnityEngine;

/*
 * Used: MainMenu
 * What did: 	* Change medals 
 **/
public class Medal : MonoBehaviour {
	public void ChangeMedal(){
		GameObject.Find ("Cube").GetComponent<LevelSelectCube>().ChangeMedal();
		// Updates medal sprites for the current face before playing the slide-in.
		GetComponent<Animator> ().SetBool ("in", true);						//shows Medal's animation
	}
}
