/*
 * Keeps two independent name-keyed stacks of GameObjects. In pools, Recyle moves an object to the
 * Invisible layer, detaches it and appends it under its name. Query then pops the most recently
 * added object and does not restore its layer. AddObject seeds pools through
 * GameUIUtil.AddObjToParent. GOPools is served by QueryGO, which instantiates the prefab when its
 * list is empty, and AddGO, which only stores. Neither of those changes layers or parents.
 * ReleaseAll destroys the contents of both and empties them. poolsCount mirrors pools only, as
 * "name:count" strings.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ObjectPoolManager : SimpleSingleton<ObjectPoolManager> {



    private Dictionary<string, LinkedList<GameObject>> pools = new Dictionary<string, LinkedList<GameObject>>();
    public List<string> poolsCount = new List<string>();
    private Dictionary<string, LinkedList<GameObject>> GOPools = new Dictionary<string, LinkedList<GameObject>>();
    private void updatePoolsCount()
    {
        this.poolsCount.Clear();
        // The list is rebuilt from the dictionary each time. Names whose list has been emptied
        // still appear, as "name:0".
        foreach (KeyValuePair<string, LinkedList<GameObject>> pair in this.pools)
        {
            this.poolsCount.Add(pair.Key + ":" + pair.Value.Count);
        }
    }

    /// <summary>
    /// Does nothing if a pooled object with this name exists.
    /// </summary>
    public void AddObject(GameObject go, string name)
    {
        // Only a non-empty list blocks seeding. A name whose objects have all been queried out can
        // be seeded again.
        if (this.pools.ContainsKey(name) && this.pools[name].Count > 0)
        {
            return;
        }
        GameObject item = GameUIUtil.AddObjToParent(go, null, false);
        this.Recyle(item, name);
    }
    public void ClearUpPool()
    {
        foreach (KeyValuePair<string, LinkedList<GameObject>> pair in this.pools)
        {
            List<GameObject> list = pair.Value.ToList();
        }
    }
    public GameObject Query(string name)
    {
        LinkedList<GameObject> list;
        GameObject last = null;
        if (this.pools.TryGetValue(name, out list) && list.Count > 0)
        {
            // Taking from the tail returns the most recently recycled object first.
            last = list.Last.Value;
            list.RemoveLast();
            this.updatePoolsCount();
        }
        return last;
    }

    public void Recyle(GameObject prefab, string name)
    {
        if (prefab == null)
        {
            return;
        }

        GameUIUtil.SetTransformsLayer(prefab.transform, ResourceDef.Layer_ENUM.Invisible.ToString());
        LinkedList<GameObject> list = null;
        if (this.pools.ContainsKey(name))
        {
            list = this.pools[name];
        }
        else
        {
            list = new LinkedList<GameObject>();
            this.pools.Add(name, list);
        }
        // The Contains check stops one object from being listed twice when it is recycled again.
        // The object is still re-layered and detached below.
        if ((list != null) && !list.Contains(prefab))
        {
            list.AddLast(prefab);
        }
        prefab.transform.SetParent(null);
        this.updatePoolsCount();
    }

    public GameObject QueryGO(GameObject prefab,string name)
    {
        LinkedList<GameObject> list;
        this.GOPools.TryGetValue(name, out list);
        if (list == null)
        {
            list = new LinkedList<GameObject>();
            this.GOPools.Add(name, list);
        }
        if (list.Count > 0)
        {
            // An object handed out is no longer in the list. It comes back only through AddGO.
            GameObject last = list.Last.Value;
            list.RemoveLast();
            return last;
        }
        return Object.Instantiate(prefab);
    }

    public void AddGO(GameObject go, string name)
    {
        LinkedList<GameObject> list;
        this.GOPools.TryGetValue(name, out list);
        if (list == null)
        {
            list = new LinkedList<GameObject>();
            this.GOPools.Add(name, list);
        }
        // Unlike Recyle, there is no duplicate check here. Adding the same object twice lists it
        // twice.
        list.AddLast(go);
    }

    /// <summary>
    /// Destroys the pooled objects and forgets them.
    /// </summary>
    public void ReleaseAll()
    {
        foreach (var list in pools.Values)
        {
            foreach (var go in list)
            {
                Object.Destroy(go);
            }
        }
        foreach (var list in GOPools.Values)
        {
            foreach (var go in list)
            {
                Object.Destroy(go);
            }
        }
        // Both dictionaries are emptied after the destroy calls. Unity carries out Object.Destroy
        // at the end of the frame, so the objects still exist until then.
        pools.Clear();
        GOPools.Clear();
    }
}
