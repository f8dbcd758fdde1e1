// Stand-in for Google Play Games' LeaderboardCollection.
namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardCollection
    {
        Public
    }
}
