// Stand-in for Unity's social API (UnityEngine.SocialPlatforms, routed to Social.Active), its
// analytics (UnityEngine.Analytics) and crash reporting (UnityEngine.CrashLog). Analytics and
// crash reporting log what they are given.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }

		void Authenticate(Action<bool> callback);
	}

	public interface IAchievement
	{
		string id { get; }

		bool completed { get; }
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }

		void LoadAchievements(Action<IAchievement[]> callback);

		void ReportProgress(string achievementID, double progress, Action<bool> callback);

		void ReportScore(long score, string board, Action<bool> callback);

		void ShowAchievementsUI();
	}
}

namespace UnityEngine
{
	public static class Social
	{
		/// <summary>
		/// Active starts null in this stub, so localUser gives null and the other calls throw;
		/// Unity's Social.Active falls back to a built-in local platform instead.
		/// </summary>
		public static ISocialPlatform Active { get; set; }

		public static ILocalUser localUser { get { return Active == null ? null : Active.localUser; } }

		public static void LoadAchievements(Action<IAchievement[]> callback)
		{
			Active.LoadAchievements(callback);
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Active.ReportProgress(achievementID, progress, callback);
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Active.ReportScore(score, board, callback);
		}

		public static void ShowAchievementsUI()
		{
			Active.ShowAchievementsUI();
		}
	}
}

namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			Debug.Log("Analytics: " + customEventName + " " + string.Join(", ", eventData.Select(pair => pair.Key + "=" + pair.Value)));
		}
	}
}

namespace UnityEngine.CrashLog
{
	public static class CrashReporting
	{
		public static void Init(string appId, string appVersion, string userId)
		{
			Debug.Log("Crash reporting started for " + appId + " (version: " + appVersion + ", user: " + userId + ")");
		}
	}
}
