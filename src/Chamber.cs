/*
 * Builds the chamber menu screen and routes its button presses. Start lays out the backdrop,
 * counters, menu tables, level-select cube and side button bars from the screen aspect, then
 * starts an endless coroutine that walks the wizard sprite back and forth. ButtonUp slides out
 * each table whose keyword is not in the released button's name, slides in the matching one,
 * records it in the static selectedMenu and passes menu presses to Cheets. Cheets trims a press
 * history to its longest tail that starts a known code and runs that code's action once the
 * history ends with it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Overrides ButtonBar's ButtonDown and ButtonUp handlers. Most fields are static, filled by Start
/// and shared with the static helpers, so ButtonUp depends on Start having run first.
/// </summary>
public class Chamber : ButtonBar
{
    /// <summary>
    /// Menu identifiers held in selectedMenu. ButtonUp compares against them so that the button for
    /// a menu that is already open does not slide its table in a second time.
    /// </summary>
    public const int MAIN_TITLE = 0;
    public const int CLOTHES_MENU = 1;
    public const int UPGRADES_MENU = 2;
    public const int WEAPONS_MENU = 3;
    public const int ENEMIES_MENU = 4;
    public const int ACHIVEMENT_MENU = 5;
    public const int WIZARD_MENU = 6;
    public const int FENRIR_MENU = 7;
    public const int LEVELS_MENU = 8;

    /// <summary>
    /// States of the WizardWalk loop, held in wizardWalkState: walking or standing while facing
    /// right or left.
    /// </summary>
    public const int RIGHTWALK = 1;
    public const int RIGHTSTAND = 2;
    public const int LEFTWALK = 3;
    public const int LEFTSTAND = 4;

    /// <summary>
    /// Scene objects looked up once by name in Start and kept in statics so that static methods and
    /// ButtonUp can use them. If the scene lacks any of these names, Start throws at that lookup,
    /// because GetComponent is then called on null.
    /// </summary>
    private static BELNODORObject backWall;
    private static BELNODORObject separator;
    private static MenuColumn mainTable;
    private static MenuColumn clothesTable;
    private static MenuColumn upgradesTable;
    private static MenuColumn weaponsTable;
    private static MenuColumn enemiesTable;
    private static MenuColumn achivementsTable;
    private static MenuColumn wizardTable;
    private static GameObject leftButtonBar;
    private static GameObject rightButtonBar;
    private static LevelSelectCube cube;

    /// <summary>
    /// Highlight sprites for the menu buttons. On each release, ButtonUp enables the one for the
    /// menu it opens and disables all the others.
    /// </summary>
    public static SpriteRenderer clothesSelected;
    public static SpriteRenderer upgradesSelected;
    public static SpriteRenderer weaponsSelected;
    public static SpriteRenderer enemiesSelected;
    public static SpriteRenderer achivementSelected;
    public static SpriteRenderer wizardSelected;
    /// <summary>
    /// Static, so it survives scene reloads; Start resets it to MAIN_TITLE.
    /// </summary>
    public static int selectedMenu = MAIN_TITLE;

    /// <summary>
    /// Table layout values computed in Start. tablePos anchors every table, tableScale is shared by
    /// all tables, and tableHeight_Main is the main table's height with the 1.2 margin factor
    /// divided out.
    /// </summary>
    static Vector3 tablePos;
    static float tableScale;
    static float tableWidth;
    static float tableHeight_Main;

    /// <summary>
    /// Hides ButtonBar's Start with new and calls it first so that the base setup runs before this
    /// layout. The order of the steps below matters, because later steps read sizes and positions
    /// that earlier ones set, such as backWall's rescaled bounds.
    /// </summary>
    private new void Start()
    {
        base.Start();
        GameObject.Find("TransferTop").GetComponent<TransferScreen>().StartUp();
        selectedMenu = MAIN_TITLE;
        clothesSelected = GameObject.Find("ClothesSelected").GetComponent<SpriteRenderer>();
        upgradesSelected = GameObject.Find("UpgradesSelected").GetComponent<SpriteRenderer>();
        weaponsSelected = GameObject.Find("WeaponSelected").GetComponent<SpriteRenderer>();
        enemiesSelected = GameObject.Find("EnemiesSelected").GetComponent<SpriteRenderer>();
        achivementSelected = GameObject.Find("AchivementsSelected").GetComponent<SpriteRenderer>();
        wizardSelected = GameObject.Find("WizardSelected").GetComponent<SpriteRenderer>();

        Rect unityScreenRect = getScreenSpace();
        // The height argument is the current rect height rescaled to width screenWidth, which
        // keeps the rect's proportions: a 200 by 50 rect with screenWidth 10 gives 2.5.
        setScreenSpace(-0, unityScreenRect.height * screenWidth / unityScreenRect.width - 1, screenWidth, unityScreenRect.height * screenWidth / unityScreenRect.width);

        // Extents are half the bounds size, hence the factors of 2 in the scale maths below.
        float width = GetComponent<Renderer>().bounds.extents.x;
        float height = GetComponent<Renderer>().bounds.extents.y;

        backWall = GameObject.Find("WallBackground").GetComponent<BELNODORObject>();
        // Pushed to z 100, behind every other object placed in this method.
        backWall.transform.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y, 100);
        float backWallWidth = backWall.GetComponent<Renderer>().bounds.extents.x;
        float backWallheight = backWall.GetComponent<Renderer>().bounds.extents.y;
        // The x ratio is this bar's full width over the wall's current half-width. The y ratio is
        // the height left above this bar (orthographicHeight minus its half-height), doubled, over
        // the wall's half-height.
        backWall.transform.localScale = new Vector3(2 * width / backWallWidth, 2 * (BELNODORObject.orthographicHeight - height) / backWallheight, 0);

        separator = GameObject.Find("Separator").GetComponent<BELNODORObject>();
        Rect unityscreen = separator.getScreenSpace();
        separator.setScreenSpace(screenWidth / 2, unityScreenRect.height, screenWidth, unityscreen.height * screenWidth / unityscreen.width);
        separator.transform.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y, -5);

        var gold = GameObject.Find("Gold");
        // Both counters are scaled to a fifth of this bar's x scale on both axes, which keeps them
        // square. They are pinned to opposite screen edges: gold at +orthographicWidth and level
        // points at -orthographicWidth.
        gold.transform.localScale = new Vector3(this.transform.localScale.x * 0.2f, this.transform.localScale.x * 0.2f, 1f);
        gold.transform.localPosition = new Vector3(orthographicWidth, this.transform.localPosition.y, 1f);

        var lvlPoint = GameObject.Find("LevelPointsContainer");
        lvlPoint.transform.localScale = new Vector3(this.transform.localScale.x * 0.2f, this.transform.localScale.x * 0.2f, 1f);
        lvlPoint.transform.localPosition = new Vector3(-orthographicWidth, this.transform.localPosition.y, 1f);

        mainTable = GameObject.Find("MainTable").GetComponent<MenuColumn>();
        // Tables share the wall's vertical position. z is 4 here, with 20 more added when tablePos
        // is passed to Set.
        tablePos = new Vector3(0, backWall.transform.localPosition.y, 4);
        float mainTableWidth = mainTable.GetComponent<Renderer>().bounds.extents.x;
        float mainTableHeight = mainTable.GetComponent<Renderer>().bounds.extents.y;
        // Fits the main table's height to the space above this bar with a 1.2 factor, then caps it
        // by width: if half the scaled width exceeds 65% of orthographicWidth, the scale is
        // recomputed from the width. Example: free height 4 and half-height 2 give 2.4. A
        // half-width of 2 then gives a scaled half-width of 4.8, which is over 3.9 when
        // orthographicWidth is 6, so the scale becomes 1.95.
        tableScale = (BELNODORObject.orthographicHeight - height) / mainTableHeight * 1.2f;
        tableWidth = mainTableWidth * 2 * tableScale;
        if (tableWidth / 2 > orthographicWidth * 0.65)
        {
            tableScale = orthographicWidth * 0.65f / mainTableWidth;
        }
        tableWidth = mainTableWidth * 2 * tableScale;
        // Divides out the 1.2 factor. With the half-height 2 from above, a scale of 2.4 gives 8
        // and a scale of 1.95 gives 6.5.
        tableHeight_Main = mainTableHeight * 2 * tableScale / 1.2f;
        // Re-read as a full size, not an extent, now that the wall has its final scale.
        backWallheight = backWall.GetComponent<Renderer>().bounds.size.y;
        mainTable.transform.localScale = new Vector3(tableScale, tableScale, 1);
        // Every table gets the same wall height and base position. Only the second argument
        // differs: tableHeight_Main times a per-table factor plus twice gameOffsetOrtographic,
        // e.g. 8 * 2.03 + 2 * 0.5 = 17.24 for upgrades.
        mainTable.Set(backWallheight, (tableHeight_Main) + BELNODORObject.gameOffsetOrtographic * 2, tablePos + new Vector3(0, 0, 20));
        // The main table starts one tableHeight_Main below tablePos and is the only table
        // activated here. The others appear through SlideIn in ButtonUp.
        mainTable.transform.localPosition = new Vector3(0, tablePos.y - tableHeight_Main, 0);
        mainTable.Activate();

        clothesTable = GameObject.Find("ClothesTable").GetComponent<MenuColumn>();
        clothesTable.transform.localScale = new Vector3(tableScale, tableScale, 1);
        clothesTable.Set(backWallheight, (tableHeight_Main * 1.025f) + BELNODORObject.gameOffsetOrtographic * 2, tablePos + new Vector3(0, 0, 20));

        upgradesTable = GameObject.Find("UpgradeTable").GetComponent<MenuColumn>();
        upgradesTable.transform.localScale = new Vector3(tableScale, tableScale, 1);
        upgradesTable.Set(backWallheight, (tableHeight_Main * 2.03f) + BELNODORObject.gameOffsetOrtographic * 2, tablePos + new Vector3(0, 0, 20));

        weaponsTable = GameObject.Find("WeaponsTable").GetComponent<MenuColumn>();
        weaponsTable.transform.localScale = new Vector3(tableScale, tableScale, 1);
        weaponsTable.Set(backWallheight, (tableHeight_Main * 1.715f) + BELNODORObject.gameOffsetOrtographic * 2, tablePos + new Vector3(0, 0, 20));

        enemiesTable = GameObject.Find("EnemiesTable").GetComponent<MenuColumn>();
        enemiesTable.transform.localScale = new Vector3(tableScale, tableScale, 1);
        enemiesTable.Set(backWallheight, (tableHeight_Main * 2.9f) + BELNODORObject.gameOffsetOrtographic * 2, tablePos + new Vector3(0, 0, 20));

        achivementsTable = GameObject.Find("AchivementsTable").GetComponent<MenuColumn>();
        achivementsTable.transform.localScale = new Vector3(tableScale, tableScale, 1);
        achivementsTable.Set(backWallheight, (tableHeight_Main * 2.757f) + BELNODORObject.gameOffsetOrtographic * 2, tablePos + new Vector3(0, 0, 20));

        wizardTable = GameObject.Find("WizardTable").GetComponent<MenuColumn>();
        wizardTable.transform.localScale = new Vector3(tableScale, tableScale, 1);
        wizardTable.Set(backWallheight, (tableHeight_Main * 1.025f) + BELNODORObject.gameOffsetOrtographic * 2, tablePos + new Vector3(0, 0, 20));

        // Volume sliders start from the saved music and sound settings.
        GameObject.Find("MusicBarButton").GetComponent<ScrollBar>().setValue = _Save.saveData.setMusic;
        GameObject.Find("SoundBarButton").GetComponent<ScrollBar>().setValue = _Save.saveData.setSound;

        // The title stays hidden until BeginCoroutine enables its renderer.
        GameObject.Find("MainTitle").renderer.enabled = false;
        GameObject.Find("Dialog").renderer.enabled = false;

        cube = GameObject.Find("Cube").GetComponent<LevelSelectCube>();
        // Half the wall's scale on each axis is the size unit for the cube and button bars, so
        // they follow the wall's size.
        float backWallSizeVertical = backWall.GetComponent<SpriteRenderer>().transform.localScale.y / 2;
        float backWallSizeHorizont = backWall.GetComponent<SpriteRenderer>().transform.localScale.x / 2;
        cube.transform.localScale = new Vector3(backWallSizeVertical * 1.6f, backWallSizeVertical * 1.6f, 3f);
        float cubey = LinearFuction(screenWidth / screenHeight, 2.316f, 1.5f, -1.8f, -0.8f);
        cube.transform.localPosition = new Vector3(0, cubey, 6f);

        leftButtonBar = GameObject.Find("MenuLeft");
        float y = LinearFuction(screenWidth / screenHeight, 2.316f, 1.5f, -2.85f, -1.68f);
        // Below aspect 1.53 the bars are drawn at 90% width, and below 1.68 they sit at ±7.4 wall
        // units instead of ±7.15. A 4:3 screen (1.33) gets both changes, 16:9 (1.78) gets neither,
        // and 1.6 gets only the wider placement.
        leftButtonBar.transform.localScale = new Vector3(backWallSizeVertical * (screenWidth / screenHeight < 1.53f ? 0.9f : 1f), backWallSizeVertical, 1f);
        leftButtonBar.transform.localPosition = new Vector3(backWallSizeHorizont * ((screenWidth / screenHeight < 1.68f) ? -7.4f : -7.15f), y, 0f);
        rightButtonBar = GameObject.Find("MenuRight");
        rightButtonBar.transform.localScale = new Vector3(backWallSizeVertical * (screenWidth / screenHeight < 1.53f ? 0.9f : 1f), backWallSizeVertical, 1f);
        rightButtonBar.transform.localPosition = new Vector3(backWallSizeHorizont * ((screenWidth / screenHeight < 1.68f) ? 7.4f : 7.15f), y, 0f);

        UpdateMaterials();

        // The table stays hidden until BeginCoroutine plays its intro animation and enables its
        // renderer again.
        var t = GameObject.Find("Table");
        t.GetComponent<Renderer>().enabled = false;
        TransferScreen.StartScene();

        // These must be assigned before WizardWalk starts, since the coroutine reads these statics
        // on every tick.
        Wizard = GameObject.Find("Wizard");
        WizardAnim = Wizard.GetComponent<Animator>();
        Left = GameObject.Find("Left");
        LeftAnim = Left.GetComponent<Animator>();
        StartCoroutine(WizardWalk());
        MenuColumn.ShowGold();

        // Dev settings are visible only while SaveData.DevelopFunctionsON is set;
        // Cheets.ChangeDevelopMode flips the same flag and renderer.
        GameObject.Find("DevelopSettings").renderer.enabled = SaveData.DevelopFunctionsON;
    }

    /// <summary>
    /// Refreshes the three counter texts from the save data. It finds the objects by name on every
    /// call, so it does not rely on Start's statics.
    /// </summary>
    public static void UpdateMaterials()
    {
        // Gold is truncated to int. Amounts of 1000 or more use the custom format "0 000", which
        // puts a space before the last three digits: 1234 gives "1 234" and 12345 gives "12 345".
        // Smaller amounts skip the format because it would pad 5 to "0 005".
        int gold = (int)_Save.saveData.CurrentEvolution.Gold;
        string strgold;
        if (gold < 1000)
        {
            strgold = gold.ToString();
        }
        else
        {
            strgold = gold.ToString("0 000");
        }
        GameObject.Find("GoldText").GetComponent<TextMesh>().text = strgold;
        GameObject.Find("LevelPointsTextFree").GetComponent<TextMesh>().text = Evolution.FreeStars.ToString();
        // The total star count is shown in parentheses beside the free count, e.g. "(12)".
        GameObject.Find("LevelPointsTextAll").GetComponent<TextMesh>().text = "(" + _Save.saveData.CurrentStages.AllStar + ")";
    }

    public static void PointGold()
    {
        GameObject.Find("Gold").GetComponent<Animation>().Play("pointObject");
    }

    /// <summary>
    /// Starts the title and table intro, then after 1.7 s disables the DisableTuch collider, so
    /// that collider stays on for the whole intro. It is static, so DifficultySelection starts it
    /// on the Chamber component.
    /// </summary>
    public static IEnumerator BeginCoroutine()
    {
        GameObject.Find("MainTitle").GetComponent<Animator>().SetTrigger("start");
        GameObject.Find("MainTitle").renderer.enabled = true;
        var t = GameObject.Find("Table");
        t.GetComponent<Animation>().Play("mainTatableIn");
        t.GetComponent<Renderer>().enabled = true;
        yield return new WaitForSeconds(1.7f);
        GameObject.Find("DisableTuch").GetComponent<BoxCollider2D>().enabled = false;
    }
    /// <summary>
    /// Static so that the static WizardWalk coroutine can reach them; Start assigns them.
    /// </summary>
    static GameObject Wizard;
    static Animator WizardAnim;
    static GameObject Left;
    static Animator LeftAnim;
    //Wizard walking
    static int wizardWalkState;
    /// <summary>
    /// Endless state machine that ticks every 0.03 s and moves 0.008 per tick, about 0.27 units per
    /// second. Walking right, the wizard always stops past x 2.58 and may stop once mid-way;
    /// walking left, it stops below 0.79 and may stop mid-way. Each stand lasts 5 to 9 s, since
    /// integer Random.Range excludes its upper bound, and then the sprite flips and walks back.
    /// </summary>
    private static System.Collections.IEnumerator WizardWalk()
    {
        wizardWalkState = RIGHTWALK;
        while (true)
        {
            yield return new WaitForSeconds(0.03f);
            switch (wizardWalkState)
            {
                case RIGHTWALK:
                    Wizard.transform.localPosition = new Vector3(Wizard.transform.localPosition.x + 0.008f, 0, -1.5f);
                    // The mid-way stop window is (1.12, 1.128] when the FENRIR upgrade is owned
                    // and (1.35, 1.358] otherwise. The window is one step wide, so the wizard
                    // lands in it about once per pass, and Random.Range(1, 3), which yields 1 or
                    // 2, gives a 50% chance to stop.
                    if (((Wizard.transform.localPosition.x > 1.12f) && (Wizard.transform.localPosition.x <= 1.128f) && (_Save.saveData.CurrentEvolution.upgrades[Evolution.FENRIR] > 0)) ||
                        ((Wizard.transform.localPosition.x > 1.35f) && (Wizard.transform.localPosition.x <= 1.358f) && (_Save.saveData.CurrentEvolution.upgrades[Evolution.FENRIR] == 0)))
                    {
                        if (UnityEngine.Random.Range(1, 3) == 1)
                        {
                            wizardWalkState = RIGHTSTAND;
                            WizardAnim.SetBool("Walking", false);
                            LeftAnim.SetBool("Walk", false);
                        }

                    }
                    // Right end of the path: the wizard always stops here.
                    if (Wizard.transform.localPosition.x > 2.58f)
                    {
                        wizardWalkState = RIGHTSTAND;
                        WizardAnim.SetBool("Walking", false);
                        LeftAnim.SetBool("Walk", false);
                    }
                    break;
                case RIGHTSTAND:
                    yield return new WaitForSeconds(UnityEngine.Random.Range(5, 10));
                    wizardWalkState = LEFTWALK;
                    WizardAnim.SetBool("Walking", true);
                    LeftAnim.SetBool("Walk", true);
                    // Flipping the x scale mirrors the sprite to face left. The position jumps by
                    // 0.34 on this turn and by -0.32 on the turn back right.
                    Wizard.transform.localScale = new Vector3(-1, 1, 1);
                    Wizard.transform.localPosition = new Vector3(Wizard.transform.localPosition.x + (0.34f), 0, -1.5f);
                    break;
                case LEFTWALK:
                    Wizard.transform.localPosition = new Vector3(Wizard.transform.localPosition.x - 0.008f, 0, -1.5f);
                    // The mid-way stop window walking left is (1.42, 1.428], again one step wide
                    // with a 50% chance.
                    if (Wizard.transform.localPosition.x > 1.42)
                    {
                        if (((Wizard.transform.localPosition.x <= 1.428f)) && UnityEngine.Random.Range(1, 3) == 1)
                        {
                            wizardWalkState = LEFTSTAND;
                            WizardAnim.SetBool("Walking", false);
                            LeftAnim.SetBool("Walk", false);
                        }

                    }
                    // Left end of the path: the wizard always stops here.
                    if (Wizard.transform.localPosition.x < 0.79f)
                    {
                        wizardWalkState = LEFTSTAND;
                        WizardAnim.SetBool("Walking", false);
                        LeftAnim.SetBool("Walk", false);
                    }
                    break;
                case LEFTSTAND:
                    yield return new WaitForSeconds(UnityEngine.Random.Range(5, 10));
                    wizardWalkState = RIGHTWALK;
                    WizardAnim.SetBool("Walking", true);
                    LeftAnim.SetBool("Walk", true);
                    Wizard.transform.localScale = new Vector3(1, 1, 1);
                    Wizard.transform.localPosition = new Vector3(Wizard.transform.localPosition.x - (0.32f), 0, -1.5f);
                    break;
            }
        }
    }
    #region Button Bar
    /// <summary>
    /// Press feedback: the button grows to 1.05 unless its name contains "Wizard". ButtonUp
    /// restores 1.0 under the same test, so wizard buttons keep their own scale.
    /// </summary>
    public override void ButtonDown(string buttonName, GameObject go)
    {
        if (!buttonName.Contains("Wizard"))
        {
            go.transform.localScale = new Vector3(1.05f, 1.05f, 1);
        }
    }

    /// <summary>
    /// Each block below handles one keyword on its own: a matching name opens that menu, while
    /// every other menu is closed and its highlight cleared. A menu that is already selected is not
    /// reopened, so pressing its button again only records the press for Cheets. Example: releasing
    /// a button whose name contains "Upgrades" closes the main table, cube, clothes, weapons,
    /// enemies, achievements and wizard menus, and opens upgrades.
    /// </summary>
    public override void ButtonUp(string buttonName, GameObject go)
    {
        mainTable.SlideOut();

        if (!buttonName.Contains("Wizard"))
        {
            go.transform.localScale = new Vector3(1.0f, 1.0f, 1);
        }
        if (buttonName.Contains("Clothes"))
        {
            // Every menu press is recorded, even when that menu is already open, so codes can
            // repeat a button.
            Cheets.CheetCodes(CheetButton.Clothes);
            if (selectedMenu != Chamber.CLOTHES_MENU)
            {
                clothesSelected.enabled = true;
                selectedMenu = Chamber.CLOTHES_MENU;
                clothesTable.SlideIn();
            }
        }
        else
        {
            clothesSelected.enabled = false;
            clothesTable.SlideOut();
        }

        if (buttonName.Contains("Back"))
        {
            selectedMenu = Chamber.MAIN_TITLE;
            mainTable.SlideIn();
            // The left bar's Animator gets inMain true only when returning to the main table.
            leftButtonBar.GetComponent<Animator>().SetBool("inMain", true);
        }
        else
        {
            mainTable.SlideOut();
            leftButtonBar.GetComponent<Animator>().SetBool("inMain", false);
        }

        // StartGame opens the level cube. Any other button closes it and resets the right bar's
        // state to 0.
        if (buttonName.Contains("StartGame"))
        {
            if (selectedMenu != Chamber.LEVELS_MENU)
            {
                selectedMenu = Chamber.LEVELS_MENU;
                GameObject.Find("Cube").GetComponent<Animator>().SetBool("in", true);
            }
        }
        else
        {
            GameObject.Find("Cube").GetComponent<Animator>().SetBool("in", false);
            rightButtonBar.GetComponent<Animator>().SetInteger("state", 0);
        }

        if (buttonName.Contains("Upgrades"))
        {
            Cheets.CheetCodes(CheetButton.Upgrades);
            if (selectedMenu != Chamber.UPGRADES_MENU)
            {
                upgradesSelected.enabled = true;
                selectedMenu = Chamber.UPGRADES_MENU;
                upgradesTable.SlideIn();
            }
        }
        else
        {
            upgradesSelected.enabled = false;
            upgradesTable.SlideOut();
        }

        if (buttonName.Contains("Weapon"))
        {
            Cheets.CheetCodes(CheetButton.Weapons);
            if (selectedMenu != Chamber.WEAPONS_MENU)
            {
                weaponsSelected.enabled = true;
                selectedMenu = Chamber.WEAPONS_MENU;
                weaponsTable.SlideIn();
            }
        }
        else
        {
            weaponsSelected.enabled = false;
            weaponsTable.SlideOut();
        }
        if (buttonName.Contains("Enemies"))
        {
            Cheets.CheetCodes(CheetButton.Enemies);
            if (selectedMenu != Chamber.ENEMIES_MENU)
            {
                enemiesSelected.enabled = true;
                selectedMenu = Chamber.ENEMIES_MENU;
                enemiesTable.SlideIn();
            }
        }
        else
        {
            enemiesSelected.enabled = false;
            enemiesTable.SlideOut();
        }
        if (buttonName.Contains("Achivements"))
        {
            Cheets.CheetCodes(CheetButton.Achievements);
            if (selectedMenu != Chamber.ACHIVEMENT_MENU)
            {
                achivementSelected.enabled = true;
                selectedMenu = Chamber.ACHIVEMENT_MENU;
                achivementsTable.SlideIn();
            }
        }
        else
        {
            achivementSelected.enabled = false;
            achivementsTable.SlideOut();
        }
        if (buttonName.Contains("Wizard"))
        {
            Cheets.CheetCodes(CheetButton.Wizard);
            if (selectedMenu != Chamber.WIZARD_MENU)
            {
                wizardSelected.enabled = true;
                selectedMenu = Chamber.WIZARD_MENU;
                wizardTable.SlideIn();
            }
        }
        else
        {
            wizardSelected.enabled = false;
            wizardTable.SlideOut();
        }
    }
    #endregion

    private void Update()
    {
        // With the big dialog open, Escape only closes it (MenuBigDialog.Update).
        if (Input.GetKeyDown(KeyCode.Escape) && MenuBigDialog.GetState() == MenuBigDialog.NO_STATE && !AchivementTable.CancelTransaction())
        {
            // Reached only when no dialog is open and CancelTransaction returned false. The &&
            // keeps CancelTransaction from running while a dialog is open. Data is saved before
            // quitting.
            _Save.Save();
            Application.Quit();
        }
    }
}
/// <summary>
/// Detects set sequences of menu button releases and runs the action tied to each.
/// </summary>
class Cheets
{
    /// <summary>
    /// A code: its button sequence and the action run when the recent presses end with it.
    /// </summary>
    private struct Cheet
    {
        public CheetButton[] cheetCode;
        public Action action;
        public Cheet(CheetButton[] c, Action a)
        {
            this.cheetCode = c;
            this.action = a;
        }
        /// <summary>
        /// True when the last cheetCode.Length presses equal the code, compared from the end; a
        /// history shorter than the code never matches. Example: code [A, B] against presses [C, A,
        /// B] compares B with B, then A with A, and matches.
        /// </summary>
        public bool EndOf(List<CheetButton> buttons)
        {
            bool isSame = true;
            if(buttons.Count >= cheetCode.Length)
            {
                for(int i = 1; i <= cheetCode.Length; i++)
                {
                    if(cheetCode[cheetCode.Length - i] != buttons[buttons.Count - i])
                    {
                        isSame = false;
                        break;
                    }
                }
            }
            else
            {
                isSame = false;
            }
            
            if (isSame)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// True when cheetBegin is a prefix of the code. An empty list is a prefix of every code,
        /// and a list longer than the code never is.
        /// </summary>
        public bool BeginsWith(List<CheetButton> cheetBegin)
        {
            bool begins = true;
            if (cheetBegin.Count <= cheetCode.Length)
            {
                for (int i = 0; i < cheetBegin.Count; i++)
                {
                    if (cheetCode[i] != cheetBegin[i])
                    {
                        begins = false;
                        break;
                    }
                }
            }
            else
            {
                begins = false;
            }

            if (begins)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Lists the code's buttons, each followed by ", ".
        /// </summary>
        public override string ToString()
        {
            string cheetButtonStr = string.Empty;
            foreach (var c in cheetCode)
            {
                cheetButtonStr += c + ", ";
            }

            return cheetButtonStr;
        }
        public delegate void Action();
    }

    /// <summary>
    /// Shared press history. After each CheetCodes call it is a prefix of some code, so between
    /// calls it never holds more than 20 presses, the length of the longest code.
    /// </summary>
    private static List<CheetButton> buttons = new List<CheetButton>();
    /// <summary>
    /// 16-press code that runs FullGame.
    /// </summary>
    private static readonly CheetButton[] fullGameCheetCode = new CheetButton[] { CheetButton.Clothes, CheetButton.Upgrades, CheetButton.Wizard, CheetButton.Wizard,
    CheetButton.Weapons, CheetButton.Enemies, CheetButton.Upgrades, CheetButton.Achievements, CheetButton.Wizard, CheetButton.Weapons, CheetButton.Clothes,
    CheetButton.Upgrades, CheetButton.Clothes, CheetButton.Achievements, CheetButton.Achievements, CheetButton.Achievements};
    /// <summary>
    /// 20-press code that runs ChangeDevelopMode.
    /// </summary>
    private static readonly CheetButton[] changeDevelopModeCheetCode = new CheetButton[] { 
        CheetButton.Achievements, CheetButton.Enemies, CheetButton.Weapons, CheetButton.Upgrades, CheetButton.Clothes, 
        CheetButton.Wizard, CheetButton.Wizard, CheetButton.Wizard, CheetButton.Wizard, CheetButton.Wizard, 
        CheetButton.Clothes, CheetButton.Upgrades, CheetButton.Weapons, CheetButton.Enemies, CheetButton.Achievements,
        CheetButton.Wizard, CheetButton.Wizard, CheetButton.Wizard, CheetButton.Wizard, CheetButton.Wizard, };
    /// <summary>
    /// Registry scanned by both isCodeBeginWith and CheetCodes, so an entry added here takes part
    /// in both prefix trimming and matching.
    /// </summary>
    private static readonly Cheet[] cheetList = new Cheet[]  { new Cheet(fullGameCheetCode, new Cheet.Action(Cheets.FullGame)), new Cheet(changeDevelopModeCheetCode, new Cheet.Action(Cheets.ChangeDevelopMode)) };

    /// <summary>
    /// Joins the history into one string, each button followed by ", ".
    /// </summary>
    private static string ButtonsToString()
    {
        string str = string.Empty;

        foreach (var button in buttons)
        {
            str += button + ", ";
        }

        return str;
    }

    /// <summary>
    /// Runs the store's full-game success handler directly.
    /// </summary>
    public static void FullGame()
    {
        Store.SuccessfulTransaction_FullGame();
    }

    /// <summary>
    /// Flips the flag and mirrors it on the DevelopSettings renderer, the same rule Chamber.Start
    /// applies at load.
    /// </summary>
    public static void ChangeDevelopMode()
    {
        SaveData.DevelopFunctionsON = !SaveData.DevelopFunctionsON;
        UnityEngine.GameObject.Find("DevelopSettings").renderer.enabled = SaveData.DevelopFunctionsON;
    }

    /// <summary>
    /// Appends the press, drops presses from the front until what remains starts some code, then
    /// fires any code the history now ends with. Example: history [Clothes] plus Wizard gives
    /// [Clothes, Wizard], which starts no code. Dropping Clothes leaves [Wizard], which starts none
    /// either, so the history empties. Trimming from the front keeps a new attempt that begins
    /// partway through a failed one.
    /// </summary>
    public static void CheetCodes(CheetButton c)
    {
        buttons.Add(c);

        /* l'önek ellenörzése */
        bool beginWithBack = true;
        // The loop always ends, because an empty history is a prefix of every code.
        do
        {
            beginWithBack = !isCodeBeginWith(buttons);
            if (beginWithBack)
            {
                buttons.RemoveAt(0);//remove first
            }

        } while (beginWithBack);

        /* beteljesül valamelyik csalási kód*/
        foreach (Cheet cheet in cheetList)
        {
            if (cheet.EndOf(buttons))
            {
                cheet.action();
            }
        }
    }

    /// <summary>
    /// True if any registered code begins with cheetBegin.
    /// </summary>
    private static bool isCodeBeginWith(List<CheetButton> cheetBegin)
    {
        foreach (Cheet cheet in cheetList)
        {
            if (cheet.BeginsWith(cheetBegin))
            {
                return true;
            }
        }
        return false;
    }
}
