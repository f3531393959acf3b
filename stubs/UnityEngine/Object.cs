// Stands in for Unity's engine: Object, Component, Behaviour, MonoBehaviour, ScriptableObject.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        [NonSerialized] internal int id = ++nextId;
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string objName = "";

        public string name
        {
            get { return this is Component c ? c.gameObject.name : objName; }
            set { if (this is Component c) c.gameObject.name = value; else objName = value; }
        }

        public override string ToString() => name + " (" + GetType().FullName + ")";

        static bool Same(Object a, Object b)
        {
            bool an = (object)a == null, bn = (object)b == null;
            if (an && bn) return true;
            if (an) return b.destroyed;
            if (bn) return a.destroyed;
            return ReferenceEquals(a, b);
        }
        public static bool operator ==(Object a, Object b) => Same(a, b);
        public static bool operator !=(Object a, Object b) => !Same(a, b);
        public static implicit operator bool(Object o) => !Same(o, null);
        public override bool Equals(object o) => o is Object u ? Same(this, u) : o == null && destroyed;
        public override int GetHashCode() => id;

        public static Object Instantiate(Object original) => Cloner.Clone(original, null, null, default);
        public static Object Instantiate(Object original, Transform parent) => Cloner.Clone(original, parent, null, default);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Clone(original, null, position, rotation);
        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Instantiate((Object)original, position, rotation);

        public static void Destroy(Object obj) => Destroy(obj, 0);
        public static void Destroy(Object obj, float t)
        {
            if (obj) Player.destroys.Add((obj, Time.time + t));
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.keep = true;
        }

        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).Cast<Object>().FirstOrDefault();
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        /// <summary>
        /// Only GameObjects and components on active, non-asset objects are searched, so a
        /// ScriptableObject type always gives an empty array here; Unity also returns loaded
        /// ScriptableObject instances.
        /// </summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = Player.Live().Where(g => g.activeInHierarchy)
                .SelectMany<GameObject, Object>(g => type == typeof(GameObject) ? new Object[] { g } : g.comps.Where(type.IsInstanceOfType))
                .ToArray();
            var arr = Array.CreateInstance(type, found.Length);
            Array.Copy(found, arr, found.Length);
            return (Object[])arr;
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        [NonSerialized] internal bool awoken, started, enabledCalled;

        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public string tag { get { return go.tag; } set { go.tag = value; } }

        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();

        internal virtual bool Runs => go.activeInHierarchy;
    }

    public class Behaviour : Component
    {
        bool enabledField = true;

        public bool enabled
        {
            get { return enabledField; }
            set
            {
                if (enabledField == value) return;
                enabledField = value;
                if (awoken && go.activeInHierarchy) Player.SetEnabledState(this, value);
            }
        }
        public bool isActiveAndEnabled => enabledField && go.activeInHierarchy;
        internal override bool Runs => enabledField && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Coroutines.Start(this, routine, null);
        public Coroutine StartCoroutine(string methodName)
        {
            var e = (IEnumerator)Player.Call(this, methodName);
            return e == null ? null : Coroutines.Start(this, e, methodName);
        }
        public void StopCoroutine(string methodName) => Coroutines.Stop(c => c.owner == this && c.name == methodName);

        public void Invoke(string methodName, float time) => Coroutines.invokes.Add(new Invocation { owner = this, name = methodName, due = Time.time + time, frame = Time.frameCount });
        public void CancelInvoke(string methodName) => Coroutines.invokes.RemoveAll(i => i.owner == this && i.name == methodName);
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            Player.Call(so, "Awake");
            Player.Call(so, "OnEnable");
            return so;
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        /// <summary>
        /// The header text is dropped in this stub, while Unity's HeaderAttribute keeps it in a
        /// public header field.
        /// </summary>
        public HeaderAttribute(string header) { }
    }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        /// <summary>
        /// Both bounds are ignored in this stub, while Unity's RangeAttribute keeps them in public
        /// min and max fields.
        /// </summary>
        public RangeAttribute(float min, float max) { }
    }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        /// <summary>
        /// Only the one-type form exists in this stub; Unity's RequireComponent also takes two or
        /// three types.
        /// </summary>
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}
