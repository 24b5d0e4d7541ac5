/*
 * Runs a thief that walks toward lower positions and takes a third of the wizard's gold once past
 * -0.25. It then turns and walks back, and is removed beyond 3.65.
 */
using UnityEngine;

public class Faun : Person {

	private bool haveGold;

	protected override void StartSettings() {
		// Random z between 0.5 and 0.65; x and y keep their values.
		transform.localPosition=new Vector3(transform.localPosition.x,transform.localPosition.y,Random.Range(0.5f,0.65f));
	}

	/// <summary>
	/// Moves only in state LIVE.
	/// </summary>
	protected override void Time (double seconds) {
		if(State==LIVE) Move(seconds);
	}
	
	protected override void Move (double seconds) {
		float f=(float)(seconds*GamePlace.PixelToLength(ability.instanceSpeed));
		// Moves toward higher positions once it holds gold, and toward lower ones before that.
		Position+=(haveGold ? f : -f);
		if(Position<-0.25 && !haveGold) {
			if(haveGold==false) {
				// Integer division: with 7 gold it takes 2; with 2 gold it takes 0, and then no
				// gold animation or laugh follows.
				int g=Wizard.GetGold()/3;
				ability.gold=g;
				Wizard.AddGold(-g,FAUN);
			}
			haveGold=true;
			Direction=false;
			if(ability.gold!=0) {
				animator.SetBool("gold",true);
				GameObject.Find("FaunLaugh").GetComponent<AudioSource>().Play();
			}
		}
		if(Position>3.65) {
			Destroy();
		}
	}
}
