/*
 * Gives the renderer its own Additive_EasyS2D material and sends it 1 - _Alpha every frame, so 1
 * sends 0. On removal in the editor outside play mode, the shader reverts to Sprites/Default.
 */
using UnityEngine;
[ExecuteInEditMode]
[AddComponentMenu("Easy Sprites 2D/Additive")]
public class EasySprite_Additive : MonoBehaviour 
{	
	Material tempMaterial;
	[Range(0.0f, 1.0f)] public float _Alpha = 1;
	
	// Use this for initialization
	void Start () 
	{
		tempMaterial = new Material(Shader.Find("EasySprite2D/Additive_EasyS2D"));
		this.GetComponent<Renderer>().sharedMaterial = tempMaterial;	
		this.GetComponent<Renderer>().sharedMaterial.SetFloat("_Alpha",1-_Alpha);
	}
	
	// Update is called once per frame
	void Update () 
	{
		this.GetComponent<Renderer>().sharedMaterial.SetFloat("_Alpha",1-_Alpha);
	}
	
	// Override Sprite Default Mat.
	private void  OnDestroy (){
		if(!Application.isPlaying)
			if(Application.isEditor)
				if(!Application.isLoadingLevel)
					this.GetComponent<Renderer>().sharedMaterial.shader = Shader.Find("Sprites/Default");
	}
}
