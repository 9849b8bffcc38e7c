using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's world is one for the process, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the example's scenes, made by its own builders, with keys held through the stand-in's
/// Input, a frame of 1/60 s at a time. A test also fails if a script threw.
/// </summary>
public abstract class Play : IDisposable
{
    protected readonly List<string> Loads = new List<string>();

    protected Play()
    {
        Scenes.Register();
        Engine.Reset();
        Engine.Loaded += Loads.Add;
    }

    public void Dispose()
    {
        Engine.Loaded -= Loads.Add;
        Assert.Empty(Engine.Errors);
    }

    protected static Player Player => Get<Player>("Player");

    /// <summary>Opens a scene and plays its first frame.</summary>
    protected static void Open(string scene)
    {
        Engine.Open(scene);
        Frames(1);
    }

    /// <summary>Opens the level as on a later visit, past its intro.</summary>
    protected static void OpenLevel()
    {
        PlayerPrefs.SetInt("First", 1);
        Open("_1");
    }

    protected static void Frames(int count, params KeyCode[] keys)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Step(1f / 60, keys);
        }
    }

    /// <summary>A key held for a frame, then let go for one.</summary>
    protected static void Press(KeyCode key)
    {
        Frames(1, key);
        Frames(1);
    }

    /// <summary>Walks until the player has passed x.</summary>
    protected static void WalkTo(float x)
    {
        float side = Math.Sign(x - Player.transform.position.x);
        KeyCode key = side > 0 ? KeyCode.RightArrow : KeyCode.LeftArrow;
        for (int i = 0; i < 3000 && side * (x - Player.transform.position.x) > 0; i++)
        {
            Frames(1, key);
        }
    }

    protected static GameObject Obj(string name) => Engine.Objects.First(o => o.name == name);

    protected static T Get<T>(string name) => Obj(name).GetComponent<T>();

    protected static Vector3 At(string name) => Obj(name).transform.position;
}
