// Stand-in for the Google Play Games plugin: a local player that signs in, keeps the scores and achievement progress reported to it and answers LoadScores from them.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames {
	public class PlayGamesPlatform {
		const string PLAYER = "Local Player";

		static PlayGamesPlatform instance;

		public static bool DebugLogEnabled { get; set; }

		public static PlayGamesPlatform Instance {
			get {
				if (instance == null) instance = new PlayGamesPlatform();
				return instance;
			}
		}

		public static PlayGamesPlatform Activate() {
			Social.Platform = Instance;
			Log("activated");
			return Instance;
		}

		readonly Dictionary<string, long> scores = new Dictionary<string, long>();
		readonly Dictionary<string, double> progress = new Dictionary<string, double>();
		bool authenticated;

		PlayGamesPlatform() {
			localUser = new PlayGamesLocalUser(this);
		}

		internal readonly ILocalUser localUser;

		public bool IsAuthenticated() {
			return authenticated;
		}

		public void SignOut() {
			authenticated = false;
			Log("signed out");
		}

		/// <summary>
		/// Sign-in always succeeds and calls back at once with true, with no account or network,
		/// unlike the real plugin, whose sign-in can fail or be cancelled.
		/// </summary>
		internal void Authenticate(Action<bool> callback) {
			authenticated = true;
			Log("signed in as " + PLAYER);
			if (callback != null) callback(true);
		}

		// A leaderboard keeps the player's best score.
		internal void ReportScore(long score, string board, Action<bool> callback) {
			bool ok = authenticated && !string.IsNullOrEmpty(board);
			if (ok) {
				long best;
				if (!scores.TryGetValue(board, out best) || score > best) scores[board] = score;
			}
			Log("score " + score + " to " + board + (ok ? "" : " failed"));
			if (callback != null) callback(ok);
		}

		// Progress never goes back.
		internal void ReportProgress(string achievement, double percent, Action<bool> callback) {
			bool ok = authenticated && !string.IsNullOrEmpty(achievement);
			if (ok) {
				double kept;
				if (!progress.TryGetValue(achievement, out kept) || percent > kept) progress[achievement] = percent;
			}
			Log("progress " + percent + " to " + achievement + (ok ? "" : " failed"));
			if (callback != null) callback(ok);
		}

		public void LoadScores(string leaderboardId, LeaderboardStart start, int rowCount, LeaderboardCollection collection, LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback) {
			// Only the local player has scores, so whatever the window, the player is rank 1 of 1 once a score is kept.
			long score;
			LeaderboardScoreData data;
			if (authenticated && scores.TryGetValue(leaderboardId, out score)) {
				data = new LeaderboardScoreData(new PlayGamesScore(1, score), 1);
			}
			else {
				data = new LeaderboardScoreData(null, 0);
			}
			if (callback != null) callback(data);
		}

		/// <summary>
		/// Prints the kept scores to the console instead of opening the Play Games leaderboard
		/// screen.
		/// </summary>
		internal void ShowLeaderboardUI() {
			if (!authenticated) {
				Console.WriteLine("Play Games: not signed in, no leaderboards to show");
				return;
			}
			Console.WriteLine("Play Games leaderboards of " + PLAYER + ":");
			foreach (KeyValuePair<string, long> pair in scores) {
				Console.WriteLine("  " + pair.Key + ": " + pair.Value + " (rank 1 of 1)");
			}
		}

		/// <summary>
		/// Lists progress on the console, with 100% or more marked unlocked, instead of opening the
		/// Play Games achievements screen.
		/// </summary>
		internal void ShowAchievementsUI() {
			if (!authenticated) {
				Console.WriteLine("Play Games: not signed in, no achievements to show");
				return;
			}
			Console.WriteLine("Play Games achievements of " + PLAYER + ":");
			foreach (KeyValuePair<string, double> pair in progress) {
				Console.WriteLine("  " + pair.Key + ": " + pair.Value + "%" + (pair.Value >= 100.0 ? " unlocked" : ""));
			}
		}

		static void Log(string message) {
			if (DebugLogEnabled) Console.WriteLine("Play Games: " + message);
		}
	}

	public class PlayGamesLocalUser : ILocalUser {
		public class PlayerStats {
		}

		readonly PlayGamesPlatform platform;

		internal PlayGamesLocalUser(PlayGamesPlatform platform) {
			this.platform = platform;
		}

		public void Authenticate(Action<bool> callback) {
			platform.Authenticate(callback);
		}
	}

	class PlayGamesScore : IScore {
		public int rank { get; }
		public long value { get; }

		public PlayGamesScore(int rank, long value) {
			this.rank = rank;
			this.value = value;
		}
	}
}

namespace GooglePlayGames.BasicApi {
	/// <summary>
	/// Each of these enums keeps one member here, where the plugin's enums have several.
	/// </summary>
	public enum LeaderboardStart {
		PlayerCentered = 2
	}

	public enum LeaderboardCollection {
		Public = 1
	}

	public enum LeaderboardTimeSpan {
		AllTime = 3
	}

	public enum CommonStatusCodes {
	}

	public class LeaderboardScoreData {
		public IScore PlayerScore { get; }
		public ulong ApproximateCount { get; }

		internal LeaderboardScoreData(IScore playerScore, ulong approximateCount) {
			PlayerScore = playerScore;
			ApproximateCount = approximateCount;
		}
	}
}

// The game's AchivementTable has `using GooglePlayGames.BasicApi.Multiplayer;` but uses nothing from it: one type keeps the namespace.
namespace GooglePlayGames.BasicApi.Multiplayer {
	internal static class NamespaceHolder {
	}
}

// Plain types that the plugin fragments in src/Com/Google/Android/Gms/Games/Stats/GPSC.cs name.
namespace GooglePlayGames.Native.PInvoke {
	public class PlatformConfiguration {
	}
}

namespace Com.Google.Android.Gms.Common.Api {
	public class GoogleApiClient {
	}

	public class PendingResult<R> {
	}

	public class Status {
	}
}

namespace Com.Google.Android.Gms.Games.Stats {
	public class Stats_LoadPlayerStatsResultObject {
	}
}
