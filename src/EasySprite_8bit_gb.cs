/*
 * Gives the renderer its own 8BitGB_EasyS2D material in Start and copies the inspector values into
 * it, then recopies them every frame, in the editor too. Alpha is inverted first, and _Offset is
 * sent as _Offset2.
 */
using UnityEngine;
[AddComponentMenu("Easy Sprites 2D/8 Bits - GB")]
[ExecuteInEditMode]
public class EasySprite_8bit_gb : MonoBehaviour 
{
	Material tempMaterial;
	[Range(0.0f, 1.0f)]public float _Alpha = 1;
	[Range(0f, 10f)]public float _Size = 1;
	[Range(0f, 10f)]public float _Offset = 1;
	// Use this for initialization
	void Start () 
	{
		tempMaterial = new Material(Shader.Find("EasySprite2D/8BitGB_EasyS2D"));
		this.GetComponent<Renderer>().sharedMaterial = tempMaterial;	
		this.GetComponent<Renderer>().sharedMaterial.SetFloat("_Alpha",1-_Alpha);
		this.GetComponent<Renderer>().sharedMaterial.SetFloat("_Size",_Size);
		this.GetComponent<Renderer>().sharedMaterial.SetFloat("_Offset2",_Offset);
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		this.GetComponent<Renderer>().sharedMaterial.SetFloat("_Alpha",1-_Alpha);
		this.GetComponent<Renderer>().sharedMaterial.SetFloat("_Size",_Size);
		this.GetComponent<Renderer>().sharedMaterial.SetFloat("_Offset2",_Offset);
	}
	
	// Override Sprite Default Mat.
	private void  OnDestroy (){
		// Takes effect only on removal in the editor outside play mode and level loads.
		if(!Application.isPlaying)
			if(Application.isEditor)
				if(!Application.isLoadingLevel)
					this.GetComponent<Renderer>().sharedMaterial.shader 
						= Shader.Find("Sprites/Default");// Restore Sprites - Default.
	}
}
