using UnityEngine;

public class Loader : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Each loader scene hands off to its real target scene. Any other scene name loads
        // nothing.
        string curr = Application.loadedLevelName;
        if (curr == "MenuLoadScene")
            BELNODORObject.LoadScene("MenuScene");
		if (curr == "GameLoadScene")
			BELNODORObject.LoadScene("GameScene");

       // This throws if no object named TransferTop exists in the scene.
       GameObject.Find("TransferTop").GetComponent<TransferScreen>().Scale();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
