// Stand-in for UnityEngine.SocialPlatforms: the interfaces the game calls, and a platform over a small
// in-memory leaderboard (scores per leaderboard id, achievement progress per id). The platform Social.Active
// starts with has no sign-in service (Authenticate answers false); GooglePlayGames' platform signs in.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SocialPlatforms
{
    /// <summary>
    /// Only Today is defined, where Unity's TimeScope also has Week and AllTime; LoadScores here
    /// reads no scope and counts only scores reported since local midnight.
    /// </summary>
    public enum TimeScope { Today }
    /// <summary>
    /// Only Global is defined, where Unity also has FriendsOnly; LoadScores here ignores userScope
    /// and ranks every player with a score today.
    /// </summary>
    public enum UserScope { Global }

    public interface IScore
    {
        string userID { get; }
        long value { get; }
        int rank { get; }
    }

    public interface ILocalUser
    {
        bool authenticated { get; }
        string id { get; }
        string userName { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ILeaderboard
    {
        string id { get; set; }
        UserScope userScope { get; set; }
        TimeScope timeScope { get; set; }
        IScore localUserScore { get; }
        uint maxRange { get; }
        IScore[] scores { get; }
        void LoadScores(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        ILeaderboard CreateLeaderboard();
    }

    public class Score : IScore
    {
        public string userID { get; set; }
        public long value { get; set; }
        public int rank { get; set; }
        public DateTime date;
    }

    public class LocalUser : ILocalUser
    {
        readonly bool m_bCanSignIn;

        public LocalUser(bool bCanSignIn) { m_bCanSignIn = bCanSignIn; }

        public bool authenticated { get; private set; }
        public string id { get { return "local"; } }
        public string userName { get { return Environment.UserName; } }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = authenticated || m_bCanSignIn;
            callback(authenticated);
        }
    }

    public class Leaderboard : ILeaderboard
    {
        readonly SocialPlatform m_Platform;

        public Leaderboard(SocialPlatform platform) { m_Platform = platform; scores = new IScore[0]; }

        public string id { get; set; }
        public UserScope userScope { get; set; }
        public TimeScope timeScope { get; set; }
        public IScore localUserScore { get; private set; }
        public uint maxRange { get; private set; }
        public IScore[] scores { get; private set; }

        // Each player's best of the time scope, best first, ranked from 1.
        public void LoadScores(Action<bool> callback)
        {
            if (!m_Platform.localUser.authenticated)
            {
                callback(false);
                return;
            }
            List<Score> reported;
            SocialPlatform.s_Scores.TryGetValue(id ?? string.Empty, out reported);
            scores = (reported ?? new List<Score>()).Where(x => x.date >= DateTime.Today)
                .GroupBy(x => x.userID).Select(g => g.OrderByDescending(x => x.value).First())
                .OrderByDescending(x => x.value)
                .Select((x, i) => new Score { userID = x.userID, value = x.value, rank = i + 1, date = x.date }).ToArray();
            maxRange = (uint)scores.Length;
            localUserScore = scores.FirstOrDefault(x => x.userID == m_Platform.localUser.id);
            callback(true);
        }
    }

    public class SocialPlatform : ISocialPlatform
    {
        internal static Dictionary<string, List<Score>> s_Scores = new Dictionary<string, List<Score>>();
        internal static Dictionary<string, double> s_Progress = new Dictionary<string, double>();

        readonly LocalUser m_LocalUser;

        public SocialPlatform(bool bCanSignIn) { m_LocalUser = new LocalUser(bCanSignIn); }

        public ILocalUser localUser { get { return m_LocalUser; } }

        // Scores below zero are refused, as no run scores less than nothing.
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            bool bSuccess = m_LocalUser.authenticated && score >= 0;
            if (bSuccess)
            {
                if (!s_Scores.ContainsKey(board))
                    s_Scores[board] = new List<Score>();
                s_Scores[board].Add(new Score { userID = m_LocalUser.id, value = score, date = DateTime.Now });
            }
            Log("[Social] report score " + score + " to " + board + ": " + bSuccess);
            if (callback != null)
                callback(bSuccess);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            bool bSuccess = m_LocalUser.authenticated;
            if (bSuccess)
            {
                double previous;
                s_Progress.TryGetValue(achievementID, out previous);
                s_Progress[achievementID] = Math.Max(previous, progress);
            }
            Log("[Social] report progress " + progress + " of " + achievementID + ": " + bSuccess);
            if (callback != null)
                callback(bSuccess);
        }

        public ILeaderboard CreateLeaderboard() { return new Leaderboard(this); }

        protected virtual void Log(string message) { Debug.Log(message); }
    }
}
