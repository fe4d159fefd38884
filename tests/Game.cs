// Helpers for the tests: a fresh start in a scene that example/ builds, objects added as a scene
// would hold them, and the host's input.
using System;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Fails a test in which a script threw.</summary>
public class Checked : IDisposable
{
    public void Dispose() => Assert.Equal(0, Host.Errors);
}

static class Game
{
    public static void Load(int scene, params (string key, object value)[] prefs)
    {
        Host.Reset();
        Scenes.Hook();
        foreach (var (key, value) in prefs)
            if (value is float f) PlayerPrefs.SetFloat(key, f); else PlayerPrefs.SetInt(key, (int)value);
        Host.LoadScene(scene);
        Host.Frame();
    }

    public static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();
    public static GameObject Player => GameObject.FindGameObjectWithTag("Player");
    public static GunLogic Gun => Player.GetComponent<GunLogic>();

    /// <summary>Adds an object with a script whose fields are set before its Awake, as a scene's are.</summary>
    public static T Add<T>(string name, Vector3 position, Action<T> setup = null) where T : Component
    {
        var g = new GameObject(name);
        g.SetActive(false);
        g.transform.position = position;
        var c = g.AddComponent<T>();
        setup?.Invoke(c);
        g.SetActive(true);
        return c;
    }

    public static BoxCollider Box(Component c, float size, bool trigger = false, string tag = null)
    {
        var box = c.gameObject.AddComponent<BoxCollider>();
        box.size = Vector3.one * size;
        box.isTrigger = trigger;
        if (tag != null) c.tag = tag;
        return box;
    }

    public static GameObject Prefab(string tag)
    {
        var p = Host.Prefab(tag);
        p.tag = tag;
        return p;
    }

    public static int Count(string tag) => GameObject.FindGameObjectsWithTag(tag).Length;
    public static int Heard(string line) => Host.Output.Count(l => l == line);

    public static void Hold(KeyCode key, int frames = 1)
    {
        Host.Press(key);
        Host.Frame(frames);
        Host.Release(key);
    }
}
