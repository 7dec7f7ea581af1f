// Stand-in for the game engine's runtime services (UnityEngine): Application, SystemInfo, Time, Input,
// Screen, Debug, PlayerPrefs, Random, Mathf, LayerMask and WWW, in their plainest form.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum RuntimePlatform { Android, IPhonePlayer }

    public enum KeyCode { None, Escape }

    public static class Application
    {
        // Settable by the host and by tests.
        public static bool isEditor { get; set; }
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static string loadedLevelName { get; internal set; } = "";

        // The load takes place at the end of the frame (Frames).
        public static void LoadLevel(string name) { Frames.levelToLoad = name; }
        public static void LoadLevelAsync(string name) { Frames.levelToLoad = name; }

        /// <summary>
        /// Only prints, unlike Unity, which opens the address in the browser.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("Open URL: " + url); }

        public static void Quit()
        {
            Console.WriteLine("Quit");
            PlayerPrefs.Save();
            Frames.QuitRequested = true;
        }

        internal static void reset()
        {
            isEditor = false;
            platform = RuntimePlatform.Android;
            loadedLevelName = "";
            SystemInfo.deviceModel = "Generic Android";
        }
    }

    public static class SystemInfo
    {
        public static string deviceModel { get; set; } = "Generic Android";
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeSinceLevelLoad { get; internal set; }
    }

    public static class Input
    {
        internal static bool click;
        internal static KeyCode key;
        public static Vector3 mousePosition { get; internal set; }
        /// <summary>
        /// Only button 0 can ever read as pressed here; Unity also reports the other mouse buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && click; }
        public static bool GetKeyDown(KeyCode code) { return code != KeyCode.None && key == code; }
    }

    public static class Screen
    {
        public static int width { get; set; } = 640;
        public static int height { get; set; } = 1000;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    /// <summary>Kept in memory; written to and read from a file when one is named (File).</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> _values = new Dictionary<string, object>();
        static string _file;

        /// <summary>Stand-in only: the host names the file that keeps the values between runs.</summary>
        public static string File
        {
            get { return _file; }
            set
            {
                _file = value;
                if (!System.IO.File.Exists(value)) return;
                var stored = JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(value));
                foreach (var pair in stored)
                {
                    string v = pair.Value.Substring(2);
                    _values[pair.Key] = pair.Value[0] == 'i' ? int.Parse(v, CultureInfo.InvariantCulture)
                        : pair.Value[0] == 'f' ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
                }
            }
        }

        public static void SetInt(string key, int value) { _values[key] = value; }
        public static void SetFloat(string key, float value) { _values[key] = value; }
        public static void SetString(string key, string value) { _values[key] = value; }
        public static int GetInt(string key, int defaultValue = 0) { return _values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { return _values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return _values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static bool HasKey(string key) { return _values.ContainsKey(key); }

        public static void Save()
        {
            if (_file == null) return;
            var stored = new Dictionary<string, string>();
            foreach (var pair in _values)
                stored[pair.Key] = (pair.Value is int ? "i:" : pair.Value is float ? "f:" : "s:") + Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
            System.IO.File.WriteAllText(_file, JsonSerializer.Serialize(stored));
        }

        internal static void reset()
        {
            _values.Clear();
            _file = null;
        }
    }

    public static class Random
    {
        static System.Random _random = new System.Random();
        /// <summary>
        /// NextDouble never reaches 1, unlike Unity, whose value can be 1 as well as 0.
        /// </summary>
        public static float value { get { return (float)_random.NextDouble(); } }
    }

    public static class Mathf
    {
        public static float Max(float a, float b) { return Math.Max(a, b); }
        public static int Min(int a, int b) { return Math.Min(a, b); }
        public static int RoundToInt(float f) { return (int)Math.Round(f); }
        public static int FloorToInt(float f) { return (int)Math.Floor(f); }
    }

    public static class LayerMask
    {
        static string[] _names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        public static int NameToLayer(string name) { return Array.IndexOf(_names, name); }
    }

    public class WWW
    {
        public static string EscapeURL(string s) { return System.Web.HttpUtility.UrlEncode(s); }
    }
}
