// Stand-in for Unity's social API (UnityEngine.Social, UnityEngine.SocialPlatforms): there is no
// game service, so sign-in fails unless a test sets Social.SignInSucceeds; reports are printed and
// succeed only when signed in.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
    }
    public interface IScore { }
    public interface IAchievement { }
}

namespace UnityEngine
{
    using UnityEngine.SocialPlatforms;

    public static class Social
    {
        /// <summary>Tests only: when true, Authenticate succeeds and the local user becomes authenticated.</summary>
        public static bool SignInSucceeds;

        class LocalUser : ILocalUser
        {
            public bool authenticated { get; set; }
            public void Authenticate(Action<bool> callback)
            {
                bool ok = SignInSucceeds;
                if (ok) authenticated = true;
                Console.WriteLine("[Social] Authenticate -> " + (ok ? "true" : "false"));
                callback?.Invoke(ok);
            }
        }

        static readonly LocalUser user = new LocalUser();
        public static ILocalUser localUser => user;

        public static void ShowLeaderboardUI() => Console.WriteLine("[Social] ShowLeaderboardUI");

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Console.WriteLine("[Social] ReportScore " + score + " to " + board + " -> " + (user.authenticated ? "true" : "false"));
            callback?.Invoke(user.authenticated);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Console.WriteLine("[Social] ReportProgress " + achievementID + " " + progress.ToString(System.Globalization.CultureInfo.InvariantCulture) + " -> " + (user.authenticated ? "true" : "false"));
            callback?.Invoke(user.authenticated);
        }

        /// <summary>Host/tests: sign-in fails again and the local user is signed out.</summary>
        public static void Reset() { SignInSucceeds = false; user.authenticated = false; }
    }
}
