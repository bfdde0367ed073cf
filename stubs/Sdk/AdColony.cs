// Stand-in for the AdColony SDK: a V4VC (rewarded) video is available only when a host/test
// sets AdColony.VideoReady; showing one reports success through OnV4VCResult at once.
using System;

public enum ADCVideoZoneType { None, Interstitial, V4VC }

public static class AdColony
{
    public delegate void V4VCResultDelegate(bool success, string name, int amount);
    public static V4VCResultDelegate OnV4VCResult;
    // Host/tests: whether a rewarded video is available (none by default).
    public static bool VideoReady;
    const int Reward = 10;

    public static void Configure(string appVersion, string appId, params string[] zoneIds) =>
        Console.WriteLine("[AdColony] Configure " + appVersion + " " + appId + " zones: " + string.Join(", ", zoneIds));

    public static bool IsV4VCAvailable(string zoneId) => VideoReady;

    public static bool ShowV4VC(bool popup, string zoneId)
    {
        Console.WriteLine("[AdColony] ShowV4VC " + zoneId + (VideoReady ? "" : " (no video)"));
        if (!VideoReady) return false;
        OnV4VCResult?.Invoke(true, "coins", Reward);
        return true;
    }

    // Host/tests: no video, no result handler.
    public static void Reset() { VideoReady = false; OnV4VCResult = null; }
}
