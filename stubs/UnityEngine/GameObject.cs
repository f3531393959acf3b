// Stands in for Unity's engine: GameObject with its components, activation, lookups and messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal List<Component> comps = new List<Component>();
        internal Transform tr;
        internal bool keep, asset;
        internal bool active = true;

        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Player.Register(this);
            Attach(new Transform());
            foreach (var t in components) AddComponent(t);
        }
        internal GameObject(string name, bool bare) { this.name = name; Player.Register(this); }

        public GameObject gameObject => this;
        public Transform transform => tr;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (tr.parent == null || tr.parent.go.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool before = activeInHierarchy;
            active = value;
            if (before != activeInHierarchy) Player.ActiveChanged(this, !before);
        }

        internal void Attach(Component c)
        {
            c.go = this;
            if (c is Transform t)
            {
                tr = t;
                comps.Insert(0, t);
            }
            else comps.Add(c);
            Player.comps.Add(c);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            if (type == typeof(RectTransform) && tr is RectTransform) return tr;
            var c = (Component)Activator.CreateInstance(type, true);
            if (c is RectTransform rt)
            {
                Transform old = tr;
                comps.Remove(old);
                old.destroyed = true;
                rt.CopyFrom(old);
            }
            Attach(c);
            if (!Player.building && !asset && activeInHierarchy) Player.Wake(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in comps) if (c is T t) return t;
            return default;
        }
        public Component GetComponent(Type type) => comps.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => comps.OfType<T>().ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy) return default;
            T c = GetComponent<T>();
            if (c != null) return c;
            foreach (var ch in tr.children)
            {
                c = ch.go.GetComponentInChildren<T>(includeInactive);
                if (c != null) return c;
            }
            return default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(list, includeInactive);
            return list.ToArray();
        }
        void Collect<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            list.AddRange(comps.OfType<T>());
            foreach (var ch in tr.children) ch.go.Collect(list, includeInactive);
        }

        /// <summary>
        /// No active check is made while walking up the parents, so components on inactive
        /// GameObjects are returned here; Unity's GetComponentInParent skips inactive GameObjects
        /// by default.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = tr; t != null; t = t.parent)
            {
                T c = t.go.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool found = false;
            if (activeInHierarchy)
                foreach (var c in comps.OfType<MonoBehaviour>().ToArray())
                {
                    var m = Player.FindMethod(c.GetType(), methodName, -1);
                    if (m == null || m.GetParameters().Length > 1) continue;
                    found = true;
                    Player.Invoke(c, m, m.GetParameters().Length == 1 ? new[] { value } : null);
                }
            if (!found && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
        }

        public static GameObject Find(string name)
        {
            if (name.Contains('/'))
            {
                string[] parts = name.TrimStart('/').Split('/', 2);
                foreach (var r in Player.RootObjects())
                    if (r.name == parts[0] && r.activeInHierarchy)
                    {
                        Transform t = r.tr.Find(parts[1]);
                        if (t != null && t.go.activeInHierarchy) return t.go;
                    }
                return null;
            }
            return Player.Live().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }
        /// <summary>
        /// A tag that is not defined just finds nothing here and gives null, unlike Unity, which
        /// throws for a tag missing from its tag list.
        /// </summary>
        public static GameObject FindWithTag(string tag) => Player.Live().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
    }
}
