/*
 * Holds the display data for one upgrade: name, picture, three text lines, the minimum stage and a
 * maximum value. The first two constructors set maxValue to 2, and the parameterless one also sets
 * minStage to 1.
 */
using UnityEngine;



public class Upgrade{

	public string Name;
	public string Picture;
	public string Txt1;
	public string Txt2;
	public string Txt3;
	public int maxValue;
	public int minStage;


	public Upgrade(){
		Name=string.Empty;
		Picture=string.Empty;
		Txt1=string.Empty;
		Txt2=string.Empty;
		Txt3=string.Empty;
		maxValue=2;
		minStage=1;
	}
	
	public Upgrade(string Name, string Picture, string Txt1, string Txt2,string Txt3,int minStage){
		this.Name=Name;
		this.Picture=Picture;
		this.Txt1=Txt1;
		this.Txt2=Txt2;
		this.Txt3=Txt3;
		this.maxValue=2;
		this.minStage=minStage;
		}

	/// <summary>
	/// The only constructor that lets the caller choose maxValue.
	/// </summary>
	public Upgrade(string Name, string Picture, string Txt1, string Txt2,string Txt3,int minStage, int maxValue){
		this.Name=Name;
		this.Picture=Picture;
		this.Txt1=Txt1;
		this.Txt2=Txt2;
		this.Txt3=Txt3;
		this.maxValue=maxValue;
		this.minStage=minStage;
	}

}
