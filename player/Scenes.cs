// The start's scene builder: creates the objects that carry the game's scripts, named as the code finds them.
// Art and engine parts are not made here: the engine gives blank placeholders for them.
using UnityEngine;

public static class Scenes
{
	public static void Build(string name)
	{
		switch (name)
		{
			case "Splash": Intro(); break;
			case "MenuLoadScene": LoadScene(); break;
			case "GameLoadScene": LoadScene(); break;
			case "MenuScene": MenuScene(); break;
			case "GameScene": GameScene(); break;
			case "CongratulationScene": CongratulationScene(); break;
			default: System.Console.WriteLine("no scene " + name); break;
		}
	}

	// An object, under a parent when the code walks the hierarchy there.
	static GameObject Obj(string name, GameObject parent = null)
	{
		var go = new GameObject(name);
		if (parent != null)
		{
			go.transform.parent = parent.transform;
			go.transform.localPosition = new Vector3(0f, 0f, 0f);
			go.transform.localScale = new Vector3(1f, 1f, 1f);
		}
		return go;
	}

	static T Add<T>(string name, GameObject parent = null) where T : Component
	{
		return Obj(name, parent).AddComponent<T>();
	}

	// A button: Button.Start walks up the parents to the first ButtonBar, which gets its name.
	static void Buttons(GameObject bar, params string[] names)
	{
		foreach (string n in names)
			Add<Button>(n, bar);
	}

	// An engine part taken from the engine's blanks now: where the code reaches it only by enumerating
	// (GetComponentsInChildren()[i]), or where a clip plays from the scene's start.
	static void Blank<T>(GameObject go)
	{
		go.GetComponent<T>();
	}

	// The camera, with its letterbox script.
	static void MainCamera()
	{
		GameObject cam = Obj("Main Camera");
		cam.transform.position = new Vector3(0f, 0f, -10f);
		cam.AddComponent<BELNODORCamera>();
	}

	// The curtain: TransferScreen on the top half, the bottom half found as a BELNODORObject.
	static void Curtain()
	{
		Add<TransferScreen>("TransferTop");
		Add<BELNODORObject>("TransferBottom");
	}

	// A volume slider knob with the bar it scales and the frame it slides along.
	static void Slider(string knob, string bar, string frame)
	{
		ScrollBar s = Add<ScrollBar>(knob);
		s.Bar = Obj(bar);
		s.BarBack = Obj(frame);
	}

	#region Intro and loaders

	// The intro: its animation, playing from the start, calls musicStarter (music, swords) and Splash.End (to the menu).
	static void Intro()
	{
		MainCamera();
		GameObject splash = Obj("Splash");
		splash.AddComponent<Splash>();
		splash.AddComponent<musicStarter>();
		Blank<Animator>(splash);
	}

	// MenuLoadScene and GameLoadScene: Loader passes on to MenuScene or GameScene.
	static void LoadScene()
	{
		MainCamera();
		Add<Loader>("Loader");
		Curtain();
	}

	#endregion

	#region Menu

	static void MenuScene()
	{
		Add<_Save>("_Save");
		MainCamera();
		Curtain();

		// The left bar: Chamber handles every button whose name has Clothes, Upgrades, Weapon, Enemies, Achivements, Wizard, Back or StartGame.
		GameObject chamber = Obj("Chamber");
		// The chamber's art is a wide strip at the top: Chamber sizes itself, the wall and the columns below it from
		// its first sprite, so a child sprite of that shape stands for the art (the engine's blank is square).
		GameObject chamberArt = Obj("ChamberSprite", chamber);
		chamberArt.transform.localScale = new Vector3(4f, 1f, 1f);
		Blank<SpriteRenderer>(chamberArt);
		chamber.AddComponent<Chamber>();
		Buttons(chamber, "ClothesButton", "UpgradesButton", "WeaponsButton", "EnemiesButton", "AchivementsMenuButton", "WizardButton", "BackButton", "StartGameButton");
		Add<BELNODORObject>("WallBackground");
		Add<BELNODORObject>("Separator");

		// The right bar.
		GameObject right = Obj("MenuRight");
		right.AddComponent<MenuButtonBar>();
		Buttons(right, "SettingsButton", "ShopButton", "ExitButton", "SelectGameButton");

		// The columns; each parses its items' names ("N_...").
		Add<MenuColumn>("MainTable");

		GameObject clothes = Obj("ClothesTable");
		for (int i = 0; i < 10; i++)
		{
			GameObject item = Obj(i + "_Clothe", clothes);
			item.AddComponent<Button>();
			// MenuColumn.isLocked looks for a child named "...Locked" with its sprite shown; ClothesTable.StartUp shows it on a locked clothe.
			GameObject locked = Obj(i + "_Clothe_Locked", item);
			locked.GetComponent<SpriteRenderer>().enabled = false;
		}
		clothes.AddComponent<ClothesTable>();

		GameObject upgrades = Obj("UpgradeTable");
		for (int i = 0; i < Evolution.upgradesLength; i++)
		{
			GameObject item = Obj(i + "_Upgrade", upgrades);
			item.AddComponent<Button>();
			// The star children, numbered from 1, show the upgrade's level.
			for (int k = 1; k <= Evolution.getUpgrade(i).maxValue; k++)
				Obj(k + "_Star", item);
		}
		upgrades.AddComponent<UpdadeTable>();
		// The highlight that UpdadeTable shows when something can be upgraded.
		Obj("HighlightSprite", Obj("Highlight", Obj("Upgrades")));

		GameObject weapons = Obj("WeaponsTable");
		for (int i = 0; i < 10; i++)
		{
			GameObject stave = Add<Button>(i + "_StaveButton", weapons).gameObject;
			GameObject weapon = Add<Button>(i + "_WeaponButton", weapons).gameObject;
			// The lock sprite of slots 1 to 9, which WeaponTable shows while the clothe of that index is not bought.
			if (i > 0)
			{
				Obj("Locked", stave);
				Obj("Locked", weapon);
			}
		}
		weapons.AddComponent<WeaponTable>();

		GameObject enemies = Obj("EnemiesTable");
		for (int i = 0; i < 36; i++)
		{
			GameObject item = Obj(i + "_Enemy", enemies);
			item.AddComponent<Button>();
			// Shown until that enemy has been met.
			Obj(i + "_EnemyLocked", item);
		}
		enemies.AddComponent<EnemiesTable>();

		GameObject achivements = Obj("AchivementsTable");
		for (int i = 0; i < 35; i++)
		{
			GameObject item = Obj(i + "_Achivement", achivements);
			item.AddComponent<Button>();
			// Shown while the achievement is locked.
			Obj(i + "_AchivementDisable", item);
		}
		// The Play Games buttons: a child whose name has "board" is skipped by the number parsing.
		GameObject board = Obj("Leaderboard", achivements);
		Buttons(board, "AchivementsButton", "RankingsButton", "SignInOutButton");
		achivements.AddComponent<AchivementTable>();

		Add<WizardTable>("WizardTable");

		// The item dialog of the columns.
		GameObject menuDialog = Obj("MenuDialog");
		menuDialog.AddComponent<MenuDialog>();
		Buttons(menuDialog, "DialogButtonGetIt", "DialogButtonUpgrade", "DialogExit");
		// An upgrade's star price: its text is in the group the dialog hides for a maxed upgrade.
		GameObject levelPoint = Obj("DialogUpgradeLevelPoint", menuDialog);
		Obj("DialogUpgradeLevelPointValueText", levelPoint);

		// The level cube and the settings cube.
		GameObject cube = Obj("Cube");
		cube.AddComponent<LevelSelectCube>();
		Buttons(cube, "ArrowLeft", "ArrowRight");
		Add<Medal>("Medal");
		Add<SettingsCube>("SettingsCube");

		// The big dialog on "Dialog": settings, store, credits and slot pages.
		GameObject dialog = Obj("Dialog");
		dialog.AddComponent<MenuBigDialog>();
		Buttons(dialog, "CreditsButton", "ChangeCampaignButton");
		// The settings page's boxes and ticks, which the page switches on with "MobileSettings" and the dialog's slide out off.
		GameObject mobile = Obj("MobileSettings", dialog);
		Buttons(mobile, "vibrateCheckBox", "showInfoCheckBox");
		Obj("vibrateChecked", mobile);
		Obj("showInfoChecked", mobile);
		Add<DialogBackButton>("DialogBackButton", dialog);
		Add<BELNODORObject>("DialogShadow");
		Slider("MusicBarButton", "MusicBar", "MusicBarFrame");
		Slider("SoundBarButton", "SoundBar", "SoundBarFrame");

		GameObject store = Obj("Store", dialog);
		store.AddComponent<Store>();
		Buttons(store, "BuyFewGoldButton", "BuyMediumGoldButton", "BuyMuchGoldButton", "BuyFullGameButton");

		GameObject slots = Obj("SlotDialog", dialog);
		slots.AddComponent<SlotDialog>();
		Buttons(slots, "Slot1Base", "Slot2Base", "Slot3Base", "Slot1DeleteButton", "Slot2DeleteButton", "Slot3DeleteButton", "SlotYes", "SlotNo");
		// The page's parts, hidden until setVisibility shows the slot dialog's children (and the dialog's close hides them).
		foreach (string part in new[] { "Slot1Active", "Slot1StarText", "Slot1DifficultyText", "Slot1New", "Slot2Active", "Slot2StarText", "Slot2DifficultyText", "Slot2New",
			"Slot3Active", "Slot3StarText", "Slot3DifficultyText", "Slot3New", "SlotSelected", "SlotDelete" })
			Obj(part, slots).GetComponent<SpriteRenderer>().enabled = false;

		// The first-visit difficulty chooser; its animator (the slide out, which ends in IsOut) stays
		// off until the choice switches it on.
		GameObject difficulty = Obj("DifficultySelection");
		difficulty.AddComponent<DifficultySelection>();
		difficulty.GetComponent<Animator>().enabled = false;
		Buttons(difficulty, "StandardDifficulty", "VeteranDifficulty", "SelectDifficultyButton");

		Add<MobileInfoPanel>("MobileInfo");
		Add<MessageText>("MessageText");

		// The audio the volume setters walk: the menu music on "Musics", the menu's sounds under "Sounds".
		Blank<AudioSource>(Obj("Musics"));
		GameObject sounds = Obj("Sounds");
		foreach (string s in new[] { "PaperSound", "CrashSound", "CoinSound", "UpgradeSound", "ButtonSoundDown", "ButtonSoundUp" })
			Blank<AudioSource>(Obj(s, sounds));
	}

	#endregion

	#region Battle

	static void GameScene()
	{
		Add<_Save>("_Save");
		MainCamera();
		// Coroutines of static code run on the first script of "Dummy"; the stage dispatcher sits there.
		Add<Stage>("Dummy");
		Curtain();

		// Lock templates, cloned onto a gem: the chain sprite (with its animation, whose end calls Child.DeytroyParent) and the bomb digit.
		LockTemplate("GemLockUp");
		LockTemplate("GemLockDown");

		// The board: 40 gems in 4 rows (row r spans columns 3-r..9+r) and 2x20 spares, each gem
		// with a child sprite that plays the gem's animations. GemFrame reads the gems' places: a
		// triangle grid in rows going down from the frame's top edge (its place on screen).
		GameObject frame = Obj("GemFrame");
		Blank<SpriteRenderer>(frame);
		const float step = 1f / 14f, rowHeight = step * 2f * 0.8660254f;
		int n = 1;
		for (int row = 0; row < 4; row++)
			for (int col = 3 - row; col <= 9 + row; col++)
			{
				GameObject gem = BoardGem("Gem" + n++, frame);
				gem.transform.localPosition = new Vector3((col - 7) * step, -0.12f - row * rowHeight, -0.1f);
			}
		for (int i = 1; i <= 20; i++)
			BoardGem("AuxUpGem" + i, frame);
		for (int i = 1; i <= 20; i++)
			BoardGem("AuxDownGem" + i, frame);

		// The spell table and its three gem slots.
		GameObject table = Obj("GemTable");
		for (int i = 1; i <= 3; i++)
			Add<Gem>("TableGem" + i, table);
		Obj("GemTableFreeze", table);
		Add<BELNODORObject>("OrnamentLeft");
		Add<BELNODORObject>("OrnamentRight");

		frame.AddComponent<GemFrame>();
		table.AddComponent<GemTable>();

		// The score board and its texts.
		Add<ScoreBoard>("ScoreBoard");
		foreach (string t in new[] { "TextEXP", "TextAllEXP", "TextTime1", "TextTime2", "TextGold", "Ball", "LevelUp" })
			Add<BELNODORObject>(t);

		// The wizard: his staves and weapons are his children (Wizard.Start keeps the saved ones);
		// a disabled BladeDance waits for the weapon dash, which clones him.
		GameObject wizard = Obj("Wizard");
		wizard.AddComponent<Wizard>();
		wizard.AddComponent<BladeDance>().enabled = false;
		GameObject staves = Obj("Staves", wizard);
		GameObject weaponsRoot = Obj("Weapons", wizard);
		for (int i = 0; i < 10; i++)
		{
			Obj("Stave_" + i, staves);
			Add<Weapon>("Weapon_" + i, weaponsRoot);
		}
		Add<EasySprite_HSV>("StaveEffect1");
		Add<EasySprite_Additive>("SerenityFor");

		// Enemy, friend and spell templates, cloned by the code; GamePlace.Start switches them off.
		// They come before GamePlace, so their own Starts have run (VikingGuardian makes its list there).
		Templates();

		// The battle dialog: mode pages, pause, end of battle.
		GameObject dialog = Obj("Dialog");
		dialog.AddComponent<Dialog>();
		Buttons(dialog, "TutorialButton", "NormalButton", "TrainingButton", "ChallengeButton", "GameButton", "ContinueButton", "MenuButton", "CancelButton",
			"BackButton", "GuideButton", "NextInfo", "PrewInfo", "NewLevelUnlocked", "UpgradeYourself");
		Add<BELNODORObject>("DialogShadow");
		Slider("MusicBarButton", "MusicBar", "MusicBarFrame");
		Slider("SoundBarButton", "SoundBar", "SoundBarFrame");
		// Its pages, shown and hidden with their children (texts, pictures, medals); the dialog's slide out hides them all.
		Page(dialog, "NormalDialog", "NormalHighScore", "NormalPic");
		Page(dialog, "ChallengeDialog", "ChallengePic");
		Buttons(Page(dialog, "PauseDialog", "PauseModeText", "PauseDifficultyText"), "NewGameButton");
		Page(dialog, "EndBattleDialog", "EndGameText1", "EndGameText2", "EndGameText3", "MedalsPlace", "MedalBronze", "MedalSilver", "MedalGold", "DialogSword", "DialogSword2");

		Add<CountDown>("Countdown");
		// Out until a gem is on the table.
		Add<CancelButton>("UndoButton").GetComponent<CircleCollider2D>().enabled = false;
		Add<SpellsButton>("SpellsButton");
		// The audio the volume setters walk: the battle's music under "Musics", the sounds its scripts find under "Sounds".
		GameObject musics = Obj("Musics");
		foreach (string m in new[] { "Start_Music", "Celebration_Music", "Game_Music_1", "Game_Music_2_4", "Game_Music_3_6", "Game_Music_5",
			"Game_Music_7_8", "Game_Music_9_10" })
			Blank<AudioSource>(Obj(m, musics));
		GameObject sounds = Add<Sounds>("Sounds").gameObject;
		foreach (string s in new[] { "BattleAnimalDieSound", "BattleBeastDieSound1", "BattleBeastDieSound2", "BattleGhostDieSound",
			"BattleHumanDieSound1", "BattleHumanDieSound2", "BattleHumanDieSound3", "BattleHumanDieSound4", "BattleMalletSound1",
			"BattleMalletSound2", "BattleMalletSound3", "BattleScratchSound1", "BattleScratchSound2", "BattleSwordSound1", "BattleSwordSound2",
			"BattleSwordSound3", "BattleSwordSound4", "BattleWolfAtackSound", "BattleWomanDieSound", "BlastSound1", "BlastSound2",
			"CountDownReverseSound", "CountDownSound", "EndGameSound", "GongSound", "JoinSound", "SpellArrowSound1", "SpellArrowSound2",
			"SpellArrowSound3", "SpellArrowSound4", "SpellChickenSound", "SpellDustSound", "SpellEarthcSound1", "SpellEarthcSound2",
			"SpellEarthcSound3", "SpellEarthcSound4", "SpellEarthcSound5", "SpellElectricShockSound1", "SpellElectricShockSound2",
			"SpellElectricSound", "SpellFierebellSound", "SpellHealSound", "SpellIceCrackSound", "SpellIceSound", "SpellPhoenixSound",
			"SpellShortWindSound", "SpellSound", "ThunderSound" })
			Blank<AudioSource>(Obj(s, sounds));
		Add<PixelStars>("PixelStars");
		Add<WindSound>("WindSound");
		Add<WaterSound>("WaterSound");
		// The mud pool lives outside "Effects" (whose children a new game clears) and outside "Prefs".
		GameObject mud = Obj("Mud");
		mud.AddComponent<Mud>();
		mud.AddComponent<EasySprite_Jelly>();
		Add<MobileInfoPanel>("MobileInfo");
		Add<MessageText>("MessageText");

		// Last: its Start sets up the board, table and score board, which have started by then.
		// The battlefield's art is a wide strip: GamePlace sizes itself, and the board below it, from its
		// first sprite, so a child sprite of that shape stands for the art (the engine's blank is square).
		GameObject place = Obj("Gameplace");
		GameObject field = Obj("GameplaceSprite", place);
		field.transform.localScale = new Vector3(16f, 5f, 1f);
		Blank<SpriteRenderer>(field);
		place.AddComponent<GamePlace>();
	}

	static GameObject Page(GameObject dialog, string name, params string[] parts)
	{
		GameObject page = Obj(name, dialog);
		foreach (string part in parts)
			Obj(part, page);
		return page;
	}

	static GameObject BoardGem(string name, GameObject frame)
	{
		GameObject gem = Obj(name, frame);
		gem.transform.localScale = new Vector3(2f / 14f, 2f / 14f, 1f);
		// The sprite's resting place under the gem, as GemFrame puts it back after a join.
		GameObject sprite = Obj(name + "Sprite", gem);
		sprite.transform.localPosition = new Vector3(0.88f, -0.78f, 0f);
		Blank<SpriteRenderer>(sprite);
		Blank<Animation>(sprite);
		gem.AddComponent<Gem>();
		return gem;
	}

	static void LockTemplate(string name)
	{
		GameObject lockObject = Obj(name);
		GameObject chain = Obj(name + "Sprite", lockObject);
		Blank<SpriteRenderer>(chain);
		Blank<Animation>(chain);
		chain.AddComponent<Child>();
		GameObject digit = Obj(name + "Timer", lockObject);
		Blank<SpriteRenderer>(digit);
		lockObject.AddComponent<GemLock>();
	}

	static void Templates()
	{
		GameObject prefs = Obj("Prefs");

		// Units (Person.getGameObject, Wolf.StartWolf), each with its life bar.
		Unit<Person>("StoneGuardian", prefs);
		Unit<Person>("Goblin", prefs);
		Unit<Person>("Ogre", prefs);
		Unit<Person>("Mercenary", prefs);
		Unit<Person>("Elite", prefs);
		Unit<Person>("Executioner", prefs);
		Unit<BloodShaman>("BloodShaman", prefs);
		Unit<GiantWaspSpider>("GiantWaspSpider", prefs);
		Unit<Person>("WaspSpider", prefs);
		Unit<Eggs>("WaspSpiderEggs", prefs);
		Unit<Person>("Bat", prefs);
		Unit<Person>("Rat", prefs);
		Unit<ShadowMonk>("ShadowMonk", prefs);
		Unit<Archer>("Archer", prefs);
		Unit<Person>("Skeleton", prefs);
		Unit<Person>("SkeletonKnight", prefs);
		Unit<Efreeti>("Efreeti", prefs);
		Unit<SandWorm>("SandWorm", prefs);
		Unit<Captain>("Captain", prefs);
		Unit<Person>("Jack", prefs);
		Unit<Person>("Jim", prefs);
		Unit<Person>("John", prefs);
		Unit<Person>("Chick", prefs);
		Unit<Faun>("Faun", prefs);
		Unit<Bomber>("Bomber", prefs);
		Unit<DarkElf>("DarkElf", prefs);
		Unit<Druid>("Druid", prefs);
		Unit<Person>("ShadowLion", prefs);
		Obj("IceSparkle", Unit<IceMagic>("IceMagic", prefs));
		Unit<Person>("Dragon", prefs);
		Unit<Healing>("WhiteBat", prefs);
		Unit<Person>("Viking", prefs);
		Unit<VikingGuardian>("VikingGuardian", prefs);
		Unit<SoulShaman>("SoulShaman", prefs);
		Unit<Dementor>("Dementor", prefs);
		Unit<Person>("ScareCrow", prefs);
		GameObject wolf = Unit<Wolf>("Wolf", prefs);
		Add<CorpEffect>("wolfGrave", wolf);

		// Spells and effects (Spell.NewSpell and the effect files).
		Add<FireBall>("FireBall", prefs);
		Add<EarthSpikes>("EarthSpike", prefs);
		GameObject dust = Obj("DustCloud", prefs);
		dust.AddComponent<Effect>();
		Add<CorpEffect>("Dust", dust);
		Add<LifeUp>("LifeUp", prefs);
		GameObject lightning = Obj("Lightning", prefs);
		lightning.AddComponent<Lightning>();
		lightning.AddComponent<CorpEffect>();
		Add<Effect>("LightningBegin", prefs);
		Add<Effect>("LightningEnd", prefs);
		Add<Freeze>("Freeze", prefs);
		Add<Ice>("Ice", prefs);
		Add<Poison>("Poison", prefs);
		Add<Smoke>("Smoke", prefs);
		Add<Phoenix>("Phoenix", prefs);
		// Curse is internal to the game's assembly: added by its type name.
		Obj("Curse", prefs).AddComponent(System.Type.GetType("Curse, Assembly-CSharp", true));
		Add<Water>("Water", prefs);
		GameObject cannon = Obj("WaterCannon", prefs);
		cannon.AddComponent<WaterCannon>();
		Add<CorpEffect>("waterRay", cannon);
		Obj("water0", cannon);
		Add<CorpEffect>("water1", cannon);
		Add<Wind>("Wind", prefs);
		Add<Arrow>("Arrow", prefs);
		// Clones whose clips end in Effect.Determinate: the dead enemy's coins (Person.Die hides up to
		// three of its coin sprites, fewer for more gold), the monk's prayer.
		GameObject coins = Obj("Coins", prefs);
		coins.AddComponent<Effect>();
		for (int i = 1; i <= 4; i++)
			Blank<SpriteRenderer>(Obj("Coin" + i, coins));
		Add<Effect>("Pray", prefs);
		// The hypnosis beam (its age is read through Effect) with its middle and end pieces (the end's clip removes
		// the beam through Child), and the mark on the victim.
		GameObject beam = Obj("HypnoStart", prefs);
		beam.AddComponent<Effect>();
		Obj("HypnoMid", beam);
		Add<Child>("HypnoEnd", beam);
		GameObject hypnotise = Obj("Hypnotise", prefs);
		hypnotise.AddComponent<Hypnosis>();
		hypnotise.AddComponent<CorpEffect>();
	}

	// A unit template: the person script, and the life bar child the person and Hypnosis find ("lifeBar"),
	// whose bar (a child) and back are the two sprites LifeBar scales and shows.
	static GameObject Unit<T>(string name, GameObject prefs) where T : Person
	{
		GameObject unit = Obj(name, prefs);
		unit.AddComponent<T>();
		GameObject bar = Obj("lifeBar", unit);
		Blank<SpriteRenderer>(bar);
		GameObject negative = Obj("lifeBarNegative", bar);
		Blank<SpriteRenderer>(negative);
		bar.AddComponent<LifeBar>();
		return unit;
	}

	#endregion

	#region Credits

	// The credits: Finale's animation, playing from the start, shows the names; any button returns to the menu.
	static void CongratulationScene()
	{
		MainCamera();
		GameObject finale = Obj("Finale");
		finale.AddComponent<Finale>();
		Blank<Animator>(finale);
		Buttons(finale, "Skip");
	}

	#endregion
}
