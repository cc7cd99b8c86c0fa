/*
 * Drives the quick-press prompt for a QuickPressAction. SetInfo subscribes to the action's press
 * events, rebuilds one node per timeArray entry spaced by z, offsets the node group and selector,
 * and starts WaitForAction. Update scrolls the node group left at role speed until a failure. Each
 * correct press removes the front node. WaitForAction waits for a failure or action.IsPressSuccess
 * and then closes the widget when the animation finishes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// 快速按UI  use
/// </summary>
public class UI_ActionQuickPress : IUIWidget {
    enum ANIM_PARAMS {
        success,
        fail,
        awake,
    }

    enum TAG_LIST {
        NodeItem,
        Selector,
        BarGroup,
    }

    Animator anim;
    GameSimpleBar processBar;
    private Vector3 selectorInitPos; // 选择器初始位置
    private Transform selectorNode;

    private bool isStartCheck = false;

    bool isCheckFail = false;
    QuickPressAction action;
    private float Speed; // 角色移动速度
    Transform nodeGroup;
    List<GameObject> nodeList = new List<GameObject>();
    Vector3 initNodeGroupPos = Vector3.zero;

    void Awake() {
        Install(typeof(TAG_LIST));
        anim = GetComponent<Animator>();
        nodeGroup = GetChildComponent<Transform>(TAG_LIST.BarGroup.ToString());
        initNodeGroupPos = nodeGroup.position;

        selectorNode = GetChildComponent<Transform>(TAG_LIST.Selector.ToString());
        selectorInitPos = selectorNode.position;

        NotificationCenter.DefaultCenter().AddObserver(this, NotifyEventDefine.EVENT_CB_GAME_OVER);
    }

    void GameOver(Notification notify) {
        CloseSelf();
    }

    public override bool IsDialogPanel() {
        return true;
    }

    public void SetInfo(QuickPressAction pAction) {
        action = pAction;
        anim.SetTrigger(ANIM_PARAMS.awake.ToString());

        // Added with +=, so it joins any existing handlers; OnDestroy and WaitForAction clear the
        // delegate entirely.
        action.pressDelegate += isCorrect => {
            if (isCorrect) {
                anim.SetTrigger(ANIM_PARAMS.success.ToString());
                if (nodeList.Count > 0) {
                    // Nodes are removed front first. Each is reparented to this widget so it stops
                    // scrolling with the group and is destroyed after the same 0.3 s as its scale
                    // tween.
                    var curNode = nodeList[0];
                    iTween.ScaleTo(curNode, Vector3.one * 1.5f, 0.3f);
                    curNode.GetComponent<Animator>().enabled = true;
                    nodeList.RemoveAt(0);
					curNode.transform.SetParent(this.transform);
                    Destroy(curNode.gameObject, 0.3f);
                }
            }
            else {
                isCheckFail = true;
            }
        };

		// Destroys nodes left over from an earlier SetInfo before the list is rebuilt.
		if (nodeList != null && nodeList.Count > 0)
		{
			nodeList.ForEach(c => 
			{
				DestroyObject(c);
			});
		}

        nodeList.Clear();
        isStartCheck = true;
        isCheckFail = false;
        Transform itemPrefeb = GetChildComponent<Transform>(TAG_LIST.NodeItem.ToString());
        // The NodeItem child serves only as a hidden template; the visible nodes are copies of it.
        Show(itemPrefeb.gameObject, false);

        nodeGroup.position = initNodeGroupPos;
        selectorNode.position = selectorInitPos;

        // Requires at least one entry. Example: z values 10, 10.5 and 11 place nodes at offsets 0,
        // 0.5 and 1, times WORLD_TO_SCREEN_DT.
        var first = action.timeArray[0];
        for (int i = 0; i < action.timeArray.Count; i++) {
            var item = action.timeArray[i];
            var node = GameUIUtil.AddObjToParent(itemPrefeb.gameObject, nodeGroup, true);
            node.transform.Translate((item.z - first.z) * WORLD_TO_SCREEN_DT, 0, 0);
            nodeList.Add(node);
        }
        // The lead-in distance adds the hint object's scaled size, 1.5 and the first entry's z,
        // then converts to screen units.
        var distance = (action.showUIHint.transform.localScale.z * ResourceDef.BaseSize.y + 1.5f + first.z) * WORLD_TO_SCREEN_DT;
        nodeGroup.Translate(distance, 0, 0);
        if (GameManager.Instance)
            Speed = GameManager.Instance.DefaultRoleSpeed * WORLD_TO_SCREEN_DT;  //找到角色 通过自身速度计算     
        else {
            Speed = GameManager.DEFAULT_ROLE_SPEED * WORLD_TO_SCREEN_DT;
        }
        // The selector starts distance − 61 to the left and tweens back to its start over distance
        // / Speed.
        selectorNode.Translate(-distance + 61, 0, 0);
        iTween.MoveTo(selectorNode.gameObject, this.selectorInitPos, distance / Speed, iTween.EaseType.linear);

        StartCoroutine(WaitForAction());
    }
    void OnDestroy() {
        if (action) {
            action.pressDelegate = null;
        }
    }
    public void Update() {
        if (!isStartCheck) {
            return;
        }
        if (action == null) {
            return;
        }
        if (nodeGroup && !isCheckFail) {
            // Scrolling stops as soon as a press fails.
            nodeGroup.Translate(-Speed * Time.deltaTime, 0, 0);
        }
    }
    /// <summary>
    /// 快速按  动画等待时间
    /// </summary>
    IEnumerator WaitForAction() {
        // Resumes on the first frame where either a press has failed or the action reports
        // success.
        yield return new WaitUntil(() => { return isCheckFail || action.IsPressSuccess; });

        AnimateEvent animEvent = GetComponent<AnimateEvent>();
        if (isCheckFail) {
            anim.SetTrigger(ANIM_PARAMS.fail.ToString());
        }

        // Without an AnimateEvent on this object, the widget does not close from here.
        if (animEvent) {
            animEvent.onAnimateFinish = () =>
            {
                action.pressDelegate = null;
                CloseSelf();
            };
        }
        yield return 0;
    }
}
