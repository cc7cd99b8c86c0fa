/*
 * Caches material copies and prefab GameObjects by asset path on a singleton. Materials come in
 * bulk through the LoadMaterials coroutine, which reads ResourceDef.CACHE_MATERIAL, or one at a
 * time through getMaterialCache. Prefabs enter PrefabCacheList either at once through
 * AddPrefabCache or across frames through GetPrefabAsync, which lists a path in
 * PrefabIsLoadingList while it works so that an overlapping request skips it. A prefab flagged for
 * pooling is also registered with the ObjectPoolManager singleton under its path. The IEnumerator
 * methods do nothing until a caller iterates them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PrefabPoolManager : SimpleSingleton<PrefabPoolManager>
{
    public Dictionary<string, Material> MaterialCacheList = new Dictionary<string, Material>();
    public List<string> PrefabIsLoadingList = new List<string>();
    public Dictionary<string, CacheInfo> PrefabCacheList = new Dictionary<string, CacheInfo>();


    public delegate void LoadCallBack(int process, string asset = "");

    public struct PrefabLoadInfo
    {
        public string path;
        public bool NeedInstant;
        public bool UsePool;
        public bool NeedAsync;

        public PrefabLoadInfo(string path, bool NeedInstant = false, bool UsePool = false , bool NeedAsync =true)
        {
            this.path       = path;
            this.NeedInstant = NeedInstant;
            this.UsePool     = UsePool;
            this.NeedAsync   = NeedAsync;
        }
    }

    public IEnumerator LoadMaterials(LoadCallBack loadCallBack)
    {
        // Any cached material ends the coroutine, even one added earlier by getMaterialCache, so
        // the bulk list may then be only partly loaded.
        if (MaterialCacheList.Count > 0)
        {
            yield break;
        }
        List<string> paths = new List<string>();
        foreach (var path in ResourceDef.CACHE_MATERIAL)
        {
            paths.Add(path);
        }
        float i = 0;
        foreach (string path in paths)
        {
            AddMaterialCache(path);
            // Progress is taken before i grows, so 4 paths report 0, 25, 50 and 75, never 100; i
            // is a float, which keeps the division from truncating to 0.
            var process = (int)((i / paths.Count) * 100);
            loadCallBack(process, path);
            i++;
            yield return 0;
        }
    }

    public void AddMaterialCache(string path)
    {
        if (!MaterialCacheList.ContainsKey(path))
        {

            // The cache stores an Instantiate copy, so changes to a cached material do not alter
            // the loaded asset.
            MaterialCacheList.Add(path, Object.Instantiate(GameUIUtil.getPrefeb<Material>(path)));
        }
    }

    public Material getMaterialCache(string path)
    {
        if (MaterialCacheList.ContainsKey(path))
        {
            return MaterialCacheList[path];
        }
        AddMaterialCache(path);
        // Calls itself again to read the entry that AddMaterialCache has just added.
        return getMaterialCache(path);
    }


    /// <summary>
    /// A path that is already cached is ignored, so the usePool value from the first call stays in
    /// force.
    /// </summary>
    public void AddPrefabCache(string path, bool usePool)
    {
        if (!PrefabCacheList.ContainsKey(path))
        {
            GameObject fb = GameUIUtil.getPrefeb<GameObject>(path);
            if (fb)
            {
                CacheInfo info = new CacheInfo(usePool, fb);
                if (usePool)
                {
                    SimpleSingleton<ObjectPoolManager>.GetSingleton().AddObject(fb, path);
                }

                PrefabCacheList.Add(path, info);
            }
            else
            {
                GameUtil.LogWarning("UI", "cache ui not exist : " + path);
            }
        }
    }

    /// <summary>
    /// Returns null for any path not yet cached, including one that GetPrefabAsync is still
    /// loading.
    /// </summary>
    public GameObject getPrefabCache(string path)
    {
        if (PrefabCacheList.ContainsKey(path))
        {
            var cacheInfo = PrefabCacheList[path];
            return cacheInfo.prefab;
        }
        return null;
    }


    public IEnumerator GetPrefabAsync(string path, LoadCallBack loadingCallBack = null)
    {
        // Wraps one path as an async load with no warm-up instance and no pooling.
        return GetPrefabAsync(new PrefabLoadInfo[] { new PrefabLoadInfo(path,false,false,true) },loadingCallBack);
    }

    public IEnumerator GetPrefabAsync(PrefabLoadInfo[] loadInfo, LoadCallBack loadingCallBack = null)
    {
        int i = 0;
        foreach (var info in loadInfo)
        {
            //加载参数
            string asset     = info.path;

            bool NeedInstant = info.NeedInstant;
            bool UsePool     = info.UsePool;
            bool NeedAsync = info.NeedAsync;

            //加载进度
            if (loadingCallBack != null)
            {
                // Integer percent by item index: with 2 items, the first reports 0 and the second
                // 50, both at Start and at Finish.
                var loadingPro = i * 100 / loadInfo.Length;
                loadingCallBack(loadingPro, "Start:" + asset);
            }

            // Paths already cached or already loading still get both progress callbacks but are
            // not loaded again.
            if (!PrefabCacheList.ContainsKey(asset) && !PrefabIsLoadingList.Contains(asset))
            {
                PrefabIsLoadingList.Add(asset);
                GameObject prefab = GameUIUtil.getPrefeb<GameObject>(asset);
                if (NeedAsync)
                {
                    // The asset is already loaded at this point, so the wait only spreads the work
                    // across frames.
                    yield return 0;//等待一帧
                }
                // Only prefabs with a RectTransform get an instance, placed on the Invisible
                // layer; nothing here keeps a reference to it.
                if (NeedInstant && prefab && prefab.GetComponent<RectTransform>() != null)
                {
                    //create invisble instance
                    var inst = Object.Instantiate(prefab);
                    GameUIUtil.SetTransformsLayer(inst.transform, ResourceDef.Layer_ENUM.Invisible.ToString());
                    if (NeedAsync)
                    {
                        yield return 0;//等待一帧
                    }
                }
                // Removal and caching happen with no yield between them, so a path is always
                // listed as either loading or cached.
                PrefabIsLoadingList.Remove(asset);

                // A missing asset is not cached, as in AddPrefabCache.
                if (prefab)
                {
                    CacheInfo cacheInfo = new CacheInfo(UsePool, prefab);

                    if (UsePool)
                    {
                        SimpleSingleton<ObjectPoolManager>.GetSingleton().AddObject(prefab, asset);
                    }

                    PrefabCacheList[asset] = cacheInfo;
                }
            }

            //加载进度
            if (loadingCallBack != null)
            {
                var loadingPro = i * 100 / loadInfo.Length;
                loadingCallBack(loadingPro, "Finish:" + asset);
            }

            i++;
        }
    }

    public bool IsPrefabInLoading(string asset)
    {
        return PrefabIsLoadingList.Contains(asset);
    }

    /// <summary>
    /// Only prefab entries are cleared; cached materials and objects already given to
    /// ObjectPoolManager stay.
    /// </summary>
    public void CleanPrefabCache()
    {
        PrefabCacheList.Clear();
    }

    public class CacheInfo
    {
        public bool UsePool;
        public GameObject prefab;

        public CacheInfo(bool UsePool, GameObject prefab)
        {
            this.UsePool = UsePool;
            this.prefab = prefab;
        }

    }

    public static PrefabPoolManager getInstance()
    {
        return SimpleSingleton<PrefabPoolManager>.GetSingleton();
    }
}
