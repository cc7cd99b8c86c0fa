// Stand-in helper (no Unity counterpart): finds message methods by name (any visibility, base classes too) and sends the lifecycle messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();
        static readonly Dictionary<(Type, string), MethodInfo> plain = new Dictionary<(Type, string), MethodInfo>();

        static MethodInfo[] Methods(Type type, string name)
        {
            if (cache.TryGetValue((type, name), out var found)) return found;
            var list = new List<MethodInfo>();
            for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
                list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition));
            return cache[(type, name)] = list.ToArray();
        }

        // Without an argument only a method with no parameters is a receiver.
        internal static MethodInfo Find(Type type, string name, bool withArg, object arg = null)
        {
            if (!withArg)
            {
                if (!plain.TryGetValue((type, name), out var m)) plain[(type, name)] = m = Methods(type, name).FirstOrDefault(x => x.GetParameters().Length == 0);
                return m;
            }
            var ms = Methods(type, name);
            bool Fits(MethodInfo m) => m.GetParameters().Length == 1 &&
                (arg == null ? !m.GetParameters()[0].ParameterType.IsValueType : m.GetParameters()[0].ParameterType.IsInstanceOfType(arg));
            return arg != null ? ms.FirstOrDefault(Fits) ?? Find(type, name, false) : Find(type, name, false) ?? ms.FirstOrDefault(Fits);
        }

        // Calls the message if the target has it; exceptions are logged as Unity does. Returns whether there was a receiver.
        internal static bool Call(object target, string name, object arg = null, bool withArg = false)
        {
            var m = Find(target.GetType(), name, withArg, arg);
            if (m == null) return false;
            try
            {
                var r = m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
                if (r is IEnumerator e && target is MonoBehaviour mb) mb.StartCoroutine(e);
            }
            catch (Exception e) { Debug.LogException(e); }
            return true;
        }

        // As in Unity, an inactive object gets no message.
        internal static bool Send(GameObject go, string name, object arg)
        {
            if (!go.activeInHierarchy) return false;
            bool any = false;
            foreach (var c in go.components.ToArray()) if (!c.destroyed) any |= Call(c, name, arg, true);
            return any;
        }

        internal static void Wake(Component c)
        {
            if (!c.awoken) { c.awoken = true; Call(c, "Awake"); }
            if (c is Behaviour b && b.on && !b.enableSent && !c.destroyed && c.go.activeInHierarchy) { b.enableSent = true; Call(c, "OnEnable"); }
        }

        internal static void Sleep(Component c)
        {
            if (c is Behaviour b && b.enableSent) { b.enableSent = false; Call(c, "OnDisable"); }
        }

        internal static void Changed(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (!was && now) Activate(go);
            else if (was && !now) Deactivate(go);
        }

        // Scripts with a negative DefaultExecutionOrder wake first among the objects activated together, as in Unity.
        internal static void Activate(GameObject go)
        {
            foreach (var c in go.GetComponentsInChildren<Component>().Where(c => Order(c) < 0).OrderBy(Order)) if (!c.destroyed && c.go.activeInHierarchy) Wake(c);
            Walk(go);
        }

        static readonly Dictionary<Type, int> orders = new Dictionary<Type, int>();
        static int Order(Component c)
        {
            var t = c.GetType();
            if (!orders.TryGetValue(t, out int o)) orders[t] = o = t.GetCustomAttribute<DefaultExecutionOrder>()?.order ?? 0;
            return o;
        }

        static void Walk(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (!c.destroyed) Wake(c);
            }
            foreach (var ch in go.transform.children.ToArray()) if (ch.gameObject.active && go.activeInHierarchy) Walk(ch.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                Sleep(c);
                if (c is MonoBehaviour mb) mb.StopAllCoroutines();
            }
            foreach (var ch in go.transform.children.ToArray()) if (ch.gameObject.active) Deactivate(ch.gameObject);
        }

        // As in Unity: OnDisable through the whole tree, then OnDestroy parent before child, so children are alive in their parent's OnDestroy.
        internal static void DestroyTree(GameObject go)
        {
            if (go.destroyed) return;
            if (go.activeInHierarchy) Deactivate(go);
            Kill(go);
            go.transform.Attach(null, -1);
        }

        static void Kill(GameObject go)
        {
            foreach (var c in go.components.ToArray()) Remove(c);
            foreach (var ch in go.transform.children.ToArray()) Kill(ch.gameObject);
            go.destroyed = true;
            PlayerLoop.gameObjects.Remove(go);
        }

        internal static void DestroyComponent(Component c)
        {
            if (c is Transform || c.destroyed) return;
            Sleep(c);
            Remove(c);
        }

        static void Remove(Component c)
        {
            if (c.awoken) Call(c, "OnDestroy");
            if (c is MonoBehaviour mb) { mb.StopAllCoroutines(); mb.CancelInvoke(); }
            c.go.components.Remove(c);
            PlayerLoop.components.Remove(c);
            c.destroyed = true;
        }
    }
}
