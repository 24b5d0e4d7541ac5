using UnityEngine;

/// <summary>
/// Each call finds the named object ("Music" or "SwordsSound") again and plays its AudioSource.
/// </summary>
public class musicStarter : MonoBehaviour {
 
   public void StrtMusic(){
	
		GameObject.Find("Music").GetComponent<AudioSource>().Play();
	}
	
	public void StrtSwordSound(){
		
		GameObject.Find("SwordsSound").GetComponent<AudioSource>().Play();
		
	}
}
