// Stand-in for Unity's time, input, application, logging, preferences, random and animator (UnityEngine); not the real engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Keeps engine state in plain static fields and dictionaries that the host sets directly: the
    /// time values are writable fields that nothing here advances, button edges come from snapshots
    /// that NextFrame swaps, and preferences live only in memory.
    /// </summary>
    public static class Time
    {
        public static float time;

        public static float deltaTime;

        public static float timeScale = 1f;

        public static float fixedDeltaTime = 0.02f;
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<string> next = new HashSet<string>();
        static HashSet<string> held = new HashSet<string>(), previous = new HashSet<string>();

        // The host's part: input for the next steps.
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        public static void SetButton(string buttonName, bool down)
        {
            if (down) next.Add(buttonName);
            else next.Remove(buttonName);
        }

        public static void SetKey(KeyCode key, bool down) => SetButton("key " + key, down);

        public static void SetMouseButton(int button, bool down) => SetButton("mouse " + button, down);

        internal static void NextFrame()
        {
            previous = held;
            held = new HashSet<string>(next);
        }

        /// <summary>
        /// An axis or button name that was never set reads as 0 or false here, while Unity throws
        /// for names not set up in the Input Manager.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0f;

        public static bool GetButton(string buttonName) => held.Contains(buttonName);

        public static bool GetButtonDown(string buttonName) => held.Contains(buttonName) && !previous.Contains(buttonName);

        public static bool GetButtonUp(string buttonName) => !held.Contains(buttonName) && previous.Contains(buttonName);

        public static bool GetKeyDown(KeyCode key) => GetButtonDown("key " + key);

        public static bool GetMouseButtonDown(int button) => GetButtonDown("mouse " + button);
    }

    public static class Application
    {
        static readonly Dictionary<int, (string name, Action build)> levels = new Dictionary<int, (string, Action)>();

        public static int targetFrameRate = -1;

        public static string loadedLevelName { get; private set; } = "";

        // The host's part: the levels that the build settings would list.
        public static void RegisterLevel(int index, string name, Action build) => levels[index] = (name, build);

        public static void LoadLevel(int index) => Load(index, levels.TryGetValue(index, out var l) ? l.name : "");

        public static void LoadLevel(string name) => Load(levels.Where(l => l.Value.name == name).Select(l => l.Key).DefaultIfEmpty(-1).First(), name);

        static void Load(int index, string name)
        {
            loadedLevelName = name;
            if (!levels.TryGetValue(index, out var level)) return;
            Engine.Clear();
            Engine.Load(level.build);
        }

        public static void Quit() => Debug.Log("Application.Quit");

        public static void OpenURL(string url) => Debug.Log("Application.OpenURL " + url);
    }

    public static class Debug
    {
        // The host's part: what the game logged.
        public static readonly List<string> log = new List<string>();

        public static void Log(object message)
        {
            log.Add(message?.ToString());
            Console.WriteLine(message);
        }

        /// <summary>
        /// Draws nothing, unlike Unity, which shows the ray in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir) { }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        static T Get<T>(string key, T defaultValue) => values.TryGetValue(key, out var v) && v is T t ? t : defaultValue;

        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);

        public static void SetInt(string key, int value) => values[key] = value;

        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, defaultValue);

        public static void SetFloat(string key, float value) => values[key] = value;

        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);

        public static void SetString(string key, string value) => values[key] = value;

        public static void DeleteAll() => values.Clear();
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int min, int max) => max <= min ? min : random.Next(min, max);

    }

    public enum HumanBodyBones
    {
        LeftHand,
        RightHand
    }

    public struct AnimatorStateInfo
    {
        public int nameHash;

        public float normalizedTime;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, int> integers = new Dictionary<string, int>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<int, float> weights = new Dictionary<int, float>();
        readonly Dictionary<int, (int hash, float start)> states = new Dictionary<int, (int, float)>();

        public static int StringToHash(string name) => name.Aggregate(17, (h, c) => unchecked(h * 31 + c));

        public void SetFloat(string name, float value) => floats[name] = value;

        public float GetFloat(string name) => floats.TryGetValue(name, out var v) ? v : 0f;

        public void SetInteger(string name, int value) => integers[name] = value;

        public int GetInteger(string name) => integers.TryGetValue(name, out var v) ? v : 0;

        public void SetBool(string name, bool value) => bools[name] = value;

        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;

        /// <summary>
        /// The trigger stays true until SetBool clears it, while Unity resets a trigger once a
        /// transition consumes it.
        /// </summary>
        public void SetTrigger(string name) => bools[name] = true;

        public void SetLayerWeight(int layerIndex, float weight) => weights[layerIndex] = weight;

        public float GetLayerWeight(int layerIndex) => weights.TryGetValue(layerIndex, out var w) ? w : layerIndex == 0 ? 1f : 0f;

        // The host's part too: the missing Animator Controller's transitions go through Play.
        public void Play(string stateName, int layer = 0) => states[Math.Max(layer, 0)] = (StringToHash(stateName), Time.time);

        /// <summary>
        /// normalizedTime here is seconds since Play rather than a fraction of the clip's length:
        /// Play at time 2 and a read at 3.5 give 1.5.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            states.TryGetValue(layerIndex, out var s);
            return new AnimatorStateInfo { nameHash = s.hash, normalizedTime = Time.time - s.start };
        }

        public Transform GetBoneTransform(HumanBodyBones humanBoneId) => Find(transform, humanBoneId.ToString());

        static Transform Find(Transform t, string name) =>
            t.name == name ? t : t.children.Select(c => Find(c, name)).FirstOrDefault(c => c != null);

        public Vector3 bodyPosition => transform.position;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour { }
}
