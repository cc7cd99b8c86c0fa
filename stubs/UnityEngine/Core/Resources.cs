// Stand-in for Unity's Resources (UnityEngine): loads from <Application.dataPath>/Resources/ (text assets, views, art placeholders).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static byte[] Read(string path) => AssetLoader.ReadFile(System.IO.Path.Combine(Application.dataPath, "Resources"), path);

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path, Type systemTypeInstance) => AssetLoader.Load(Read, cache, path, systemTypeInstance);

        internal static void Reset() { cache.Clear(); }
    }

    // Done from the next frame on; a scene load waits for allowSceneActivation.
    public class AsyncOperation : YieldInstruction
    {
        internal static readonly List<AsyncOperation> pending = new List<AsyncOperation>();
        readonly Action finish;
        readonly int readyFrame = Time.frameCount + 1;

        internal AsyncOperation(Action finish) { this.finish = finish; pending.Add(this); }

        public bool isDone { get; private set; }
        /// <summary>
        /// Reports 0.9 from creation until done, whereas Unity's progress rises from 0; only the
        /// hold at 0.9 while allowSceneActivation is off matches Unity.
        /// </summary>
        public float progress => isDone ? 1f : 0.9f;
        public bool allowSceneActivation { get; set; } = true;
        public event Action<AsyncOperation> completed;

        internal static void Tick()
        {
            foreach (var op in pending.ToArray())
            {
                if (Time.frameCount < op.readyFrame || !op.allowSceneActivation) continue;
                pending.Remove(op);
                try { op.finish?.Invoke(); }
                catch (Exception e) { Debug.LogException(e); }
                op.isDone = true;
                op.completed?.Invoke(op);
            }
        }
    }
}
