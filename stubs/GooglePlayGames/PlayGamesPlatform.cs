// Stand-in for Google Play Games' PlayGamesPlatform: sign-in as the player named to the host, and
// a leaderboard kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        /// <summary>
        /// The player whose sign-in succeeds; null leaves the player signed out.
        /// </summary>
        public static string PlayerName;

        private static readonly List<UserProfile> users = new List<UserProfile>();
        private static readonly List<(string board, string id, long value, DateTime time)> reports = new List<(string, string, long, DateTime)>();

        private readonly LocalUser user = new LocalUser();

        public static PlayGamesPlatform Instance { get; private set; }

        public static bool DebugLogEnabled { get; set; }

        public ILocalUser localUser => user;

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            // The configuration is ignored, and each call makes a fresh signed-out platform, while
            // users and reports, being static, carry over.
            Instance = new PlayGamesPlatform();
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        internal static UserProfile SignIn(string name)
        {
            var profile = users.Find(u => u.userName == name);
            if (profile == null)
            {
                profile = new UserProfile { id = (users.Count + 10000001).ToString(), userName = name };
                users.Add(profile);
            }
            return profile;
        }

        public bool IsAuthenticated()
        {
            return user.authenticated;
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (user.authenticated) reports.Add((board, user.id, score, DateTime.Now));
            callback(user.authenticated);
        }

        public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
        {
            // Only players signed in during this process are found, and other ids are left out.
            callback(users.Where(u => userIDs.Contains(u.id)).ToArray<IUserProfile>());
        }

        /// <summary>
        /// Each player's best score, highest first, ranked from 1; Daily counts the last 24 hours.
        /// </summary>
        public void LoadScores(string leaderboardId, LeaderboardStart start, int rowCount, LeaderboardCollection collection, LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback)
        {
            // start and collection are ignored, unlike the real call, and each player counts once,
            // by their best score in the window.
            var since = timeSpan == LeaderboardTimeSpan.Daily ? DateTime.Now.AddDays(-1) : DateTime.MinValue;
            var ranked = reports
                .Where(r => r.board == leaderboardId && r.time >= since)
                .GroupBy(r => r.id)
                .Select(g => (id: g.Key, value: g.Max(r => r.value)))
                .OrderByDescending(b => b.value)
                .Select((b, i) => new LeaderboardScore { userID = b.id, rank = i + 1, value = b.value })
                .ToArray();
            callback(new LeaderboardScoreData
            {
                Valid = user.authenticated,
                Scores = user.authenticated ? ranked.Take(rowCount).ToArray<IScore>() : new IScore[0],
                PlayerScore = ranked.FirstOrDefault(s => s.userID == user.id) ?? new LeaderboardScore { userID = user.id }
            });
        }
    }
}
