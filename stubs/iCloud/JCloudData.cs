// Stand-in for the iCloud key-value plugin (JCloud): a change that a test raises reaches each registered
// listener's JCloudDataDidChangeExternally by SendMessage on a later frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public class JCloudDataExternalChange
{
}

public static class JCloudData
{
    static List<Component> _listeners = new List<Component>();

    static JCloudData() { Frames.OnReset += () => _listeners = new List<Component>(); }

    public static bool RegisterCloudDataExternalChanges(Component listener)
    {
        Console.WriteLine("iCloud: listening for external changes");
        _listeners.Add(listener);
        return true;
    }

    // Stand-in only.
    public static void RaiseExternalChange(JCloudDataExternalChange change)
    {
        Frames.Later(() =>
        {
            foreach (Component listener in _listeners.ToArray())
                if (listener) listener.gameObject.SendMessage("JCloudDataDidChangeExternally", change);
        });
    }
}
