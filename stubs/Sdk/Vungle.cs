// Stand-in for the Vungle SDK: an ad is available only when a host/test sets Vungle.VideoReady;
// playing one ends it at once (onAdEndedEvent).
using System;

public static class Vungle
{
    // Host/tests: whether an ad is available (none by default).
    public static bool VideoReady;
    public static event Action onAdEndedEvent;

    public static void init(string androidAppId, string iosAppId) => Console.WriteLine("[Vungle] init " + androidAppId + " " + iosAppId);
    public static bool isAdvertAvailable() => VideoReady;

    public static void playAd(bool incentivized, string user, int orientation)
    {
        Console.WriteLine("[Vungle] playAd" + (incentivized ? " incentivized" : "") + (VideoReady ? "" : " (no ad)"));
        if (VideoReady) onAdEndedEvent?.Invoke();
    }

    // Host/tests: no ad, no listeners.
    public static void Reset() { VideoReady = false; onAdEndedEvent = null; }
}
