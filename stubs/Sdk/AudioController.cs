// Stand-in for the AudioToolkit AudioController: prints what would play; a category
// ("SFX" for Play, "BGM" for PlayMusic) at volume 0 stays silent.
using System;
using System.Collections.Generic;
using System.Globalization;

public static class AudioController
{
    static readonly Dictionary<string, float> volumes = new Dictionary<string, float>();
    static readonly HashSet<string> music = new HashSet<string>();

    static float Volume(string category) => volumes.TryGetValue(category, out float v) ? v : 1f;

    public static void Play(string audioID)
    {
        if (Volume(music.Contains(audioID) ? "BGM" : "SFX") > 0) Console.WriteLine("[AudioController] Play " + audioID);
    }

    public static void PlayMusic(string audioID)
    {
        music.Add(audioID);
        if (Volume("BGM") > 0) Console.WriteLine("[AudioController] PlayMusic " + audioID);
    }

    public static void SetCategoryVolume(string category, float volume)
    {
        volumes[category] = volume;
        Console.WriteLine("[AudioController] SetCategoryVolume " + category + " " + volume.ToString(CultureInfo.InvariantCulture));
    }

    // Host/tests: every category back to full volume.
    public static void Reset() { volumes.Clear(); music.Clear(); }
}
