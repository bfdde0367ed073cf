// Stand-in for the Google Play Games plugin: activating it is printed; sign-in goes through the
// Social stand-in and fails unless a test sets Social.SignInSucceeds.
using System;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static void Activate()
        {
            Console.WriteLine("[PlayGames] Activate");
        }
    }
}
