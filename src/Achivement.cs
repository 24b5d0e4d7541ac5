/*
 * Holds an achievement's points, the threshold to reach, its name and display texts. unlocked is
 * worked out on each read and never stored.
 */
using UnityEngine;

public class Achivement
{
	public Achivement (int minimum, int currentPoint, string name, string text1, string text2, string text3, string shortText1, string shortText2)
	{
		this.currentPoint = currentPoint;
		minimumPoint = minimum;
		this.name = name;
		this.text1 = text1;
		this.text2 = text2;
		this.text3 = text3;
		this.shortText1 = shortText1;
		this.shortText2 = shortText2;
	}

	public int currentPoint;
	public int minimumPoint;
	public string name;
	public string text1;
	public string text2;
	public string text3;
	public string shortText1;
	public string shortText2;
	public string picture;

	public bool unlocked {
		get {
			// Reaching the threshold exactly counts, so 5 points against a minimum of 5 unlocks.
			return currentPoint >= minimumPoint;
		}
	}
}
