// Stand-in for Google Play Games' LeaderboardStart.
namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardStart
    {
        TopScores
    }
}
