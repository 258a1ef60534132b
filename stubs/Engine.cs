// Stand-in for what Unity's player does around the game's scripts: scenes are made by the host,
// then this runs Awake, Start, Update, coroutines and DOTween's update, frame by frame, in simulated time.
// As in Unity, an exception from a script is logged as an error and the frame goes on.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DG.Tweening;
using SocketIO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 0.05f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static int frame;
        public static readonly List<string> Lines = new List<string>();
        public static readonly List<string> Errors = new List<string>();
        public static Action<string> Output = Console.WriteLine;
        public static bool QuitRequested;
        static bool loading;

        // Drops every object, scene, tween and server, re-reads PlayerPrefs; the host then builds scenes and calls Load.
        public static void Reset()
        {
            foreach (GameObject go in objects.ToList()) DestroyNow(go);
            objects.Clear();
            coroutines.Clear();
            pendingDestroy.Clear();
            SceneManager.scenes.Clear();
            SceneManager.active = null;
            DOTween.tweens.Clear();
            SocketIOComponent.sockets.Clear();
            GameServer.servers.Clear();
            PlayerPrefs.Reload();
            Lines.Clear();
            Errors.Clear();
            QuitRequested = false;
            Application.isEditor = false;
            loading = true;
        }

        // A prefab: kept out of every scene, so that it never runs.
        public static GameObject Asset(GameObject go)
        {
            go.scene?.roots.Remove(go);
            go.scene = null;
            return go;
        }

        // The scenes are built: Awake every active object.
        public static void Load()
        {
            loading = false;
            foreach (Scene.Data scene in SceneManager.scenes.ToList())
                foreach (GameObject root in scene.roots.ToList())
                    if (root.activeInHierarchy) Awake(root);
        }

        public static void Print(string line)
        {
            Lines.Add(line);
            Output?.Invoke(line);
        }

        public static void Invoke(Action action)
        {
            try { action(); }
            catch (Exception e) { Debug.LogException(e is TargetInvocationException ? e.InnerException : e); }
        }

        internal static void Awake(GameObject go)
        {
            if (loading) return;
            foreach (MonoBehaviour b in go.GetComponentsInChildren<MonoBehaviour>())
                if (!b.awoken)
                {
                    b.awoken = true;
                    Call(b, "Awake");
                }
        }

        static void Call(MonoBehaviour b, string name)
        {
            string key = b.GetType().FullName + "." + name;
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                for (Type t = b.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[key] = method;
            }
            if (method != null) Invoke(() => method.Invoke(b, null));
        }

        internal static void Step(Coroutine c)
        {
            c.frame = frame;
            try
            {
                if (c.routine.MoveNext()) c.waitingFor = c.routine.Current;
                else coroutines.Remove(c);
            }
            catch (Exception e)
            {
                coroutines.Remove(c);
                Debug.LogException(e);
            }
        }

        public static void Frame(float deltaTime = FrameTime)
        {
            frame++;
            Time.deltaTime = deltaTime;
            List<MonoBehaviour> active = SceneManager.scenes.SelectMany(s => s.roots.ToList()).SelectMany(r => r.GetComponentsInChildren<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour b in active)
                if (!b.started && b.awoken && b.enabled && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            foreach (MonoBehaviour b in active)
                if (b.started && b.enabled && b.gameObject.activeInHierarchy) Call(b, "Update");
            foreach (Coroutine c in coroutines.ToList())
            {
                if (!c.owner.gameObject.activeInHierarchy) coroutines.Remove(c);
                else if (c.frame < frame && !(c.waitingFor is AsyncOperation op && !op.isDone)) Step(c);
            }
            DOTween.Update(deltaTime);
            foreach (Object o in pendingDestroy.ToList())
            {
                if (o is GameObject go) DestroyNow(go);
                else if (o is Component c) { c.gameObject.components.Remove(c); c.destroyed = true; }
            }
            pendingDestroy.Clear();
        }

        static void DestroyNow(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
            go.transform.SetParent(null);
            foreach (Component c in go.components) c.destroyed = true;
            go.destroyed = true;
            objects.Remove(go);
        }

        public static bool Busy
        {
            get { return DOTween.Busy || coroutines.Count > 0 || SocketIOComponent.sockets.Any(s => s.inbox.Count > 0); }
        }

        // Runs frames until every tween, coroutine and socket event that ends has ended.
        public static void RunUntilIdle(float maxSeconds = 600)
        {
            Frame();
            for (float t = 0; Busy && t < maxSeconds; t += FrameTime) Frame();
        }

        public static void Wait(float seconds)
        {
            for (float t = 0; t < seconds; t += FrameTime) Frame();
        }
    }
}
