// A stand-in for the Unity engine, written from the calls of the game's scripts, the example and
// the tests; it is not Unity: no window, no sound device, no physics but triggers. This file: time,
// input, random numbers, saved settings, the application, sound, animation, colliders, the camera
// and the UI texts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        /// <summary>The real time since the last frame, at most 1/3 s, times timeScale.</summary>
        public static float deltaTime { get; internal set; }
        internal static float time;
    }

    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        internal static bool held, down, up;
        internal static KeyCode? key;

        public static bool GetMouseButton(int button) => held;
        public static bool GetMouseButtonDown(int button) => down;
        public static bool GetMouseButtonUp(int button) => up;
        public static bool GetKeyDown(KeyCode code) => key == code;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * (float)random.NextDouble();

        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    /// <summary>Kept in memory for the process, like one install.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out var value) ? value : defaultValue;

        public static void SetInt(string key, int value) => ints[key] = value;
    }

    public static class Application
    {
        /// <summary>For the host: the last address opened, and whether the game asked to quit.</summary>
        public static string openedURL;
        public static bool quit;

        public static void OpenURL(string url) => openedURL = url;

        public static void Quit() => quit = true;
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) => this.name = name;
    }

    /// <summary>There is no sound device: a source plays until it is stopped.</summary>
    public class AudioSource : Component
    {
        /// <summary>For the host: the sources played since it last cleared this.</summary>
        public static readonly List<AudioSource> played = new List<AudioSource>();
        public AudioClip clip;
        public float volume = 1;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            played.Add(this);
        }

        public void Stop() => isPlaying = false;
    }

    public class Animator : Component
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetFloat(string name, float value) => floats[name] = value;
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    /// <summary>A trigger box: center ± size/2 in its object's space.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero, size = Vector3.one;

        /// <summary>The world box around the 8 corners: min x, y, z, then max x, y, z.</summary>
        internal float[] Bounds()
        {
            var bounds = new[] { float.MaxValue, float.MaxValue, float.MaxValue, float.MinValue, float.MinValue, float.MinValue };
            for (int i = 0; i < 8; i++)
            {
                var p = transform.TransformPoint(center + Vector3.Scale(size, new Vector3((i & 1) - 0.5f, (i >> 1 & 1) - 0.5f, (i >> 2) - 0.5f)));
                var v = new[] { p.x, p.y, p.z };
                for (int k = 0; k < 3; k++)
                {
                    bounds[k] = Math.Min(bounds[k], v[k]);
                    bounds[k + 3] = Math.Max(bounds[k + 3], v[k]);
                }
            }
            return bounds;
        }
    }

    public class Camera : Component
    {
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Component { }
}
