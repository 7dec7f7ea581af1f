using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// Tests share the engine's statics: one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty world: the frame driver and the stand-ins reset, the game's
/// singletons and static events cleared, and what is printed captured.
/// </summary>
public abstract class World : IDisposable
{
    readonly StringWriter _printed = new StringWriter();
    readonly TextWriter _console = Console.Out;

    protected World()
    {
        Frames.Reset();
        Assembly game = typeof(MainUI).Assembly;
        foreach (Type t in game.GetTypes())
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.IsLiteral && !f.IsInitOnly && !f.FieldType.IsValueType
                    && (typeof(Delegate).IsAssignableFrom(f.FieldType) || f.FieldType.Assembly == game))
                    f.SetValue(null, null);
        Console.SetOut(_printed);
    }

    public void Dispose() { Console.SetOut(_console); }

    protected string printed { get { return _printed.ToString(); } }

    protected static void seconds(float s)
    {
        for (int i = (int)Math.Ceiling(s * 30f - 0.001f); i > 0; i--)
            Frames.Run(1f / 30f);
    }

    protected static void click(Vector3 screen) { Frames.Run(1f / 30f, screen); }

    protected static void clickOn(GameObject target)
    {
        click(Statics.script.cameraUI.WorldToScreenPoint(target.transform.position));
    }

    protected static T add<T>(string name) where T : Component, new()
    {
        return new GameObject(name).AddComponent<T>();
    }

    protected static void setField(object target, string name, object value)
    {
        target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }

    /// <summary>The boot scene as the host builds it, after its first frame.</summary>
    protected static void boot()
    {
        Frames.Load(BootScene.build);
        Frames.Run(1f / 30f);
    }
}
