// Stand-in helper (no Unity counterpart): loads text assets, views (<path>.prefab.json) and art placeholders from a folder or a bundle.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    internal static class AssetLoader
    {
        static readonly Type[] art = { typeof(Texture), typeof(Sprite), typeof(Material), typeof(Shader), typeof(Font), typeof(AudioClip), typeof(Mesh), typeof(RuntimeAnimatorController) };
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        // read: entry name ("UI/X.prefab.json") to bytes, or null when absent; cache: loaded assets of this source.
        internal static Object Load(Func<string, byte[]> read, Dictionary<string, Object> cache, string path, Type type)
        {
            bool view = type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
            string key = path.ToLowerInvariant() + "|" + (view ? "view" : type.FullName), name = path.Substring(path.LastIndexOf('/') + 1);
            if (!cache.TryGetValue(key, out var asset) || !asset)
            {
                asset = null;
                if (view && read(path + ".prefab.json") is byte[] json) asset = Build(JsonDocument.Parse(json).RootElement, name, read, cache);
                else if ((type == typeof(Object) || type == typeof(TextAsset)) && (read(path + ".bytes") ?? read(path + ".txt")) is byte[] data)
                    asset = new TextAsset(data) { name = name };
                else if (art.Any(a => a.IsAssignableFrom(type)))
                {
                    // Any art type yields a new blank object for any path, even with no file
                    // there. Unity's Resources.Load gives null for a missing asset.
                    asset = (Object)Activator.CreateInstance(type, true);
                    asset.name = name;
                }
                if (asset) cache[key] = asset;
            }
            if (asset is GameObject go && type != typeof(GameObject) && type != typeof(Object)) return go.GetComponent(type);
            return type.IsInstanceOfType(asset) ? asset : null;
        }

        // Folder reading that ignores case, as Unity's asset paths do.
        internal static byte[] ReadFile(string folder, string path)
        {
            string dir = folder;
            foreach (var part in path.Split('/'))
            {
                if (!Directory.Exists(dir)) return null;
                string next = Path.Combine(dir, part);
                dir = File.Exists(next) || Directory.Exists(next) ? next
                    : Directory.EnumerateFileSystemEntries(dir).FirstOrDefault(e => string.Equals(Path.GetFileName(e), part, StringComparison.OrdinalIgnoreCase));
                if (dir == null) return null;
            }
            return File.Exists(dir) ? File.ReadAllBytes(dir) : null;
        }

        static GameObject Build(JsonElement v, string name, Func<string, byte[]> read, Dictionary<string, Object> cache)
        {
            var sets = new List<(Object, JsonElement)>();
            var root = Make(v, null, name, sets);
            foreach (var (target, fields) in sets)
                foreach (var f in fields.EnumerateObject()) Set(target, f.Name, f.Value, root, read, cache);
            return root;
        }

        static GameObject Make(JsonElement v, Transform parent, string name, List<(Object, JsonElement)> sets)
        {
            var comps = v.TryGetProperty("components", out var c) ? c.EnumerateArray().ToArray() : new JsonElement[0];
            bool rect = comps.Any(x => x.GetProperty("type").GetString().EndsWith("RectTransform"));
            var go = new GameObject(v.TryGetProperty("name", out var n) ? n.GetString() : name, rect ? typeof(RectTransform) : typeof(Transform));
            if (parent == null) go.template = true; else go.transform.Attach(parent, -1);
            if (v.TryGetProperty("tag", out var tag)) go.tag = tag.GetString();
            if (v.TryGetProperty("layer", out var layer)) go.layer = layer.ValueKind == JsonValueKind.Number ? layer.GetInt32() : LayerMask.NameToLayer(layer.GetString());
            if (v.TryGetProperty("active", out var active)) go.active = active.GetBoolean();
            foreach (var comp in comps)
            {
                var type = FindType(comp.GetProperty("type").GetString());
                var added = typeof(Transform).IsAssignableFrom(type) ? go.transform : go.GetComponent(type) ?? go.AddComponent(type);
                if (comp.TryGetProperty("fields", out var fields)) sets.Add((added, fields));
            }
            if (v.TryGetProperty("children", out var children))
                foreach (var ch in children.EnumerateArray()) Make(ch, go.transform, "GameObject", sets);
            return go;
        }

        internal static Type FindType(string name)
        {
            if (types.TryGetValue(name, out var t)) return t;
            var all = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null); } })
                .Where(x => typeof(Component).IsAssignableFrom(x) && (x.FullName == name || x.Name == name)).ToList();
            t = all.FirstOrDefault(x => x.FullName == name) ?? all.FirstOrDefault(x => x.Namespace == null)
                ?? all.FirstOrDefault(x => x.Namespace.StartsWith("UnityEngine")) ?? all.FirstOrDefault();
            return types[name] = t ?? throw new ArgumentException("view: no component type " + name);
        }

        static void Set(object target, string member, JsonElement value, GameObject root, Func<string, byte[]> read, Dictionary<string, Object> cache)
        {
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                if (t.GetField(member, Members | BindingFlags.DeclaredOnly) is FieldInfo f) { f.SetValue(target, Convert(value, f.FieldType, root, read, cache)); return; }
                if (t.GetProperty(member, Members | BindingFlags.DeclaredOnly) is PropertyInfo p && p.CanWrite) { p.SetValue(target, Convert(value, p.PropertyType, root, read, cache)); return; }
            }
            throw new ArgumentException("view: no member " + member + " on " + target.GetType().Name);
        }

        static object Convert(JsonElement v, Type type, GameObject root, Func<string, byte[]> read, Dictionary<string, Object> cache)
        {
            if (v.ValueKind == JsonValueKind.Null) return null;
            if (type.IsEnum) return v.ValueKind == JsonValueKind.Number ? Enum.ToObject(type, v.GetInt32()) : Enum.Parse(type, v.GetString(), true);
            if (typeof(Object).IsAssignableFrom(type))
            {
                string s = v.GetString();
                if (!s.StartsWith("@")) return Load(read, cache, s, type);
                s = s.Substring(1).TrimStart('/');
                var go = (s.Length == 0 ? root.transform : root.transform.Find(s))?.gameObject ?? throw new ArgumentException("view: no object " + s);
                return type.IsAssignableFrom(typeof(GameObject)) ? go : (object)go.GetComponent(type);
            }
            if (type == typeof(string)) return v.GetString();
            if (type == typeof(bool)) return v.GetBoolean();
            if (type.IsPrimitive) return System.Convert.ChangeType(v.GetDouble(), type, CultureInfo.InvariantCulture);
            var list = type.IsArray ? type.GetElementType() : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
            if (list != null)
            {
                var items = v.EnumerateArray().Select(e => Convert(e, list, root, read, cache)).ToArray();
                var arr = Array.CreateInstance(list, items.Length);
                Array.Copy(items, arr, items.Length);
                return type.IsArray ? arr : Activator.CreateInstance(type, arr);
            }
            object o = Activator.CreateInstance(type, true);
            if (v.ValueKind == JsonValueKind.Array)
            {
                // Vectors, colors, rects: numbers in the order the members are declared.
                var members = type.GetFields(BindingFlags.Instance | BindingFlags.Public).Select(f => (MemberInfo)f)
                    .Concat(type.GetProperties(BindingFlags.Instance | BindingFlags.Public).Where(p => p.CanWrite)).ToArray();
                int i = 0;
                foreach (var e in v.EnumerateArray())
                {
                    var m = members[i++];
                    if (m is FieldInfo f) f.SetValue(o, System.Convert.ChangeType(e.GetDouble(), f.FieldType, CultureInfo.InvariantCulture));
                    else ((PropertyInfo)m).SetValue(o, System.Convert.ChangeType(e.GetDouble(), ((PropertyInfo)m).PropertyType, CultureInfo.InvariantCulture));
                }
                return o;
            }
            foreach (var p in v.EnumerateObject()) Set(o, p.Name, p.Value, root, read, cache);
            return o;
        }
    }
}
