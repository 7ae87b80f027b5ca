// Stand-in for Unity's engine services (Unity is a host program, not rebuilt): log, clock, screen,
// saved values kept in memory, and resources answered by blank placeholders, as the art is not here.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>
        /// Settable here; in Unity it is read-only.
        /// </summary>
        public static bool isDebugBuild = true;

        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public static class Time
    {
        /// <summary>
        /// Set by hand here; Unity advances these values itself, and they are read-only.
        /// </summary>
        public static float time;
        public static float deltaTime;
    }

    public static class Screen
    {
        public static int width;
        public static int height;
    }

    public static class Application
    {
        public static readonly string persistentDataPath = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "Program")).FullName;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Ints are kept in memory only and lost at exit; Unity saves them.
        /// </summary>
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return ints.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            ints[key] = value;
        }
    }

    public class WaitForEndOfFrame
    {
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            return Load(path, typeof(Texture));
        }

        public static Object Load(string path, Type type)
        {
            if (type != typeof(GameObject))
                return new Texture { name = path };
            GameObject placeholder = new GameObject(path);
            GameObject.scene.Remove(placeholder);
            return placeholder;
        }
    }
}
