/// <summary>
/// Three enums: equipment slots, ability properties and game modes.
/// </summary>
public enum Equipment { Clothe, Weapon, Stave }
	
public enum Property
{
	Magic, HP, Strength, Armor, Price
}

public enum GameMode
{
	NORMAL, TUTORIAL, TRAINING, CHALLENGE
}
