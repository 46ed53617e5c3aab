// Stand-in for the Unity engine and the Android phone that host Daily Grateful's scripts:
// only the members that the scripts and the start call, each doing its work on this machine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public class Object
    {
        /// <summary>
        /// This checks only for null; Unity's check also gives false for a destroyed object.
        /// </summary>
        public static implicit operator bool(Object o) => o != null;
    }

    public class Component : Object { }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here, so changing it sends no OnEnable or OnDisable, unlike Unity.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour { }

    public class Animator : Behaviour { }

    public class TextAsset : Object
    {
        public string text;
        public byte[] bytes => Encoding.UTF8.GetBytes(text);
    }

    public class GameObject : Object
    {
        public bool activeSelf { get; private set; } = true;
        private readonly List<Component> components = new List<Component>();
        private readonly HashSet<Component> awoken = new HashSet<Component>();
        private readonly HashSet<Component> started = new HashSet<Component>();

        /// <summary>
        /// The name is ignored here, while Unity gives the object that name.
        /// </summary>
        public GameObject(string name) { }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            components.Add(component);
            if (activeSelf)
            {
                Enable(component);
                // Start is sent at once here; Unity sends it later, before the component's first
                // frame update.
                Begin(component);
            }
            return component;
        }

        public void SetActive(bool value)
        {
            if (value == activeSelf) return;
            activeSelf = value;
            foreach (Component component in components.ToArray())
            {
                if (value) Enable(component);
                else Send(component, "OnDisable");
            }
            if (value) foreach (Component component in components.ToArray()) Begin(component);
        }

        private void Enable(Component component)
        {
            if (awoken.Add(component)) Send(component, "Awake");
            Send(component, "OnEnable");
        }

        private void Begin(Component component)
        {
            if (started.Add(component)) Send(component, "Start");
        }

        // A script's message is its own method of that name; a coroutine is run to its end.
        private static void Send(Component component, string message)
        {
            MethodInfo method = component.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            IEnumerator routine = method?.Invoke(component, null) as IEnumerator;
            // The coroutine runs to its end at once and skips any wait its yields ask for, where
            // Unity resumes it over later frames.
            while (routine != null && routine.MoveNext()) { }
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public enum RuntimePlatform { Android, IPhonePlayer }

    public static class Application
    {
        private static string dataPath;

        public static string persistentDataPath
        {
            get
            {
                dataPath ??= Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify), "DailyGrateful");
                return Directory.CreateDirectory(dataPath).FullName;
            }
            // Settable here; in Unity this path is read-only.
            set { dataPath = value; }
        }

        /// <summary>
        /// A fixed field here, not the platform actually running, which is what Unity reports.
        /// </summary>
        public static RuntimePlatform platform = RuntimePlatform.Android;

        public static void OpenURL(string url) => Console.WriteLine("Open " + url);

        public static void Quit() => Environment.Exit(0);
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            return File.Exists(file) ? new TextAsset { text = File.ReadAllText(file) } as T : null;
        }
    }

    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);

        public static T FromJson<T>(string json)
        {
            try { return JsonSerializer.Deserialize<T>(json, options); }
            catch (JsonException e) { throw new ArgumentException(e.Message, e); }
        }
    }

    // Kept in a file under persistentDataPath, read and written at each call.
    public static class PlayerPrefs
    {
        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        private static Dictionary<string, string> Read()
        {
            return File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
        }

        private static void Set(string key, string value)
        {
            Dictionary<string, string> prefs = Read();
            prefs[key] = value;
            File.WriteAllText(FilePath, JsonSerializer.Serialize(prefs));
        }

        public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));

        public static void SetFloat(string key, float value) => Set(key, value.ToString(CultureInfo.InvariantCulture));

        public static string GetString(string key) => Read().TryGetValue(key, out string value) ? value : "";
    }

    // The download runs when it is made, so that the coroutine's yield finds it done.
    public class WWW
    {
        public string text;
        public string error;

        public WWW(string url)
        {
            try
            {
                using HttpClient client = new HttpClient();
                HttpResponseMessage response = client.GetAsync(url).Result;
                text = response.Content.ReadAsStringAsync().Result;
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.GetBaseException().Message;
            }
        }
    }

    // The phone's side of an intent: it keeps the extras, and the share sheet shows them.
    public class AndroidJavaObject
    {
        private readonly Dictionary<string, object> extras = new Dictionary<string, object>();

        public AndroidJavaObject(string className, params object[] args) { }

        public T Call<T>(string methodName, params object[] args)
        {
            Call(methodName, args);
            // Whatever the method, the result is this object cast to T; Unity returns what the
            // Java method returns.
            return (T)(object)this;
        }

        public void Call(string methodName, params object[] args)
        {
            if (methodName == "putExtra") extras[(string)args[0]] = args[1];
            if (methodName != "startActivity") return;
            Console.WriteLine("Share");
            foreach (KeyValuePair<string, object> extra in ((AndroidJavaObject)args[0]).extras) Console.WriteLine(extra.Key + ": " + extra.Value);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        public T GetStatic<T>(string fieldName)
        {
            return (T)(typeof(T) == typeof(string) ? fieldName : (object)new AndroidJavaObject(fieldName));
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager { }
}
