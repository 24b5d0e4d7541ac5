/*
 * Measures and sets a sprite object's on-screen rectangle through the main camera, using screen
 * coordinates whose y runs down from the top edge. getScreenSpace reads the bounds of the first
 * SpriteRenderer on the object or its children, falling back to its own Renderer. setScreenSpace
 * moves the object and then calls getScreenSpace to rescale it to a target size.
 */
using UnityEngine;
using System;

public class Object2D : MonoBehaviour {

	public void getInfo(){

		Camera cam = Camera.main;

		Bounds spaceB;
		try
		{
		   spaceB = GetComponentsInChildren<SpriteRenderer>()[0].bounds;
		}
		catch(Exception e)
		{
		   spaceB = GetComponent<Renderer>().bounds;
		}

		Debug.Log("center: " + spaceB.center + ", extends: " + spaceB.extents);
		Debug.Log("height: " + cam.orthographicSize + ", width: " + (cam.orthographicSize * Screen.width / Screen.height));

	}

	public Rect getScreenSpace(){
		Camera cam = Camera.main;

		Bounds spaceB;
		try
		{
		   spaceB = GetComponentsInChildren<SpriteRenderer>()[0].bounds;
		}
		catch(Exception e)
		{
		   spaceB = GetComponent<Renderer>().bounds;
		}

		// The top-left and bottom-right bound corners are projected, and y is flipped against
		// Screen.height, so the height, min.y minus max.y, comes out positive.
		Vector3 min = cam.WorldToScreenPoint(new Vector3(spaceB.min.x, spaceB.max.y, 0));
		Vector3 max = cam.WorldToScreenPoint(new Vector3(spaceB.max.x, spaceB.min.y, 0));

		Rect spaceR = new Rect(min.x, Screen.height - min.y, max.x - min.x, min.y - max.y);

		return spaceR;
	}
   
	public void setScreenSpace(Rect rect){
	    Camera cam = Camera.main;
	    float x = rect.x;
	    float y = rect.y;
	    float width = rect.width;
	    float height = rect.height;
	    // Depth from the camera along z, so ScreenToWorldPoint keeps the object at its current
	    // depth.
	    float z = transform.position.z - Camera.main.transform.position.z;
		
		transform.position = Camera.main.ScreenToWorldPoint(new Vector3(x,  Screen.height - y, z));
	    
	    Rect tSpaceR = getScreenSpace();

	    // Size per unit scale, each axis by its own scale.
	    float tHeight = tSpaceR.height / transform.localScale.y;
	    float tWidth = tSpaceR.width / transform.localScale.x;

	    // Example: 200 px wide at x scale 2 gives 100 px per unit, so a 300 px target sets x scale
	    // 3.
	    float setWidth = width / tWidth;
	    float setHeight = height / tHeight;

	    if(!float.IsNaN(setWidth) && !float.IsNaN(setHeight)){
	    transform.localScale = new Vector3(setWidth, setHeight, 1);}
	}
	
	public void setScreenSpace(float x, float y, float width, float height){
	    setScreenSpace(new Rect(x, y, width, height));
	}
	
}
