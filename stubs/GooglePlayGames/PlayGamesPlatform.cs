// Stand-in for Google Play Games for Unity: a stand-in player signs in a frame after asking, and the best
// score is kept per leaderboard. Nothing goes to a network.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
		public class Builder
		{
			public PlayGamesClientConfiguration Build()
			{
				return new PlayGamesClientConfiguration();
			}
		}
	}
}

namespace GooglePlayGames
{
	using GooglePlayGames.BasicApi;

	public class PlayGamesPlatform : ISocialPlatform, ILocalUser
	{
		static PlayGamesPlatform instance;
		// Tests may make sign-in fail, as with no network.
		public static bool StandInSignInFails;
		public static bool DebugLogEnabled;
		Dictionary<string, long> best = new Dictionary<string, long>();
		bool authenticated;

		static PlayGamesPlatform()
		{
			Engine.OnReset += () =>
			{
				instance = null;
				StandInSignInFails = false;
			};
		}

		/// <summary>
		/// config is ignored, whereas the real platform applies it.
		/// </summary>
		public static void InitializeInstance(PlayGamesClientConfiguration config)
		{
			instance = new PlayGamesPlatform();
		}

		public static PlayGamesPlatform Activate()
		{
			if (instance == null)
				instance = new PlayGamesPlatform();
			Social.Active = instance;
			return instance;
		}

		public ILocalUser localUser
		{
			get { return this; }
		}

		public void Authenticate(Action<bool> callback)
		{
			Engine.later.Add(() =>
			{
				authenticated = !StandInSignInFails;
				Debug.Log(authenticated ? "Play Games: signed in" : "Play Games: sign-in failed");
				callback(authenticated);
			});
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			long old;
			if (authenticated && (!best.TryGetValue(board, out old) || score > old))
				best[board] = score;
			callback(authenticated);
		}

		/// <summary>
		/// This logs each best, whereas the real call opens the leaderboard screen.
		/// </summary>
		public void ShowLeaderboardUI()
		{
			foreach (var b in best)
				Debug.Log("Play Games: leaderboard " + b.Key + " best " + b.Value);
		}
	}
}
