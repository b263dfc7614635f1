// Stand-in for the Google Play Games plugin (a sign-in service). Sign-in succeeds and answers half
// a second later, as after a round trip to the service. Reported progress is kept in memory;
// scores and the platform's UIs are logged.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		private static PlayGamesPlatform _instance;

		private readonly Dictionary<string, double> _progress = new Dictionary<string, double>();
		private readonly LocalUser _localUser = new LocalUser();

		public static PlayGamesPlatform Instance
		{
			get { return _instance ?? (_instance = new PlayGamesPlatform()); }
		}

		public ILocalUser localUser { get { return _localUser; } }

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		/// <summary>
		/// Only achievements reported in this run are returned, counted complete at 100 or more.
		/// The plugin loads every achievement the game defines from the service.
		/// </summary>
		public void LoadAchievements(Action<IAchievement[]> callback)
		{
			callback(_progress.Select(pair => (IAchievement)new Achievement(pair.Key, pair.Value >= 100.0)).ToArray());
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Debug.Log("Play Games: achievement " + achievementID + " at " + progress);
			_progress[achievementID] = progress;
			callback(true);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			Debug.Log("Play Games: score " + score + " posted to " + board);
			callback(true);
		}

		public void ShowAchievementsUI()
		{
			Debug.Log("Play Games: achievements UI opened");
		}

		public void ShowLeaderboardUI(string leaderboardId)
		{
			Debug.Log("Play Games: leaderboard UI opened for " + leaderboardId);
		}

		private class LocalUser : ILocalUser
		{
			public bool authenticated { get; private set; }

			public void Authenticate(Action<bool> callback)
			{
				EngineHost.Schedule(0.5f, () =>
				{
					authenticated = true;
					callback(true);
				});
			}
		}

		private class Achievement : IAchievement
		{
			public Achievement(string id, bool completed)
			{
				this.id = id;
				this.completed = completed;
			}

			public string id { get; private set; }

			public bool completed { get; private set; }
		}
	}
}
