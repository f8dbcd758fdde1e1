// Stand-in for Google Play Games' LeaderboardScoreData.
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public class LeaderboardScoreData
    {
        public bool Valid { get; internal set; }

        public IScore[] Scores { get; internal set; }

        public IScore PlayerScore { get; internal set; }
    }
}
