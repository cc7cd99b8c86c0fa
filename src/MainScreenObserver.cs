/*
 * Caches materials and prefabs by resource path for the main screen, and exposes this observer
 * through the global plugin. LoadMaterials fills the material cache from
 * ResourceDef.CACHE_MATERIAL over several frames, and getMaterialCache loads a material itself on
 * a miss. Prefabs are added by AddPrefabCache or GetPrefabAsync and read with getPrefabCache,
 * which never loads anything.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using renrivel;

public class MainScreenObserver : BaseObserver
{
	public delegate void MainScreenLoadCallBack(int process);

	public Dictionary<string, Material> MaterialCacheList = new Dictionary<string, Material>();
	public List<string> PrefabIsLoadingList = new List<string>();
	public Dictionary<string, GameObject> PrefabCacheList = new Dictionary<string, GameObject>();

	public Dictionary<string, GameObject> mainTabList = new Dictionary<string, GameObject>();

	void Start () {
	}

	public IEnumerator LoadMaterials(MainScreenLoadCallBack loadCallBack)
	{
		// If any material is already cached, the coroutine ends at once, so a later call adds
		// nothing.
		if (MaterialCacheList.Count > 0)
		{
			yield break;
		}

		List<string> paths = new List<string>();

		foreach (string path in ResourceDef.CACHE_MATERIAL)
		{
			paths.Add(path);
		}
		float i = 0;
		foreach (string path in paths)
		{
			AddMaterialCache(path);
			// Progress is computed before i grows, so with 4 paths the callback gets 0, 25, 50 and
			// 75, never 100.
			int process = (int)((i / paths.Count) * 100);
			loadCallBack(process);
			i++;
			yield return 0;
		}
	}

    public void AddMaterialCache(string path)
    {
        if (!MaterialCacheList.ContainsKey(path))
        {
            // The cache stores a copy made by Instantiate, so changes to it do not reach the
            // loaded asset.
            MaterialCacheList.Add(path, Instantiate(GameUIUtil.getPrefeb<Material>(path)));
        }
    }

    public Material getMaterialCache(string path)
    {
        if (MaterialCacheList.ContainsKey(path))
        {
            return MaterialCacheList[path];
        }

        // After the add, the recursive call finds the key and returns it.
        AddMaterialCache(path);

        return getMaterialCache(path);
    }

    public void AddPrefabCache(string path)
    {
        if (!PrefabCacheList.ContainsKey(path))
        {
            GameObject prefab = GameUIUtil.getPrefeb<GameObject>(path);
            // A missing prefab is only logged, so getPrefabCache keeps returning null for that
            // path.
            if (prefab)
			{
				PrefabCacheList.Add(path,prefab);
			}
            else
			{
				GameUtil.LogWarning("UI","cache ui not exist : " + path);
			}
        }
    }

    public GameObject getPrefabCache(string path)
    {
        if (PrefabCacheList.ContainsKey(path))
        {
            return PrefabCacheList[path];
        }
        return null;
    }

	public IEnumerator GetPrefabAsync(string[] assets, bool NeedInstant = false)
    {
			foreach(var asset in assets)
			{
				if (!PrefabCacheList.ContainsKey(asset)
				    &&!PrefabIsLoadingList.Contains(asset))
				{
        			// Marking the path as loading makes other running calls skip it instead of
        			// requesting it again.
        			PrefabIsLoadingList.Add(asset);
					var request = GameUIUtil.getPrefebAsync(asset);
			        while (!request.IsDone())
			        {
						yield return 0;
			        }
        			PrefabIsLoadingList.Remove(asset);
					PrefabCacheList[asset] = request.GetAsset<GameObject>();

					// The prefab is instantiated for one frame and then destroyed, while the
					// cached entry stays.
					if (NeedInstant)
					{
						GameObject prefab = Instantiate(PrefabCacheList[asset]);
						yield return 0;
           			 	Destroy(prefab);
					}
				}
			}
    }

    public void CleanPrefabCache()
    {
        PrefabCacheList.Clear();
    }

    public static MainScreenObserver getInstance()
    {
        var game_plugin =  ScriptableSingleton<GameEngine>.GetSingleton().QueryPlugin<IGlobalPlugin>();
        // Returns null when no IGlobalPlugin is found.
        if(game_plugin) return game_plugin.QueryObserver<MainScreenObserver>(typeof(MainScreenObserver).Name);
        return null;
    }
}
