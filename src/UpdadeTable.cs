/*
 * Upgrade column. StartUp reads the free star count and save data to set the new-star badges, the
 * highlight, and each upgrade button's locked sprite or filled stars; it runs again after every
 * purchase. Buttons and their star children carry a leading number, parsed by beginNumber, that
 * indexes the saved upgrade levels. PushBigButton raises that level when at least one free star is
 * available, and ShowDialog offers an upgrade until the level reaches the upgrade's maxValue.
 */
using System;
using UnityEngine;

public class UpdadeTable : MenuColumn
{
	private GameObject Ball1;

	private GameObject Ball2;

	private GameObject Ball_;

	private GameObject Fenrir;

	private GameObject HighlightWiz;

	public override void StartUp()
	{
		this.Ball1 = GameObject.Find("UpgradesNew");
		this.Ball2 = GameObject.Find("UpgradesNew2");
		this.Ball_ = GameObject.Find("UpgradesNew+");
		this.Fenrir = GameObject.Find("Fenrir");
		// The badge shows for three or more free stars, and the count in the sprite name is capped
		// at 9: 12 free stars loads clock9.
		int badgeCount = Mathf.Min(9, Evolution.FreeStars);
		bool showBadge = badgeCount > 2;
		this.Ball_.renderer.enabled = showBadge;
		if (showBadge)
		{
			this.Ball_.GetComponent<SpriteRenderer>().sprite = (Resources.Load("clock" + badgeCount, typeof(Sprite)) as Sprite);
		}
		this.HighlightWiz = GameObject.Find("Upgrades").transform.FindChild("Highlight").FindChild("HighlightSprite").gameObject;
		this.HighlightWiz.GetComponent<Renderer>().enabled = Evolution.IsSomethingUpgradable();
		this.Ball2.GetComponent<Renderer>().enabled = (Evolution.FreeStars >= 2);
		this.Ball1.GetComponent<Renderer>().enabled = (Evolution.FreeStars >= 1);
		this.Fenrir.GetComponent<Renderer>().enabled = Evolution.IsAbilityUnlocked(Evolution.FENRIR);
		foreach (Transform child in base.transform)
		{
			GameObject upgradeButton = child.gameObject;
			// Children without a leading number get -1 and are skipped.
			int index = UpdadeTable.beginNumber(upgradeButton);
			if (index >= 0)
			{
				if (this.isLocked(upgradeButton))
				{
					upgradeButton.GetComponent<SpriteRenderer>().sprite = (Resources.Load("Ability_Locked", typeof(Sprite)) as Sprite);
				}
				else
				{
					int level = _Save.saveData.CurrentEvolution.upgrades[index];
					foreach (Transform star in upgradeButton.transform)
					{
						int starNumber = UpdadeTable.beginNumber(star.gameObject);
						if (starNumber >= 0)
						{
							// Star n is filled when 1 ≤ n ≤ level. At level 2, stars 1 and 2 are
							// filled and star 3 is empty; a star numbered 0 is never filled.
							star.GetComponent<SpriteRenderer>().sprite = ((starNumber > 0 && starNumber <= level) ? ((Sprite)Resources.Load("UpgradeStar1", typeof(Sprite))) : ((Sprite)Resources.Load("UpgradeStar0", typeof(Sprite))));
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Reads the one- or two-digit number at the start of a name: '7_Armor' gives 7 and '12_Armor'
	/// gives 12. A leading '-', or a start that is not numeric or too short, gives -1 through the
	/// swallowed exception.
	/// </summary>
	private static int beginNumber(string s)
	{
		int result = -1;
		try
		{
			if (s.IndexOf('-') != 0)
			{
				result = ((s.IndexOf('_') != 1) ? int.Parse(s.Remove(2)) : int.Parse(s.Remove(1)));
			}
		}
		catch (Exception)
		{
		}
		return result;
	}

	private static int beginNumber(GameObject upgrade)
	{
		return UpdadeTable.beginNumber(upgrade.ToString());
	}

	protected override bool isLocked(GameObject go)
	{
		int number = UpdadeTable.beginNumber(go);
		int minStage = Evolution.getUpgrade(number).minStage;
		// Locked until the stage at index minStage - 1 has earned at least one star.
		int stageStar = _Save.saveData.CurrentStages.GetStageStar(minStage - 1);
		return stageStar == 0;
	}

	public override void PushBigButton(string Item)
	{
		int number = UpdadeTable.beginNumber(Item);
		if (Evolution.FreeStars >= 1)
		{
			_Save.saveData.CurrentEvolution.upgrades[number]++;
			_Save.Save();
			MenuDialog.DialogOut();
			GameObject gameObject = GameObject.Find(Item);
			Button button = gameObject.GetComponent<Button>();
			button.PlayEffect();
			Chamber.UpdateMaterials();
			this.StartUp();
		}
		else
		{
			GameObject.Find("LevelPointsContainer").GetComponent<Animation>().Play();
		}
	}

	protected override void ShowDialog(string buttonName, GameObject button)
	{
		string s = (buttonName.IndexOf('_') != 1) ? buttonName.Remove(2) : buttonName.Remove(1);
		int index = int.Parse(s);
		Upgrade upgrade = Evolution.getUpgrade(index);
		// Upgradable while the saved level is below the upgrade's maxValue; at the maximum, the
		// dialog has no button.
		bool upgradable = _Save.saveData.CurrentEvolution.upgrades[index] < Evolution.getUpgrade(index).maxValue;
		int type;
		if (!upgradable)
		{
			type = MenuDialog.NO_BUTTON;
		}
		else
		{
			type = MenuDialog.UPGRADE;
		}
		// Passes 1.7 as the last argument for indexes up to 23, and 1 for higher ones.
		MenuDialog.ShowUpgradeDialog(this, buttonName, type, upgrade.Picture, upgrade.Name, upgrade.Txt1, upgrade.Txt2, upgrade.Txt3, 1, (index <= 23) ? 1.7f : 1f);
	}
}
