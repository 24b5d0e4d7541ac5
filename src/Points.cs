using System;
using UnityEngine;
//---------------------------------------------------------------
//Excel Class
//---------------------------------------------------------------

/// <summary>
/// A class for working with ability points table
/// </summary>
public class Points:ExcelXML{
    //---------------------------------------------------------------
	//															public constants
	//---------------------------------------------------------------
	/// <summary>
	/// Constants for the wizard number order in the sheet. Wizard will get a number starting from Gray Wizard to White Wizard with 0 to 9 value.
	/// </summary>
    public const int GRAY_WIZARD=0;
    public const int BLOOD_SHAMAN=1;
    public const int AIR_MONK=2;
    public const int PRIEST=3;
    public const int ALCHEMIST=4;
    public const int SHADOW_MASTER=5;
	public const int WARMAGE = 6;
	public const int WATER_MAGICIAN = 7;
	public const int DARK_ENCHANTER = 8;
	public const int WHITE_WIZARD = 9;

	
	//---------------------------------------------------------------
	//															private constructor
	//---------------------------------------------------------------
    private Points():base(@"Points"){}

    //---------------------------------------------------------------
	//															public variables
	//---------------------------------------------------------------
    public static Points p=new Points();

	//---------------------------------------------------------------
	//															private methods
	//---------------------------------------------------------------
    /// <summary>
    /// Get the value of the num-th row of a column block in a table
    /// </summary>
    /// <returns>
    /// The cell content.
    /// </returns>
    /// <param name='table'>
    /// Table name.
    /// </param>
    /// <param name='col'>
    /// Column.
    /// </param>
    /// <param name='beginRow'>
    /// First row of the block.
    /// </param>
    /// <param name='length'>
    /// Number of rows in the block.
    /// </param>
    /// <param name='num'>
    /// Row number inside the block, starting from 1.
    /// </param>
    private static string getColumn(string table, string col, int beginRow, int length, int num)
    {
        // num is 1-based within a block of length rows starting at beginRow.
        if (num > 0 && num <= length)
        {
            return p.GetData(table, beginRow - 1 + num, col);
        }
        throw new System.IndexOutOfRangeException();
    }

	//---------------------------------------------------------------
	//															public methods
	//---------------------------------------------------------------

	/// <summary>
	/// Get the ability point of a certain wizard equipment property
	/// </summary>
	/// <returns>
	/// The equipment point.
	/// </returns>
	/// <param name='stage'>
	/// Stage.
	/// </param>
	/// <param name='upgradeLevel'>
	/// Upgrade level.
	/// </param>
	/// <param name='e'>
	/// Equipment.
	/// </param>
	/// <param name='property'>
	/// Type of property for the requested point.
	/// </param>
	public static int GetEquipmentPoint(int stage, int upgradeLevel, Equipment e, Property property)
	{
		int point;
		if (property != Property.Price)
		{
			// The columns for each equipment come in groups of five: HP, Strength, Magic, Armor,
			// then a fifth slot that is not read here.
			int equipmentOffset = e == Equipment.Clothe ? 0 : e == Equipment.Weapon ? 5 : 10;
			int propertyOffset = property == Property.HP ? 0 : property == Property.Strength ? 1 : property == Property.Magic ? 2 : 3;
			int columnOffset = equipmentOffset + propertyOffset;
			// Adding 102 turns the offset into a letter from 'f', for example Weapon Magic = 7
			// gives 'm'.
			char column = Convert.ToChar(columnOffset + 102);
			string s = getColumn("AbilityPoints", column.ToString(), 3, 10, stage + 1);
			float res = s == string.Empty ? 0 : float.Parse(s);
			// Rounds half up for positive values: 3.5 gives 4 and 3.4 gives 3.
			point = (res % 1 >= 0.5 ? 1 : 0) + (int)res;
			// Level 1 is the unupgraded item, so it takes no multiplier.
			upgradeLevel -= 1;
		}
		else
		{
			string column = e == Equipment.Clothe ? "u" : e == Equipment.Weapon ? "v" : "w";
			string s = getColumn("AbilityPoints", column, 27, 10, stage + 1);
			float res = s == string.Empty ? 0 : float.Parse(s);
			point = (res % 1 >= 0.5 ? 1 : 0) + (int)res;
		}
		float upgradeMultiplier = 1;
		if (upgradeLevel > 0 && property != Property.Price)
		{
			// Upgrade multipliers are in column d at sheet rows 28 and up, one row for each level
			// above 1.
			string ts = p.GetData("AbilityPoints", upgradeLevel + 27, "d");
			// An empty multiplier cell gives 0, which zeroes the stat.
			upgradeMultiplier = ts == string.Empty ? 0 : float.Parse(ts);

		}

		return (int)(point * upgradeMultiplier);
	}

	/// <summary>
	/// Get the base ability point of a certain wizard property
	/// </summary>
	/// <returns>
	/// The base point.
	/// </returns>
	/// <param name='level'>
	/// Level.
	/// </param>
	/// <param name='p'>
	/// Property type of the requested point.
	/// </param>
	public static int GetBasePoint(int level, Property p)
	{
		if (p != Property.Price)
		{
			string column = p == Property.HP ? "af" : p == Property.Strength ? "ag" : p == Property.Magic ? "ah" : "ai";
			string s = getColumn("AbilityPoints", column, 3, 41, level + 1);
			float res = s == string.Empty ? 0 : float.Parse(s);
			// Base points use the same half-up rounding as equipment points.
			return (res % 1 >= 0.5 ? 1 : 0) + (int)res ;
		}
		return 0;
	}

	/// <summary>
	/// Get all abilities and their change points for an equipment
	/// </summary>
	/// <returns>
	/// The equipment abilities.
	/// </returns>
	/// <param name='eq'>
	/// Type Equipment.
	/// </param>
	/// <param name='stage'>
	/// Stage.
	/// </param>
	/// <param name='upgradeLevel'>
	/// Upgrade level.
	/// </param>
	/// <param name='bonus'>
	/// Bonus.
	/// </param>
	public static WizardAbility GetEquipmentAbilities(Equipment eq, int stage, int upgradeLevel, bool bonus)
	{

		WizardAbility eAb;
		if (eq == Equipment.Clothe)
		{
			switch (stage)
			{
				case 0:
					eAb = new WizardAbility("Gray Wizard", "More powerful", "on stage 1", "(+10 %)");
					break;
				case 1:
					eAb = new WizardAbility("Blood Shaman", "More powerful", "on stage 2", "(+10 %)");
					break;
				case 2:
					eAb = new WizardAbility("Air Monk", "More powerful", "on stage 3", "(+10 %)");
					break;
				case 3:
					eAb = new WizardAbility("High Priest of South", "More powerful", "on stage 4", "(+10 %)");
					break;
				case 4:
					eAb = new WizardAbility("Alchemist", "More powerful", "on stage 5", "(+10 %)");
					break;
				case 5:
					eAb = new WizardAbility("Shadow Master", "More powerful", "on stage 6", "(+10 %)");
					break;
				case 6:
					eAb = new WizardAbility("Warmage", "More powerful", "on stage 7", "(+10 %)");
					break;
				case 7:
					eAb = new WizardAbility("Water Magician", "More powerful", "on stage 8", "(+10 %)");
					break;
				case 8:
					eAb = new WizardAbility("Dark Enchanter", "More powerful", "on stage 9", "(+10 %)");
					break;
				case 9:
					eAb = new WizardAbility("White Wizard", "More powerful", "on stage 10", "(+10 %)");
					break;
				default:
					eAb = new WizardAbility();
					break;
			}
		}
		else if (eq == Equipment.Weapon)
		{
			switch (stage)
			{
				case 0:
					eAb = new WizardAbility("Steel Blade", "normal range,", "more power with", "Gray Wizard(+10%)", 22f);
					break;
				case 1:
					eAb = new WizardAbility("Sacrificial Knife", "normal range,", "more power with", "Blood Shaman(+10%)", 22);
					break;
				case 2:
					eAb = new WizardAbility("Silent Dragon", "long range,", "more power with", "Air Monk(+10%)", 28);
					break;
				case 3:
					eAb = new WizardAbility("Ruby of the Desert", "short range,", "more power with", "High Priest(+10%)", 15);
					break;
				case 4:
					eAb = new WizardAbility("Magic Blunderbuss", "great range,", "more power with", "Alchemist(+10%)", 55);
					break;
				case 5:
					eAb = new WizardAbility("Original Hattori Hanzo", "long range,", "more power with", "Shadow Master(+10%)", 28);
					break;
				case 6:
					eAb = new WizardAbility("Warhammer", "normal range,", "more power with", "Warmage(+10 %)", 22);
					break;
				case 7:
					eAb = new WizardAbility("Iceblade", "long range,", "more power with", "Water Magician(+10%)", 28);
					break;
				case 8:
					eAb = new WizardAbility("The Reaper", "long range,", "more power with", "Dark Enchanter(+10%)", 28);
					break;
				case 9:
					eAb = new WizardAbility("Axandril", "long range,", "more power with", "White Wizard(+10%)", 28);
					break;
				default:
					eAb = new WizardAbility();
					break;
			}
		}
		else if (eq == Equipment.Stave)
		{
			switch (stage)
			{
				case 0:
					eAb = new WizardAbility("Firefly", "more power with", "Gray Wizard", "(+10 %)");
					break;
				case 1:
					eAb = new WizardAbility("Roar of the Wild", "more power with", "Blood Shaman", "(+10 %)");
					break;
				case 2:
					eAb = new WizardAbility("Sphere of Peace", "more power with", "Air Monk", "(+10 %)");
					break;
				case 3:
					eAb = new WizardAbility("Golden Cobra", "more power with", "High Priest of South", "(+10 %)");
					break;
				case 4:
					eAb = new WizardAbility("Magnet Stave ", "more power with", "Alchemist", "(+10 %)");
					break;
				case 5:
					eAb = new WizardAbility("Mystic Harpoon", "more power with", "Shadow Master", "(+10 %)");
					break;
				case 6:
					eAb = new WizardAbility("Battlemace", "more power with", "Warmage", "(+10 %)");
					break;
				case 7:
					eAb = new WizardAbility("Thunderstaff", "more power with", "Water Magician", "(+10 %)");
					break;
				case 8:
					eAb = new WizardAbility("Soulstealer", "more power with", "Dark Enchanter", "(+10 %)");
					break;
				case 9:
					eAb = new WizardAbility("Flame of Truth", "more power with", "White Wizard", "(+10 %)");
					break;
				default:
					eAb = new WizardAbility();
					break;
			}

		}
		else
		{
			eAb = new WizardAbility();
		}


		// The bonus factor applies to the four stats, not to the price.
		float bonusFactor = 1;
		if (bonus)
		{
			if (eq == Equipment.Clothe)
			{
				// Column d, row 32 holds the clothe bonus and row 33 the weapon and stave bonus.
				// An empty cell gives 0.
				string bonusCell = p.GetData("AbilityPoints", 32, "d");
				bonusFactor = bonusCell == string.Empty ? 0 : float.Parse(bonusCell);
			}
			else
			{
				string bonusCell = p.GetData("AbilityPoints", 33, "d");
				bonusFactor = bonusCell == string.Empty ? 0 : float.Parse(bonusCell);
			}


		}
		eAb.maxHP = bonusFactor * GetEquipmentPoint(stage, upgradeLevel, eq, Property.HP);
		eAb.strength = bonusFactor * GetEquipmentPoint(stage, upgradeLevel, eq, Property.Strength);
		eAb.magic = bonusFactor * GetEquipmentPoint(stage, upgradeLevel, eq, Property.Magic);
		eAb.armor = bonusFactor * GetEquipmentPoint(stage, upgradeLevel, eq, Property.Armor);
		eAb.price = GetEquipmentPoint(stage, upgradeLevel, eq, Property.Price);
		return eAb;
	}

	/// <summary>
	/// Get the total base points for a certain level
	/// </summary>
	/// <returns>
	/// The base abilities.
	/// </returns>
	/// <param name='level'>
	/// Level.
	/// </param>
	public static WizardAbility getBaseAbilities(int level)
	{
		WizardAbility bAb = new WizardAbility();
		bAb.maxHP = GetBasePoint(level, Property.HP);
		bAb.magic = GetBasePoint(level, Property.Magic);
		bAb.strength = GetBasePoint(level, Property.Strength);
		bAb.armor = GetBasePoint(level, Property.Armor);

		return bAb;
	}

	/// <summary>
	/// Get all abilities point on a certain zone for a wizard
	/// </summary>
	/// <returns>
	/// The stage maximum wizard points.
	/// </returns>
	/// <param name='stage'>
	/// Stage.
	/// </param>
	public static WizardAbility GetStageMaximumWizardPoints(int stage)
	{
		WizardAbility wAb = new WizardAbility();
		string hpCell = getColumn("AbilityPoints", "k", 15, 10, stage);
		wAb.maxHP = hpCell == string.Empty ? 0 : float.Parse(hpCell);

		string strengthCell = getColumn("AbilityPoints", "l", 15, 10, stage);
		wAb.strength = strengthCell == string.Empty ? 0 : float.Parse(strengthCell);

		string magicCell = getColumn("AbilityPoints", "m", 15, 10, stage);
		wAb.magic = magicCell == string.Empty ? 0 : float.Parse(magicCell);

		string armorCell = getColumn("AbilityPoints", "n", 15, 10, stage);
		wAb.armor = armorCell == string.Empty ? 0 : float.Parse(armorCell);

		return wAb;
	}

	/// <summary>
	/// Gets the ability.
	/// </summary>
	/// <returns>
	/// The ability.
	/// </returns>
	/// <param name='wizardLevel'>
	/// Wizard level.
	/// </param>
	/// <param name='stage'>
	/// Stage.
	/// </param>
	/// <param name='clothe'>
	/// Clothe.
	/// </param>
	/// <param name='clotheLevel'>
	/// Clothe level.
	/// </param>
	/// <param name='weapon'>
	/// Weapon.
	/// </param>
	/// <param name='weaponLevel'>
	/// Weapon level.
	/// </param>
	/// <param name='stave'>
	/// Stave.
	/// </param>
	/// <param name='staveLevel'>
	/// Stave level.
	/// </param>
	public static WizardAbility GetAbility(int wizardLevel, int stage, int clothe, int clotheLevel, int weapon, int weaponLevel, int stave, int staveLevel)
	{
		WizardAbility wAb = getBaseAbilities(wizardLevel);
		// The clothe bonus depends on the stage, while the weapon and stave bonuses depend on the
		// clothe choice.
		WizardAbility clAb = GetEquipmentAbilities(Equipment.Clothe, clothe, clotheLevel, stage == clothe);
		WizardAbility weaponAb = GetEquipmentAbilities(Equipment.Weapon, weapon, weaponLevel, weapon == clothe);
		WizardAbility sAb = GetEquipmentAbilities(Equipment.Stave, stave, staveLevel, stave == clothe);

		wAb.maxHP += clAb.maxHP + weaponAb.maxHP + sAb.maxHP;
		wAb.strength += clAb.strength + weaponAb.strength + sAb.strength;
		wAb.magic += clAb.magic + weaponAb.magic + sAb.magic;
		wAb.armor += clAb.armor + weaponAb.armor + sAb.armor;
		// Only the weapon sets range.
		wAb.range = weaponAb.range;
		// A negative stage skips the cap, so stats are not capped by stage.
		if (stage >= 0)
		{
			// The cap rows are 1-based, so stage 0 reads the first row of the block.
			WizardAbility sMAb = GetStageMaximumWizardPoints(stage + 1);
			wAb.maxHP = Mathf.Min(wAb.maxHP, sMAb.maxHP);
			wAb.strength = Mathf.Min(wAb.strength, sMAb.strength);
			wAb.magic = Mathf.Min(wAb.magic, sMAb.magic);
			wAb.armor = Mathf.Min(wAb.armor, sMAb.armor);
		}
		return wAb;
    }

	/// <summary>
	/// Gets the fenrir ability.
	/// </summary>
	/// <returns>
	/// The fenrir ability.
	/// </returns>
	/// <param name='level'>
	/// Level.
	/// </param>
	public static PersonAbility GetFenrirAbility(int level)
	{
		PersonAbility personAbility = new PersonAbility();
		personAbility.maxHP = StringToInt(getColumn("AbilityPoints", "aj", 3, 41, level + 1));
		personAbility.strength = StringToInt(getColumn("AbilityPoints", "ak", 3, 41, level + 1));
		personAbility.maxSpeed = StringToInt(getColumn("AbilityPoints", "al", 3, 41, level + 1));
		personAbility.minSpeed = personAbility.maxSpeed;
		return personAbility;
    }
	
	/// <summary>
	/// Gets the fenrir ability.
	/// </summary>
	/// <returns>
	/// The fenrir ability.
	/// </returns>
	/// <param name='stage'>
	/// Stage.
	/// </param>
	public static PersonAbility GetFenrirAbility(int level, int stage)
	{
        // Each stage allows four more levels, for example stage 2 caps the level at 12.
        int maxLevel = 4 * (stage + 1);
        int effectiveLevel = Mathf.Min(level, maxLevel);
		return GetFenrirAbility(effectiveLevel);
    }

    private static int StringToInt(string s)
	{
		float res = s == string.Empty ? 0 : float.Parse(s);
		return (res % 1 >= 0.5 ? 1 : 0) + (int)res;
    }

	/// <summary>
	/// Gets the level minimum Experience.
	/// </summary>
	/// <returns>
	/// The minimum.
	/// </returns>
	/// <param name='level'>
	/// Level.
	/// </param>
	public static int LevelMin(int level) {
		return StringToInt(getColumn("Experience" , "E" , 2 ,30 , level));
    }

	/// <summary>
	/// Get the multiplier rate of level to experience
	/// </summary>
	/// <returns>
	/// The X p_ multiplier.
	/// </returns>
	/// <param name='level'>
	/// Level.
	/// </param>
	/// <param name='stage'>
	/// Stage.
	/// </param>
	public static float LevelXP_Multiplier(int level, int stage) {
		int difference = stage * 4 - level;
		difference = Math.Max(-8, Math.Min(8, difference));
		// The clamped difference -8..8 maps to block row 17..1, for example a difference of 0
		// reads row 9.
		int colIndex = -(difference - 9);
		// float.Parse here has no empty-cell guard, so a blank cell throws.
		float l = float.Parse(getColumn("Experience", "L", 2, 17, colIndex));
		return l;
    }

	//------------------------------------------------------------------------------
	// Enemy Starter (EStarter)
	//------------------------------------------------------------------------------
	
	/// <summary>
	/// Enemies the starter begin.
	/// </summary>
	/// <returns>
	/// The starter begin.
	/// </returns>
	/// <param name='stage'>
	/// Stage.
	/// </param>
	public static int EnemyStarterBegin(int stage){
		return 0;
	}

	/// <summary>
	/// Enemies the starter count.
	/// </summary>
	/// <returns>
	/// The starter count.
	/// </returns>
	/// <param name='stage'>
	/// Stage.
	/// </param>
	public static int EnemyStarterCount(int stage){
		return 0;
	}


	/// <summary>
	/// Gets the enemy starters.
	/// </summary>
	/// <returns>
	/// The enemy starters.
	/// </returns>
	/// <param name='line'>
	/// Line.
	/// </param>
	public static EnemyStarter.EStarter GetEnemyStarters(int line)
	{
		return new EnemyStarter.EStarter();
	}

	//------------------------------------------------------------------------------
	// Second Starter
	//------------------------------------------------------------------------------
	/// <summary>
	/// Get the second enemy change on a stage for a certain enemy index
	/// </summary>
	/// <returns>
	/// The second.
	/// </returns>
	/// <param name='stage'>
	/// Stage.
	/// </param>
	/// <param name='i'>
	/// Index of the enemy.
	/// </param>
	public static SecondStarter GetSecond(int stage, int i)
	{
		// Each stage uses two columns, turn then ratio, for example stage 2 uses columns 3 and 4.
		string turn = p.GetData("SE", i + 1, 2 * stage - 1);
		string ratio = p.GetData("SE", i + 1, 2 * stage);
		// A ratio of exactly "100" marks a boss and makes the ratio -1. Empty cells also give -1.
		bool isBoss = ratio == "100";
		int _turn = turn != string.Empty ? int.Parse(turn) : -1;
		int _ratio = ratio != string.Empty && !isBoss ? int.Parse(ratio) : -1;
		return new SecondStarter(_turn, _ratio, isBoss);
	}

}
