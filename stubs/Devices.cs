// Stand-in for Unity's device and platform calls, written for this project: each prints what it
// would do; PlayerPrefs are kept in a file so that progress survives a restart.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Color
    {
        public static Color black => default;
    }

    public enum FullScreenMovieControlMode { CancelOnInput }

    public static class Handheld
    {
        public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode) =>
            Console.WriteLine("Handheld plays the movie " + path);
    }

    public static class Application
    {
        public static void OpenURL(string url) => Console.WriteLine("Application opens " + url);

        public static void Quit()
        {
            Console.WriteLine("Application quits");
            Engine.quit = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Resources
    {
        public static void UnloadUnusedAssets() { }
    }

    public static class PlayerPrefs
    {
        static string file = "PlayerPrefs.txt";
        static Dictionary<string, int> values;

        /// <summary>The file that holds the values; setting it reads them anew.</summary>
        public static string path
        {
            get => file;
            set
            {
                file = value;
                values = null;
            }
        }

        static Dictionary<string, int> Values => values ??= File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out int value) ? value : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value;
        public static void Save() => File.WriteAllLines(file, Values.Select(p => p.Key + "=" + p.Value));
    }
}
