/*
 * Drives a Clip_EasyS2D shader with four edge amounts and an alpha. Start gives the renderer its
 * own material, and Update resends every value each frame, in the editor as well. Each value is
 * inverted first, so the shader gets 1 minus the inspector value.
 */
using UnityEngine;
[ExecuteInEditMode]
[AddComponentMenu("Easy Sprites 2D/Clipping")]
public class EasySprite_Clip : MonoBehaviour 
{
	
	Material tempMaterial;
	[Range(0.0f, 1.0f)] public float _Alpha = 1;
	/// <summary>
	/// Each edge amount ranges from 0 to 1. A _ClipLeft of 0.25 is sent as 0.75, and the default of
	/// 0 sends 1.
	/// </summary>
	[Range(0.0f, 1.0f)] public float _ClipLeft = 0;
	[Range(0.0f, 1.0f)] public float _ClipRight = 0;
	[Range(0.0f, 1.0f)] public float _ClipUp = 0;
	[Range(0.0f, 1.0f)] public float _ClipDown = 0;
	
	// Use this for initialization
	void Start () 
	{
		tempMaterial = new Material(Shader.Find("EasySprite2D/Clip_EasyS2D"));
		this.GetComponent<Renderer>().sharedMaterial = tempMaterial;	
		this.GetComponent<Renderer>().sharedMaterial.SetFloat("_ClipLeft", 1-_ClipLeft);
		this.GetComponent<Renderer>().sharedMaterial.SetFloat("_ClipRight", 1-_ClipRight);
		this.GetComponent<Renderer>().sharedMaterial.SetFloat("_ClipUp", 1-_ClipUp);
		this.GetComponent<Renderer>().sharedMaterial.SetFloat("_ClipDown", 1-_ClipDown);
		this.GetComponent<Renderer>().sharedMaterial.SetFloat("_Alpha",1-_Alpha);
	}
	
	// Update is called once per frame
	void Update () 
	{
		this.GetComponent<Renderer>().sharedMaterial.SetFloat("_Alpha",1-_Alpha);
		this.GetComponent<Renderer>().sharedMaterial.SetFloat("_ClipLeft", 1-_ClipLeft);
		this.GetComponent<Renderer>().sharedMaterial.SetFloat("_ClipRight", 1-_ClipRight);
		this.GetComponent<Renderer>().sharedMaterial.SetFloat("_ClipUp", 1-_ClipUp);
		this.GetComponent<Renderer>().sharedMaterial.SetFloat("_ClipDown", 1-_ClipDown);
	}
	
	// Override Sprite Default Mat.
	private void  OnDestroy (){
		// Reverts the shader on this renderer's material to Sprites/Default only when the
		// component is removed in the editor outside play mode and level loads.
		if(!Application.isPlaying)
			if(Application.isEditor)
				if(!Application.isLoadingLevel)
					this.GetComponent<Renderer>().sharedMaterial.shader = Shader.Find("Sprites/Default");
	}
}
