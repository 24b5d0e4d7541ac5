/*
 * Letterboxes the attached camera on wake: when screen height over width exceeds
 * BELNODORObject.sideRate, the viewport is cut to that ratio and centred vertically.
 */
using UnityEngine;

public class BELNODORCamera:MonoBehaviour
{
	protected static float screenWidth;
	protected static float screenHeight;

	private void Awake()
	{
		screenWidth=Screen.width;
		screenHeight=Screen.height;
		if( screenHeight/screenWidth>BELNODORObject.sideRate)
		{
			GetComponent<Camera>().rect=new Rect(0.0f,(1.0f-BELNODORObject.sideRate/(screenHeight/screenWidth))/2.0f,1.0f,BELNODORObject.sideRate/(screenHeight/screenWidth));
		}
	}
}
