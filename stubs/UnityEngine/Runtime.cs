// Stand-in for the Unity engine's runtime services: time, input, screen, camera, log, application,
// saved settings, yield instructions and web requests, with only the members that src/ and the
// start call.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// Stays at one sixtieth unless set from inside the stubs, unlike Unity, where it is the
        /// measured length of the last frame.
        /// </summary>
        public static float deltaTime { get; internal set; } = 1f / 60f;
    }

    public static class Input
    {
        private static bool held;
        private static bool wasHeld;

        public static Vector3 mousePosition { get; private set; }

        /// <summary>The stand-in's own API: the start presses, moves and releases the finger.</summary>
        public static void SetMouse(bool pressed, Vector3 position)
        {
            held = pressed;
            mousePosition = position;
        }

        /// <summary>
        /// Only button 0 is ever pressed here; Unity also reports the right and middle buttons, 1
        /// and 2.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonDown(int button) => button == 0 && held && !wasHeld;
        public static bool GetMouseButtonUp(int button) => button == 0 && !held && wasHeld;

        internal static void EndFrame()
        {
            wasHeld = held;
        }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }

    /// <summary>An orthographic camera showing orthographicSize units above and below its position.</summary>
    public class Camera : Component
    {
        public float orthographicSize = 5f;

        public static Camera main => Object.FindObjectOfType<Camera>();

        public Vector3 ScreenToWorldPoint(Vector3 point)
        {
            float unitsPerPixel = orthographicSize / (Screen.height / 2f);
            return transform.position + new Vector3((point.x - Screen.width / 2f) * unitsPerPixel, (point.y - Screen.height / 2f) * unitsPerPixel, point.z);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogException(Exception exception)
        {
            Console.Error.WriteLine(exception);
        }
    }

    public static class Application
    {
        /// <summary>Quits at the end of the frame.</summary>
        public static void Quit()
        {
            Engine.AskQuit();
        }

        public static void OpenURL(string url)
        {
            // Only prints the address, while Unity hands it to the system to open.
            Console.WriteLine("Open URL: " + url);
        }
    }

    /// <summary>Saved settings, in memory; saved to and loaded from a file once Load names one.</summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private static string file;

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
        public static void DeleteAll() => values.Clear();

        /// <summary>The stand-in's own API: names the file and loads what it holds.</summary>
        public static void Load(string path)
        {
            file = path;
            if (file == null || !File.Exists(file))
            {
                return;
            }
            foreach (string[] parts in File.ReadAllLines(file).Select(line => line.Split('\t', 3)).Where(parts => parts.Length == 3))
            {
                values[parts[1]] = parts[0] == "int" ? int.Parse(parts[2], CultureInfo.InvariantCulture)
                    : parts[0] == "float" ? float.Parse(parts[2], CultureInfo.InvariantCulture) : (object)parts[2];
            }
        }

        public static void Save()
        {
            if (file != null)
            {
                File.WriteAllLines(file, values.Select(pair => (pair.Value is int ? "int" : pair.Value is float ? "float" : "string")
                    + "\t" + pair.Key + "\t" + Convert.ToString(pair.Value, CultureInfo.InvariantCulture)));
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute
    {
    }

    public class YieldInstruction
    {
    }

    public class Coroutine : YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>A scene load: progress holds at exactly 0.9 until activation is allowed.</summary>
    public class AsyncOperation : YieldInstruction
    {
        internal readonly string sceneName;

        internal AsyncOperation(string sceneName)
        {
            this.sceneName = sceneName;
        }

        public bool allowSceneActivation { get; set; } = true;
        /// <summary>
        /// Reads 0.9 from the start, unlike Unity, where progress climbs from 0 as the scene loads.
        /// </summary>
        public float progress { get; private set; } = 0.9f;
        public bool isDone { get; private set; }

        internal void Finish()
        {
            progress = 1f;
            isDone = true;
        }
    }

    /// <summary>A real HTTP GET; done when it ends, error null or the failure's message.</summary>
    public class WWW
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        private readonly Task<string> request;

        public WWW(string url)
        {
            request = client.GetStringAsync(url);
        }

        public bool isDone => request.IsCompleted;

        public string error => request.IsFaulted ? request.Exception.GetBaseException().Message : request.IsCanceled ? "timed out" : null;
    }
}
