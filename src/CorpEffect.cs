/*
 * Computes a rectangle from four limits, as fractions of the renderer's bounds, and feeds its
 * corners to a new Clip_EasyS2D material given to this renderer. The Clip property does the
 * conversion. Start creates the material and sends the first values, and Update recomputes and
 * resends them every frame, in the editor as well. OnDestroy puts the Sprites/Default shader back
 * on the material when the component is removed in the editor.
 */
using UnityEngine;
[AddComponentMenu("Easy Sprites 2D/Clipping")]		
[ExecuteInEditMode]
public class CorpEffect  : MonoBehaviour 
{	
	/// <summary>
	/// A plain pair of floats that carries one corner of the rectangle; ToString formats it as
	/// (X,Y).
	/// </summary>
	private struct Point
	{ 
	    public float X; 
	    public float Y; 
	    public Point(float X, float Y) 
		{
		      this.X = X; 
		      this.Y = Y; 
		}
	 
		public override string ToString() 
		{ 
			return "(" + X + "," + Y + ")"; 
		} 
 	}
	Material tempMaterial;
	/// <summary>
	/// The shader receives 1 - _Alpha, so the default of 1 sends 0.
	/// </summary>
	[Range(0.0f, 1.0f)]public float _Alpha = 1;
	public bool borderTop  = true;
	public bool borderBottom = true;
	public bool borderRight = true;
	public bool borderLeft = true;
	
	/// <summary>
	/// These limits use the same space as Min and Max in Clip, the parent's local space or world
	/// space. Each one applies only while its border flag is set.
	/// </summary>
	public float top  = 1;
	public float right = 1;
	public float bottom ;
	public float left;
	
	/// <summary>
	/// Packs the fractions as x top, y right, z left and w bottom. With no flags set it stays
	/// (1,1,0,0), the whole bounds. Example: bounds y from 0 to 2 and top 1 give x = 1 - (2-1)/2 =
	/// 0.5.
	/// </summary>
	Vector4 Clip
	{
		get 
		{
			Vector4 corpedReturn = new Vector4(1,1,0,0);
			if(borderTop || borderBottom || borderRight || borderLeft)
			{
				Vector3 Min;Vector3 Max;
				if(transform.parent != null)
				{
					Min = transform.parent.InverseTransformPoint(this.GetComponent<Renderer>().bounds.min);
        			Max = transform.parent.InverseTransformPoint(this.GetComponent<Renderer>().bounds.max);
				}
				else
				{
					Min = this.GetComponent<Renderer>().bounds.min;
        			Max = this.GetComponent<Renderer>().bounds.max;
				}
				
				// A zero height or width makes the divisions below give infinity or NaN rather
				// than throw.
				float tempHeight = Max.y - Min.y;
				float tempWidth = Max.x - Min.x;
				
				corpedReturn.x = borderTop ? 1f - (Max.y - top)/tempHeight : 1;
				corpedReturn.y = borderRight ? 1f - (Max.x - right)/tempWidth : 1;
				corpedReturn.z = borderLeft ? (left - Min.x) / tempWidth : 0;
				corpedReturn.w = borderBottom ? (bottom - Min.y) / tempHeight : 0;
			}
			return corpedReturn;
		}
		
	}
	
	// Use this for initialization
	void Start () 
	{
		tempMaterial = new Material(Shader.Find("EasySprite2D/Clip_EasyS2D"));
		this.GetComponent<Renderer>().sharedMaterial = tempMaterial;	
		Vector4 Temp = Clip;
		this.GetComponent<Renderer>().sharedMaterial.SetFloat("_Alpha",1-_Alpha);
		this.GetComponent<Renderer>().sharedMaterial.SetFloat("_Ax",Temp.z );
		this.GetComponent<Renderer>().sharedMaterial.SetFloat("_Ay",Temp.x );
		this.GetComponent<Renderer>().sharedMaterial.SetFloat("_Bx",Temp.y );
		this.GetComponent<Renderer>().sharedMaterial.SetFloat("_By",Temp.x );
		this.GetComponent<Renderer>().sharedMaterial.SetFloat("_Cx",Temp.y );
		this.GetComponent<Renderer>().sharedMaterial.SetFloat("_Cy",Temp.w );
		this.GetComponent<Renderer>().sharedMaterial.SetFloat("_Dx",Temp.z );
		this.GetComponent<Renderer>().sharedMaterial.SetFloat("_Dy",Temp.w );
	}
	
	// Update is called once per frame
	void Update () 
	{
		Vector4 Temp = Clip;
		this.GetComponent<Renderer>().sharedMaterial.SetFloat("_Alpha",1-_Alpha);
		
		
		float TempClipUp = Temp.x;
		float TempClipRight = Temp.y;
		float TempClipDown = Temp.w;
		float TempClipLeft = Temp.z;
		
		// Corners run A top-left, B top-right, C bottom-right, D bottom-left, each as a
		// (horizontal, vertical) fraction.
		Point A = new Point(TempClipLeft,  TempClipUp);
		Point B = new Point(TempClipRight, TempClipUp);
		Point C = new Point(TempClipRight, TempClipDown);
		Point D = new Point(TempClipLeft,  TempClipDown);
		
		this.GetComponent<Renderer>().sharedMaterial.SetFloat("_Ax",A.X);
		this.GetComponent<Renderer>().sharedMaterial.SetFloat("_Ay",A.Y);
		
		this.GetComponent<Renderer>().sharedMaterial.SetFloat("_Bx",B.X);
		this.GetComponent<Renderer>().sharedMaterial.SetFloat("_By",B.Y);
		
		this.GetComponent<Renderer>().sharedMaterial.SetFloat("_Cx",C.X );
		this.GetComponent<Renderer>().sharedMaterial.SetFloat("_Cy",C.Y );
		
		this.GetComponent<Renderer>().sharedMaterial.SetFloat("_Dx",D.X );
		this.GetComponent<Renderer>().sharedMaterial.SetFloat("_Dy",D.Y );
	}
	
	/// <summary>
	/// Maps input linearly from minIn..maxIn to minOut..maxOut; 5 over 0..10 into 0..1 gives 0.5.
	/// </summary>
	static float LinearFuction(float input, float minIn, float maxIn, float minOut, float maxOut)
	{
	    return (((input - minIn) *(maxOut - minOut)) / (maxIn - minIn)) + minOut;
	}

	/// <summary>
	/// Standard 2D rotation about centerPoint: (1,0) about (0,0) by 90 degrees gives about (0,1).
	/// </summary>
	static Point RotatePoint(Point pointToRotate, Point centerPoint, float angleInDegrees)
	{
    	float angleInRadians = angleInDegrees * (Mathf.PI / 180);
    	double cosTheta = Mathf.Cos(angleInRadians);
    	double sinTheta = Mathf.Sin(angleInRadians);
	    return new Point
	    {
	        X =  (float)
	            (cosTheta * (pointToRotate.X - centerPoint.X) -
	            sinTheta * (pointToRotate.Y - centerPoint.Y) + centerPoint.X), 
	        Y = (float) 
	            (sinTheta * (pointToRotate.X - centerPoint.X) +
	            cosTheta * (pointToRotate.Y - centerPoint.Y) + centerPoint.Y)
	               
	    };
	}
	// Override Sprite Default Mat.
	private void  OnDestroy (){
		// Runs only in the editor, outside play mode and not during a level load. Only the shader
		// changes; the created material stays assigned.
		if(!Application.isPlaying)
			if(Application.isEditor)
				if(!Application.isLoadingLevel)
					// Set Default Sprites - Default Mat.
					this.GetComponent<Renderer>().sharedMaterial.shader = Shader.Find("Sprites/Default");
	}
}
