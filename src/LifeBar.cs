/*
 * Draws a health bar by scaling the second child Transform to the fraction of HP lost, and hides
 * both sprites when that fraction is 1.
 */
using UnityEngine;

public class LifeBar : MonoBehaviour {

	private Transform negTrasform;
	private SpriteRenderer negSprite;
	private SpriteRenderer posSprite;

	public void setLifebar(float max,float current) {
		float f=1-current/max;
		// A zero max counts as no HP lost, overriding the division result.
		if(max==0) f=0;
		
		negTrasform=GetComponentsInChildren<Transform>()[1];
		negSprite=GetComponentsInChildren<SpriteRenderer>()[1];
		posSprite=GetComponentsInChildren<SpriteRenderer>()[0];
		
		// Example: 30 of 120 HP gives f 0.75.
		negTrasform.localScale=new Vector3(f,1,1);
		if(f<1) {
			negSprite.enabled=true;
			posSprite.enabled=true;
		} else {
			negSprite.enabled=false;
			posSprite.enabled=false;
		}
	}

	/// <summary>
	/// Needs setLifebar to have run first, since that call fills the sprite fields.
	/// </summary>
	public bool   Visibility   {
		set {
			negSprite.enabled=value;
			posSprite.enabled=value;
		}
	}
}
