// Stand-in for Unity's social API (UnityEngine.Social, UnityEngine.SocialPlatforms): forwards to the Play Games platform that Activate() put behind it.
using System;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms {
	public interface ILocalUser {
		void Authenticate(Action<bool> callback);
	}

	public interface IScore {
		int rank { get; }
		long value { get; }
	}
}

namespace UnityEngine {
	public static class Social {
		internal static PlayGamesPlatform Platform;

		static PlayGamesPlatform Active {
			get {
				// Without Activate() this throws, where Unity falls back to its own default social
				// platform.
				if (Platform == null) throw new InvalidOperationException("No social platform: call PlayGamesPlatform.Activate() first");
				return Platform;
			}
		}

		public static ILocalUser localUser {
			get { return Active.localUser; }
		}

		public static void ReportScore(long score, string board, Action<bool> callback) {
			Active.ReportScore(score, board, callback);
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) {
			Active.ReportProgress(achievementID, progress, callback);
		}

		public static void ShowLeaderboardUI() {
			Active.ShowLeaderboardUI();
		}

		public static void ShowAchievementsUI() {
			Active.ShowAchievementsUI();
		}
	}
}
