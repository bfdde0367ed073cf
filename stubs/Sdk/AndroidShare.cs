// Stand-in for the Android share plugin: prints what would be shared.
using System;

public static class AndroidShare
{
    public static void ShareImage(string title, string text, string imagePath) =>
        Console.WriteLine("[AndroidShare] ShareImage \"" + title + "\" \"" + text + "\" " + imagePath);
}
