// Stand-in for the Unity engine's services (not rebuilt here): time, log, input, PlayerPrefs, web
// requests, scene loading and the device's vibration.
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime;
        public static int frameCount;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    // Editor-only drawing: nothing to draw here.
    public static class Gizmos
    {
        public static Color color;
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public static class Handheld
    {
        public static void Vibrate() => Console.WriteLine("Handheld.Vibrate");
    }

    public enum KeyCode { UpArrow, DownArrow }

    public static class Input
    {
        // The keys the host holds down.
        public static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        public static bool GetKey(KeyCode key) => held.Contains(key);
    }

    // In memory, for the process.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public static void SetFloat(string key, float value) => floats[key] = value;
        public static float GetFloat(string key) => floats.TryGetValue(key, out float value) ? value : 0;
        public static void DeleteAll() => floats.Clear();
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WWWForm
    {
        internal readonly Dictionary<string, string> fields = new Dictionary<string, string>();
        public void AddField(string fieldName, string value) => fields[fieldName] = value;
    }

    // Posts the form over HTTP at once, so a coroutine that yields it goes on in the next frame.
    public class WWW : IDisposable
    {
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
        public readonly string text = "";

        public WWW(string url, WWWForm form)
        {
            try
            {
                text = http.PostAsync(url, new FormUrlEncodedContent(form.fields)).Result.Content.ReadAsStringAsync().Result;
            }
            catch (Exception)
            {
                // Nothing answered: text stays "".
            }
        }

        public void Dispose() { }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The host's builder of each scene; an unknown name loads an empty scene.
        public static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        public static string loaded = "";
        // The scene that loads at the end of this frame.
        public static string pending;

        // Loads at the end of the frame.
        public static void LoadScene(string sceneName) => pending = sceneName;
    }
}
