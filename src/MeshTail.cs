/*
 * Leaves a trail of pooled mesh pieces behind this object as it moves: one piece for each
 * tailItemLength covered, and a turn piece when a role-turn notification arrives. TailAwake moves
 * the prefab objects to an invisible layer and renames them. Each spawned piece copies its
 * prefab's world pose, becomes a root object on the trail layer, and returns to the
 * ObjectPoolManager after tailliftTime. lastPosition is the point distance is measured from. It is
 * reset whenever a piece spawns, and whenever the tail starts, is enabled or is disabled.
 */
using UnityEngine;
using System.Collections.Generic;
public class MeshTail : BaseTail {
    const string TailModelName = "TailModel_";
    const string TurnLeftName = "TurnLeftModel_";
    const string TurnRightName = "TurnRightModel_";
    public bool isRandom = false;
    public List<GameObject> tailPrefabs = new List<GameObject>();
    public List<GameObject> turnLeftPrefabs = new List<GameObject>();
    public List<GameObject> turnRightPrefabs = new List<GameObject>();
    public float tailItemLength = 2f;
    public float tailliftTime = 1.5f;
    public List<GameObject> tails = new List<GameObject>();

    Vector3 lastPosition = Vector3.zero;
    float turnAngle = 0;
    int itemIndex = 0;

    public override void TailAwake()
    {
        for (int i = 0; i < tailPrefabs.Count; i++)
        {
            GameObject prefab = tailPrefabs[i];
            GameUIUtil.SetTransformsLayer(prefab.transform, ResourceDef.Layer_ENUM.Invisible.ToString());
            // The new name is also the pool key, and the prefix from this object's name keeps each
            // tail's pools apart.
            prefab.name = this.name + TailModelName + i.ToString();
        }
        for (int i = 0; i < turnLeftPrefabs.Count; i++)
        {
            GameObject prefab = turnLeftPrefabs[i];
            GameUIUtil.SetTransformsLayer(prefab.transform, ResourceDef.Layer_ENUM.Invisible.ToString());
            prefab.name = this.name + TurnLeftName + i.ToString();
        }
        for (int i = 0; i < turnRightPrefabs.Count; i++)
        {
            GameObject prefab = turnRightPrefabs[i];
            GameUIUtil.SetTransformsLayer(prefab.transform, ResourceDef.Layer_ENUM.Invisible.ToString());
            prefab.name = this.name + TurnRightName + i.ToString();
        }
        lastPosition = this.transform.position;
        NotificationCenter.DefaultCenter().AddObserver(this, NotifyEventDefine.EVENT_CB_ROLE_ACTION_TURN);
    }

    void onRoleTurn(System.Object data)
    {
        // The notification data is unboxed straight to float, so the posted turn value must be a
        // boxed float.
        turnAngle = (float)(data as Notification).data;
    }
    public override void TailStart()
    {
        lastPosition = this.transform.position;
    }
    public override void TailEnable()
    {
        // Resetting here means distance moved while disabled is never turned into a burst of
        // pieces.
        lastPosition = this.transform.position;
    }
    public override void TailDisable()
    {
        lastPosition = this.transform.position;
    }
    public override void TailUpdate()
    {
        // A right turn (positive angle) uses a turnRight piece, a left turn a turnLeft piece; the
        // list used must not be empty or Random.Range yields an index that is out of range.
        if (turnAngle != 0)
        {
            List<GameObject> turnPrefabs = turnAngle > 0 ? turnRightPrefabs : turnLeftPrefabs;
            GameObject prefab = turnPrefabs[Random.Range(0, turnPrefabs.Count)];
            GenTailItem(prefab);
            // A turn frame places only the turn piece, and the reset of lastPosition in
            // GenTailItem drops the distance covered in that frame.
            turnAngle = 0;
            return;
        }

        float dist = Vector3.Distance(lastPosition, this.transform.position);
        if (tailPrefabs.Count > 0 && dist >= tailItemLength)
        {
            // Several lengths covered in one frame give several pieces: a distance of 5 with a
            // length of 2 gives 2 pieces, the second moved 2 units backward, and the leftover 1 is
            // dropped when lastPosition resets.
            int count = (int)(dist / tailItemLength);
            for (int i = 0; i < count; i++)
            {
                GameObject prefab = null;
                if (isRandom)
                {
                    prefab = tailPrefabs[Random.Range(0, tailPrefabs.Count)];
                }
                else
                {
                    // In order mode, itemIndex cycles through the list, so with 3 prefabs the
                    // pieces use 0, 1, 2, 0 and so on.
                    prefab = tailPrefabs[(itemIndex++) % tailPrefabs.Count];
                }
                Transform tail = GenTailItem(prefab);
                if (i > 0)
                {
                    tail.Translate(-tail.transform.forward * i * tailItemLength, Space.World);
                }
            }
        }
    }

    Transform GenTailItem(GameObject prefab)
    {
        string modelName = prefab.name;
        // A pooled object stored under the prefab's name is reused if one exists; otherwise a new
        // copy is created under this object's parent.
        GameObject tail = SimpleSingleton<ObjectPoolManager>.GetSingleton().Query(modelName);
        if (tail == null)
        {
            tail = GameUIUtil.AddObjToParent(prefab, this.transform.parent);
        }
        if (tail.transform.parent != transform.parent)
        {
            tail.transform.SetParent(transform.parent, true);
        }
        tail.transform.position = prefab.transform.position;
        tail.transform.rotation = prefab.transform.rotation;
        GameUIUtil.SetTransformsLayer(tail.transform, ResourceDef.Layer_ENUM.runManTail.ToString());
        tail.transform.SetParent(null, true);
        lastPosition = this.transform.position;

        // The name uses the live count, so names can repeat after pieces have been removed.
        tail.name = "MeshTail_" + tails.Count;
        tails.Add(tail);
        // When its lifetime ends, the piece leaves the list and goes back to the pool under its
        // prefab's name, not under its MeshTail_ name.
        AutoHideObject.SetAutoHide(tail, tailliftTime, delegate ()
        {
            tails.Remove(tail);
            RecyleTail(modelName, tail);
        });
        return tail.transform;
    }
    public void ClearAllTail()
    {
        TailDestroy();
    }
    void RecyleTail(string modelName, GameObject tail)
    {
        SimpleSingleton<ObjectPoolManager>.GetSingleton().Recyle(tail, modelName);
    }

    public override void TailDestroy()
    {
        // Entries Unity reports as null are dropped first; the rest are destroyed rather than
        // pooled, and then ReleaseAll is called on the shared pool.
        tails.RemoveAll(t => t == null);
        tails.ForEach(t => Destroy(t));
        tails.Clear();
        SimpleSingleton<ObjectPoolManager>.GetSingleton().ReleaseAll();
    }
}
