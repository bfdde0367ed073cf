// Stand-in for the Google Play Games plugin: sign-in still
// fails unless a test sets Social.SignInSucceeds.
using System;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; private set; }

        public static PlayGamesPlatform Activate()
        {
            Instance ??= new PlayGamesPlatform();
            Console.WriteLine("[PlayGames] Activate");
            return Instance;
        }
    }
}
