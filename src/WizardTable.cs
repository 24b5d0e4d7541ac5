/*
 * Wizard summary column that only displays data. StartUp caches the text and sprite components
 * once, and each SlideIn refills them from save data, so the figures are current whenever the
 * column is shown. Stats come from Points.GetAbility for the wizard's level and equipped items,
 * names come from Points.GetEquipmentAbilities at level 0, and images come from resources named by
 * slot index.
 */
using System;
using UnityEngine;

public class WizardTable : MenuColumn
{
	private TextMesh XP;

	private TextMesh Level;

	private TextMesh NextLev;

	private TextMesh HP;

	private TextMesh Magic;

	private TextMesh Strength;

	private TextMesh Armor;

	private TextMesh Clothe;

	private TextMesh Stave;

	private TextMesh Weapon;

	private TextMesh ClotheLev;

	private TextMesh StaveLev;

	private TextMesh WeaponLev;

	private SpriteRenderer ClotheSprite;

	private SpriteRenderer StaveSprite;

	private SpriteRenderer WeaponSprite;

	public override void StartUp()
	{
		this.XP = GameObject.Find("WizardTableXP").GetComponent<TextMesh>();
		this.Level = GameObject.Find("WizardTableLevel").GetComponent<TextMesh>();
		this.NextLev = GameObject.Find("WizardTableNextLev").GetComponent<TextMesh>();
		this.HP = GameObject.Find("WizardTableHP").GetComponent<TextMesh>();
		this.Magic = GameObject.Find("WizardTableMagic").GetComponent<TextMesh>();
		this.Strength = GameObject.Find("WizardTableStrength").GetComponent<TextMesh>();
		this.Armor = GameObject.Find("WizardTableArmor").GetComponent<TextMesh>();
		this.Clothe = GameObject.Find("WizardTableClothe").GetComponent<TextMesh>();
		this.Stave = GameObject.Find("WizardTableStave").GetComponent<TextMesh>();
		this.Weapon = GameObject.Find("WizardTableWeapon").GetComponent<TextMesh>();
		this.ClotheLev = GameObject.Find("WizardTableClotheLevel").GetComponent<TextMesh>();
		this.StaveLev = GameObject.Find("WizardTableStaveLevel").GetComponent<TextMesh>();
		this.WeaponLev = GameObject.Find("WizardTableWeaponLevel").GetComponent<TextMesh>();
		this.ClotheSprite = GameObject.Find("WizardTableClotheImage").GetComponent<SpriteRenderer>();
		this.StaveSprite = GameObject.Find("WizardTableStaveImege").GetComponent<SpriteRenderer>();
		this.WeaponSprite = GameObject.Find("WizardTableWeaponImage").GetComponent<SpriteRenderer>();
	}

	public override void SlideIn()
	{
		base.SlideIn();
		// EXP is truncated to an int for display.
		int exp = (int)_Save.saveData.CurrentEvolution.EXP;
		int level = _Save.saveData.CurrentEvolution.Level;
		int currentClothe = _Save.saveData.CurrentEvolution.currentClothe;
		int currentStave = _Save.saveData.CurrentEvolution.currentStave;
		int currentWeapon = _Save.saveData.CurrentEvolution.currentWeapon;
		int clotheLevel = _Save.saveData.CurrentEvolution.clothes[currentClothe];
		int staveLevel = _Save.saveData.CurrentEvolution.staves[currentStave];
		int weaponLevel = _Save.saveData.CurrentEvolution.weapons[currentWeapon];
		// Digits are grouped by thousands with spaces, for example 12345 becomes "12 345 xp" and 7
		// "7 xp". The ',' in the format is the group marker and is replaced afterwards.
		string expText = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:#,0}", exp);
		this.XP.text = expText.Replace(',', ' ') + " xp";
		this.Level.text = "Level: " + level;
		// A next-level minimum of 0 or less is shown as "-".
		if (_Save.saveData.CurrentEvolution.getNextLevelMin() > 0)
		{
			this.NextLev.text = "Next Level: " + _Save.saveData.CurrentEvolution.getNextLevelMin() + " xp";
		}
		else
		{
			this.NextLev.text = "Next Level: -";
		}
		// The -1 is passed unchanged to Points.GetAbility, and each stat is truncated to an int
		// below.
		WizardAbility ability = Points.GetAbility(level, -1, currentClothe, clotheLevel, currentWeapon, weaponLevel, currentStave, staveLevel);
		this.HP.text = ((int)ability.maxHP).ToString();
		this.Magic.text = ((int)ability.magic).ToString();
		this.Strength.text = ((int)ability.strength).ToString();
		this.Armor.text = ((int)ability.armor).ToString();
		// Names use level-0 data, are uppercased, and have "HIGH " removed from clothe names and
		// "ORIGINAL " from weapon names.
		this.Clothe.text = Points.GetEquipmentAbilities(Equipment.Clothe, currentClothe, 0, false).name.ToUpper().Replace("HIGH ", string.Empty);
		this.Stave.text = Points.GetEquipmentAbilities(Equipment.Stave, currentStave, 0, false).name.ToUpper();
		this.Weapon.text = Points.GetEquipmentAbilities(Equipment.Weapon, currentWeapon, 0, false).name.ToUpper().Replace("ORIGINAL ", string.Empty);
		this.ClotheLev.text = "LVL " + clotheLevel;
		this.StaveLev.text = "LVL " + staveLevel;
		this.WeaponLev.text = "LVL " + weaponLevel;
		string spritePrefix = "WizardTable_";
		// Sprite numbers have four digits with an offset per kind: staves use 0 to 9, clothes add
		// 10 and weapons add 20. Example: clothe 3 loads WizardTable_0013 and weapon 3 loads
		// WizardTable_0023.
		this.ClotheSprite.sprite = (Resources.Load(spritePrefix + (currentClothe + 10).ToString("D4"), typeof(Sprite)) as Sprite);
		this.StaveSprite.sprite = (Resources.Load(spritePrefix + currentStave.ToString("D4"), typeof(Sprite)) as Sprite);
		this.WeaponSprite.sprite = (Resources.Load(spritePrefix + (currentWeapon + 20).ToString("D4"), typeof(Sprite)) as Sprite);
	}
}
