// Stand-in for Android local notifications: a scheduled message is printed once its delay has passed
// on the frame driver's clock.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class AndroidNotifications
{
    static Dictionary<int, (float at, string text)> _scheduled = new Dictionary<int, (float at, string text)>();

    static AndroidNotifications()
    {
        Frames.OnReset += () => _scheduled.Clear();
        Frames.OnTick += show;
    }

    public static void Schedule(int id, string title, string message, int delayInSeconds)
    {
        Console.WriteLine("Android notifications: schedule " + id + " in " + delayInSeconds + " s");
        _scheduled[id] = (Time.time + delayInSeconds, title + " - " + message);
    }

    public static void Cancel(int id)
    {
        Console.WriteLine("Android notifications: cancel " + id);
        _scheduled.Remove(id);
    }

    public static void CancelAll()
    {
        Console.WriteLine("Android notifications: cancel all");
        _scheduled.Clear();
    }

    static void show()
    {
        foreach (var pair in new List<KeyValuePair<int, (float at, string text)>>(_scheduled))
            if (Time.time + 0.0001f >= pair.Value.at)
            {
                _scheduled.Remove(pair.Key);
                Console.WriteLine("Notification: " + pair.Value.text);
            }
    }
}
