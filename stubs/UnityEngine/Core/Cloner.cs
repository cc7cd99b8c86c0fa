// Stand-in helper (no Unity counterpart): copies objects for Instantiate as Unity's serializer would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly HashSet<Type> core = new HashSet<Type> { typeof(object), typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(GameObject), typeof(ScriptableObject) };

        internal static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, src.transform.GetType());
            go.tag = src.tag;
            go.layer = src.layer;
            go.active = src.activeSelf;
            Transform s = src.transform, d = go.transform;
            map[src] = go;
            map[s] = d;
            d.localPosition = s.localPosition;
            d.localRotation = s.localRotation;
            d.localScale = s.localScale;
            foreach (var c in src.components.ToArray())
            {
                if (c is Transform) continue;
                var n = go.AddRaw(c.GetType());
                if (c is Behaviour b) ((Behaviour)n).on = b.on;
                map[c] = n;
            }
            foreach (var child in s.children.ToArray()) CloneTree(child.gameObject, map).transform.Attach(d, -1);
            return go;
        }

        internal static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (var t = src.GetType(); !core.Contains(t); t = t.BaseType)
                foreach (var f in t.GetFields(Fields))
                {
                    bool stub = t.Assembly == typeof(Object).Assembly;
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || !(stub || f.IsPublic || f.IsDefined(typeof(SerializeField)))) continue;
                    if (Copy(f.GetValue(src), map, out object v)) f.SetValue(dst, v);
                }
        }

        static bool Copy(object value, Dictionary<object, object> map, out object result)
        {
            result = value;
            // A null stays null here. Unity's serializer fills a null field of a serializable
            // class with a new instance.
            if (value == null || value is string || value.GetType().IsValueType) return true;
            if (map.TryGetValue(value, out result)) return true;
            result = value;
            if (value is Object) return true;
            var type = value.GetType();
            if (value is Array a)
            {
                var n = Array.CreateInstance(type.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(Copy(a.GetValue(i), map, out object e) ? e : a.GetValue(i), i);
                result = n;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var n = (IList)Activator.CreateInstance(type);
                foreach (var x in (IList)value) n.Add(Copy(x, map, out object e) ? e : x);
                result = n;
                return true;
            }
            if (!type.IsDefined(typeof(SerializableAttribute), false) || value is Delegate || value is IEnumerable) return false;
            result = type.GetConstructor(Fields & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
            // A serializable object met twice is copied once and then shared through map. Unity's
            // serializer gives each field its own copy.
            map[value] = result;
            CopyFields(value, result, map);
            return true;
        }
    }
}
