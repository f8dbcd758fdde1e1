// Stand-in for a Play Games player's profile.
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class UserProfile : IUserProfile
    {
        public string id { get; internal set; }

        public string userName { get; internal set; }
    }
}
