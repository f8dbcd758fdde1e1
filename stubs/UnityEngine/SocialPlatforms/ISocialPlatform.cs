// Stand-in for Unity's ISocialPlatform.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }

        void ReportScore(long score, string board, Action<bool> callback);

        void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback);
    }
}
