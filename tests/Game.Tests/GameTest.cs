// Base of the job tests: a fresh engine, the game's statics cleared as at a new start, saves and
// PlayerPrefs in a folder of the test's own, the build settings and scenes of examples/Start registered.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected readonly string dataDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Directory.CreateDirectory(dataDir);
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataDir);
        EngineHost.Reset();
        foreach (Type t in typeof(GameController).Assembly.GetTypes())
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.IsInitOnly && !f.IsLiteral && !t.ContainsGenericParameters)
                    f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
        DarkTonic.MasterAudio.MasterAudio.Playing.Clear();
        DarkTonic.MasterAudio.MasterAudio.FiredCustomEvents.Clear();
        Scenes.Register();
    }

    public void Dispose()
    {
        // a script that threw (Unity would log it and go on) fails the test
        Exception error = EngineHost.errors.Count > 0 ? EngineHost.errors[0] : null;
        EngineHost.Reset();
        Assert.True(error == null, error?.ToString());
        try { Directory.Delete(dataDir, true); } catch (IOException) { }
    }

    /// <summary>The speed that resting on the ground (Unity's friction 0.4) takes from a body of gravity scale 100
    /// in a fixed step, after its script has set it.</summary>
    protected const float GroundFriction = 0.4f * 9.81f * 100f * 0.02f;

    protected static void Frames(int n) { EngineHost.Step(n); }

    /// <summary>Holds the keys for the given frames, then lets them go (one more frame).</summary>
    protected static void Hold(int frames, params KeyCode[] keys)
    {
        foreach (KeyCode k in keys) EngineHost.Hold(k);
        EngineHost.Step(frames);
        foreach (KeyCode k in keys) EngineHost.Release(k);
        EngineHost.Step();
    }

    /// <summary>Builds objects as a scene would lay them out and wakes them.</summary>
    protected static T Make<T>(string name, Vector3 position, Action<GameObject, T> setup = null) where T : Component
    {
        T c = null;
        EngineHost.Build(() =>
        {
            GameObject g = new GameObject(name);
            g.transform.position = position;
            c = g.AddComponent<T>();
            setup?.Invoke(g, c);
        });
        return c;
    }
}
