// Stand-in for Google Play Games' LeaderboardTimeSpan.
namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardTimeSpan
    {
        Daily,
        AllTime
    }
}
