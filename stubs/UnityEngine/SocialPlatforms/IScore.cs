// Stand-in for Unity's IScore.
namespace UnityEngine.SocialPlatforms
{
    public interface IScore
    {
        string userID { get; }

        int rank { get; }

        long value { get; }
    }
}
