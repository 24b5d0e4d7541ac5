/*
 * Drives the menu's side panels through the `Play` and `Host` helpers. Each test builds a save,
 * reloads the menu scene, clicks through a panel and then checks three things: the shown texts and
 * sprites, the `_Save.saveData` fields behind them, and after another reload what was stored.
 * Dialog state is read from the `MenuDialog` animator, so locked items are proven by the dialog
 * staying closed. Gold and level-point tests work from fixed starting amounts, so prices show up
 * as differences in the counters.
 */
using UnityEngine;
using Xunit;

// The menu's left panels, shops, wizard sheet, bestiary, achievements and the developer-settings sequence, played through the start.
public class MenuPanelTests
{
	/// <summary>
	/// Read anew on each use, so after `Play.Again` it points at whatever `_Save.saveData` then
	/// holds rather than a stale object.
	/// </summary>
	static Evolution Evo { get { return _Save.saveData.CurrentEvolution; } }

	static bool DialogOpen()
	{
		// The `menuDialogIn` bool is the only sign of an open dialog used here; clicks on locked
		// items are checked by it staying false.
		return Host.FindPath("MenuDialog").GetComponent<Animator>().GetBool("menuDialogIn");
	}

	// A save with that many stars on stage 1, loaded anew into the menu.
	static void PlayerWithStars(int stars)
	{
		Play.NewPlayer("MenuScene");
		for (int i = 0; i < stars; i++)
			_Save.saveData.CurrentStages.AddOneStar(0);
		// Stored before the reload so the menu builds its counters and unlocks from the saved
		// stars, not from memory.
		_Save.Save();
		Play.Again("MenuScene");
	}

	[Fact]
	public void PanelsSlideInAndOutAndCountersShowTheSave()
	{
		PlayerWithStars(3);
		// One level point spent out of three stars, so the free counter should read 2 while the
		// total reads (3).
		Evo.upgrades[0] = 1;
		Evo.Gold = 12345;
		Play.Again("MenuScene");
		// Gold is shown with a space between thousands: 12345 becomes "12 345".
		Assert.Equal("12 345", Play.Text("GoldText"));
		Assert.Equal("2", Play.Text("LevelPointsTextFree"));
		Assert.Equal("(3)", Play.Text("LevelPointsTextAll"));

		MenuColumn clothes = Host.FindPath("ClothesTable").GetComponent<MenuColumn>();
		// The column's resting height; when active it must sit more than 3 units lower, and when
		// closed it must return to within 0.1 of it.
		float outY = clothes.transform.localPosition.y;
		Play.Do("click ClothesButton", "wait 1");
		Assert.Equal(MenuColumn.ACTIVE, clothes.State);
		Assert.True(clothes.transform.localPosition.y < outY - 3f);
		Assert.True(Play.Shown("ClothesSelected"));

		// Opening another column closes the first, so only one stays active at a time.
		Play.Do("click WeaponsButton", "wait 1.5");
		Assert.Equal(MenuColumn.NOT_ACTIVE, clothes.State);
		Assert.True(Mathf.Abs(clothes.transform.localPosition.y - outY) < 0.1f);
		Assert.False(Play.Shown("ClothesSelected"));
		Assert.Equal(MenuColumn.ACTIVE, Host.FindPath("WeaponsTable").GetComponent<MenuColumn>().State);
	}

	[Fact]
	public void ClothesAreBoughtUpgradedToTheTopAndLockedWithoutTheStage()
	{
		// 3 stars unlock stage 2 and with it the second clothe; the third stays locked.
		PlayerWithStars(3);
		// Enough for the 200-gold clothe with 50 left, which is then too little for the first
		// upgrade.
		Evo.Gold = 250;
		Play.Do("click ClothesButton", "wait 1", "click 2_Clothe");
		Assert.False(DialogOpen());

		Play.Do("click 1_Clothe");
		Assert.Equal("Blood Shaman", Play.Text("DialogName"));
		Assert.Equal("200", Play.Text("DialogEquipmentGoldText"));
		Play.Do("click DialogButtonGetIt");
		Assert.Equal("50", Play.Text("GoldText"));
		Assert.Equal(1, Evo.clothes[1]);
		Assert.Equal(1, Evo.currentClothe);

		// Too little gold: nothing is paid, the gold counter is pointed at.
		Play.Do("click 1_Clothe", "click DialogButtonUpgrade");
		Assert.Equal(1, Evo.clothes[1]);
		Assert.Equal(50f, Evo.Gold);
		Assert.True(Host.FindPath("Gold").GetComponent<Animation>().IsPlaying("pointObject"));

		Evo.Gold = 1000;
		// The first click retries the upgrade on the dialog still open from the failed try. Three
		// upgrades from 1000 gold take clothe 1 from level 1 to 4 and leave 400, the figure
		// checked again after the reload.
		Play.Do("click DialogButtonUpgrade", "click 1_Clothe", "click DialogButtonUpgrade", "click 1_Clothe", "click DialogButtonUpgrade");
		Assert.Equal(4, Evo.clothes[1]);
		Assert.True(Play.Shown("1_Clothe_Up3"));
		// At the top level the dialog offers nothing, even when it was showing an upgradable clothe before.
		Play.Do("click 0_Clothe", "click 1_Clothe");
		Assert.False(Play.Shown("DialogButtonUpgrade"));
		Assert.False(Host.FindPath("DialogButtonUpgrade").GetComponent<Collider2D>().enabled);

		// Reloads the scene to prove the level, the equipped clothe and the remaining gold were
		// stored.
		Play.Again("MenuScene");
		Assert.Equal(4, Evo.clothes[1]);
		Assert.Equal(1, Evo.currentClothe);
		Assert.Equal(400f, Evo.Gold);
	}

	[Fact]
	public void StavesAndWeaponsAreBoughtUpgradedToTheTopAndLockedWithoutTheirClothe()
	{
		Play.NewPlayer("MenuScene");
		// Owning clothe 1 unlocks stave 1, while stave 2 keeps its lock because clothe 2 is not
		// owned.
		Evo.clothes[1] = 1;
		Evo.Gold = 250;
		Play.Do("click WeaponsButton", "wait 1", "click 2_StaveButton");
		Assert.False(DialogOpen());
		Assert.True(Play.Shown("2_StaveButton/Locked"));

		Play.Do("click 1_StaveButton");
		Assert.Equal("Roar of the Wild", Play.Text("DialogName"));
		Play.Do("click DialogButtonGetIt");
		Assert.Equal(50f, Evo.Gold);
		Assert.Equal(1, Evo.staves[1]);
		Assert.Equal(1, Evo.currentStave);
		Assert.True(Play.Shown("1_Stave"));
		Assert.False(Play.Shown("0_Stave"));
		// Clicking an owned stave opens its dialog and equips it again, with no purchase.
		Play.Do("click 0_StaveButton");
		Assert.Equal("Firefly", Play.Text("DialogName"));
		Assert.Equal(0, Evo.currentStave);

		// Weapon 1 costs more than the 50 gold left, so nothing is paid or granted and the gold
		// counter is pointed at.
		Play.Do("click 1_WeaponButton", "click DialogButtonGetIt");
		Assert.Equal(0, Evo.weapons[1]);
		Assert.Equal(50f, Evo.Gold);
		Assert.True(Host.FindPath("Gold").GetComponent<Animation>().IsPlaying("pointObject"));

		Evo.Gold = 1000;
		// The same three upgrades as the clothe: level 1 to 4, and 1000 gold down to 400.
		Play.Do("click 1_StaveButton", "click DialogButtonUpgrade", "click 1_StaveButton", "click DialogButtonUpgrade", "click 1_StaveButton", "click DialogButtonUpgrade");
		Assert.Equal(4, Evo.staves[1]);
		Assert.True(Play.Shown("1_StaveButton_Up3"));
		Play.Do("click 1_StaveButton");
		Assert.False(Play.Shown("DialogButtonUpgrade"));
		Assert.False(Play.Shown("DialogButtonGetIt"));

		Play.Again("MenuScene");
		Assert.Equal(4, Evo.staves[1]);
		Assert.Equal(1, Evo.currentStave);
		Assert.Equal(400f, Evo.Gold);
	}

	[Fact]
	public void AStarBuysASpellUpgradeUntilNoneIsFree()
	{
		PlayerWithStars(2);
		// Two stars give two free level points, one per star.
		Play.Do("click UpgradesButton", "wait 1", "click 4_Upgrade");
		// Heal needs a star on stage 2.
		Assert.False(DialogOpen());
		Assert.Equal("Ability_Locked", Host.FindPath("4_Upgrade").GetComponent<SpriteRenderer>().sprite.name);

		Play.Do("click 0_Upgrade");
		Assert.Equal("WATER CANNON", Play.Text("DialogName"));
		Assert.Equal("price: 1", Play.Text("DialogUpgradeLevelPointValueText"));
		// A spell upgrade costs one point, leaving 1 free and showing the first star on the icon.
		Play.Do("click DialogButtonUpgrade");
		Assert.Equal(1, Evo.upgrades[0]);
		Assert.Equal("1", Play.Text("LevelPointsTextFree"));
		Assert.Equal("UpgradeStar1", Host.FindPath("0_Upgrade/1_Star").GetComponent<SpriteRenderer>().sprite.name);

		// The third upgrade finds no free point, so spell 2 stays at 0 and the level-points
		// container plays its animation instead.
		Play.Do("click 1_Upgrade", "click DialogButtonUpgrade", "click 2_Upgrade", "click DialogButtonUpgrade");
		Assert.Equal(1, Evo.upgrades[1]);
		Assert.Equal(0, Evo.upgrades[2]);
		Assert.Equal("0", Play.Text("LevelPointsTextFree"));
		Assert.True(Host.FindPath("LevelPointsContainer").GetComponent<Animation>().isPlaying);

		Play.Again("MenuScene");
		Assert.Equal(1, Evo.upgrades[0]);
		Assert.Equal(1, Evo.upgrades[1]);
	}

	[Fact]
	public void WizardSheetShowsTheStatsOfHisLevelAndEquipment()
	{
		Play.NewPlayer("MenuScene");
		Evo.clothes[1] = 4;
		Evo.currentClothe = 1;
		Evo.staves[1] = 1;
		Evo.currentStave = 1;
		// A short wait lets the sheet fill its texts after opening.
		Play.Do("click WizardButton", "wait 0.2");
		// Points.xml: level 0 base 100/100/100/0; Blood Shaman at level 4 (x1.75) 70/17/17/35;
		// Steel Blade 5/20/5/5; Roar of the Wild with its clothe (x1.1) 11/11/44/11.
		Assert.Equal("Level: 0", Play.Text("WizardTableLevel"));
		Assert.Equal("Next Level: 100 xp", Play.Text("WizardTableNextLev"));
		// Each stat is the sum of the four parts listed above: HP 100+70+5+11=186, strength
		// 100+17+20+11=148, magic 100+17+5+44=166, armor 0+35+5+11=51.
		Assert.Equal("186", Play.Text("WizardTableHP"));
		Assert.Equal("148", Play.Text("WizardTableStrength"));
		Assert.Equal("166", Play.Text("WizardTableMagic"));
		Assert.Equal("51", Play.Text("WizardTableArmor"));
		Assert.Equal("BLOOD SHAMAN", Play.Text("WizardTableClothe"));
		Assert.Equal("LVL 4", Play.Text("WizardTableClotheLevel"));
		Assert.Equal("ROAR OF THE WILD", Play.Text("WizardTableStave"));
		Assert.Equal("STEEL BLADE", Play.Text("WizardTableWeapon"));
		Assert.Equal("WizardTable_0011", Host.FindPath("WizardTableClotheImage").GetComponent<SpriteRenderer>().sprite.name);
	}

	[Fact]
	public void BestiaryOpensAMetEnemysCardAndKeepsAnUnmetOneLocked()
	{
		Play.NewPlayer("MenuScene");
		// Marks only enemy 1 as met and stores it, so after the reload card 1 opens and card 2
		// stays locked.
		_Save.saveData.CurrentGameHistory.enemies[1] = true;
		_Save.Save();
		Play.Again("MenuScene");
		Play.Do("click EnemiesButton", "wait 1", "click 2_Enemy");
		Assert.True(Play.Shown("2_EnemyLocked"));
		Assert.False(DialogOpen());

		Play.Do("click 1_Enemy");
		Assert.False(Play.Shown("1_EnemyLocked"));
		Assert.True(DialogOpen());
		Assert.Equal("Orc", Play.Text("DialogName"));
		Assert.Equal("25", Play.Text("DialogEnemyLifePoints"));
		Assert.Equal("10", Play.Text("DialogEnemyStrength"));
		Assert.Equal("20 %", Play.Text("DialogEnemyArmor"));
	}

	[Fact]
	public void AchievementsShowWhatIsEarnedTheirCountersAndTheTotalScore()
	{
		Play.NewPlayer("MenuScene");
		GameHistory history = _Save.saveData.CurrentGameHistory;
		// Vulcan's 450 reaches its target and is shown earned; Beat Gimli's 12 falls short of 43
		// and stays disabled.
		history.achivements[GameHistory.ACHI_VULCAN] = 450;
		history.achivements[GameHistory.ACHI_BEAT_GIMLI] = 12;
		_Save.saveData.CurrentStages.AddOneStar(0);
		_Save.saveData.CurrentStages.AddOneStar(0);
		_Save.saveData.CurrentStages.CurrentStageHighScore = 37.5f;
		_Save.Save();
		Play.Again("MenuScene");
		Play.Do("click AchivementsMenuButton", "wait 1");
		// The shown total comes to 237.5 for two stars on stage 1, a 37.5 high score and these
		// achievement values.
		Assert.Equal("237.5", Play.Text("TotalScore"));
		Assert.False(Play.Shown("4_AchivementDisable"));
		Assert.True(Play.Shown("0_AchivementDisable"));

		Play.Do("click 0_Achivement");
		Assert.Equal("Beat Gimli", Play.Text("DialogName"));
		// The counter is split into three digit fields, zero-padded, then the total: 12 of 43
		// reads as 0, 1, 2 and "/43".
		Assert.Equal("012/43", Play.Text("DialogAchivementNum1") + Play.Text("DialogAchivementNum2") + Play.Text("DialogAchivementNum3") + Play.Text("DialogAchivementNumAll"));
		// An unearned achievement shows the unknown picture instead of its own.
		Assert.Equal("UnknownDialogAchivement", Host.FindPath("DialogPictuer").GetComponent<SpriteRenderer>().sprite.name);

		Play.Do("click 4_Achivement");
		Assert.Equal("Vulcan", Play.Text("DialogName"));
		Assert.Equal("450/450", Play.Text("DialogAchivementNum1") + Play.Text("DialogAchivementNum2") + Play.Text("DialogAchivementNum3") + Play.Text("DialogAchivementNumAll"));
		Assert.Equal("4_DialogAchivement", Host.FindPath("DialogPictuer").GetComponent<SpriteRenderer>().sprite.name);
	}

	// The developer-settings sequence of the left-bar buttons, played twice: on, then off again.
	[Fact]
	public void DeveloperSequenceTogglesTheDeveloperOverlay()
	{
		Play.NewPlayer("MenuScene");
		// The flag's prior value is kept because the test checks only that each pass flips it.
		bool before = SaveData.DevelopFunctionsON;
		string[] sequence = {
			"click AchivementsMenuButton", "click EnemiesButton", "click WeaponsButton", "click UpgradesButton", "click ClothesButton",
			"click WizardButton", "click WizardButton", "click WizardButton", "click WizardButton", "click WizardButton",
			"click ClothesButton", "click UpgradesButton", "click WeaponsButton", "click EnemiesButton", "click AchivementsMenuButton",
			"click WizardButton", "click WizardButton", "click WizardButton", "click WizardButton", "click WizardButton" };
		// Twenty clicks: a mirrored pass over five buttons with five Wizard clicks after each
		// half; the first run turns the overlay to the opposite state.
		Play.Do(sequence);
		Assert.Equal(!before, SaveData.DevelopFunctionsON);
		Assert.Equal(!before, Play.Shown("DevelopSettings"));
		// Playing the same sequence again restores the starting state.
		Play.Do(sequence);
		Assert.Equal(before, SaveData.DevelopFunctionsON);
		Assert.Equal(before, Play.Shown("DevelopSettings"));
		// The sequence leaves the save's demo flag set.
		Assert.True(_Save.saveData.isDemo);
	}
}
