// Stand-in for the Chartboost SDK: a rewarded video is available only when a host/test sets
// Chartboost.VideoReady; showing one then completes it at once.
using System;

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation GameOver = new CBLocation("Game Over");
        readonly string name;
        CBLocation(string name) { this.name = name; }
        public override string ToString() => name;
    }

    public static class Chartboost
    {
        // Host/tests: whether a rewarded video is cached (none by default).
        public static bool VideoReady;
        const int Reward = 10;
        public static event Action<CBLocation, int> didCompleteRewardedVideo;

        public static void cacheRewardedVideo(CBLocation location) => Console.WriteLine("[Chartboost] cacheRewardedVideo " + location);
        public static bool hasRewardedVideo(CBLocation location) => VideoReady;

        public static void showRewardedVideo(CBLocation location)
        {
            Console.WriteLine("[Chartboost] showRewardedVideo " + location + (VideoReady ? "" : " (no video)"));
            if (VideoReady) didCompleteRewardedVideo?.Invoke(location, Reward);
        }

        // Host/tests: no video, no listeners.
        public static void Reset() { VideoReady = false; didCompleteRewardedVideo = null; }
    }
}
