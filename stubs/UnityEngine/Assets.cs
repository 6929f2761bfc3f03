// Plain stand-in of the Unity engine, so that src/ runs headless; it is not the engine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    // The speaker's stand-in: each sound writes one line to standard output.
    public class AudioSource : Behaviour
    {
        public float volume = 1;

        public void Play() { Console.WriteLine("sound: " + gameObject.name + " at volume " + volume.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)); }
    }

    public class GUITexture : Behaviour
    {
        public Color color;

        // Its rectangle on the screen: 32 pixels about transform.position, in viewport 0..1.
        public bool HitTest(Vector3 screenPosition)
        {
            return Math.Abs(screenPosition.x - transform.position.x * Screen.width) <= 32 && Math.Abs(screenPosition.y - transform.position.y * Screen.height) <= 32;
        }
    }

    public class Camera : Behaviour
    {
        public float farClipPlane = 1000;

        public static Camera main { get { GameObject g = GameObject.FindGameObjectWithTag("MainCamera"); return g ? g.GetComponent<Camera>() : null; } }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public static class Resources
    {
        internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static Object Load(string path) => assets[path];

        // The host registers a prefab under its path; it leaves the scene and is only cloned.
        public static void Add(string path, GameObject prefab)
        {
            prefab.Leave(false);
            assets[path] = prefab;
        }
    }

    // Ints kept in a plain key=value file in the working folder.
    public static class PlayerPrefs
    {
        public const string path = "PlayerPrefs.txt";

        static Dictionary<string, int> Read()
        {
            if (!File.Exists(path))
                return new Dictionary<string, int>();
            return File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]));
        }

        public static int GetInt(string key, int defaultValue)
        {
            return Read().TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Dictionary<string, int> prefs = Read();
            prefs[key] = value;
            File.WriteAllLines(path, prefs.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Application
    {
        public static string loadedLevelName;

        public static void LoadLevel(string name) { loadedLevelName = name; }
    }

    public static class Debug
    {
        public static void DrawLine(Vector3 start, Vector3 end) { }
    }
}
