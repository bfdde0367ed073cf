// Stand-in for the local notifications plugin: scheduled notifications are kept in
// LocalNotifications.Scheduled and printed.
using System;
using System.Collections.Generic;

/// <summary>
/// Records and prints each request without showing anything on a device; CancelAll only empties
/// Scheduled.
/// </summary>
public static class LocalNotifications
{
    public static readonly List<(string title, string message, int delayMillis, int repeatMillis)> Scheduled =
        new List<(string, string, int, int)>();

    public static void ShowNotification(string title, string message, int delayMillis, int repeatMillis)
    {
        Scheduled.Add((title, message, delayMillis, repeatMillis));
        Console.WriteLine("[LocalNotifications] ShowNotification \"" + title + "\" \"" + message + "\" in " + delayMillis + " ms, repeat " + repeatMillis + " ms");
    }

    public static void CancelAll()
    {
        Scheduled.Clear();
        Console.WriteLine("[LocalNotifications] CancelAll");
    }
}
