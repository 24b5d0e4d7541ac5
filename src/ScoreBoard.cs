/*
 * Drives the score panel. Each frame Update refreshes the run time, steps the shown gold toward
 * the gold gained since the first refresh, prints total and gained experience, scales the level
 * bar and swaps the level ball sprite. Start finds the scene objects it writes to, SetSize places
 * and sizes the panel beside the gem frame, and Restart resets the counters for a new run. The
 * shown gold is static and readable through getGold, and each step is also stored as an
 * achievement value. A level change after the first plays a particle effect and updates the ball
 * after a delay.
 */
using System;
using UnityEngine;
using System.Collections;

public class ScoreBoard : BELNODORObject
{
    /// <summary>
    /// Gold shown on the board, stepped toward the real gain; it is not the saved total.
    /// </summary>
    static int gold = 0;
    public static int getGold()
    {
        return gold;
    }

    private BELNODORObject tEXP;
    private BELNODORObject tAllEXP;
    private BELNODORObject tGold;

    private TextMesh textEXP;
    private TextMesh textAllEXP;
    private TextMesh textTime1;
    private TextMesh textTime2;
    private TextMesh textGold;

    private BELNODORObject levelBall;
    private SpriteRenderer levelBallSprite;
    private BELNODORObject levelUpBar;
    private GameObject levelUpEffect;

    /// <summary>
    /// −1 until the first refresh stores the saved gold and experience, so the board shows only
    /// what is gained after that point.
    /// </summary>
    private int beginGold = -1;
    private int beginExp = -1;

    private GamePlace gamePlace;

    /// <summary>
    /// Last shown time in hundredths of a second; a change marks the board for redraw.
    /// </summary>
    private int miliSec;

    /// <summary>
    /// Level whose ball is shown. −1 means none yet, so the first level is set without the effect.
    /// </summary>
    private int level = -1;

    /// <summary>
    /// True when the next Update must redraw; it stays set while gold is still stepping.
    /// </summary>
    private bool updateBoard = true;

    public void Start()
    {
        levelUpEffect = GameObject.Find("LevelUpEffect");
        // Paused at start, so the level-up burst plays only from StartLevelUp.
        levelUpEffect.GetComponent<ParticleSystem>().Pause();

        tEXP = GameObject.Find("TextEXP").GetComponent<BELNODORObject>();
        textEXP = (TextMesh)tEXP.gameObject.GetComponent("TextMesh");
        textEXP.text = "EXP";

        tAllEXP = GameObject.Find("TextAllEXP").GetComponent<BELNODORObject>();
        textAllEXP = (TextMesh)tAllEXP.gameObject.GetComponent("TextMesh");
        textAllEXP.text = "AllEXP";

        textTime1 = GameObject.Find("TextTime1").GetComponent<BELNODORObject>().GetComponent<TextMesh>();
        textTime2 = GameObject.Find("TextTime2").GetComponent<BELNODORObject>().GetComponent<TextMesh>();

        tGold = GameObject.Find("TextGold").GetComponent<BELNODORObject>();
        textGold = (TextMesh)tGold.gameObject.GetComponent("TextMesh");
        textGold.text = "0";

        levelBall = GameObject.Find("Ball").GetComponent<BELNODORObject>();
        levelBallSprite = (SpriteRenderer)levelBall.gameObject.GetComponent("SpriteRenderer");

        levelUpBar = GameObject.Find("LevelUp").GetComponent<BELNODORObject>();

        gamePlace = GameObject.Find("Gameplace").GetComponent<GamePlace>();
    }

    public void Restart()
    {
        beginGold = -1;
        beginExp = -1;
        gold = 0;
        level = -1;
        // textGold is assigned in Start, so a Restart before Start would fail here; any exception
        // is swallowed.
        try
        {
            textGold.text = "0";
        }
        catch (Exception)
        {
        }
    }

    public void SetSize()
    {
        base.Start();

        // The lookups of levelUpEffect and gamePlace are repeated here, so sizing does not rely on
        // Start having set them.
        levelUpEffect = GameObject.Find("LevelUpEffect");
        levelUpEffect.GetComponent<ParticleSystem>().Pause();

        GemFrame gemFrame = GameObject.Find("GemFrame").GetComponent<GemFrame>();
        gamePlace = GameObject.Find("Gameplace").GetComponent<GamePlace>();
        Rect gpScreen = gamePlace.getScreenSpace();
        Rect gfScreen = gemFrame.getScreenSpace();

        Rect thisScreen = getScreenSpace();

        // The box is at most half the width left over after 27% of the gem frame's width, and 54%
        // of the frame's height.
        float width = (BELNODORObject.screenWidth - gfScreen.width * 0.27f) / 2;
        float height = gfScreen.height * 0.54f;

        // One side is shrunk so the box keeps this object's own aspect ratio. For a 200×100 object
        // with width 300 and height 100: 300 > 100 × 2, so width becomes 200 and height stays 100.
        if (width <= height*(thisScreen.width/thisScreen.height))
        {
            height = thisScreen.height / thisScreen.width * width;
        }
        else
        {
            width = thisScreen.width / thisScreen.height * height;
        }

        // x sits a quarter of the free width in from the right edge; y is the game place height
        // plus 6% of the remaining screen height.
        float x = BELNODORObject.screenWidth - (BELNODORObject.screenWidth - gfScreen.width * 0.255f) / 4;

        float y = gpScreen.height + (BELNODORObject.screenHeight - gpScreen.height) * 0.06f;

        setScreenSpace(x, y, width, height);
    }

    void Update()
    {
        // A positive endTime freezes the clock; until then the live game time is used.
        float t = GamePlace.endTime > 0 ? GamePlace.endTime : (float)GamePlace.getTime().TotalSeconds;
        // Time is kept in hundredths, so a redraw happens only when that value changes. 12.34 s
        // gives 1234, shown as "12.    sec" with tenths digit "3".
        int time = Mathf.RoundToInt(t * 100);
        updateBoard = updateBoard || miliSec != time;
        miliSec = time;

        if (updateBoard)
        {
            updateBoard = false;
            textTime1.text = (miliSec / 100).ToString() + ".    sec";
            textTime2.text = ((miliSec % 100) / 10).ToString("0");

            if (beginGold < 0)
            {
                beginGold = (int)_Save.saveData.CurrentEvolution.Gold;
            }
            // needTake is the gain not yet shown. The step grows with the gap: 1 below 35, 2 below
            // 100, 5 otherwise. A gap of 150 moves by 5 per refresh until it drops under 100.
            int needTake = (int)_Save.saveData.CurrentEvolution.Gold - beginGold - gold;
            bool positive = needTake > 0;
            if (needTake != 0)
            {
                if (Mathf.Abs(needTake) < 35)
                    gold += positive ? 1 : -1;
                else if (Mathf.Abs(needTake) < 100)
                    gold += positive ? 2 : -2;
                else
                    gold += positive ? 5 : -5;
                // Below 1000 the board shows plain digits. From 1000 the custom format puts a
                // space before the last three digits: 1234 → "1 234".
                if (gold < 1000)
                    textGold.text = gold.ToString();
                else
                    textGold.text = gold.ToString("0 000");
                _Save.saveData.CurrentGameHistory.SetAchivementValue(GameHistory.ACHI_COIN_COLLECTOR, gold);
                // Keeps the next frame redrawing until the gap is closed.
                updateBoard = true;
            }

            // The thousands comma is swapped for a space, so 12345 shows as "12 345" and 7 as "7".
            string val = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:#,0}", (int)_Save.saveData.CurrentEvolution.EXP);
            textAllEXP.text = "(" + val.Replace(',', ' ') + ")";
            if (beginExp < 0)
            {
                beginExp = (int)_Save.saveData.CurrentEvolution.EXP;
            }
            val = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:#,0}", (int)(_Save.saveData.CurrentEvolution.EXP - beginExp));
            textEXP.text = val.Replace(',', ' ');

            // Fill of the bar within the current level. With a level minimum of 100, the next
            // level at 200 and 150 EXP: 1 − 50/100 = 0.5.
            float nextLevelExp = 1 - (_Save.saveData.CurrentEvolution.getNextLevelMin() -
                _Save.saveData.CurrentEvolution.EXP) / (_Save.saveData.CurrentEvolution.getNextLevelMin() -
                _Save.saveData.CurrentEvolution.getLevelMin());
            // A negative next-level minimum fills the bar completely.
            if (_Save.saveData.CurrentEvolution.getNextLevelMin() < 0)
            {
                nextLevelExp = 1;
            }
            // Only negative values are clamped; the bar is not capped at 1 here.
            levelUpBar.transform.localScale = new Vector3(Mathf.Max(0, nextLevelExp), 1, 1);

            // The first level seen is shown at once; later changes run the level-up effect. level
            // is updated right away, so the coroutine starts once per change.
            if (level != _Save.saveData.CurrentEvolution.Level)
            {
                if (level != -1)
                {
                    StartCoroutine(StartLevelUp());
                }
                else
                {
                    level = _Save.saveData.CurrentEvolution.Level;
                    setLevelValue();
                }
                level = _Save.saveData.CurrentEvolution.Level;
            }
        }
    }

    /// <summary>
    /// Plays the burst and sets the new ball sprite after a 1.7-second wait.
    /// </summary>
    IEnumerator StartLevelUp()
    {
        levelUpEffect.GetComponent<ParticleSystem>().Play();
        level = _Save.saveData.CurrentEvolution.Level;
        yield return new WaitForSeconds(1.7f);
        setLevelValue();
    }

    void setLevelValue()
    {
        // Loads the sprite named "Ball" plus the level for levels 0 to 50; any other level leaves
        // the current sprite as it is.
        switch (level)
        {
            case 0:
                levelBallSprite.sprite = (Sprite)Resources.Load("Ball0", typeof(Sprite));
                break;
            case 1:
                levelBallSprite.sprite = (Sprite)Resources.Load("Ball1", typeof(Sprite));
                break;
            case 2:
                levelBallSprite.sprite = (Sprite)Resources.Load("Ball2", typeof(Sprite));
                break;
            case 3:
                levelBallSprite.sprite = (Sprite)Resources.Load("Ball3", typeof(Sprite));
                break;
            case 4:
                levelBallSprite.sprite = (Sprite)Resources.Load("Ball4", typeof(Sprite));
                break;
            case 5:
                levelBallSprite.sprite = (Sprite)Resources.Load("Ball5", typeof(Sprite));
                break;
            case 6:
                levelBallSprite.sprite = (Sprite)Resources.Load("Ball6", typeof(Sprite));
                break;
            case 7:
                levelBallSprite.sprite = (Sprite)Resources.Load("Ball7", typeof(Sprite));
                break;
            case 8:
                levelBallSprite.sprite = (Sprite)Resources.Load("Ball8", typeof(Sprite));
                break;
            case 9:
                levelBallSprite.sprite = (Sprite)Resources.Load("Ball9", typeof(Sprite));
                break;
            case 10:
                levelBallSprite.sprite = (Sprite)Resources.Load("Ball10", typeof(Sprite));
                break;
            case 11:
                levelBallSprite.sprite = (Sprite)Resources.Load("Ball11", typeof(Sprite));
                break;
            case 12:
                levelBallSprite.sprite = (Sprite)Resources.Load("Ball12", typeof(Sprite));
                break;
            case 13:
                levelBallSprite.sprite = (Sprite)Resources.Load("Ball13", typeof(Sprite));
                break;
            case 14:
                levelBallSprite.sprite = (Sprite)Resources.Load("Ball14", typeof(Sprite));
                break;
            case 15:
                levelBallSprite.sprite = (Sprite)Resources.Load("Ball15", typeof(Sprite));
                break;
            case 16:
                levelBallSprite.sprite = (Sprite)Resources.Load("Ball16", typeof(Sprite));
                break;
            case 17:
                levelBallSprite.sprite = (Sprite)Resources.Load("Ball17", typeof(Sprite));
                break;
            case 18:
                levelBallSprite.sprite = (Sprite)Resources.Load("Ball18", typeof(Sprite));
                break;
            case 19:
                levelBallSprite.sprite = (Sprite)Resources.Load("Ball19", typeof(Sprite));
                break;
            case 20:
                levelBallSprite.sprite = (Sprite)Resources.Load("Ball20", typeof(Sprite));
                break;
            case 21:
                levelBallSprite.sprite = (Sprite)Resources.Load("Ball21", typeof(Sprite));
                break;
            case 22:
                levelBallSprite.sprite = (Sprite)Resources.Load("Ball22", typeof(Sprite));
                break;
            case 23:
                levelBallSprite.sprite = (Sprite)Resources.Load("Ball23", typeof(Sprite));
                break;
            case 24:
                levelBallSprite.sprite = (Sprite)Resources.Load("Ball24", typeof(Sprite));
                break;
            case 25:
                levelBallSprite.sprite = (Sprite)Resources.Load("Ball25", typeof(Sprite));
                break;
            case 26:
                levelBallSprite.sprite = (Sprite)Resources.Load("Ball26", typeof(Sprite));
                break;
            case 27:
                levelBallSprite.sprite = (Sprite)Resources.Load("Ball27", typeof(Sprite));
                break;
            case 28:
                levelBallSprite.sprite = (Sprite)Resources.Load("Ball28", typeof(Sprite));
                break;
            case 29:
                levelBallSprite.sprite = (Sprite)Resources.Load("Ball29", typeof(Sprite));
                break;
            case 30:
                levelBallSprite.sprite = (Sprite)Resources.Load("Ball30", typeof(Sprite));
                break;
            case 31:
                levelBallSprite.sprite = (Sprite)Resources.Load("Ball31", typeof(Sprite));
                break;
            case 32:
                levelBallSprite.sprite = (Sprite)Resources.Load("Ball32", typeof(Sprite));
                break;
            case 33:
                levelBallSprite.sprite = (Sprite)Resources.Load("Ball33", typeof(Sprite));
                break;
            case 34:
                levelBallSprite.sprite = (Sprite)Resources.Load("Ball34", typeof(Sprite));
                break;
            case 35:
                levelBallSprite.sprite = (Sprite)Resources.Load("Ball35", typeof(Sprite));
                break;
            case 36:
                levelBallSprite.sprite = (Sprite)Resources.Load("Ball36", typeof(Sprite));
                break;
            case 37:
                levelBallSprite.sprite = (Sprite)Resources.Load("Ball37", typeof(Sprite));
                break;
            case 38:
                levelBallSprite.sprite = (Sprite)Resources.Load("Ball38", typeof(Sprite));
                break;
            case 39:
                levelBallSprite.sprite = (Sprite)Resources.Load("Ball39", typeof(Sprite));
                break;
            case 40:
                levelBallSprite.sprite = (Sprite)Resources.Load("Ball40", typeof(Sprite));
                break;
            case 41:
                levelBallSprite.sprite = (Sprite)Resources.Load("Ball41", typeof(Sprite));
                break;
            case 42:
                levelBallSprite.sprite = (Sprite)Resources.Load("Ball42", typeof(Sprite));
                break;
            case 43:
                levelBallSprite.sprite = (Sprite)Resources.Load("Ball43", typeof(Sprite));
                break;
            case 44:
                levelBallSprite.sprite = (Sprite)Resources.Load("Ball44", typeof(Sprite));
                break;
            case 45:
                levelBallSprite.sprite = (Sprite)Resources.Load("Ball45", typeof(Sprite));
                break;
            case 46:
                levelBallSprite.sprite = (Sprite)Resources.Load("Ball46", typeof(Sprite));
                break;
            case 47:
                levelBallSprite.sprite = (Sprite)Resources.Load("Ball47", typeof(Sprite));
                break;
            case 48:
                levelBallSprite.sprite = (Sprite)Resources.Load("Ball48", typeof(Sprite));
                break;
            case 49:
                levelBallSprite.sprite = (Sprite)Resources.Load("Ball49", typeof(Sprite));
                break;
            case 50:
                levelBallSprite.sprite = (Sprite)Resources.Load("Ball50", typeof(Sprite));
                break;
        }
    }
}
