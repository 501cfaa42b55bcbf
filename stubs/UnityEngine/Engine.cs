// A stand-in for the rest of Unity's engine (Unity is not rebuilt): these keep state, print, or read the host's keys and files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class Material : Object { }

    public class Camera : Behaviour
    {
        public float orthographicSize;
    }

    public class Animator : Behaviour
    {
        public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public string state;
        public bool stopped;
        public void SetBool(string name, bool value) => bools[name] = value;
        public void SetTrigger(string name) => state = name;
        public void Play(string name) => state = name;
        public void Stop() => stopped = true;
    }

    public class Renderer : Behaviour { }

    public class MeshRenderer : Renderer
    {
        public Material material;
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
        public Sprite sprite;
        public bool flipX;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        /// <summary>
        /// Only prints the link, where Unity opens it in the system's browser.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
        /// <summary>
        /// Sets Host.Quit, which ends Game.Wait and the command loop, where Unity closes the
        /// application.
        /// </summary>
        public static void Quit() => Host.Quit = true;
    }

    public static class Screen
    {
        public static int width { get; internal set; }
        public static int height { get; internal set; }
        public static bool fullScreen { get; internal set; }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow, LeftShift, RightShift, LeftControl, RightControl
    }

    public static class Input
    {
        public static bool GetKey(KeyCode key) => Host.held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => Host.down.Contains(key);
    }

    public class Event
    {
        public static Event current { get; internal set; }
        public bool isKey;
        public KeyCode keyCode;
    }

    // Kept in PlayerPrefs.txt in the working directory, one "key=value" a line: read on first use, written at each change.
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        internal static Dictionary<string, string> prefs;

        static Dictionary<string, string> All => prefs ??= File.Exists(FileName)
            ? File.ReadAllLines(FileName).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        public static bool HasKey(string key) => All.ContainsKey(key);
        public static string GetString(string key) => All.TryGetValue(key, out string v) ? v : "";
        public static int GetInt(string key) => int.TryParse(GetString(key), out int v) ? v : 0;
        public static void SetInt(string key, int value) => SetString(key, value.ToString());

        public static void SetString(string key, string value)
        {
            All[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            All.Clear();
            Save();
        }

        public static void Save() => File.WriteAllLines(FileName, All.Select(p => p.Key + "=" + p.Value));
    }
}
