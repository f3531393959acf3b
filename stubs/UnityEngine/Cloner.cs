// Stands in for Unity's engine: Instantiate's copy of a hierarchy and its serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    static class Cloner
    {
        static readonly Assembly stubs = typeof(Object).Assembly;

        internal static Object Clone(Object orig, Transform parent, Vector3? pos, Quaternion rot)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (!(orig is GameObject) && !(orig is Component))
            {
                var copy = (Object)Activator.CreateInstance(orig.GetType(), true);
                CopyFields(orig, copy, map);
                copy.name = orig.name + "(Clone)";
                return copy;
            }
            GameObject src = orig as GameObject ?? ((Component)orig).gameObject;
            bool old = Player.building;
            Player.building = true;
            var made = new List<(Component, Component)>();
            GameObject root = CloneGo(src, map, made);
            foreach (var (o, c) in made) CopyFields(o, c, map);
            root.name = src.name + "(Clone)";
            Transform t = root.transform, s = src.transform;
            // With a position given, the parent argument is not applied here and the position and
            // rotation are set as local values, whereas Unity's Instantiate puts the copy under
            // that parent at that world position.
            if (pos.HasValue)
            {
                t.localPosition = pos.Value;
                t.localRotation = rot;
            }
            else if (parent != null) t.SetParent(parent, false);
            else if (s.parent != null)
            {
                t.localPosition = s.position;
                t.localRotation = s.rotation;
                t.localScale = s.lossyScale;
            }
            Player.building = old;
            if (!old)
                foreach (var (_, c) in made)
                    if (!c.destroyed && c.go.activeInHierarchy) Player.Wake(c);
            return (Object)map[orig];
        }

        static GameObject CloneGo(GameObject src, Dictionary<object, object> map, List<(Component, Component)> made)
        {
            var g = new GameObject(src.name, true) { tag = src.tag, layer = src.layer, active = src.active };
            map[src] = g;
            foreach (var c in src.comps)
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                map[c] = n;
                made.Add((c, n));
                g.Attach(n);
            }
            foreach (Transform ch in src.transform)
            {
                GameObject cg = CloneGo(ch.gameObject, map, made);
                cg.tr.parentField = g.tr;
                g.tr.children.Add(cg.tr);
            }
            return g;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && Ser(f.FieldType)
                        && (t.Assembly == stubs || f.IsPublic || f.IsDefined(typeof(SerializeField))))
                        f.SetValue(to, Copy(f.GetValue(from), map));
        }

        static bool Ser(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t)) return true;
            // Arrays of arrays and lists of lists pass this check and are copied here, whereas
            // Unity's serializer skips them.
            if (t.IsArray) return t.GetArrayRank() == 1 && Ser(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Ser(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t.IsGenericType) return false;
            return (t.IsValueType && t.Assembly == stubs) || (t.IsDefined(typeof(SerializableAttribute), false) && t.Namespace?.StartsWith("System") != true);
        }

        static object Copy(object v, Dictionary<object, object> map)
        {
            // A null field of a plain serializable class stays null in the copy, whereas Unity's
            // serializer fills such a field with a new instance.
            if (v == null || v is string) return v;
            if (v is Object o) return map.TryGetValue(o, out var c) ? c : o;
            if (v is UnityEventBase e) return e.CloneFor(map);
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum) return v;
            if (v is Array a)
            {
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(Copy(a.GetValue(i), map), i);
                return na;
            }
            if (v is IList l)
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var x in l) nl.Add(Copy(x, map));
                return nl;
            }
            object n = RuntimeHelpers.GetUninitializedObject(t);
            if (!t.IsValueType && t.GetConstructor(Type.EmptyTypes) != null) n = Activator.CreateInstance(t);
            CopyFields(v, n, map);
            return n;
        }
    }
}
