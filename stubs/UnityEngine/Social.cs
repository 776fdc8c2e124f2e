// Stand-in for Unity's Social API on its local platform (UnityEngine.SocialPlatforms): sign-in, scores and achievement progress kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
	}

	public interface IScore
	{
		string leaderboardID { get; }
		long value { get; }
	}

	public interface IAchievement { }

	public interface ILeaderboard
	{
		string id { get; set; }
		IScore[] scores { get; }
		void LoadScores(Action<bool> callback);
	}

	class LocalUser : ILocalUser
	{
		public void Authenticate(Action<bool> callback) { callback?.Invoke(true); }
	}

	class LocalScore : IScore
	{
		public string leaderboardID { get; set; }
		public long value { get; set; }
		public override string ToString() { return "score " + value + " on leaderboard " + leaderboardID; }
	}

	class LocalLeaderboard : ILeaderboard
	{
		public string id { get; set; }
		public IScore[] scores { get; private set; } = new IScore[0];
		public void LoadScores(Action<bool> callback)
		{
			scores = Social.reported.Where(s => s.leaderboardID == id).OrderByDescending(s => s.value).ToArray();
			callback?.Invoke(true);
		}
	}
}

namespace UnityEngine
{
	public static class Social
	{
		internal static readonly List<IScore> reported = new List<IScore>();
		static readonly Dictionary<string, double> progress = new Dictionary<string, double>();

		public static ILocalUser localUser { get; } = new LocalUser();

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			reported.Add(new LocalScore { leaderboardID = board, value = score });
			callback?.Invoke(true);
		}

		public static void ReportProgress(string achievementID, double percent, Action<bool> callback)
		{
			progress[achievementID] = percent;
			callback?.Invoke(true);
		}

		public static ILeaderboard CreateLeaderboard() { return new LocalLeaderboard(); }

		/// <summary>
		/// Logs each board's scores, best first, instead of opening the platform's leaderboard view
		/// as Unity does.
		/// </summary>
		public static void ShowLeaderboardUI()
		{
			if (reported.Count == 0) Debug.Log("leaderboard: no scores");
			foreach (IGrouping<string, IScore> board in reported.GroupBy(s => s.leaderboardID))
			{
				Debug.Log("leaderboard " + board.Key + ":");
				foreach (IScore s in board.OrderByDescending(s => s.value)) Debug.Log("  " + s.value);
			}
		}
	}
}
