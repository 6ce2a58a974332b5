// Stand-in for the Google Play Games plug-in, a sign-in and leaderboard service: sign-in always
// succeeds, and the best score on each leaderboard is kept while the game runs.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames {
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser {
		public static bool DebugLogEnabled;
		static PlayGamesPlatform instance = new();
		bool signedIn;
		Dictionary<string, long> best = new();

		public static void Activate() => Social.Active = instance;
		public ILocalUser localUser => this;
		public bool authenticated => signedIn;
		public void SignOut() => signedIn = false;

		public void Authenticate(Action<bool> callback) {
			signedIn = true;
			callback(true);
		}

		public void ReportScore(long score, string board, Action<bool> callback) {
			best[board] = Math.Max(score, best.GetValueOrDefault(board, score));
			callback(true);
		}

		public void ShowLeaderboardUI(string board) {
			Console.WriteLine("leaderboard " + board + ": " + (best.TryGetValue(board, out var score) ? "best score " + score : "no score yet"));
		}
	}
}
