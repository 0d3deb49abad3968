// Stand-in for Google Play Games (GooglePlayGames, GooglePlayGames.BasicApi): a platform whose sign-in
// answers at once with success, over the in-memory leaderboard of UnityEngine.SocialPlatforms;
// ShowLeaderboardUI prints the board.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardTimeSpan { Daily }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : SocialPlatform
    {
        static PlayGamesPlatform s_Instance;

        public static bool DebugLogEnabled { get; set; }

        PlayGamesPlatform() : base(true) { }

        public static void Activate()
        {
            if (s_Instance == null)
                s_Instance = new PlayGamesPlatform();
            Social.Active = s_Instance;
        }

        public void ShowLeaderboardUI(string leaderboardId, LeaderboardTimeSpan span, Action<bool> callback)
        {
            ILeaderboard board = CreateLeaderboard();
            board.id = leaderboardId;
            // The span is only logged: scores always come from TimeScope.Today, whereas the
            // plugin's own screen shows the board for the span it is given.
            board.timeScope = TimeScope.Today;
            board.LoadScores(bSuccess =>
            {
                Debug.Log("[Leaderboard] " + leaderboardId + " (" + span + "), " + board.maxRange + " players");
                foreach (IScore score in board.scores)
                    Debug.Log("[Leaderboard] #" + score.rank + " " + (score.userID == localUser.id ? localUser.userName : score.userID) + " " + score.value);
                if (callback != null)
                    callback(bSuccess);
            });
        }

        protected override void Log(string message)
        {
            if (DebugLogEnabled)
                base.Log(message);
        }
    }
}
