// Stand-in for the Unity engine (namespace UnityEngine), its services and plain holders: Time, PlayerPrefs,
// Random, Mathf, vectors, Input/Event (no input unless the host feeds it), Application, Resources, Debug,
// and AudioSource, Animator, ParticleSystem, SpriteRenderer, Camera, Canvas, Material, Shader, RenderTexture.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Static members of this class are read-only here; Unity also lets code set Time.timeScale and
    /// related fields, which this stub does not offer.
    /// </summary>
    public static class Time
    {
        public static float time => (float)Engine.time;
        public static float deltaTime => Engine.deltaTime;
    }

    // Kept in a JSON file: UNITY_PLAYERPREFS names it, else playerprefs.json in the working folder.
    public static class PlayerPrefs
    {
        static Dictionary<string, string> d;
        static bool dirty;
        static string FilePath => Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") ?? "playerprefs.json";
        static Dictionary<string, string> D => d ??= Load();
        internal static Dictionary<string, string> Load() =>
            d = File.Exists(FilePath) && new FileInfo(FilePath).Length > 0 ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
        internal static void Flush() { if (dirty) Save(); }
        static string Get(string key, char type) => D.TryGetValue(key, out var v) && v[0] == type ? v.Substring(1) : null;
        static void Set(string key, char type, string v) { D[key] = type + v; dirty = true; }
        public static string GetString(string key, string def = "") => Get(key, 's') ?? def;
        public static int GetInt(string key, int def = 0) => Get(key, 'i') is string v ? int.Parse(v) : def;
        public static float GetFloat(string key, float def = 0) => Get(key, 'f') is string v ? float.Parse(v, CultureInfo.InvariantCulture) : def;
        public static void SetString(string key, string value) => Set(key, 's', value);
        public static void SetInt(string key, int value) => Set(key, 'i', value.ToString());
        public static void SetFloat(string key, float value) => Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture));
        public static bool HasKey(string key) => D.ContainsKey(key);
        public static void DeleteKey(string key) { dirty |= D.Remove(key); }
        public static void DeleteAll() { D.Clear(); dirty = true; }
        public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(D)); dirty = false; }
    }

    public static class Random
    {
        internal static System.Random rng = new System.Random();
        public static float value => Range(0f, 1f);
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
        public static float Range(float min, float max) => min + (max - min) * (float)(rng.Next() / (double)(int.MaxValue - 1));
    }

    public static class Mathf
    {
        public static float Max(float a, float b) => Math.Max(a, b);
        public static int Max(int a, int b) => Math.Max(a, b);
        public static float Min(float a, float b) => Math.Min(a, b);
        public static int Min(int a, int b) => Math.Min(a, b);
        public static float Round(float f) => (float)Math.Round(f);
        public static int RoundToInt(float f) => (int)Math.Round(f);
        public static int CeilToInt(float f) => (int)Math.Ceiling(f);
        public static float Sqrt(float f) => (float)Math.Sqrt(f);
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 one => new Vector2(1, 1);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public struct Vector4
    {
        public float x, y, z, w;
        public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public static Quaternion identity => new Quaternion { w = 1 };
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public enum SystemLanguage { Chinese, ChineseSimplified, ChineseTraditional, English, Unknown }

    public static class Application
    {
        // The device language: UNITY_LANGUAGE names a SystemLanguage value (default ChineseSimplified).
        public static SystemLanguage systemLanguage =>
            Enum.TryParse(Environment.GetEnvironmentVariable("UNITY_LANGUAGE"), out SystemLanguage l) ? l : SystemLanguage.ChineseSimplified;
        public static void Quit() => Engine.quit = true;
    }

    public static class Resources
    {
        // Missing art is a blank placeholder of the kind its folder holds.
        public static Object Load(string path)
        {
            var name = path.Split('/').Last();
            if (path.StartsWith("font/")) return new Font { name = name };
            if (path.StartsWith("sound/")) return new AudioClip { name = name };
            return new GameObject(name, true) { active = false, asset = true };
        }
    }

    public enum KeyCode { Escape }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch { public int fingerId; public Vector2 position; public TouchPhase phase; }

    public static class Input
    {
        internal static Vector2 drag;
        internal static bool mouseDown;
        internal static Touch[] touches = new Touch[0];
        internal static KeyCode? keyUp;
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int i) => touches[i];
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetKeyUp(KeyCode key) => keyUp == key;
        /// <summary>
        /// mousePosition is always zero in this stub, unlike Unity, which gives the pointer's
        /// position in pixels.
        /// </summary>
        public static Vector3 mousePosition => Vector3.zero;
        public static float GetAxis(string axis) => axis == "Mouse X" ? drag.x : axis == "Mouse Y" ? drag.y : 0;
    }

    public enum EventType { MouseDown, MouseUp, MouseDrag, Repaint, Layout }
    public class Event
    {
        public EventType type = EventType.Repaint;
        public static Event current = new Event();
    }

    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class Font : Object { }
    /// <summary>
    /// isSupported is fixed at true here; in Unity it depends on whether the device's graphics can
    /// run the shader.
    /// </summary>
    public class Shader : Object { public bool isSupported => true; }
    public enum HideFlags { None, DontSave = 52 }
    public class Material : Object
    {
        public Shader shader;
        public HideFlags hideFlags;
        public Material(Shader shader) { this.shader = shader; }
        /// <summary>
        /// Both setters ignore their arguments in this stub and store nothing, unlike Unity, where
        /// the named shader property takes the value.
        /// </summary>
        public void SetFloat(string name, float value) { }
        public void SetVector(string name, Vector4 value) { }
    }
    public class RenderTexture : Object { }
    public static class Graphics
    {
        /// <summary>
        /// Blit does nothing in this stub, unlike Unity, which draws source into dest through the
        /// material's shader.
        /// </summary>
        public static void Blit(RenderTexture source, RenderTexture dest, Material mat) { }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute, isPlaying;
        /// <summary>
        /// isPlaying stays true after Play until Stop here, whereas Unity clears it when a
        /// non-looping clip ends; PlayOneShot plays nothing.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip) { }
    }

    public class Animator : Behaviour
    {
        internal Dictionary<string, object> values = new Dictionary<string, object>();
        internal string trigger;
        public void SetTrigger(string name) => trigger = name;
        public void SetInteger(string name, int value) => values[name] = value;
        public void SetBool(string name, bool value) => values[name] = value;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class SpriteRenderer : Behaviour { public Color color = Color.white; public Sprite sprite; }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        /// <summary>
        /// This stub finds the camera by the object name MainCamera; Unity's Camera.main looks for
        /// an enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => GameObject.Find("MainCamera")?.GetComponent<Camera>();
    }

    public class Canvas : Behaviour { public Camera worldCamera; }

    public class RectTransform : Transform { public Vector2 sizeDelta; }

    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            // The point comes back unchanged and the call always succeeds here, unlike Unity,
            // which maps it into the rectangle's local space and can return false.
            localPoint = screenPoint;
            return true;
        }
    }
}
