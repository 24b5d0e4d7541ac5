/*
 * Tracks progress for ten stages: a star value and a high score for each, plus the current and
 * selected stage, and saves them by key through ISerializable. The static tables hold per-stage
 * settings indexed 0 to 9. UnlockedStage compares the summed stars with unlockStageMin to find the
 * highest open stage.
 */
using UnityEngine;
using System.Runtime.Serialization;

[System.Serializable]
public class StageInformation : ISerializable
{
    /// <summary>
    /// Star totals needed to open each stage. Entry 0 is 0, so stage 0 needs no stars.
    /// </summary>
    public static readonly int[] unlockStageMin = { 0, 3, 6, 10, 14, 19, 24, 29, 34, 40 };
    public static readonly int[] stageStaminaTime = { 500, 500, 500, 500, 500, 500, 500, 500, 500, 500 };
    public static readonly int[] stoneProbability = { 0, 0, 2, 4, 5, 2, 0, 0, 0, 0 };
    public static readonly int[] coalProbability = { 0, 0, 0, 0, 0, 0, 1, 1, 1, 1 };
    public static readonly int[] goldProbability = { 0, 0, 0, 0, 0, 0, 0, 1, 1, 1 };
    public static readonly int[] stonePlace = { 1, 2, 2, 3, 3, 3, 3, 3, 3, 3 };
    /// <summary>
    /// NO_MEDAL and TUTORIAL_DONE share the value 1. A stage's stored value counts toward AllStar
    /// by its number, so GOLD adds 4.
    /// </summary>
    public const int NO_MEDAL = 1;
    public const int TUTORIAL_DONE = 1;
    public const int BRONZE = 2;
    public const int SILVER = 3;
    public const int GOLD = 4;
    public const int CHALLENGE_DONE = 5;
    public int currentStage;
    public int selectedStage;
    int[] stageStar;
    public float[] stageHighScore;

    //LEVELS
    public StageInformation(bool god)
    {
        currentStage = 0;
        selectedStage = 0;
        // With god set, every stage starts at CHALLENGE_DONE (5), so AllStar is 50 and every
        // threshold is met, the last being 40.
        int startStars = god == true ? CHALLENGE_DONE : 0;
        stageStar = new int[10] { startStars, startStars, startStars, startStars, startStars, startStars, startStars, startStars, startStars, startStars };
        stageHighScore = new float[10];
    }

    //DESERIALIZATION
    public StageInformation(SerializationInfo info, StreamingContext ctxt)
    {
        currentStage = (int)info.GetValue("currentStage", typeof(int));
        selectedStage = (int)info.GetValue("selectedStage", typeof(int));
        stageStar = (int[])info.GetValue("stageStar", typeof(int[]));
        stageHighScore = (float[])info.GetValue("stageHighScore", typeof(float[]));
    }

    //MAIN SECTION CONSTANT
    //number of all collected stars
    public int AllStar
    {
        get
        {
            int starSum = 0;
            foreach (int star in stageStar)
                starSum += star;
            return starSum;
        }
    }
    public int MaxStageLevel
    {
        get
        {
            // Example: currentStage 2 gives (2 + 1) * 4 = 12.
            return (currentStage + 1) * 4;
        }
    }
    public int UnlockedStage
    {
        get
        {
            // Example: with AllStar 7, stages 1 and 2 pass (3 and 6) and stage 3 fails (10), so
            // value becomes 2. The result is then capped at SaveData.finishedLevels - 1.
            int value = 9; //i suppose every level is unlocked
            int TheAllStar = AllStar;
            for (int i = 1; i < 10; i++) //begin from 1, because 0 is always unlocked
            {
                if (TheAllStar < unlockStageMin[i])//if can't unlock
                {
                    value = i - 1;
                    break;
                }
            }
            return Mathf.Min(value,SaveData.finishedLevels-1);
        }
    }
    public int GetStageUnlockStar(int level)
    {
        return unlockStageMin[level];
    }

    public int GetStageStar(int i)
    {
        return stageStar[i];
    }

    public int CurrentStageStar
    {
        get
        {
            return stageStar[currentStage];
        }
        set
        {
            stageStar[currentStage] = value;
        }
    }
    public void AddOneStar(int n)
    {
        // No upper bound is applied, and an n outside 0 to 9 throws IndexOutOfRangeException.
        stageStar[n]++;
    }


    //WAVE SECTION
    public float CurrentStageHighScore
    {
        get
        {
            return stageHighScore[currentStage];
        }
        set
        {
            stageHighScore[currentStage] = value;
        }
    }

    /// <summary>
    /// Each star unit is worth 100: high scores summing to 250 with stars summing to 3 give 550.
    /// </summary>
    public float getTotalScore()
    {
        float totalScore = 0;
        foreach (float score in stageHighScore)
            totalScore += score;
        foreach (int star in stageStar)
            totalScore += star * 100;
        return totalScore;
    }
    //SERIALIZATION
    public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
    {
        // These key names must match the ones read in the deserialization constructor. The static
        // tables are not written.
        info.AddValue("currentStage", currentStage);
        info.AddValue("selectedStage", selectedStage);
        info.AddValue("stageStar", stageStar);
        info.AddValue("stageHighScore", stageHighScore);
    }

}
