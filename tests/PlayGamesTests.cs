/*
 * A new player with one star, two stage high scores and two achievement values is saved, the game
 * restarts on that save while signed out, and the menu clicks sign in and open the rankings and
 * achievements. The test then checks what the Play Games layer printed to the log and the sign-in
 * button's sprite.
 */
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class PlayGamesTests
{
	[Fact]
	public void SigningInAndOpeningTheRankingsUploadsTheSlotsScoresAndItsCompletedAchievements()
	{
		Play.NewPlayer("MenuScene");
		// In the log, scores appear in hundredths: 12.34 becomes 1234 and 5.5 becomes 550.
		StageInformation stages = _Save.saveData.CurrentStages;
		stages.AddOneStar(0);
		stages.stageHighScore[0] = 12.34f;
		stages.stageHighScore[1] = 5.5f;
		_Save.saveData.CurrentGameHistory.SetAchivementValue(GameHistory.ACHI_VULCAN, 500, false);
		_Save.saveData.CurrentGameHistory.SetAchivementValue(GameHistory.ACHI_TIM, 1, false);
		_Save.Save();
		// The last battle was a training one: the mode stays so until the next battle.
		GamePlace.Mode = GameMode.TRAINING;
		// A session still open from an earlier test is ended first, so that the SignInOutButton
		// click below signs in.
		if (PlayGamesPlatform.Instance.IsAuthenticated()) PlayGamesPlatform.Instance.SignOut();

		// The restart uses the same save folder, so the menu starts from the data saved above.
		Play.Again("MenuScene");
		Play.Do("click AchivementsMenuButton", "wait 0.3", "click SignInOutButton", "click RankingsButton", "click AchivementsButton");

		string log = Play.Log.ToString();
		Assert.Contains("LEADERBOARD_ID_STAGE_1: 1234 (rank 1 of 1)", log);
		Assert.Contains("LEADERBOARD_ID_STAGE_2: 550 (rank 1 of 1)", log);
		Assert.Contains("LEADERBOARD_ID_ALL_TIME: 11784 (rank 1 of 1)", log);
		Assert.Contains("ACHIEVEMENT_ID_VULCAN: 100% unlocked", log);
		Assert.Contains("ACHIEVEMENT_ID_CROWN: 100% unlocked", log);
		// The value of 1 stored for this achievement does not lead to a report for it.
		Assert.DoesNotContain("ACHIEVEMENT_ID_SOME_CALL_ME_TIM", log);
		Assert.Equal("PlayOn", Host.FindPath("SignInOutButton").GetComponent<SpriteRenderer>().sprite.name);
		Assert.DoesNotContain("Exception", log);
	}
}
