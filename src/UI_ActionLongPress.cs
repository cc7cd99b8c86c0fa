/*
 * Drives the long-press prompt for a JumpAction. SetInfo resets the flags, hooks HandleHold into
 * the action, sizes the hold bar from role speed and press time, offsets the selector and bar, and
 * tweens them back to their start positions; the selector tween names StartCheck. After checking
 * starts, Update moves the selector while the action's trigger is active, and CheckOver runs once
 * after a failure or after a successful press whose trigger has ended, closing the widget when the
 * animation finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// 长按UI
/// </summary>
public class UI_ActionLongPress : IUIWidget {

    JumpAction action;

    enum ANIM_PARAMS {
        success,
        fail,
        awake,
        finish,
    }

    enum TAG_LIST {
        ActionBtn,
        ActionHint,
        BarGroup,
        Selector,
        NodeRing,
    }

    /// <summary>
    /// Press time plus 0.1, used only to size the hold bar in SetInfo.
    /// </summary>
    public float _totalPressTime;

    private Vector3 selectorInitPos; // 选择器初始位置
    private Vector3 holdBarInitPos;// 长按条的初始位置
    private RectTransform selectorNode;
    private RectTransform holdBar;
    private RectTransform noteRing;
    private float Speed;    // 角色移动速度
    public Text textHint;
    private Animator anim;
    private bool isStartCheck = false;
    bool isPressSuccess = false;
    bool isCheckFailed = false;

    bool isOver = false;

    public override bool IsDialogPanel() {
        return true;
    }

    void Awake() {
        Install(typeof(TAG_LIST));
        anim = GetComponent<Animator>();

        textHint = GetChildComponent<Text>(TAG_LIST.ActionHint.ToString());

        selectorNode = GetChildComponent<RectTransform>(TAG_LIST.Selector.ToString());
        holdBar = GetChildComponent<RectTransform>(TAG_LIST.BarGroup.ToString());
        noteRing = GetChildComponent<RectTransform>(TAG_LIST.NodeRing.ToString());

        // Recorded once so that every SetInfo call can put the selector and bar back to the same
        // start.
        selectorInitPos = selectorNode.position;
        holdBarInitPos = holdBar.position;

        NotificationCenter.DefaultCenter().AddObserver(this, NotifyEventDefine.EVENT_CB_GAME_OVER);
    }

    void GameOver(Notification notify) {
        // Awake registers this object for the game-over notification; it closes without waiting
        // for an animation.
        CloseSelf();
    }

    void OnDestroy() {
        if (action) {
            // Detaches HandleHold so the action no longer calls into a destroyed widget.
            action.holdDelegate = null;
        }
    }

    public void SetInfo(JumpAction pAction) {
        isOver = false;
        isPressSuccess = false;
        isCheckFailed = false;
        isStartCheck = false;

        action = pAction;

        action.holdDelegate = HandleHold;

        if (GameManager.Instance)
            Speed = GameManager.Instance.DefaultRoleSpeed * WORLD_TO_SCREEN_DT;//找到角色通过初始跑速度计算速度
        else {
            Speed = GameManager.DEFAULT_ROLE_SPEED * WORLD_TO_SCREEN_DT;
        }
        // Example: a pressTime of 1 gives 1.1.
        _totalPressTime = action.pressTime + 0.1f; //长按时间加上玩家反应时间

        selectorNode.position = selectorInitPos;
        holdBar.position = holdBarInitPos;

        anim.SetTrigger(ANIM_PARAMS.awake.ToString());
        // Example: with Speed 500 and _totalPressTime 1.1 the bar is 500 × 1.1 + 61 = 611 wide.
        float barWidth = Speed * _totalPressTime + 61;//长按bar的长度   61是长按bar伸出去的长度

        holdBar.sizeDelta = new Vector2(barWidth, holdBar.sizeDelta.y);

        // The lead-in distance scales with the hint object's z scale, plus 0.75, converted to
        // screen units.
        var delayDistance = (action.showUIHint.transform.localScale.z * ResourceDef.BaseSize.y + 0.75f) * WORLD_TO_SCREEN_DT;
        //选择栏移动的距离
        selectorNode.Translate(-delayDistance, 0, 0);

        //holdBar移动的距离
        holdBar.Translate(delayDistance, 0, 0);

        // 选择器由偏离的位置移动到开始位置
        iTween.MoveTo(selectorNode.gameObject, this.selectorInitPos, delayDistance / Speed, "StartCheck", this.gameObject, iTween.EaseType.linear);
        // 长按区域由偏离的位置移动至开始位置
        iTween.MoveTo(holdBar.gameObject, this.holdBarInitPos, delayDistance / Speed, iTween.EaseType.linear);
        // The ring starts at three times its size and shrinks to 1 over the same delayDistance /
        // Speed as the two moves, so all three finish together.
        noteRing.transform.localScale = Vector3.one * 3;
        iTween.ScaleTo(noteRing.gameObject, Vector3.one, delayDistance / Speed, iTween.EaseType.linear);

    }
    /// <summary>
    /// 判断是否可以检查按下键
    /// </summary>
    void StartCheck() {
        // Named in the selector MoveTo in SetInfo together with this gameObject; until this flag
        // is set, Update returns at once.
        isStartCheck = true;
    }
    /// <summary>
    /// 处理按下事件
    /// </summary>
    /// <param name="type"></param>
    /// <param name="isCorrect"></param>
    void HandleHold(JumpAction.HOLD_TYPE type, bool isCorrect) {
        GameUtil.LogWarning(typeof(UI_ActionLongPress).Name, "HandleHold:" + type + "," + isCorrect);
  
        // After a failure, every later hold event is ignored.
        if (isCheckFailed) {
            return;
        }
       
        if (type == JumpAction.HOLD_TYPE.BEGIN) {
            isPressSuccess = isCorrect;
            // On a correct press the bar loses the distance the selector has already moved past
            // its start; if the selector is 20 units along, 611 becomes 591.
            if (isPressSuccess) {
                //当按下键的时候，最后剩余进度条的长度为选择栏当前坐标减去选择栏初始坐标
                holdBar.sizeDelta -= new Vector2(selectorNode.position.x - this.selectorInitPos.x, 0);
                UpdateRolePos();
            }
        }
        if (type == JumpAction.HOLD_TYPE.END) {
            //do nothing
        }
        // Fires for both BEGIN and END events, choosing success or fail only from isCorrect.
        anim.SetTrigger(!isCorrect ? ANIM_PARAMS.fail.ToString() : ANIM_PARAMS.success.ToString());

        //游戏结束不能转换成功动画
        if (!isCorrect) {
            // Latches the failure, which stops selector movement and makes Update call CheckOver.
            isCheckFailed = true;
        }
    }

    /// <summary>
    /// Moves the selector by Speed × deltaTime (500 × 0.02 = 10 units); after a successful press
    /// the bar follows the selector's x and shrinks by the same step, and once its width is no
    /// longer positive it is clamped to 0.
    /// </summary>
    void UpdateRolePos() {
        // 每帧移动的距离   选择器上的  箭头动
        var dis = Speed * Time.deltaTime;
        selectorNode.Translate(dis, 0, 0);
        if (isPressSuccess) {
            //选择器移动
            holdBar.position = new Vector3(selectorNode.position.x, holdBar.position.y, holdBar.position.z);
            if (holdBar.rect.width > 0)       //进度条宽度大于0时候     长度消长
            {
                holdBar.sizeDelta -= new Vector2(dis, 0);
            }
            else    //进度条宽度小于0
            {
                holdBar.sizeDelta = new Vector2(0, holdBar.sizeDelta.y);
            }

        }
    }

    void Update() {
        if (!isStartCheck) {
            return;
        }
        if (action != null && isStartCheck) {
            if (!isCheckFailed) {
                // The selector moves only while the action reports its trigger as active.
                if (action.isCheckTrigger) {
                    UpdateRolePos();
                }
            }
            // Reads as isCheckFailed || (isPressSuccess && !isCheckTrigger), because && binds
            // tighter than ||; isOver keeps the failure path from calling CheckOver again.
            if (isCheckFailed || isPressSuccess && !action.isCheckTrigger) {
                if (!isOver)
                    CheckOver();
            }
        }

    }

    public void CheckOver() {
        if (isCheckFailed) {
            // Only the failure branch sets isOver; the success branch instead sets action to null,
            // which stops Update's action check.
            isOver = true;

            var animEvent = GetComponent<AnimateEvent>();
            // No trigger is set here; the fail trigger was already fired by HandleHold.
            animEvent.onAnimateFinish = () =>
            {
                CloseSelf();
            };
        }
        else {
            action = null;

            anim.SetTrigger(ANIM_PARAMS.finish.ToString());

            var animEvent = GetComponent<AnimateEvent>();
            animEvent.onAnimateFinish = () =>
            {
                CloseSelf();
            };
        }

    }
}
