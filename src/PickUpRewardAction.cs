/*
 * Handles a reward pickup. Init moves its particle systems to the Invisible layer and destroys
 * this object if the reward is a level item the user already owns. ActionEnter prepares MAX_NODE
 * zero-scaled copies of effectNode, taken from the pool or instantiated. ExcuteAction grants the
 * reward once, then waits for the animation-finish callback to start WaitForExplode.
 * WaitForExplode scatters the copies around a point above the pickup, plays the particles, and
 * sends each copy to the role with MoveOnTarget before returning it to the pool.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class PickUpRewardAction : PlayerAction
{
    /// <summary>
    /// Number of effect copies. Each copy is spaced 60 degrees around the up axis, so index 6 lands
    /// near the same direction as index 0.
    /// </summary>
    public const int MAX_NODE = 7;
    public ParticleTarget particaleTarget;
    public int rewardType = ResourceDef.NOTE_ID;
    public int value = 1;
    public Transform effectNode;
    AnimateEvent animEvent;

    public List<Transform> effectNodes;
    public List<ParticleSystem> particles;

    public override void Init()
    {
        if (!particaleTarget)
        {
            particaleTarget = GameUtil.GetComponentInChildren<ParticleTarget>(transform);
        }
        animEvent = GameUtil.GetComponentInChildren<AnimateEvent>(transform);
        if (particaleTarget)
        {
            particaleTarget.enabled = false;
        }
        particles = GameUtil.GetComponentsInChildren<ParticleSystem>(transform);
        // WaitForExplode later moves these back to this object's layer and plays them.
        particles.ForEach(c => { c.gameObject.layer = LayerMask.NameToLayer(ResourceDef.Layer_ENUM.Invisible.ToString()); });
        //如果是车车的话，检测是否已拥有相应车车
        if (GameUtil.GetItemType(rewardType) == GameConfig.ConfigAll.constants.TYPE_LEVEL_ITEM)
        {
            if (BaseObserver.GetSingleton<GameUser>() && BaseObserver.GetSingleton<GameUser>().UserInfo.GetItem(rewardType)!=null)
            {
                Destroy(gameObject);
            }
        }
    }
    public void Start()
    {

    }
    public override void ActionEnter()
    {
        base.ActionEnter();
        if (effectNode)
        {
            var name = effectNode.name;
            effectNode.gameObject.SetActive(true);
            GameUIUtil.SetTransformsLayer(effectNode, ResourceDef.Layer_ENUM.Invisible.ToString());
            effectNodes.Clear();
            for (int i = 0; i < MAX_NODE; i++)
            {
                // Pooled copies are stored under effectNode's name. When the pool returns nothing,
                // a new copy is instantiated under the same parent.
                GameObject obj = SimpleSingleton<ObjectPoolManager>.GetSingleton().Query(name);
                if (obj == null)
                {
                    obj = Instantiate(effectNode.gameObject, effectNode.parent);
                }
                Transform tinstance = obj.transform;
                tinstance.name = effectNode.name;
                tinstance.SetParent(effectNode.parent, true);
                tinstance.rotation = effectNode.rotation;
                tinstance.position = effectNode.position;
                // Zero scale keeps each copy invisible until ScaleTo grows it to 0.3.
                tinstance.localScale = Vector3.zero;
                effectNodes.Add(tinstance);
            }
        }

    }
    public override void ExcuteAction()
    {
        if (colliderUnit)
        {
            GameManager.Instance.PickUpReward(rewardType, value);
            // Clearing colliderUnit and isCheckTrigger grants the reward only once per entry.
            colliderUnit = null;
            isCheckTrigger = false;
            if (animEvent)
            {
                // The burst starts only when the animation reports it has finished; without an
                // AnimateEvent no burst is scheduled.
                animEvent.onAnimateFinish = () =>
                {
                    StartCoroutine(WaitForExplode(GameManager.Instance.Role.transform.position));
                };
            }
        }
    }
    IEnumerator WaitForExplode(Vector3 rolePos)
    {
        if (effectNode)
        {
            var targetPos = (transform.position + transform.up * 1);
            for (int i = 0; i < effectNodes.Count; i++)
            {
                float time = 0.5f;
                float distance = 5;
                var tinstance = effectNodes[i];
                tinstance.gameObject.layer = gameObject.layer;
                particles.ForEach(c => { c.gameObject.layer = gameObject.layer; c.Play(); });
                // Example: for i=2 the copy sits at 120 degrees ±30 around up, tilted 0 to 135
                // degrees around right, 5 units from the point one unit above the pickup.
                var posIndex = i * 60 + Random.Range(-30, 30);
                var hRotate = Random.Range(0f, 135f);
                var nDir = GameUtil.V3RotateAround(transform.forward, Vector3.zero, transform.up, posIndex);
                nDir = GameUtil.V3RotateAround(nDir, Vector3.zero, transform.right, hRotate);
                var indexPos = targetPos + nDir * distance;
                iTween.MoveTo(tinstance.gameObject, indexPos, time, iTween.EaseType.easeOutBack);
                iTween.ScaleTo(tinstance.gameObject, Vector3.one * 0.3F, time);
                iTween.RotateBy(tinstance.gameObject, new Vector3(Random.Range(0, 360), Random.Range(0, 360), Random.Range(0, 360)), time * 2);
                // Unity's fake-null Components make ?? unreliable here, so the check uses Unity's
                // null rule.
                var move = tinstance.GetComponent<MoveOnTarget>();
                if (!move)
                    move = tinstance.gameObject.AddComponent<MoveOnTarget>();
                // When its move ends the copy goes back to the pool under its name, but only if it
                // still exists.
                move.SetInfo(GameManager.Instance.Role, Random.Range(20f, 45f), time + Random.Range(0f, 0.5f), () =>
                {
                    if (tinstance)
                    {
                        SimpleSingleton<ObjectPoolManager>.GetSingleton().Recyle(tinstance.gameObject, tinstance.name);
                    }
                });
            }
            yield return 0;
        }
    }
}
