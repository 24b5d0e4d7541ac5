/*
 * Stave and weapon shop column with ten slots of each. StartUp shows the equipped item's image,
 * moves the chosen markers over the equipped buttons, and draws each slot's not-owned overlay or
 * level badge from save data. SlideIn locks slots 1 to 9 whose clothe level is 0 or less.
 * ShowDialog equips an owned item when it is selected and opens the dialog, while PushBigButton
 * pays gold, raises the level, equips the item and redraws. The static checks feed
 * MenuColumn.ShowGold.
 */
using System;
using UnityEngine;

public class WeaponTable : MenuColumn
{
	public const int STAVE = 0;

	public const int WEAPON = 1;

	private GameObject choosenWeapon;

	private GameObject choosenStave;

	private GameObject[] staveImages;

	private GameObject[] weaponImages;

	public override void StartUp()
	{
		this.choosenWeapon = GameObject.Find("ChoosenWeapon");
		this.choosenStave = GameObject.Find("ChoosenStave");
		// Both arrays are refilled on every StartUp, which PushBigButton calls after each
		// purchase.
		this.staveImages = new GameObject[10];
		this.weaponImages = new GameObject[10];
		for (int i = 0; i < 10; i++)
		{
			this.staveImages[i] = GameObject.Find(i + "_Stave");
			this.weaponImages[i] = GameObject.Find(i + "_Weapon");
			if (_Save.saveData.CurrentEvolution.currentStave == i)
			{
				this.staveImages[i].GetComponent<Renderer>().enabled = true;
			}
			else
			{
				this.staveImages[i].GetComponent<Renderer>().enabled = false;
			}
			if (_Save.saveData.CurrentEvolution.currentWeapon == i)
			{
				this.weaponImages[i].GetComponent<Renderer>().enabled = true;
			}
			else
			{
				this.weaponImages[i].GetComponent<Renderer>().enabled = false;
			}
		}
		string staveButtonName = _Save.saveData.CurrentEvolution.currentStave + "_StaveButton";
		string weaponButtonName = _Save.saveData.CurrentEvolution.currentWeapon + "_WeaponButton";
		// Each marker sits 0.1 lower in z than the equipped button.
		this.choosenStave.transform.localPosition = GameObject.Find(staveButtonName).transform.localPosition + new Vector3(0f, 0f, -0.1f);
		this.choosenWeapon.transform.localPosition = GameObject.Find(weaponButtonName).transform.localPosition + new Vector3(0f, 0f, -0.1f);
		for (int j = 0; j < 10; j++)
		{
			GameObject staveDisable = GameObject.Find(j + "_StaveButton_Disable");
			GameObject staveUp1 = GameObject.Find(j + "_StaveButton_Up1");
			GameObject staveUp2 = GameObject.Find(j + "_StaveButton_Up2");
			GameObject staveUp3 = GameObject.Find(j + "_StaveButton_Up3");
			GameObject weaponDisable = GameObject.Find(j + "_WeaponButton_Disable");
			GameObject weaponUp1 = GameObject.Find(j + "_WeaponButton_Up1");
			GameObject weaponUp2 = GameObject.Find(j + "_WeaponButton_Up2");
			GameObject weaponUp3 = GameObject.Find(j + "_WeaponButton_Up3");
			// Level 0 or less shows the not-owned overlay. Levels 2, 3 and 4 show Up1, Up2 and
			// Up3, and level 1 shows no badge. Example: a stave at level 3 shows only Up2.
			if (_Save.saveData.CurrentEvolution.staves[j] <= 0)
			{
				staveDisable.GetComponent<Renderer>().enabled = true;
			}
			else
			{
				staveDisable.GetComponent<Renderer>().enabled = false;
				staveUp1.GetComponent<Renderer>().enabled = false;
				staveUp2.GetComponent<Renderer>().enabled = false;
				staveUp3.GetComponent<Renderer>().enabled = false;
				if (_Save.saveData.CurrentEvolution.staves[j] == 2)
				{
					staveUp1.GetComponent<Renderer>().enabled = true;
				}
				else if (_Save.saveData.CurrentEvolution.staves[j] == 3)
				{
					staveUp2.GetComponent<Renderer>().enabled = true;
				}
				else if (_Save.saveData.CurrentEvolution.staves[j] == 4)
				{
					staveUp3.GetComponent<Renderer>().enabled = true;
				}
			}
			if (_Save.saveData.CurrentEvolution.weapons[j] <= 0)
			{
				weaponDisable.GetComponent<Renderer>().enabled = true;
			}
			else
			{
				weaponUp1.GetComponent<Renderer>().enabled = false;
				weaponUp2.GetComponent<Renderer>().enabled = false;
				weaponUp3.GetComponent<Renderer>().enabled = false;
				weaponDisable.GetComponent<Renderer>().enabled = false;
				if (_Save.saveData.CurrentEvolution.weapons[j] == 2)
				{
					weaponUp1.GetComponent<Renderer>().enabled = true;
				}
				else if (_Save.saveData.CurrentEvolution.weapons[j] == 3)
				{
					weaponUp2.GetComponent<Renderer>().enabled = true;
				}
				else if (_Save.saveData.CurrentEvolution.weapons[j] == 4)
				{
					weaponUp3.GetComponent<Renderer>().enabled = true;
				}
			}
		}
	}

	public override void SlideIn()
	{
		base.SlideIn();
		// Slot 0 is left untouched. A slot from 1 to 9 is locked while clothes[i] ≤ 0, which shows
		// its Locked child and disables its collider so it can't be pressed; the same clothe level
		// gates both the stave and the weapon.
		for (int i = 1; i < 10; i++)
		{
			GameObject staveButton = GameObject.Find(i + "_StaveButton");
			GameObject staveLock = staveButton.transform.FindChild("Locked").gameObject;
			GameObject weaponButton = GameObject.Find(i + "_WeaponButton");
			GameObject weaponLock = weaponButton.transform.FindChild("Locked").gameObject;
			bool locked = _Save.saveData.CurrentEvolution.clothes[i] <= 0;
			weaponLock.GetComponent<Renderer>().enabled = locked;
			weaponButton.GetComponent<BoxCollider2D>().enabled = !locked;
			staveLock.GetComponent<Renderer>().enabled = locked;
			staveButton.GetComponent<BoxCollider2D>().enabled = !locked;
		}
	}

	public override void PushBigButton(string Item)
	{
		// Item names start with the slot digit and contain "Stave" for staves, and the price
		// depends on the item's current level. Example: with 500 gold and a price of 300, 200 gold
		// remains, the level goes from 1 to 2, and the item becomes equipped.
		int type = (!Item.Contains("Stave")) ? WEAPON : STAVE;
		int number = int.Parse(Item.Remove(1));
		if (type == STAVE)
		{
			int price = Points.GetEquipmentPoint(number, _Save.saveData.CurrentEvolution.staves[number], Equipment.Stave, Property.Price);
			if (_Save.saveData.CurrentEvolution.Gold >= price)
			{
				_Save.saveData.CurrentEvolution.Gold -= price;
				_Save.saveData.CurrentEvolution.staves[number]++;
				_Save.saveData.CurrentEvolution.currentStave = number;
				_Save.Save();
				MenuDialog.DialogOut();
				GameObject itemObject = GameObject.Find(Item);
				Button button = itemObject.GetComponent<Button>();
				button.PlayEffect();
				Chamber.UpdateMaterials();
				// StartUp redraws the badges and markers, and ShowGold recomputes which slots are
				// still affordable.
				this.StartUp();
				MenuColumn.ShowGold();
			}
			else
			{
				// With too little gold nothing is spent, and Chamber.PointGold is called instead.
				Chamber.PointGold();
			}
		}
		else
		{
			int price = Points.GetEquipmentPoint(number, _Save.saveData.CurrentEvolution.weapons[number], Equipment.Weapon, Property.Price);
			if (_Save.saveData.CurrentEvolution.Gold >= price)
			{
				_Save.saveData.CurrentEvolution.Gold -= price;
				_Save.saveData.CurrentEvolution.weapons[number]++;
				_Save.saveData.CurrentEvolution.currentWeapon = number;
				_Save.Save();
				MenuDialog.DialogOut();
				GameObject itemObject = GameObject.Find(Item);
				Button button = itemObject.GetComponent<Button>();
				button.PlayEffect();
				Chamber.UpdateMaterials();
				this.StartUp();
				MenuColumn.ShowGold();
			}
			else
			{
				Chamber.PointGold();
			}
		}
	}

	public static bool CanYouBuyStave(int i)
	{
		// Buyable only when the slot's clothe level is nonzero, the stave is below level 4, and
		// gold covers the price at its current level; level 4 is also where ShowDialog shows no
		// button.
		bool locked = _Save.saveData.CurrentEvolution.clothes[i] == 0;
		int price = Points.GetEquipmentPoint(i, _Save.saveData.CurrentEvolution.staves[i], Equipment.Stave, Property.Price);
		bool result = _Save.saveData.CurrentEvolution.Gold >= price && _Save.saveData.CurrentEvolution.staves[i] != 4 && !locked;
		return result;
	}

	public static bool CanYouBuyWeapon(int i)
	{
		bool locked = _Save.saveData.CurrentEvolution.clothes[i] == 0;
		int price = Points.GetEquipmentPoint(i, _Save.saveData.CurrentEvolution.weapons[i], Equipment.Weapon, Property.Price);
		bool result = _Save.saveData.CurrentEvolution.Gold >= price && _Save.saveData.CurrentEvolution.weapons[i] != 4 && !locked;
		return result;
	}

	public static bool canYouBuyAnyStaveOrWeapon()
	{
		// Checks only the highest slot from 1 to 9 with a nonzero clothe level, or slot 0 if there
		// is none. Example: nonzero clothes at slots 3 and 5 means only slot 5 is checked.
		int slot = 0;
		for (int i = 1; i < 10; i++)
		{
			slot = ((_Save.saveData.CurrentEvolution.clothes[i] != 0) ? i : slot);
		}
		return WeaponTable.CanYouBuyStave(slot) || WeaponTable.CanYouBuyWeapon(slot);
	}

	protected override void ShowDialog(string buttonName, GameObject button)
	{
		int number = int.Parse(buttonName.Remove(1));
		int itemType = (!buttonName.Contains("Stave")) ? WEAPON : STAVE;
		// Selecting an owned item also equips it: all images are hidden, the chosen one is shown,
		// the marker moves to the pressed button and the save is written. An unowned item, at
		// level 0, only opens the dialog.
		if (itemType == STAVE && _Save.saveData.CurrentEvolution.staves[number] != 0)
		{
			int i = 0;
			while (i < this.staveImages.Length)
			{
				GameObject image = this.staveImages[i];
				image.GetComponent<Renderer>().enabled = false;
				i++;
			}
			this.choosenStave.transform.localPosition = button.transform.localPosition + new Vector3(0f, 0f, -0.1f);
			this.staveImages[number].GetComponent<Renderer>().enabled = true;
			_Save.saveData.CurrentEvolution.currentStave = number;
			_Save.Save();
		}
		if (itemType == WEAPON && _Save.saveData.CurrentEvolution.weapons[number] != 0)
		{
			int j = 0;
			while (j < this.weaponImages.Length)
			{
				GameObject image = this.weaponImages[j];
				image.GetComponent<Renderer>().enabled = false;
				j++;
			}
			this.choosenWeapon.transform.localPosition = button.transform.localPosition + new Vector3(0f, 0f, -0.1f);
			this.weaponImages[number].GetComponent<Renderer>().enabled = true;
			_Save.saveData.CurrentEvolution.currentWeapon = number;
			_Save.Save();
		}
		int type = 0;
		string name = string.Empty;
		int level;
		WizardAbility wizardAbility;
		if (itemType == STAVE)
		{
			wizardAbility = Points.GetEquipmentAbilities(Equipment.Stave, number, _Save.saveData.CurrentEvolution.staves[number], false);
			name = number + "_DialogEquipment_Stave";
			level = _Save.saveData.CurrentEvolution.staves[number];
		}
		else
		{
			wizardAbility = Points.GetEquipmentAbilities(Equipment.Weapon, number, _Save.saveData.CurrentEvolution.weapons[number], false);
			name = number + "_DialogEquipment_Weapon";
			level = _Save.saveData.CurrentEvolution.weapons[number];
		}
		// Level 0 offers GET_IT, level 4 offers no button, and every other level offers UPGRADE.
		switch (level)
		{
		case 0:
			type = MenuDialog.GET_IT;
			break;
		case 4:
			type = MenuDialog.NO_BUTTON;
			break;
		default:
			type = MenuDialog.UPGRADE;
			break;
		}
		MenuDialog.ShowEquipmentDialog(this, buttonName, type, name, wizardAbility.name, wizardAbility.text1, wizardAbility.text2, wizardAbility.text3, wizardAbility.price, wizardAbility.maxHP, wizardAbility.strength, wizardAbility.magic, wizardAbility.armor, false);
	}
}
