/*
 * Connects the achievements menu column to Google Play Games through Unity's Social API, and
 * copies local achievement state onto it. StartUp activates the platform, greys out the icons of
 * locked achievements and sets the sign-in icon. A button press starts one asynchronous chain with
 * these steps: authenticate, report stage and all-time scores, load the player's all-time rank,
 * unlock the local rank-percentile achievements, report every completed achievement, then open the
 * leaderboard or achievements panel that the stored reason picks. Each step checks the static
 * cancelled flag, so CancelTransaction stops the rest of the chain, and the Loading animation
 * stays shown until the chain ends or Error runs.
 */
using System;
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;

public class AchivementTable : MenuColumn
{
    //------------------------------------------------
    /// <summary>
    /// Constructor
    /// </summary>
    //------------------------------------------------
    public AchivementTable()
    {

    }
    
    /// <summary>
    /// Set by CancelTransaction and cleared on each button press. Every step of the sign-in chain
    /// does nothing while it is true, so callbacks that arrive after a cancel have no effect, not
    /// even the error dialog.
    /// </summary>
    static bool cacelled = false;
    
    /// <summary>
    /// Google Play Games achievement IDs. GetAchivementID maps each local GameHistory achievement
    /// number to one of these.
    /// </summary>
    public const string achievementBeatGimli = "ACHIEVEMENT_ID_BEAT_GIMLI";
    public const string achievementSomeCallMeTim = "ACHIEVEMENT_ID_SOME_CALL_ME_TIM";
    public const string achievementGoodCompanion = "ACHIEVEMENT_ID_GOOD_COMPANION";
    public const string achievementABorgia = "ACHIEVEMENT_ID_A_BORGIA";
    public const string achievementTakeWhatYeCan = "ACHIEVEMENT_ID_TAKE_WHAT_YE_CAN";
    public const string achievementCoinCollector = "ACHIEVEMENT_ID_COIN_COLLECTOR";
    public const string achievementVulcan = "ACHIEVEMENT_ID_VULCAN";
    public const string achievementLikeRipley = "ACHIEVEMENT_ID_LIKE_RIPLEY";
    public const string achievementTheDoc = "ACHIEVEMENT_ID_THE_DOC";
    public const string achievementOppenheimer = "ACHIEVEMENT_ID_OPPENHEIMER";
    public const string achievementTheBadGuy = "ACHIEVEMENT_ID_THE_BAD_GUY";
    public const string achievementItsAlive = "ACHIEVEMENT_ID_ITS_ALIVE";
    public const string achievementHumanOrWolf = "ACHIEVEMENT_ID_HUMAN_OR_WOLF";
    public const string achievementHippocrates = "ACHIEVEMENT_ID_HIPPOCRATES";
    public const string achievementHearMeRoar = "ACHIEVEMENT_ID_HEAR_ME_ROAR";
    public const string achievementDegree = "ACHIEVEMENT_ID_DEGREE";
    public const string achievementSilverDegree = "ACHIEVEMENT_ID_SILVER_DEGREE";
    public const string achievementGoldDegree = "ACHIEVEMENT_ID_GOLD_DEGREE";
    public const string achievementSilverMedal = "ACHIEVEMENT_ID_SILVER_MEDAL";
    public const string achievementGoldMedal = "ACHIEVEMENT_ID_GOLD_MEDAL";
    public const string achievementSilverGlober = "ACHIEVEMENT_ID_SILVER_GLOBE";
    public const string achievementGoldenGlobet = "ACHIEVEMENT_ID_GOLDEN_GLOBE";
    public const string achievementKeyOfTheGame = "ACHIEVEMENT_ID_KEY_OF_THE_GAME";
    public const string achievementLaurels = "ACHIEVEMENT_ID_LAURELS";
    public const string achievementCrown = "ACHIEVEMENT_ID_CROWN";
    
    /// <summary>
    /// Per-stage leaderboard IDs for stages 1 to 7, chosen by GetLeaderboardID.
    /// </summary>
    public const string leaderboardStage1Toplist = "LEADERBOARD_ID_STAGE_1";
    public const string leaderboardStage2Toplist = "LEADERBOARD_ID_STAGE_2";
    public const string leaderboardStage3Toplist = "LEADERBOARD_ID_STAGE_3";
    public const string leaderboardStage4Toplist = "LEADERBOARD_ID_STAGE_4";
    public const string leaderboardStage5Toplist = "LEADERBOARD_ID_STAGE_5";
    public const string leaderboardStage6Toplist = "LEADERBOARD_ID_STAGE_6";
    public const string leaderboardStage7Toplist = "LEADERBOARD_ID_STAGE_7";

    /// <summary>
    /// Receives the total score, and the player's rank on this board drives the percentile
    /// achievements.
    /// </summary>
    public const string leaderboardDefendYourKingdomAllTimeToplist = "LEADERBOARD_ID_ALL_TIME";

    /// <summary>
    /// Chooses what UploadAchivements opens at the end of a successful chain: NON opens nothing,
    /// RANKINGS the leaderboard panel, ACHIVEMENTS the achievements panel.
    /// </summary>
    private const int NON = 0;
    private const int RANKINGS = 1;
    private const int ACHIVEMENTS = 2;
    /// <summary>
    /// Set by SingIn and read only once the asynchronous chain reaches UploadAchivements.
    /// </summary>
    private int reason;


    /// <summary>
    /// Returns Empty for numbers without a Play Games counterpart, and UploadAchivements relies on
    /// that to skip them.
    /// </summary>
    private static String GetAchivementID(int achivementNum)
    {
        switch (achivementNum)
        {
            case GameHistory.ACHI_BEAT_GIMLI:
                return achievementBeatGimli;
            case GameHistory.ACHI_GOOD_COMPANION:
                return achievementGoodCompanion;
            case GameHistory.ACHI_TIM:
                return achievementSomeCallMeTim;
            case GameHistory.ACHI_TAKE_WHAT_YA_CAN:
                return achievementTakeWhatYeCan;
            case GameHistory.ACHI_GOOD_BORGIA:
                return achievementABorgia;
            case GameHistory.ACHI_COIN_COLLECTOR:
                return achievementCoinCollector;
            case GameHistory.ACHI_VULCAN:
                return achievementVulcan;
            case GameHistory.ACHI_RIPLEY:
                return achievementLikeRipley;
            case GameHistory.ACHI_THE_DOC:
                return achievementTheDoc;
            case GameHistory.ACHI_OPPENHEIMER:
                return achievementOppenheimer;
            case GameHistory.ACHI_THE_BAD_GUY:
                return achievementTheBadGuy;
            case GameHistory.ACHI_ITS_ALIVE:
                return achievementItsAlive;
            case GameHistory.ACHI_HUMAN_OR_WOLF:
                return achievementHumanOrWolf;
            case GameHistory.ACHI_HIPPOCRATES:
                return achievementHippocrates;
            case GameHistory.ACHI_HEAR_ME_ROAR:
                return achievementHearMeRoar;
            case GameHistory.ACHI_OTP_75_PERCENT:
                return achievementDegree;
            case GameHistory.ACHI_OTP_50_PERCENT:
                return achievementSilverDegree;
            case GameHistory.ACHI_OTP_35_PERCENT:
                return achievementGoldDegree;
            case GameHistory.ACHI_OTP_25_PERCENT:
                return achievementSilverMedal;
            case GameHistory.ACHI_OTP_15_PERCENT:
                return achievementGoldMedal;
            case GameHistory.ACHI_OTP_10_PERCENT:
                return achievementSilverGlober;
            case GameHistory.ACHI_OTP_5_PERCENT:
                return achievementGoldenGlobet;
            case GameHistory.ACHI_OTP_3_PERCENT:
                return achievementKeyOfTheGame;
            case GameHistory.ACHI_OTP_2_PERCENT:
                return achievementLaurels;
            case GameHistory.ACHI_OTP_1_PERCENT:
                return achievementCrown;
        }
        return String.Empty;
    }

    /// <summary>
    /// Stage numbers are 1-based: 1 gives the stage 1 board, and anything outside 1 to 7 gives
    /// Empty.
    /// </summary>
    private static String GetLeaderboardID(int stage)
    {
        switch (stage)
        {
            case 1:
                return leaderboardStage1Toplist;
            case 2:
                return leaderboardStage2Toplist;
            case 3:
                return leaderboardStage3Toplist;
            case 4:
                return leaderboardStage4Toplist;
            case 5:
                return leaderboardStage5Toplist;
            case 6:
                return leaderboardStage6Toplist;
            case 7:
                return leaderboardStage7Toplist;
        }
        return String.Empty;
    }
    

    //------------------------------------------------
    /// <summary>
    /// Start columnmenu
    /// </summary>
    //------------------------------------------------
    public override void StartUp()
    {
        // Activate makes Play Games the platform behind Social, which the sign-in, score and UI
        // calls below go through.
        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();
        // The menu is outside any battle: the rank achievements set here must not be dropped as
        // training when the last battle was one.
        GamePlace.Mode = GameMode.NORMAL;
        
        // Setup achivement icons
        setupAchivementIcons();

        // Check To see if the player is loged innat startup. For the payer icon
        CheckLogedIn();
    }

    //------------------------------------------------
    /// <summary>
    /// Set up achivement icons
    /// </summary>
    //------------------------------------------------
    void setupAchivementIcons()
    {
        // For each track
        foreach (Transform chiled in transform)
        {
            GameObject track = chiled.gameObject;
                
            int ach = -1;
            String trackName = track.ToString();                
            // The total score label is rewritten here as well; the format keeps at most two
            // decimals, so a total of 7.5 shows as "7.5".
            float totalScore = _Save.saveData.CurrentStages.getTotalScore();
            GameObject.Find("TotalScore").GetComponent<TextMesh>().text = totalScore.ToString("0.##");

            // Children are named like "3_..." or "12_..." with the achievement number before the
            // underscore: an underscore at index 1 means one digit is parsed, otherwise two.
            // GameObject.ToString includes the name, and children containing "board" are skipped,
            // leaving ach at -1.
            if (!trackName.Contains("board"))
            {
                ach = trackName.IndexOf('_') == 1 ? int.Parse(trackName.Remove(1)) : int.Parse(trackName.Remove(2));
            }
            
            if (ach >= 0)
            {    
                // Each "Disable" overlay child shows while the achievement is still locked and
                // hides once it is unlocked, so running this again after new unlocks updates the
                // icons.
                bool achivementOff = !_Save.saveData.CurrentGameHistory.GetAchivement(ach).unlocked;
                foreach(Transform trackChiled in track.transform)
                {
                    GameObject obj = trackChiled.gameObject;
                    if (obj.ToString().Contains("Disable"))
                    {
                        if (achivementOff) obj.GetComponent<Renderer>().enabled = true;
                        else obj.GetComponent<Renderer>().enabled = false;
                    }
                }
            }   
        }
    }

    //------------------------------------------------
    /// <summary>
    /// Show description dialog
    /// </summary>
    //------------------------------------------------
    protected override void ShowDialog(String buttonName, GameObject button)
    {
        int ach = - 1;
        if (!buttonName.Contains("board"))
        {
            // Same name parsing as setupAchivementIcons: a one-digit or two-digit achievement
            // number before the underscore.
            ach = buttonName.IndexOf('_') == 1 ? int.Parse(buttonName.Remove(1)) : int.Parse(buttonName.Remove(2));
        }
        
        Achivement achivement = _Save.saveData.CurrentGameHistory.GetAchivement(ach);
 
        // The roar achievement's points are divided by 100 for display, and the current value is
        // capped at 999; for example, 45000 shows as 450 and 150000 as 999.
        MenuDialog.ShowAchivementDialog(this, buttonName, achivement.name, achivement.picture, Mathf.Min(999, ach == GameHistory.ACHI_HEAR_ME_ROAR ? achivement.currentPoint / 100 : achivement.currentPoint), ach == GameHistory.ACHI_HEAR_ME_ROAR ? achivement.minimumPoint / 100 : achivement.minimumPoint, achivement.shortText1, achivement.shortText2, achivement.text1, achivement.text2, achivement.text3);
    }

    //------------------------------------------------
    /// <summary>
    /// Button down
    /// </summary>
    //------------------------------------------------
    public override void ButtonDown(String buttonName, GameObject go)
    {
        // Only this column's own "Button" objects get the pressed scale, while achievement tiles
        // fall through to MenuColumn's handling.
        if (buttonName.Contains("Button"))
        {
            go.transform.localScale = new Vector3(0.95f,0.95f,0.95f);
        }
        else
        {
            base.ButtonDown(buttonName, go);
        }
    }

    //------------------------------------------------
    /// <summary>
    /// Button drag
    /// </summary>
    //------------------------------------------------
    public override void ButtonDrag(String buttonName, GameObject go)
    {
        // Keeps the pressed size while the finger drags over the button.
        if (buttonName.Contains("Button"))
        {
            go.transform.localScale = new Vector3(0.95f,0.95f,0.95f);
        }
        else
        {
            base.ButtonDrag(buttonName, go);
        }
    }

    //------------------------------------------------
    /// <summary>
    /// Button up
    /// </summary>
    //------------------------------------------------
    public override void ButtonUp(String buttonName, GameObject go)
    {
        if (buttonName.Contains("Button"))
        {
            // Restores the size set in ButtonDown before the release is handled.
            go.transform.localScale = new Vector3(1f,1f,1f);
            if (buttonName == "AchivementsButton")
            {
                // Clearing the flag lets a new chain run after an earlier cancel.
                cacelled = false;
                SingIn(ACHIVEMENTS);
            }
            else if (buttonName == "RankingsButton")
            {
                cacelled = false;
                SingIn(RANKINGS);
            }
                    
            else if (buttonName == "SignInOutButton")            
            {
                cacelled = false;
                // Check if we are loging in og off
                if (PlayGamesPlatform.Instance.IsAuthenticated())
                {
                    // Signing out only updates the icon and starts no chain.
                    PlayGamesPlatform.Instance.SignOut();
                    SetLogedInIcon(false);
                }
                else
                {
                    // Signing in with NON still syncs scores and achievements, but no panel opens
                    // at the end.
                    SingIn(NON);
                }
            }
        }
        else
        {
            base.ButtonUp(buttonName, go);
        }
    }

    //------------------------------------------------
    /// <summary>
    /// SingIn
    /// </summary>
    //------------------------------------------------
    void SingIn(int reason)
    {
        if (!cacelled)
        {
            // The reason is kept in the field because the parameter no longer exists when the
            // asynchronous chain finishes.
            this.reason = reason;
            // Loading stays shown until UploadAchivements or Error hides it, and CancelTransaction
            // reads this flag to tell whether a chain is running.
            GameObject.Find("Loading").GetComponent<Animator>().SetBool("in", true);
            Social.localUser.Authenticate((bool success) => {
                if (success) 
                {
                    // The chain continues from UploadGameData's own callbacks; the icon update
                    // right after does not wait for them.
                    UploadGameData();
                    CheckLogedIn();
                }
                else
                {
                    Error();
                }
            }); 
        }
    }

    //------------------------------------------------
    /// <summary>
    /// Check loged in
    /// </summary>
    //------------------------------------------------
    void CheckLogedIn()
    {
        SetLogedInIcon(PlayGamesPlatform.Instance.IsAuthenticated());
    }

    //------------------------------------------------
    /// <summary>
    /// Set login / logout icon
    /// </summary>
    //------------------------------------------------
    void SetLogedInIcon(bool logedIn)
    {
        // Loads the sprite "PlayOn" or "PlayOff" from Resources by name.
        GameObject.Find("SignInOutButton").GetComponent<SpriteRenderer>().sprite = (Sprite) (Resources.Load(logedIn ? "PlayOn" : "PlayOff", typeof(Sprite)));
    }

    //------------------------------------------------
    /// <summary>
    /// Upload Game Data
    /// </summary>
    //------------------------------------------------
    void UploadGameData()
    {
        if (!cacelled)
        {
            // Float scores are scaled by 100 and truncated to int for the leaderboards; for
            // example, 12.349 becomes 1234.
            int allTime = (int) (100f * _Save.saveData.CurrentStages.getTotalScore());

            // Loop all stages
            for (int i = 0; i < 10; i++)
            {
                // Only stages with a positive high score are reported, each to its own board. The
                // results of these reports are ignored and do not hold up the chain.
                int stageScore = (int)(100f * _Save.saveData.CurrentStages.stageHighScore[i]);
                String leaderboardID = GetLeaderboardID(i+1);
                // Upload score
                if (stageScore > 0) Social.ReportScore(stageScore, leaderboardID, (bool success) => {
                });
            }
            
            // Upload All Time score
            Social.ReportScore(allTime, leaderboardDefendYourKingdomAllTimeToplist, (bool success) => {
                // handle success or failure
                if(success)
                {
                    // Get All Time Leader Bord Info
                    CheckLeaderBoardInformation();
                }
                else
                {
                    // A failed all-time report ends the chain here, so the rank step and the
                    // achievement upload are skipped.
                    Error();
                }
            });
        }
    }

    //------------------------------------------------
    /// <summary>
    /// Check information
    /// </summary>
    //------------------------------------------------
    void CheckLeaderBoardInformation()
    {
        if (!cacelled)
        {
            // Loads a page of 25 public all-time scores around the player, but only the player's
            // own rank and the approximate total count are used. A player without a score is
            // passed on as rank 0.
            PlayGamesPlatform.Instance.LoadScores(
                leaderboardDefendYourKingdomAllTimeToplist,
                LeaderboardStart.PlayerCentered,
                25,
                LeaderboardCollection.Public,
                LeaderboardTimeSpan.AllTime,
            (LeaderboardScoreData data) => {
                SetLeaderBoardAchivements(data.PlayerScore == null ? 0 : data.PlayerScore.rank, data.ApproximateCount);
            });
        }
    }

    //------------------------------------------------
    /// <summary>
    /// Set leaderboard achivements
    /// </summary>
    //------------------------------------------------
    void SetLeaderBoardAchivements(int rank, ulong all)
    {
        if (!cacelled)
        {
            // Percentile is the share of players ranked above this player. For example, rank 1
            // gives 0%, and rank 51 of 1000 gives 5%, which unlocks 25 to 30 but not 31. No rank
            // yet (0) counts as 100%, which unlocks none.
            double percent = rank < 1 ? 100.0 : (100.0 * (((double) rank) - 1)) / all;
            // Shows the rank, the player count and the computed percentile as a message.
            MessageText.Write("rank: " + rank + "   all: " + all + "   -> " + percent + " %");
        
              
            try 
            {
            
                // The thresholds are nested, so passing one also sets every looser one. For
                // example, a percentile of 12 sets the 75, 50, 35, 25 and 15 entries and stops
                // before 10.
                if (percent < 75.0) 
                { 
                    _Save.saveData.CurrentGameHistory.SetAchivementValue(GameHistory.ACHI_OTP_75_PERCENT, 1, false);
                    if (percent < 50.0) 
                    { 
                        _Save.saveData.CurrentGameHistory.SetAchivementValue(GameHistory.ACHI_OTP_50_PERCENT, 1, false);
                        if (percent < 35.0) 
                        { 
                            _Save.saveData.CurrentGameHistory.SetAchivementValue(GameHistory.ACHI_OTP_35_PERCENT, 1, false);
                            if (percent < 25.0) 
                            { 
                                _Save.saveData.CurrentGameHistory.SetAchivementValue(GameHistory.ACHI_OTP_25_PERCENT, 1, false);
                                if (percent < 15.0) 
                                { 
                                    _Save.saveData.CurrentGameHistory.SetAchivementValue(GameHistory.ACHI_OTP_15_PERCENT, 1, false);
                                    if (percent < 10.0) 
                                    { 
                                        _Save.saveData.CurrentGameHistory.SetAchivementValue(GameHistory.ACHI_OTP_10_PERCENT, 1, false);
                                        if (percent < 5.0) 
                                        { 
                                            _Save.saveData.CurrentGameHistory.SetAchivementValue(GameHistory.ACHI_OTP_5_PERCENT, 1, false);
                                            if (percent < 3.0) 
                                            { 
                                                _Save.saveData.CurrentGameHistory.SetAchivementValue(GameHistory.ACHI_OTP_3_PERCENT, 1, false);
                                                if (percent < 2.0) 
                                                { 
                                                    _Save.saveData.CurrentGameHistory.SetAchivementValue(GameHistory.ACHI_OTP_2_PERCENT, 1, false);
                                                    if (percent < 1.0) 
                                                    { 
                                                        _Save.saveData.CurrentGameHistory.SetAchivementValue(GameHistory.ACHI_OTP_1_PERCENT, 1, false);
                                                    } 
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }       
                
                
                // Refresh achivement icons
                
                setupAchivementIcons();
                // Upload achivements
                UploadAchivements();
            }
            catch
            {
                // Any exception while setting values, redrawing icons or uploading ends the chain
                // through Error, which also hides Loading.
                Error();
            }

        }
    }

    //------------------------------------------------
    /// <summary>
    /// Upload achivements
    /// </summary>
    //------------------------------------------------
    void UploadAchivements()
    {
        if (!cacelled)
        {
            // The loop index is the achievement number, so GetAchivementID(i) names the same
            // achievement that GetAchivement(i) returns.
            for (int i = 0; i < _Save.saveData.CurrentGameHistory.achivements.Length; i++)
            {
                Achivement achivement = _Save.saveData.CurrentGameHistory.GetAchivement(i);
            
                // Get achivement number
                String achivementID = GetAchivementID(i);
                // Upload score
                if (achivementID != String.Empty && achivement.currentPoint >= achivement.minimumPoint)
                {
                    // Completed achievements are reported at 100 percent. Partial progress is not
                    // sent, and the report results are ignored.
                    Social.ReportProgress(achivementID, 100.0, (bool success) => {
                    });
                }
            }
            // Show the leaderboard or achievements panel
            if (reason == RANKINGS)
            {
                Social.ShowLeaderboardUI();
            }
            else if (reason == ACHIVEMENTS)
            {
                Social.ShowAchievementsUI();
            }
            // Hiding Loading marks the chain as finished, so a later CancelTransaction returns
            // false.
            GameObject.Find("Loading").GetComponent<Animator>().SetBool("in", false);
        }
    }

    //------------------------------------------------
    /// <summary>
    /// You are offline
    /// </summary>
    //------------------------------------------------
    public void Error()
    {
        // Reached after a failed sign-in, a failed all-time report or an exception. After a cancel
        // it shows nothing.
        if (!cacelled)
        {
            GameObject.Find("MiniDialog").GetComponent<Animator>().SetTrigger("error1");
            GameObject.Find("Loading").GetComponent<Animator>().SetBool("in", false);
        }
    }
    
    //------------------------------------------------
    /// <summary>
    /// Cancel transaction
    /// </summary>
    //------------------------------------------------
    public static bool CancelTransaction()
    {
        // A shown Loading means a chain is in flight. Only then is it cancelled and true returned;
        // otherwise the call changes nothing and returns false.
        if (GameObject.Find("Loading").GetComponent<Animator>().GetBool("in"))
        {
            GameObject.Find("Loading").GetComponent<Animator>().SetBool("in", false);
            cacelled = true;
            return true;
        }
        return false;
    }
}
