// Stand-in for UnityEngine.Social: forwards to Social.Active, which starts as a platform without a sign-in
// service until GooglePlayGames' PlayGamesPlatform.Activate replaces it.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        public static ISocialPlatform Active { get; set; } = new SocialPlatform(false);

        public static ILocalUser localUser { get { return Active.localUser; } }

        public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
        public static ILeaderboard CreateLeaderboard() { return Active.CreateLeaderboard(); }
    }
}
