using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh start of the game from the player's scene table, on a temporary save folder.</summary>
public sealed class GameRun : IDisposable
{
    /// <summary>
    /// A fresh folder per run keeps saves from leaking between tests.
    /// </summary>
    public readonly string DataDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    /// <summary>The lines the engine wrote: Debug.Log lines, exceptions and scene changes.</summary>
    public readonly List<string> Log = new List<string>();

    public GameRun()
    {
        Directory.CreateDirectory(DataDir);
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
        // Collects the engine's log lines for this run; Dispose unhooks the handler.
        Engine.LogWritten += Log.Add;
        Restart();
    }

    /// <summary>Starts the game again on the same save folder, as a new run of the player: the game's static fields start as they did.</summary>
    public void Restart()
    {
        // Taken only on the first restart, so it holds the values from game start. Constants,
        // readonly fields and open generic types are skipped because they cannot be set or read.
        fresh ??= typeof(TG_Static).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters)
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            .Where(f => !f.IsLiteral && !f.IsInitOnly).ToDictionary(f => f, f => Fresh(f.GetValue(null)));
        // Static fields are reset on every restart so that no state carries over from an earlier
        // run.
        foreach (var field in fresh) field.Key.SetValue(null, field.Value());
        SceneTable.Register();
        Engine.Start(SceneTable.FirstScene);
    }

    static Dictionary<FieldInfo, Func<object>> fresh;

    // A static field's first value: arrays copied, the game's own objects and collections made anew, the rest as it was
    static Func<object> Fresh(object value)
    {
        // The array is cloned so that a run's writes to it do not reach the next run.
        if (value is Array array) return () => array.Clone();
        var type = value?.GetType();
        // Nulls, strings, Unity objects, delegates, value types and types without a parameterless
        // constructor are shared as they were.
        if (type == null || value is string || value is UnityEngine.Object || value is Delegate || type.IsValueType || type.GetConstructor(Type.EmptyTypes) == null) return () => value;
        // Every other object is created anew and empty, even if it held items at start.
        return () => Activator.CreateInstance(type);
    }

    /// <summary>Runs input lines as the player reads them.</summary>
    public void Input(params string[] lines) { foreach (var l in lines) Program.Run(l); }

    public void Dispose()
    {
        Engine.LogWritten -= Log.Add;
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", null);
        // The save folder is removed with everything in it.
        Directory.Delete(DataDir, true);
    }
}
