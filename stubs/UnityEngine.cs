// Stand-in for the Unity engine (UnityEngine): a plain replacement of the members the game calls,
// not Unity itself. Objects, components, transforms, Instantiate/Destroy, and the small value types.
// The frame loop that Unity's player runs is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
        internal bool destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed, bNull = ReferenceEquals(b, null) || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(object)original).gameObject;
            var map = new Dictionary<object, object>();
            GameObject copy = CopyTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component from && !(from is Transform))
                {
                    CopyFields(from, (Component)pair.Value, map);
                    if (pair.Value is MonoBehaviour b) b.awoken = b.started = false;
                }
            copy.transform.SetParent(parent);
            if (copy.activeInHierarchy) Engine.Awake(copy);
            return (T)map[original];
        }

        public static void Destroy(Object obj)
        {
            if (!ReferenceEquals(obj, null)) Engine.pendingDestroy.Add(obj);
        }

        static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name, false);
            copy.activeSelf = source.activeSelf;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.localEulerAngles = source.transform.localEulerAngles;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                var clone = (Component)FormatterServices.GetUninitializedObject(c.GetType());
                clone.gameObject = copy;
                copy.components.Add(clone);
                map[c] = clone;
            }
            foreach (Transform child in source.transform.children.ToList())
                CopyTree(child.gameObject, map).transform.SetParent(copy.transform);
            return copy;
        }

        // Copies what Unity serializes, each reference into the copied tree pointing at its copy.
        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType) return value;
            if (value is Object) return map.TryGetValue(value, out object mapped) ? mapped : value;
            if (value is UnityEvent) return new UnityEvent();
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            if (!value.GetType().IsSerializable) return value;
            object clone = FormatterServices.GetUninitializedObject(value.GetType());
            CopyFields(value, clone, map);
            return clone;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal SceneManagement.Scene.Data scene;
        internal bool activeSelf_ = true;
        public Transform transform { get; private set; }

        public GameObject(string name = "GameObject") : this(name, true) { }

        internal GameObject(string name, bool inActiveScene)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
            if (inActiveScene && SceneManagement.SceneManager.active != null)
                SceneManagement.SceneManager.MoveGameObjectToScene(this, new SceneManagement.Scene(SceneManagement.SceneManager.active));
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeSelf_; } internal set { activeSelf_ = value; } }

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = transform.parent;
                return activeSelf_ && !destroyed && (parent == null ? scene != null : parent.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf_ = value;
            if (!was && activeInHierarchy) Engine.Awake(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (activeInHierarchy) Engine.Awake(this);
            return c;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            if (activeInHierarchy) Collect(transform, found);
            return found.ToArray();
        }

        static void Collect<T>(Transform t, List<T> found)
        {
            found.AddRange(t.gameObject.components.OfType<T>());
            foreach (Transform child in t.children)
                if (child.gameObject.activeSelf) Collect(child, found);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public new string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object waitingFor;
        internal int frame;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(c);
            Engine.Step(c);
            return c;
        }

        public void StopAllCoroutines() { Engine.coroutines.RemoveAll(c => c.owner == this); }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parent_;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 localEulerAngles { get; set; }
        public int childCount { get { return children.Count; } }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        public Transform parent { get { return parent_; } set { SetParent(value); } }

        public void SetParent(Transform newParent)
        {
            if (parent_ != null) parent_.children.Remove(this);
            else if (gameObject.scene != null) gameObject.scene.roots.Remove(gameObject);
            parent_ = newParent;
            if (newParent != null)
            {
                gameObject.scene = null;
                newParent.children.Add(this);
            }
        }

        public void SetSiblingIndex(int index)
        {
            List<Transform> siblings = parent_.children;
            siblings.Remove(this);
            siblings.Insert(Math.Min(index, siblings.Count), this);
        }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color green { get { return new Color(0, 1, 0); } }
        public static Color red { get { return new Color(1, 0, 0); } }
        public static Color white { get { return new Color(1, 1, 1); } }
    }

    public static class ColorUtility
    {
        public static bool TryParseHtmlString(string html, out Color color)
        {
            color = default(Color);
            if (html == null || !html.StartsWith("#") || (html.Length != 7 && html.Length != 9)
                || !uint.TryParse(html.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint v))
                return false;
            if (html.Length == 7) v = (v << 8) | 0xFF;
            color = new Color((v >> 24) / 255f, ((v >> 16) & 0xFF) / 255f, ((v >> 8) & 0xFF) / 255f, (v & 0xFF) / 255f);
            return true;
        }
    }

    public static class Mathf
    {
        public static int Max(int a, int b) { return Math.Max(a, b); }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Math.Max(0, Math.Min(1, t)); }
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static void InitState(int seed) { random = new System.Random(seed); }
        public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
        public static float value { get { return (float)random.NextDouble(); } }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Print(Convert.ToString(message)); }
        public static void LogWarning(object message) { Engine.Print("Warning: " + message); }

        public static void LogError(object message)
        {
            Engine.Errors.Add(Convert.ToString(message));
            Engine.Print("Error: " + message);
        }

        public static void LogException(Exception e) { LogError(e); }
    }

    public static class Application
    {
        public static bool isEditor { get; set; }
        public static void Quit() { Engine.Print("Application.Quit"); Engine.QuitRequested = true; }
        public static void OpenURL(string url) { Engine.Print("Open URL: " + url); }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return "device-" + Environment.MachineName; } }
    }

    public class HideInInspector : Attribute { }

    public class Header : Attribute
    {
        public Header(string header) { }
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }

    public class Sprite : Object { }
    public class AudioClip : Object { }

    public class TextAsset : Object
    {
        public string text;
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public void SetFloat(string property, float value) { floats[property] = value; }
        public float GetFloat(string property) { return floats.TryGetValue(property, out float v) ? v : 0; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public void PlayOneShot(AudioClip sound) { }
        public void PlayDelayed(float delay) { }
        public void Stop() { }
    }

    public class Canvas : Behaviour
    {
        public static void ForceUpdateCanvases() { }
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }

    public static class Resources
    {
        // The game's Resources folder, copied beside the build.
        public static T Load<T>(string path) where T : Object
        {
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources");
            string file = Directory.GetFiles(folder).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == path);
            if (file == null || typeof(T) != typeof(TextAsset)) return null;
            return (T)(object)new TextAsset { name = path, text = File.ReadAllText(file) };
        }
    }

    // Keys in one JSON file, written by Save(); CASEBATTLE_PREFS names the file.
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;

        static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs == null)
                    prefs = File.Exists(FilePath)
                        ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, object>();
                return prefs;
            }
        }

        static string FilePath { get { return Environment.GetEnvironmentVariable("CASEBATTLE_PREFS") ?? "playerprefs.json"; } }
        internal static void Reload() { prefs = null; }
        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
        public static void SetString(string key, string value) { Prefs[key] = value; }
        public static string GetString(string key, string defaultValue = "") { return HasKey(key) ? Convert.ToString(Prefs[key]) : defaultValue; }
        public static void SetInt(string key, int value) { Prefs[key] = value; }
        public static int GetInt(string key, int defaultValue = 0) { return HasKey(key) ? Convert.ToInt32(Prefs[key]) : defaultValue; }
        public static void Save() { File.WriteAllText(FilePath, JsonConvert.SerializeObject(Prefs)); }
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj) { return JsonConvert.SerializeObject(obj); }
        public static T FromJson<T>(string json) { return JsonConvert.DeserializeObject<T>(json); }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() { foreach (UnityAction call in listeners.ToList()) call(); }
    }
}
