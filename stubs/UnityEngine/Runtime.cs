// Engine stand-in: application, log, time, input, camera, renderers and audio as plain state.
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        public static bool isPlaying => true;

        public static bool isMobilePlatform => false;

        public static string persistentDataPath => Engine.persistentDataPath;

        internal static void Log(string message, string stackTrace, LogType type)
        {
            Console.Error.WriteLine($"{type}: {message}");
            logMessageReceived?.Invoke(message, stackTrace, type);
        }
    }

    public static class Debug
    {
        static string Trace() => new System.Diagnostics.StackTrace(2, true).ToString();

        public static void Log(object message) => Application.Log(message?.ToString(), Trace(), LogType.Log);

        public static void LogWarning(object message) => Application.Log(message?.ToString(), Trace(), LogType.Warning);

        public static void LogError(object message) => Application.Log(message?.ToString(), Trace(), LogType.Error);

        public static void LogException(Exception exception) =>
            Application.Log($"{exception.GetType().Name}: {exception.Message}", exception.StackTrace, LogType.Exception);
    }

    public static class Time
    {
        // Scaled by timeScale.
        public static float deltaTime { get; internal set; }

        public static float time { get; internal set; }

        public static float timeScale { get; set; } = 1;
    }

    public static class Screen
    {
        public static int width => Engine.screenWidth;

        public static int height => Engine.screenHeight;
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public static class Input
    {
        public static float GetAxis(string axisName) => axisName switch
        {
            "Mouse X" => Engine.mouseDelta.x,
            "Mouse Y" => Engine.mouseDelta.y,
            _ => 0
        };

        public static bool GetMouseButtonDown(int button) => button == 0 && Engine.mouseButtonDown;
    }

    // Orthographic only.
    public class Camera : Component
    {
        public float orthographicSize = 5;

        // The first live camera.
        public static Camera main => Engine.objects.Where(o => o.activeInHierarchy)
            .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        float UnitsPerPixel => 2 * orthographicSize / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 camera = transform.position;
            return new Vector3(camera.x + (position.x - Screen.width / 2f) * UnitsPerPixel,
                camera.y + (position.y - Screen.height / 2f) * UnitsPerPixel, camera.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 camera = transform.position;
            return new Vector3(Screen.width / 2f + (position.x - camera.x) / UnitsPerPixel,
                Screen.height / 2f + (position.y - camera.y) / UnitsPerPixel, position.z - camera.z);
        }
    }

    // Blank placeholder art with a size in world units.
    public class Sprite : Object
    {
        public Vector2 size;

        public Sprite(string name, Vector2 size)
        {
            this.name = name;
            this.size = size;
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public int sortingOrder;

        public Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(sprite.size.x * scale.x, sprite.size.y * scale.y, 0));
            }
        }
    }

    public class LineRenderer : Component
    {
        Vector3[] positions = new Vector3[0];
        public bool useWorldSpace = true, loop;
        public float startWidth, endWidth;
        public Color startColor, endColor;

        public int positionCount
        {
            get => positions.Length;
            set => Array.Resize(ref positions, value);
        }

        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    // Draws nothing: drawing is the renderer's.
    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawWireSphere(Vector3 center, float radius) { }

        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public class AudioClip : Object { }

    // State only: sound is the device's.
    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1;
        public bool mute, loop, isPlaying;

        public void Play() => isPlaying = clip != null;
    }

    public static class AudioListener
    {
        public static bool pause { get; set; }
    }

    public static class Resources
    {
        // Blank: missing art gets a placeholder of that name.
        public static T Load<T>(string path) where T : Object, new() => new T { name = path };
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier =>
            File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;

        public static string processorType =>
            (File.Exists("/proc/cpuinfo") ? File.ReadLines("/proc/cpuinfo").FirstOrDefault(l => l.StartsWith("model name"))?.Split(':')[1].Trim() : null)
            ?? RuntimeInformation.ProcessArchitecture.ToString();

        public static int processorCount => Environment.ProcessorCount;
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    // The stand-in runs behaviours in the order they were made.
    public class DefaultExecutionOrderAttribute : Attribute
    {
        public DefaultExecutionOrderAttribute(int order) { }
    }
}
