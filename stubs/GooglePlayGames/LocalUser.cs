// Stand-in for the Play Games local user: Authenticate signs in as PlayGamesPlatform.PlayerName.
using System;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class LocalUser : UserProfile, ILocalUser
    {
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool, string> callback)
        {
            // No Play Games service is asked; a null PlayerName alone makes sign-in fail.
            if (PlayGamesPlatform.PlayerName == null)
            {
                callback(false, "No player signed in on this device");
                return;
            }
            var profile = PlayGamesPlatform.SignIn(PlayGamesPlatform.PlayerName);
            id = profile.id;
            userName = profile.userName;
            authenticated = true;
            callback(true, "Signed in as " + userName);
        }
    }
}
