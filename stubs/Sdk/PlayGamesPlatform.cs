// Stand-in for the Google Play Games plugin: Activate makes it Social.Active; sign-in still
// fails unless a test sets Social.SignInSucceeds.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        public static PlayGamesPlatform Instance { get; private set; }
        public ILocalUser localUser => Social.localUser;

        public static PlayGamesPlatform Activate()
        {
            Instance ??= new PlayGamesPlatform();
            Social.Active = Instance;
            Console.WriteLine("[PlayGames] Activate");
            return Instance;
        }
    }
}
