// Helpers for the tests: a fresh start in a scene that example/ builds, and the host's input.
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Game
{
    public static void Load(int scene, params (string key, int value)[] prefs)
    {
        Host.Reset();
        Scenes.Hook();
        foreach (var (key, value) in prefs) PlayerPrefs.SetInt(key, value);
        Host.LoadScene(scene);
        Host.Frame();
    }

    public static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    public static void Hold(KeyCode key, int frames = 1)
    {
        Host.Press(key);
        Host.Frame(frames);
        Host.Release(key);
    }

    public static bool Said(string line) => Host.Output.Contains(line);
}
