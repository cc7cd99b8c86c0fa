/*
 * Builds particle effects shaped like number meshes and shows them when the action starts. Init
 * clones effectPrefab onto each number object, points mesh-shaped emitters at that object's mesh,
 * and gathers the clones under a new EffectNode beside this object; ResetEffect then turns them
 * for a non-default facing and hides the node. ActionEnter shows the node, reparents it to the
 * main camera keeping its world pose, adds FaceToCamera and stops trigger checks.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShowLevelProcessAction : PlayerAction
{
    //特效索引
    //【特效占位初始化生成特效 得到所有粒子特效组件】
    public GameObject effectPrefab = null;
    public List<GameObject> NumberObjs = new List<GameObject>();


    //是否开始 跟随
    bool startFollowRole = false;

    List<GameObject> NumberEffs = new List<GameObject>();

    /// <summary>
    /// 加载特效
    /// </summary>
    GameObject EffectNode = null;
    public override void Init()
    {
        if (effectPrefab == null)
        {
            GameUtil.LogError("ShowLevelProcessAction", "Effect Prefab is null");
            return;
        }
        EffectNode = new GameObject("EffectNode_" + name);
        EffectNode.transform.SetParent(transform.parent);
        EffectNode.transform.eulerAngles = Vector3.one*-180;
        EffectNode.transform.position = transform.position;
        NumberEffs.Clear();
        if (NumberObjs != null && NumberObjs.Count > 0)
        {
            NumberObjs.ForEach(num => 
            {
                Mesh numMesh = num.GetComponent<MeshFilter>().mesh;
                GameObject eff = GameUIUtil.AddObjToParent(effectPrefab, num.transform, true);
                if (eff)
                {
                    List<ParticleSystem> pSyss = GameUtil.GetComponentsInChildren<ParticleSystem>(eff.transform);
                    pSyss.ForEach(p => 
                    {
                        // Only emitters whose shape type is Mesh take the number's mesh; the shape
                        // module is fetched into a local so its mesh can be assigned.
                        if (p.shape.shapeType == ParticleSystemShapeType.Mesh)
                        {
                            ParticleSystem.ShapeModule shape = p.shape;
                            shape.mesh = numMesh;
                        }
                    });
                    // Effects are moved under the shared node after setup, so enabling or hiding
                    // the node affects all of them at once.
                    eff.transform.SetParent(EffectNode.transform);
                    NumberEffs.Add(eff);
                }
            });
        }
        ResetEffect();
    }

    /// <summary>
    /// 重置 - 垂直摆放 x,y互换 z180
    /// </summary>
    public void ResetEffect()
    {
        if (transform.forward != Vector3.forward)
        {
            // When this object does not face world forward, each effect turns 90 degrees about its
            // own up axis around the middle entry, index Count/2, e.g. index 1 of 3.
            GameObject centerNode = NumberEffs[NumberEffs.Count / 2];
            NumberEffs.ForEach(n => 
            {
                n.transform.RotateAround(centerNode.transform.position,n.transform.up, 90);
            });
        }
        EffectNode.SetActive(false);
    }


    public override void ActionEnter()
    {
        EffectNode.SetActive(true);
        EffectNode.transform.SetParent(Camera.main.transform, true);
        EffectNode.AddComponent<FaceToCamera>();
        startFollowRole = true;
        isCheckTrigger = false;
    }

    public override void CustomUpdate()
    {
        if (startFollowRole && CurRoleCtrl)
        {
        }
    }
}
