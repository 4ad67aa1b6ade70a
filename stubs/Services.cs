// Stand-in for Unity's services, not Unity itself: time, input, the immediate-mode GUI, levels,
// random numbers and PlayerPrefs. The host sets the input and clicks for each frame and reads
// what the GUI drew.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime => 0.02f;
        public static float timeScale = 1;
    }

    public enum KeyCode
    {
        Space
    }

    public static class Input
    {
        // Set by the host for each frame.
        public static float horizontal, vertical;
        public static bool space, spaceUp;

        public static float GetAxis(string axisName) => axisName == "Horizontal" ? horizontal : axisName == "Vertical" ? vertical : 0;

        public static bool GetKey(KeyCode key) => space;

        public static bool GetKeyUp(KeyCode key) => spaceUp;
    }

    public static class GUI
    {
        public static Color color;
        public static GUISkin skin;

        // For the host: the controls drawn in the last frame, in order; the button clicked for the
        // next frame; the text field that has the focus and the text typed into it.
        public static List<(string kind, string text, Rect position)> drawn = new List<(string, string, Rect)>();
        public static string clicked;
        public static Rect? focus;
        public static string typed;

        public static void Label(Rect position, string text)
        {
            drawn.Add(("Label", text, position));
        }

        public static string TextField(Rect position, string text)
        {
            if (focus == position && typed != null)
            {
                text = typed;
                typed = null;
            }
            drawn.Add(("TextField", text, position));
            return text;
        }

        public static bool Button(Rect position, string text)
        {
            drawn.Add(("Button", text, position));
            return text == clicked;
        }
    }

    public static class Application
    {
        public static int loadedLevel;

        // The host's scene builder makes the level at the end of the frame.
        public static void LoadLevel(int index)
        {
            Engine.pendingLevel = index;
        }

        public static void Quit()
        {
            Engine.quit = true;
        }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        public static int Range(int min, int max) => generator.Next(min, max);
    }

    // Kept in the file that PLAYERPREFS_FILE names, else in the user's home folder, so that they
    // outlive the program.
    public static class PlayerPrefs
    {
        static string file => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".duckgame-playerprefs.json");

        static Dictionary<string, string> Read() =>
            File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();

        public static bool HasKey(string key) => Read().ContainsKey(key);

        public static string GetString(string key) => Read().GetValueOrDefault(key, "");

        public static void SetString(string key, string value)
        {
            var prefs = Read();
            prefs[key] = value;
            File.WriteAllText(file, JsonSerializer.Serialize(prefs));
        }
    }
}
