using System;
using UnityEngine;

/// <summary>
/// Staves and weapons column. Button names begin with a single-digit slot 0 to 9, since the parse
/// takes one character.
/// </summary>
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
		string str = _Save.saveData.CurrentEvolution.currentStave + "_StaveButton";
		string str2 = _Save.saveData.CurrentEvolution.currentWeapon + "_WeaponButton";
		this.choosenStave.transform.localPosition = GameObject.Find(str).transform.localPosition + new Vector3(0f, 0f, -0.1f);
		this.choosenWeapon.transform.localPosition = GameObject.Find(str2).transform.localPosition + new Vector3(0f, 0f, -0.1f);
		for (int j = 0; j < 10; j++)
		{
			GameObject gameObject = GameObject.Find(j + "_StaveButton_Disable");
			GameObject gameObject2 = GameObject.Find(j + "_StaveButton_Up1");
			GameObject gameObject3 = GameObject.Find(j + "_StaveButton_Up2");
			GameObject gameObject4 = GameObject.Find(j + "_StaveButton_Up3");
			GameObject gameObject5 = GameObject.Find(j + "_WeaponButton_Disable");
			GameObject gameObject6 = GameObject.Find(j + "_WeaponButton_Up1");
			GameObject gameObject7 = GameObject.Find(j + "_WeaponButton_Up2");
			GameObject gameObject8 = GameObject.Find(j + "_WeaponButton_Up3");
			// A level of 0 or lower shows the disabled overlay. Levels 2, 3 and 4 show the
			// matching Up marker, and level 1 shows none. When disabled, the Up markers keep their
			// previous state.
			if (_Save.saveData.CurrentEvolution.staves[j] <= 0)
			{
				gameObject.GetComponent<Renderer>().enabled = true;
			}
			else
			{
				gameObject.GetComponent<Renderer>().enabled = false;
				gameObject2.GetComponent<Renderer>().enabled = false;
				gameObject3.GetComponent<Renderer>().enabled = false;
				gameObject4.GetComponent<Renderer>().enabled = false;
				if (_Save.saveData.CurrentEvolution.staves[j] == 2)
				{
					gameObject2.GetComponent<Renderer>().enabled = true;
				}
				else if (_Save.saveData.CurrentEvolution.staves[j] == 3)
				{
					gameObject3.GetComponent<Renderer>().enabled = true;
				}
				else if (_Save.saveData.CurrentEvolution.staves[j] == 4)
				{
					gameObject4.GetComponent<Renderer>().enabled = true;
				}
			}
			if (_Save.saveData.CurrentEvolution.weapons[j] <= 0)
			{
				gameObject5.GetComponent<Renderer>().enabled = true;
			}
			else
			{
				gameObject6.GetComponent<Renderer>().enabled = false;
				gameObject7.GetComponent<Renderer>().enabled = false;
				gameObject8.GetComponent<Renderer>().enabled = false;
				gameObject5.GetComponent<Renderer>().enabled = false;
				if (_Save.saveData.CurrentEvolution.weapons[j] == 2)
				{
					gameObject6.GetComponent<Renderer>().enabled = true;
				}
				else if (_Save.saveData.CurrentEvolution.weapons[j] == 3)
				{
					gameObject7.GetComponent<Renderer>().enabled = true;
				}
				else if (_Save.saveData.CurrentEvolution.weapons[j] == 4)
				{
					gameObject8.GetComponent<Renderer>().enabled = true;
				}
			}
		}
	}

	public override void SlideIn()
	{
		base.SlideIn();
		// Slot 0 is always left unlocked. Slots 1 to 9 unlock with the clothe at the same index,
		// and their colliders turn off while locked.
		for (int i = 1; i < 10; i++)
		{
			GameObject gameObject = GameObject.Find(i + "_StaveButton");
			GameObject gameObject2 = gameObject.transform.FindChild("Locked").gameObject;
			GameObject gameObject3 = GameObject.Find(i + "_WeaponButton");
			GameObject gameObject4 = gameObject3.transform.FindChild("Locked").gameObject;
			bool flag = _Save.saveData.CurrentEvolution.clothes[i] <= 0;
			gameObject4.GetComponent<Renderer>().enabled = flag;
			gameObject3.GetComponent<BoxCollider2D>().enabled = !flag;
			gameObject2.GetComponent<Renderer>().enabled = flag;
			gameObject.GetComponent<BoxCollider2D>().enabled = !flag;
		}
	}

	public override void PushBigButton(string Item)
	{
		// Buying raises the item level by one and also equips it. The price depends on the current
		// level, so level 0 means buying and higher levels mean upgrading.
		int type = (!Item.Contains("Stave")) ? 1 : 0;
		int number = int.Parse(Item.Remove(1));
		if (type == 0)
		{
			int equipmentPoint = Points.GetEquipmentPoint(number, _Save.saveData.CurrentEvolution.staves[number], Equipment.Stave, Property.Price);
			if (_Save.saveData.CurrentEvolution.Gold >= equipmentPoint)
			{
				_Save.saveData.CurrentEvolution.Gold -= equipmentPoint;
				_Save.saveData.CurrentEvolution.staves[number]++;
				_Save.saveData.CurrentEvolution.currentStave = number;
				_Save.Save();
				MenuDialog.DialogOut();
				GameObject gameObject = GameObject.Find(Item);
				Button button = gameObject.GetComponent<Button>();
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
		else
		{
			int equipmentPoint2 = Points.GetEquipmentPoint(number, _Save.saveData.CurrentEvolution.weapons[number], Equipment.Weapon, Property.Price);
			if (_Save.saveData.CurrentEvolution.Gold >= equipmentPoint2)
			{
				_Save.saveData.CurrentEvolution.Gold -= equipmentPoint2;
				_Save.saveData.CurrentEvolution.weapons[number]++;
				_Save.saveData.CurrentEvolution.currentWeapon = number;
				_Save.Save();
				MenuDialog.DialogOut();
				GameObject gameObject2 = GameObject.Find(Item);
				Button button2 = gameObject2.GetComponent<Button>();
				button2.PlayEffect();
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
		bool flag = _Save.saveData.CurrentEvolution.clothes[i] == 0;
		int equipmentPoint = Points.GetEquipmentPoint(i, _Save.saveData.CurrentEvolution.staves[i], Equipment.Stave, Property.Price);
		// Level 4 is the maximum and cannot be bought again.
		bool result = _Save.saveData.CurrentEvolution.Gold >= equipmentPoint && _Save.saveData.CurrentEvolution.staves[i] != 4 && !flag;
		return result;
	}

	public static bool CanYouBuyWeapon(int i)
	{
		bool flag = _Save.saveData.CurrentEvolution.clothes[i] == 0;
		int equipmentPoint = Points.GetEquipmentPoint(i, _Save.saveData.CurrentEvolution.weapons[i], Equipment.Weapon, Property.Price);
		bool result = _Save.saveData.CurrentEvolution.Gold >= equipmentPoint && _Save.saveData.CurrentEvolution.weapons[i] != 4 && !flag;
		return result;
	}

	public static bool canYouBuyAnyStaveOrWeapon()
	{
		int num = 0;
		// Checks only the highest slot whose clothe is owned, falling back to slot 0.
		for (int i = 1; i < 10; i++)
		{
			num = ((_Save.saveData.CurrentEvolution.clothes[i] != 0) ? i : num);
		}
		return WeaponTable.CanYouBuyStave(num) || WeaponTable.CanYouBuyWeapon(num);
	}

	protected override void ShowDialog(string buttonName, GameObject button)
	{
		int number = int.Parse(buttonName.Remove(1));
		int num = (!buttonName.Contains("Stave")) ? 1 : 0;
		// Selecting an owned item equips it immediately and saves, before the dialog opens.
		if (num == 0 && _Save.saveData.CurrentEvolution.staves[number] != 0)
		{
			GameObject[] array = this.staveImages;
			int i = 0;
			while (i < array.Length)
			{
				GameObject gameObject = array[i];
				gameObject.GetComponent<Renderer>().enabled = false;
				i++;
			}
			this.choosenStave.transform.localPosition = button.transform.localPosition + new Vector3(0f, 0f, -0.1f);
			this.staveImages[number].GetComponent<Renderer>().enabled = true;
			_Save.saveData.CurrentEvolution.currentStave = number;
			_Save.Save();
		}
		if (num == 1 && _Save.saveData.CurrentEvolution.weapons[number] != 0)
		{
			GameObject[] array2 = this.weaponImages;
			int j = 0;
			while (j < array2.Length)
			{
				GameObject gameObject2 = array2[j];
				gameObject2.GetComponent<Renderer>().enabled = false;
				j++;
			}
			this.choosenWeapon.transform.localPosition = button.transform.localPosition + new Vector3(0f, 0f, -0.1f);
			this.weaponImages[number].GetComponent<Renderer>().enabled = true;
			_Save.saveData.CurrentEvolution.currentWeapon = number;
			_Save.Save();
		}
		int type = 0;
		string name = string.Empty;
		int zoom;
		WizardAbility wizardAbility;
		if (num == 0)
		{
			wizardAbility = Points.GetEquipmentAbilities(Equipment.Stave, number, _Save.saveData.CurrentEvolution.staves[number], false);
			name = number + "_DialogEquipment_Stave";
			zoom = _Save.saveData.CurrentEvolution.staves[number];
		}
		else
		{
			wizardAbility = Points.GetEquipmentAbilities(Equipment.Weapon, number, _Save.saveData.CurrentEvolution.weapons[number], false);
			name = number + "_DialogEquipment_Weapon";
			zoom = _Save.saveData.CurrentEvolution.weapons[number];
		}
		// Dialog type: 1 means not owned (buy), 0 means maxed, 2 means upgradable.
		switch (zoom)
		{
		case 0:
			type = 1;
			break;
		case 4:
			type = 0;
			break;
		default:
			type = 2;
			break;
		}
		MenuDialog.ShowEquipmentDialog(this, buttonName, type, name, wizardAbility.name, wizardAbility.text1, wizardAbility.text2, wizardAbility.text3, wizardAbility.price, wizardAbility.maxHP, wizardAbility.strength, wizardAbility.magic, wizardAbility.armor, false);
	}
}
