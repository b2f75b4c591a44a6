// Stand-in for the Google Play Games plugin: sign-in succeeds at once and each leaderboard's best score is kept in memory.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public static PlayGamesPlatform Instance;

        readonly Dictionary<string, long> bestScores = new Dictionary<string, long>();

        public static void Activate()
        {
            Instance = new PlayGamesPlatform();
            Social.Active = Instance;
        }

        public ILocalUser localUser => this;

        public bool authenticated { get; private set; }

        /// <summary>
        /// Always succeeds at once, whereas real sign-in can fail or wait for the user.
        /// </summary>
        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            callback(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (string.IsNullOrEmpty(board))
            {
                callback(false);
                return;
            }
            bestScores[board] = Math.Max(score, bestScores.GetValueOrDefault(board, long.MinValue));
            callback(true);
        }

        /// <summary>
        /// Logs the best scores instead of opening the leaderboard screen.
        /// </summary>
        public void ShowLeaderboardUI()
        {
            foreach (var board in bestScores)
            {
                Debug.Log("Leaderboard " + board.Key + ": best " + board.Value);
            }
        }
    }
}
