// Stand-in for the Unity engine's devices and settings, not the engine itself: Input,
// PlayerPrefs (in memory), Application, Screen, scenes, quality and render settings. The host
// sets what a device or the player would.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<string> buttons = new HashSet<string>();

        public static Touch[] touches { get; set; } = new Touch[0];

        /// <summary>
        /// An axis the host never set reads 0 here, and GetButton gives false for an unknown name,
        /// while Unity throws an ArgumentException for a name not set up in its Input Manager.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0f;

        public static bool GetButton(string buttonName) => buttons.Contains(buttonName);

        // The host's side of the device.
        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }

        public static void SetButton(string buttonName, bool down)
        {
            if (down)
            {
                buttons.Add(buttonName);
            }
            else
            {
                buttons.Remove(buttonName);
            }
        }

        internal static void Reset()
        {
            axes.Clear();
            buttons.Clear();
            touches = new Touch[0];
        }
    }

    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static float GetFloat(string key, float defaultValue = 0f) =>
            values.TryGetValue(key, out object value) && value is float f ? f : defaultValue;

        public static int GetInt(string key, int defaultValue = 0) =>
            values.TryGetValue(key, out object value) && value is int i ? i : defaultValue;

        public static void SetFloat(string key, float value)
        {
            values[key] = value;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static void DeleteAll()
        {
            values.Clear();
        }
    }

    public static class Application
    {
        public static string persistentDataPath { get; set; } = ".";
        public static bool isMobilePlatform { get; set; }

        public static event Action quitting;

        public static void Quit()
        {
            quitting?.Invoke();
        }
    }

    public struct Resolution
    {
        public int width;
        public int height;
    }

    public static class Screen
    {
        public static Resolution currentResolution { get; set; }
        public static int width { get; set; }
        public static int height { get; set; }
        public static bool fullScreen { get; set; }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public static class QualitySettings
    {
        public static float shadowDistance { get; set; }
    }

    public static class RenderSettings
    {
        public static Color ambientSkyColor { get; set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static Scene active;

        public static Scene GetActiveScene() => active;

        /// <summary>
        /// Here the active scene is renamed at once, any name is accepted and no object is
        /// destroyed, while Unity completes the load in the next frame and replaces the old scene's
        /// objects.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            active = new Scene { name = sceneName };
        }
    }
}
