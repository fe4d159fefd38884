// Stand-in for Unity's engine services that the scripts call: Input, PlayerPrefs, SceneManager,
// Animator, AudioSource and AudioClip, Camera, Screen, Cursor, QualitySettings, DynamicGI and
// ParticleSystem. Sounds, animator triggers and scene loads are told as lines through Host.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        None, Mouse0, Mouse1, Space, Escape, Home, LeftShift, RightShift, LeftAlt, RightAlt,
        UpArrow, DownArrow, LeftArrow, RightArrow,
        Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8,
        A, C, D, E, H, P, Q, R, S, W
    }

    public static class Input
    {
        public static bool GetKey(KeyCode key) => Host.held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => Host.down.Contains(key);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetButtonDown(string buttonName) => buttonName == "Jump" && GetKeyDown(KeyCode.Space);
        public static Vector3 mousePosition => Host.mousePosition;

        public static float GetAxis(string axisName)
        {
            switch (axisName)
            {
                case "Horizontal": return Keys(KeyCode.D, KeyCode.RightArrow) - Keys(KeyCode.A, KeyCode.LeftArrow);
                case "Vertical": return Keys(KeyCode.W, KeyCode.UpArrow) - Keys(KeyCode.S, KeyCode.DownArrow);
                case "Mouse X": return Host.mouseDelta.x;
                case "Mouse Y": return Host.mouseDelta.y;
                default: throw new ArgumentException("Input Axis " + axisName + " is not setup.");
            }
        }

        static float Keys(KeyCode a, KeyCode b) => GetKey(a) || GetKey(b) ? 1 : 0;
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static void SetFloat(string key, float value) => prefs[key] = value;
        public static int GetInt(string key) => prefs.TryGetValue(key, out var v) && v is int i ? i : 0;
        public static float GetFloat(string key) => prefs.TryGetValue(key, out var v) && v is float f ? f : 0;
        public static bool HasKey(string key) => prefs.ContainsKey(key);
        public static void DeleteAll() => prefs.Clear();
    }

    public class Animator : Behaviour
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        internal override void Cloned() { base.Cloned(); parameters = new Dictionary<string, object>(parameters); }

        /// <summary>A trigger stays set, and GetBool reads it, until a transition would consume it.</summary>
        public void SetTrigger(string name)
        {
            parameters[name] = true;
            Host.Say("animator " + gameObject.name + " " + name);
        }
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public float GetFloat(string name) => parameters.TryGetValue(name, out var v) && v is float f ? f : 0;
    }

    /// <summary>A blank placeholder clip with a name.</summary>
    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    /// <summary>Only an enabled source on an active object plays; enabled, it plays its clip, as
    /// Play On Awake does. Nothing is heard after it is disabled.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public void Play()
        {
            if (live) Host.Say("sound " + (clip == null ? "(none)" : clip.name));
        }

        void OnEnable()
        {
            if (clip != null) Play();
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1) =>
            Host.Say("sound " + (clip == null ? "(none)" : clip.name));
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        /// <summary>Casts through a perspective camera at Screen's size.</summary>
        public Ray ScreenPointToRay(Vector3 pos)
        {
            double tan = Math.Tan(fieldOfView * Math.PI / 360);
            float x = (float)((2 * pos.x / Screen.width - 1) * tan * Screen.width / Screen.height);
            float y = (float)((2 * pos.y / Screen.height - 1) * tan);
            return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1));
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; } = true;
        public void Stop(bool withChildren = true)
        {
            isPlaying = false;
            if (withChildren)
                foreach (var child in transform.children)
                    child.GetComponent<ParticleSystem>()?.Stop(true);
        }
    }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static CursorLockMode lockState;
    }

    public static class Screen
    {
        public static int width = 1920, height = 1080;
        public static bool fullScreen = true;
        public static bool lockCursor
        {
            get => Cursor.lockState == CursorLockMode.Locked;
            set => Cursor.lockState = value ? CursorLockMode.Locked : CursorLockMode.None;
        }
    }

    public static class QualitySettings
    {
        internal static int level;
        public static void SetQualityLevel(int index) => level = index;
        public static int GetQualityLevel() => level;
    }

    /// <summary>Lighting belongs to the renderer, which the stand-in leaves out.</summary>
    public static class DynamicGI
    {
        public static void UpdateEnvironment() { }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        /// <summary>Raised after a load has removed the old scene, so that the host builds the new one.</summary>
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static Scene GetActiveScene() => new Scene { buildIndex = Host.scene };

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Host.nextScene = sceneBuildIndex;
            Host.Say("load " + sceneBuildIndex);
        }

        internal static void Loaded(int index) => sceneLoaded?.Invoke(new Scene { buildIndex = index }, LoadSceneMode.Single);
    }
}
