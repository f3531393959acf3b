// Stands in for the Unity player: object registry, lifecycle calls, frame loop, scene loads, destroys.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Player
    {
        public static Action<string> SceneBuilder;
        public static bool QuitRequested;
        public static List<string> LoadedResources = new List<string>();
        public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Component> comps = new List<Component>();
        internal static List<(Object obj, float at)> destroys = new List<(Object, float)>();
        internal static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        internal static List<AsyncOperation> loads = new List<AsyncOperation>();
        internal static string pendingScene, activeScene = "";
        internal static bool building;
        static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        public static void Start(string firstScene) => LoadNow(firstScene);

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds * 60); i > 0 && !QuitRequested; i--) Frame();
        }

        /// <summary>
        /// Each frame calls only Update, LateUpdate and OnGUI. FixedUpdate is never called, and
        /// OnGUI runs once per frame; Unity runs FixedUpdate on its own fixed timestep and may call
        /// OnGUI several times per frame.
        /// </summary>
        public static void Frame()
        {
            Time.Advance();
            for (int pass = 0; pass < 10; pass++)
            {
                var toStart = comps.Where(c => c.awoken && !c.started && !c.destroyed && !c.go.asset && c.Runs).ToList();
                if (toStart.Count == 0) break;
                foreach (var c in toStart)
                {
                    if (c.started || c.destroyed || !c.Runs) continue;
                    c.started = true;
                    if (Call(c, "Start") is System.Collections.IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
                }
            }
            Each("Update");
            Coroutines.Run(false);
            Coroutines.RunInvokes();
            Each("LateUpdate");
            Each("OnGUI");
            Coroutines.Run(true);
            var due = destroys.Where(d => d.at <= Time.time).ToList();
            destroys.RemoveAll(due.Contains);
            foreach (var d in due) DestroyNow(d.obj);
            if (pendingScene != null)
            {
                string s = pendingScene;
                pendingScene = null;
                LoadNow(s);
            }
            if (loads.Count > 0)
            {
                var op = loads[0];
                op.progress = Math.Min(0.9f, op.progress + 0.3f);
                if (op.progress >= 0.9f)
                {
                    loads.RemoveAt(0);
                    LoadNow(op.scene);
                    op.progress = 1;
                    op.isDone = true;
                }
            }
            Input.EndFrame();
        }

        static void Each(string method)
        {
            foreach (var c in comps.ToArray())
                if (c.started && !c.destroyed && c.Runs) Call(c, method);
        }

        public static void RegisterPrefab(string path, GameObject prefab) => prefabs[path] = Prefab(prefab);

        public static GameObject Prefab(GameObject go)
        {
            go.asset = true;
            foreach (Transform t in go.transform) Prefab(t.gameObject);
            return go;
        }

        public static void Build(Action build)
        {
            bool old = building;
            building = true;
            try
            {
                build();
            }
            finally
            {
                building = old;
            }
            if (!building) AwakePending();
        }

        public static IEnumerable<GameObject> RootObjects() => Live().Where(g => g.transform.parent == null).ToList();
        internal static IEnumerable<GameObject> Live() => objects.Where(g => !g.destroyed && !g.asset);

        public static void Reset()
        {
            foreach (var g in objects) g.destroyed = true;
            foreach (var c in comps) c.destroyed = true;
            objects.Clear();
            comps.Clear();
            destroys.Clear();
            prefabs.Clear();
            loads.Clear();
            LoadedResources.Clear();
            Resources.cache.Clear();
            Coroutines.running.Clear();
            Coroutines.invokes.Clear();
            pendingScene = null;
            activeScene = "";
            building = QuitRequested = false;
            Time.Reset();
            Input.EndFrame();
            Input.held.Clear();
            PlayerPrefs.path = null;
            Application.LastURL = null;
            Social.Reset();
        }

        internal static void Register(GameObject g) => objects.Add(g);

        internal static void LoadNow(string scene)
        {
            foreach (var r in RootObjects()) if (!r.keep) DestroyNow(r);
            activeScene = scene;
            Build(() => SceneBuilder?.Invoke(scene));
        }

        internal static void AwakePending()
        {
            foreach (var c in comps.ToArray())
                if (!c.awoken && !c.destroyed && !c.go.asset && c.go.activeInHierarchy) Wake(c);
        }

        internal static void Wake(Component c)
        {
            if (c.awoken) return;
            c.awoken = true;
            Call(c, "Awake");
            if (!c.enabledCalled && !c.destroyed && c.Runs)
            {
                c.enabledCalled = true;
                Call(c, "OnEnable");
            }
        }

        internal static void SetEnabledState(Component c, bool on)
        {
            if (c.enabledCalled == on || c.destroyed) return;
            c.enabledCalled = on;
            Call(c, on ? "OnEnable" : "OnDisable");
        }

        internal static void ActiveChanged(GameObject g, bool nowActive)
        {
            if (building || g.asset) return;
            var list = new List<Component>();
            Gather(g, list);
            if (!nowActive) Coroutines.Stop(c => list.Contains(c.owner));
            foreach (var c in list)
            {
                if (!nowActive) SetEnabledState(c, false);
                else if (!c.awoken) Wake(c);
                else if (c.Runs) SetEnabledState(c, true);
            }
        }

        static void Gather(GameObject g, List<Component> list)
        {
            list.AddRange(g.comps);
            foreach (Transform t in g.transform)
                if (t.gameObject.activeSelf) Gather(t.gameObject, list);
        }

        internal static void DestroyNow(Object o)
        {
            if ((object)o == null || o.destroyed) return;
            // A Transform is silently left alone here; Unity refuses to destroy a Transform
            // component too, but logs an error.
            if (o is Transform) return;
            if (o is GameObject g)
            {
                var list = new List<Component>();
                var gos = new List<GameObject>();
                GatherAll(g, list, gos);
                foreach (var c in list) SetEnabledState(c, false);
                foreach (var c in list)
                {
                    if (c.awoken) Call(c, "OnDestroy");
                    c.destroyed = true;
                }
                foreach (var x in gos) x.destroyed = true;
                g.transform.parentField?.children.Remove(g.transform);
            }
            else if (o is Component c)
            {
                SetEnabledState(c, false);
                if (c.awoken) Call(c, "OnDestroy");
                c.destroyed = true;
                c.go.comps.Remove(c);
            }
            else o.destroyed = true;
            objects.RemoveAll(x => x.destroyed);
            comps.RemoveAll(x => x.destroyed);
        }

        static void GatherAll(GameObject g, List<Component> list, List<GameObject> gos)
        {
            gos.Add(g);
            list.AddRange(g.comps);
            foreach (Transform t in g.transform) GatherAll(t.gameObject, list, gos);
        }

        internal static MethodInfo FindMethod(Type type, string name, int argc)
        {
            if (methods.TryGetValue((type, name, argc), out var m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && (argc < 0 || x.GetParameters().Length == argc));
            return methods[(type, name, argc)] = m;
        }

        internal static object Call(object target, string name) => Invoke(target, FindMethod(target.GetType(), name, 0), null);

        internal static object Invoke(object target, MethodInfo m, object[] args)
        {
            if (m == null) return null;
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException ex)
            {
                Debug.LogException(ex.InnerException);
                return null;
            }
        }
    }
}
