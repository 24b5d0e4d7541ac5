/*
 * Holds one ability's name, three text lines, price and stat values. Texts start empty and numbers
 * at zero, and of the stats only range can be set through a constructor.
 */
using UnityEngine;

public class WizardAbility {
	public string name = string.Empty;
	public string text1 = string.Empty;
	public string text2 = string.Empty;
	public string text3 =string.Empty;
    public int price;
	public float maxHP;
	public float strength;
	public float magic;
	public float armor;
    public float range;

    public WizardAbility() {}
    
	public WizardAbility(string name, string text1,string text2, string text3) {
		this.name = name;
		this.text1 = text1;
		this.text2 = text2;
		this.text3 = text3;
	}

    public WizardAbility(string name, string text1, string text2, string text3, float range)
    {
        this.name = name;
        this.text1 = text1;
        this.text2 = text2;
        this.text3 = text3;
        this.range = range;
    }
}
