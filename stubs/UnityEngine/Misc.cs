// Stand-in for the game engine's application, logging, saved settings, web requests, scenes and attributes
// (UnityEngine, UnityEngine.SceneManagement, UnityEngine.UI), for running the game's scripts headless.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.Android;
        // Host side: the last address given to OpenURL.
        public static string lastOpenedURL;
        // Nothing opens a browser here: the address goes to the log.
        public static void OpenURL(string url) { lastOpenedURL = url; Debug.Log("OpenURL: " + url); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { EngineHost.errors.Add(new Exception(message.ToString())); Console.Error.WriteLine("Error: " + message); }
        public static void LogException(Exception exception) { EngineHost.errors.Add(exception); Console.Error.WriteLine("Exception: " + exception); }
    }

    // Saved settings, kept in a text file (one "type key value" line each) so they last between runs.
    public static class PlayerPrefs
    {
        public static string filePath = "playerprefs.txt";
        static Dictionary<string, string> values;
        static string loadedFrom;

        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null && loadedFrom == filePath) return values;
                values = new Dictionary<string, string>();
                loadedFrom = filePath;
                if (File.Exists(filePath))
                    foreach (string line in File.ReadAllLines(filePath))
                    {
                        string[] p = line.Split('\t');
                        if (p.Length == 2) values[Uri.UnescapeDataString(p[0])] = Uri.UnescapeDataString(p[1]);
                    }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue; }
        public static void SetInt(string key, int value) { Values[key] = value.ToString(); }
        public static void Save()
        {
            var lines = new List<string>();
            foreach (var kv in Values) lines.Add(Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(kv.Value));
            File.WriteAllLines(filePath, lines);
        }
    }

    // A web request: http(s):// with the framework's HTTP client in the background, file:// from disk.
    // A coroutine that yields it waits until it is done.
    public class WWW : CustomYieldInstruction
    {
        static readonly HttpClient client = new HttpClient();
        readonly Task<string> task;

        public WWW(string url)
        {
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                try { task = Task.FromResult(File.ReadAllText(Uri.UnescapeDataString(url.Substring(7)))); }
                catch (Exception e) { task = Task.FromException<string>(e); }
            }
            else task = Get(url);
        }

        static async Task<string> Get(string url)
        {
            using (HttpResponseMessage r = await client.GetAsync(url).ConfigureAwait(false))
            {
                if (!r.IsSuccessStatusCode) throw new HttpRequestException((int)r.StatusCode + " " + r.ReasonPhrase);
                return await r.Content.ReadAsStringAsync().ConfigureAwait(false);
            }
        }

        public string text { get { return task.Status == TaskStatus.RanToCompletion ? task.Result : ""; } }
        public string error { get { return task.IsFaulted ? task.Exception.GetBaseException().Message : null; } }
        public override bool keepWaiting { get { return !task.IsCompleted; } }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    // AddComponent adds the required components first.
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        // The load happens at the start of the next frame.
        public static void LoadScene(string sceneName) { EngineHost.pendingScene = sceneName; }
        public static Scene GetActiveScene() { return new Scene { name = EngineHost.activeScene }; }
    }
}

namespace UnityEngine.UI
{
    // The files import this namespace but use nothing from it.
    internal static class Namespace { }
}
