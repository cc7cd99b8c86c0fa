// Stand-in for Unity's SceneManager, Scene and LoadSceneMode (UnityEngine.SceneManagement): scenes have no content; loading destroys the roots not kept and raises sceneLoaded.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal int handle;
        internal string sceneName;
        public string name => sceneName ?? "";
    }

    public static class SceneManager
    {
        internal static readonly List<Scene> loaded = new List<Scene>();
        static Scene active;
        static int handles;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static Scene GetActiveScene() => active;

        public static void LoadScene(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => LoadSceneAsync(sceneName, mode);
        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => new AsyncOperation(() => Load(sceneName, mode));

        /// <summary>
        /// Any name loads here as an empty scene, whereas Unity logs an error and loads nothing for
        /// a scene that is not in the build.
        /// </summary>
        static void Load(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (var g in PlayerLoop.gameObjects.ToArray())
                    if (g && g.transform.parent == null && !g.keep && !g.template) g.DestroyNow();
                loaded.Clear();
            }
            var scene = new Scene { handle = ++handles, sceneName = name };
            loaded.Add(scene);
            if (mode == LoadSceneMode.Single) active = scene;
            sceneLoaded?.Invoke(scene, mode);
        }

        internal static void Reset()
        {
            loaded.Clear();
            active = default;
            sceneLoaded = null;
            AsyncOperation.pending.Clear();
        }
    }
}
