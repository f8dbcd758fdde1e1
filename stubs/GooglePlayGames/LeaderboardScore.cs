// Stand-in for one row of a Play Games leaderboard.
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class LeaderboardScore : IScore
    {
        public string userID { get; internal set; }

        public int rank { get; internal set; }

        public long value { get; internal set; }
    }
}
