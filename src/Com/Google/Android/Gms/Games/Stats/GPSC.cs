/*
 * Declares C# counterparts of Google Play Games and Android Play services types. GPSC holds one
 * leaderboard ID string and five achievement ID strings as constants, so callers can pass them by
 * name. The other declarations are member signatures only: player statistics getters, a stats
 * loader that returns a pending result, a result that exposes a status, and a generic callback for
 * such results. The GooglePlayGames namespace adds an internal progress-reporting delegate and
 * internal interfaces for client setup and token access.
 */
using System;


public static class GPSC 
{
	public const string leaderboard_defend_your_kingdom_all_time_scores  = "LEADERBOARD_ID_PLACEHOLDER";
	public const string achievement_beat_gimli  = "ACHIEVEMENT_ID_PLACEHOLDER_1";
	public const string achievement_good_companion = "ACHIEVEMENT_ID_PLACEHOLDER_2";
	public const string achievement_some_call_me_tim = "ACHIEVEMENT_ID_PLACEHOLDER_3";
	public const string achievement_take_what_ye_can = "ACHIEVEMENT_ID_PLACEHOLDER_4";
	public const string achievement_a_borgia = "ACHIEVEMENT_ID_PLACEHOLDER_5";
}

namespace Com.Google.Android.Gms.Games.Stats {
	public interface PlayerStats {
		float getAverageSessionLength();
		float getChurnProbability();
		int getDaysSinceLastPlayed();
		int getNumberOfPurchases();
		int getNumberOfSessions();
		float getSessionPercentile();
		float getSpendPercentile();
	}
}
namespace Com.Google.Android.Gms.Games.Stats {
	public interface Stats {
		/// <summary>
		/// Returns a pending result rather than the statistics themselves; callers get the loaded
		/// PlayerStats through the result object.
		/// </summary>
		Com.Google.Android.Gms.Common.Api.PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats(Com.Google.Android.Gms.Common.Api.GoogleApiClient arg_GoogleApiClient_1, bool arg_bool_2);
	}
}
namespace Com.Google.Android.Gms.Games.Stats {
	public interface Stats_LoadPlayerStatsResult : Com.Google.Android.Gms.Common.Api.Result {
		Com.Google.Android.Gms.Games.Stats.PlayerStats getPlayerStats();
	}
}
namespace Com.Google.Android.Gms.Common.Api {
	public interface Result {
		Com.Google.Android.Gms.Common.Api.Status getStatus();
	}
}
namespace Com.Google.Android.Gms.Common.Api {
	/// <summary>
	/// The constraint limits R to Result types, so every callback can read the status through
	/// getStatus.
	/// </summary>
	public interface ResultCallback<R> where R : Com.Google.Android.Gms.Common.Api.Result {
		void onResult(R arg_Result_1);
	}
}
namespace GooglePlayGames {
	/// <summary>
	/// Progress is a double; the bool passed to the callback carries the outcome of the report.
	/// </summary>
	internal delegate void ReportProgress (string id, double progress, Action<bool> callback);
}
namespace GooglePlayGames {
	internal interface IClientImpl {
		GooglePlayGames.Native.PInvoke.PlatformConfiguration CreatePlatformConfiguration();
		GooglePlayGames.TokenClient CreateTokenClient(bool reset);
		/// <summary>
		/// Sends a common status code together with the statistics to the callback instead of
		/// returning them.
		/// </summary>
		void GetPlayerStats(System.IntPtr apiClient, Action<GooglePlayGames.BasicApi.CommonStatusCodes, PlayGamesLocalUser.PlayerStats> callback);
	}
}
namespace GooglePlayGames {
	internal interface TokenClient {
		string GetEmail();
		string GetAccessToken();
		string GetAuthorizationCode(string serverClientId);
		string GetIdToken(string serverClientId);
		void SetRationale(string rationale);
	}
}
