// Stand-ins for UnityEngine's Application, Screen, QualitySettings and Handheld (Unity is not available here).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        private static string _persistentDataPath = Path.Combine(Path.GetTempPath(), "unity-stand-in");

        /// <summary>Where the game keeps its files (and PlayerPrefs); the host may point it elsewhere.</summary>
        public static string persistentDataPath
        {
            get => _persistentDataPath;
            set => _persistentDataPath = value;
        }

        /// <summary>Where the game's data lives (Resources/ is read from here); the host may point it elsewhere.</summary>
        // As in Unity, the game's Assets folder (the build copies Assets/Resources beside the program).
        public static string dataPath { get; set; } = System.IO.Path.Combine(AppContext.BaseDirectory, "Assets");

        public static int targetFrameRate { get; set; } = -1;
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1080;
        public static int height { get; private set; } = 1920;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }

    public static class Handheld
    {
        /// <summary>No device to shake here.</summary>
        public static void Vibrate() { }
    }
}
