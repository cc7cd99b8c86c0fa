/*
 * Drives a hold-to-jump road segment. Init places a hint prefab behind the segment, and Start
 * finds the jump target with a forward raycast and sets pressTime from the segment length divided
 * by role speed. ActionEnter records where the role entered. A press within DEVIATION units of
 * that point starts timing; a press farther away turns the unit 90 degrees and ends checking. A
 * release, or leaving the trigger while still holding, runs StartJump, which judges the hold,
 * starts a DOTween DOJump toward TargetPos and reports the result through holdDelegate. Leaving
 * without a success and without a held press ends the game.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class JumpAction : BaseControlAction
{

    /// <summary>
    /// BEGIN is sent on a press with whether it was in range, and END on release with whether the
    /// hold passed.
    /// </summary>
    public enum HOLD_TYPE
    {
        NONE,
        BEGIN,
        END,
    }
    public delegate void HoldDelegate(HOLD_TYPE type, bool isCorrect);
    public delegate void JumpFinish(GameObject unit);
    public HoldDelegate holdDelegate;
    /// <summary>
    /// DEVIATION is a distance from RoleEnterPos, and DEVIATION_HOLD_TIME is how many seconds early
    /// a release may come.
    /// </summary>
    public const float DEVIATION = 4.0F;
    public const float DEVIATION_HOLD_TIME = 0.2f;
    #region Jump Hint
    const string RES_SHOW_JUMP_HINT = "RoadUtil/RoadJumpHint";
    public GameObject showUIHint;
    public GameObject BindRoadItem;
    /// <summary>
    /// 按照默认速度控制的按压按钮的长度
    /// </summary>
    public float pressTime;
    public Color OrgineColor = Color.red;
    public Color HighlightColor = Color.white;
    /// <summary>
    /// Period in seconds of one color cycle in SwitchColor.
    /// </summary>
    float SwitchPerTime = 0.3f;

    public Transform jumpTarget;
    float MaxJumpDistance;
    bool isJumpSuccess;
    #endregion

    GameObject JumpUnit = null;
    [HideInInspector]
    public float startTime;
    Vector3 startPos;
    Vector3 startAngle;
    Vector3 TargetPos;

    [HideInInspector]
    public bool isPress = false;
    Vector3 RoleEnterPos = Vector3.zero;
    Color curColor;
    float startSwitchColorTime;
    float curSwitchColorTime;
    bool isStartJump = false;
    bool isJumped = false;
    ShowUIHintAction showUIHintAction;
    /// <summary>
    /// The hint is created only when no PathGenerator.instance exists. It sits behind the segment
    /// by half its length, plus the hint's own depth, plus one unit.
    /// </summary>
    public override void Init()
    {
        if (!PathGenerator.instance)
        {
            showUIHint = GameUIUtil.setPrefebOnParent(RES_SHOW_JUMP_HINT, transform.parent, false);
            showUIHint.transform.position = transform.position - transform.forward * (transform.localScale.z * ResourceDef.BaseSize.y / 2 + showUIHint.transform.localScale.z + 1);
            showUIHint.transform.rotation = transform.rotation;
            showUIHintAction = showUIHint.GetComponent<ShowUIHintAction>();
            showUIHintAction.pressObject = this;
        }
        // These parsed colors replace whatever was set on the public fields.
        ColorUtility.TryParseHtmlString("#FCC7FFFF", out OrgineColor);
        ColorUtility.TryParseHtmlString("#EEEED4FF", out HighlightColor);
    }

    /// <summary>
    /// Sawtooth cycle: with a period of 0.3 the color is halfway to HighlightColor after 0.15 s,
    /// then snaps back to OrgineColor once the timer passes 0.3 and resets.
    /// </summary>
    public void SwitchColor()
    {
        curSwitchColorTime += Time.deltaTime;
        if (curSwitchColorTime > SwitchPerTime)
        {
            curSwitchColorTime = 0;
        }
        curColor = Color.Lerp(OrgineColor, HighlightColor, curSwitchColorTime / SwitchPerTime);
        SetRoadColor(curColor);
    }
    public void SetRoadColor(Color color)
    {
        if (BindRoadItem)
        {
            // Every Renderer under BindRoadItem is tinted. Reading .material gives each renderer
            // its own material instance.
            List<Renderer> rends = GameUtil.GetComponentsInChildren<Renderer>(BindRoadItem.transform);
            for (int i = 0; i < rends.Count; i++)
            {
                Renderer rend = rends[i];
                if (rend && rend.material)
                {
                    rend.material.color = color;
                }
            }
        }
    }
    public void Start()
    {
        if (jumpTarget == null)
        {
            RaycastHit hit = new RaycastHit();
            // Looks 100 units ahead. When the hit object's name lacks "Road", its parent is used,
            // so the target is the road object itself.
            if (Physics.Raycast(transform.position, transform.forward, out hit, 100))
            {
                if (!hit.transform.name.Contains("Road"))
                {
                    jumpTarget = hit.transform.parent;
                }
                else
                {
                    jumpTarget = hit.transform;
                }
            }
        }
        if (!PathGenerator.instance && GameManager.Instance)
        {
            // Example: with localScale.z 4, BaseSize.y 2 and speed 8, pressTime is 1 s.
            pressTime = transform.localScale.z * ResourceDef.BaseSize.y / (GameManager.Instance ? GameManager.Instance.DefaultRoleSpeed : GameManager.DEFAULT_ROLE_SPEED);
        }
        // Backs off from the target's position along its -forward by localScale.z - 1; at scale 1
        // this is the target's position. ActionEnter recomputes it on each entry.
        TargetPos = jumpTarget.position - (jumpTarget.forward) * (jumpTarget.localScale.z - 1);
        // Calculated but never read.
        MaxJumpDistance = Vector3.Distance(TargetPos, transform.position + transform.forward * transform.localScale.z);

    }

    /// <summary>
    /// Stops the role, zeroes its speed and posts game over with false.
    /// </summary>
    void JumpFaild()
    {
        CurRoleCtrl.ToStop();
        CurRoleCtrl.MoveSpeed = 0;
        NotificationCenter.DefaultCenter().PostNotification(this, NotifyEventDefine.EVENT_CB_GAME_OVER, false);
    }
    public override void ActionEnter()
    {
        // Clearing flags on entry keeps results from an earlier pass from carrying over.
        ResetFlags();
        if (colliderUnit)
        {
            RoleEnterPos = colliderUnit.transform.position;
            TargetPos = jumpTarget.position - (jumpTarget.forward) * (jumpTarget.localScale.z - 1);
        }
    }
    public override void ActionExit()
    {
        GameUtil.LogWarning(name, ("isCheckTrigger:" + isCheckTrigger) + ",isJumpSuccess:" + isJumpSuccess + ",isPress:" + isPress + ",isJumped:" + isJumped);
        // A press that is still held at exit jumps now, with its hold measured at that moment;
        // anything else without a success is a failure.
        if (!isJumpSuccess)
        {
            if (isPress && !isJumped)
            {
                StartJump();
            }
            else
            {
                JumpFaild();
            }
        }
    }
    void HoldCallBack(HOLD_TYPE type, bool isCorrect)
    {
        if (holdDelegate != null)
        {
            holdDelegate(type, isCorrect);
        }
    }
    void SetStartJump()
    {
        isStartJump = true;
    }
    /// <summary>
    /// Called both from a release in ExcuteAction and from ActionExit; setting isJumped first
    /// blocks a second call in the same pass.
    /// </summary>
    void StartJump()
    {
        isJumped = true;
        isStartJump = false;
        if (CurRoleCtrl)
        {
            CurRoleCtrl.ToJumping();
        }
        float holdTime = Time.time - startTime;
        float holdPercent = holdTime / pressTime;
        float timeDt = pressTime - holdTime;
        GameUtil.LogWarning("JumoAction", "Hold Time : " + ("timeDt=" + timeDt + ",DEVIATION_HOLD_TIME=" + DEVIATION_HOLD_TIME));
        // Success is one-sided: releasing early by up to 0.2 s or any time late passes. For
        // example, with pressTime 2, a release at 1.85 s passes and a release at 1.7 s fails.
        // A release with no accepted press fails.
        if (isPress && timeDt <= DEVIATION_HOLD_TIME)
        {
            //Jump
            isJumpSuccess = true;
            // holdPercent is used only to turn the END callback into true or false.
            holdPercent = 1;
        }
        else
        {
            holdPercent = 0.5f;
        }

        // The tween runs only when a press was accepted during this check. An unaccepted release
        // only resets the color and reports END as false.
        if (isCheckTrigger && isPress)
        {
            JumpUnit = colliderUnit;
            startPos = JumpUnit.transform.position;
            startAngle = JumpUnit.transform.eulerAngles;
            // Flight time is the straight-line distance to TargetPos divided by role speed.
            float time = Vector3.Distance(JumpUnit.transform.position, TargetPos) / (!GameManager.Instance ? GameManager.DEFAULT_ROLE_SPEED : GameManager.Instance.DefaultRoleSpeed);
            StartCoroutine(WaitForJump(TargetPos, time));
            isPress = false;
        }
        CancelInvoke();
        SetRoadColor(OrgineColor);
        HoldCallBack(HOLD_TYPE.END, holdPercent == 1);
        isCheckTrigger = false;
    }
    public override void ExcuteAction()
    {
        if (colliderUnit == null)
        {
            return;
        }
        // Example: entry at z=0. A press at z=3 is within DEVIATION 4 and starts timing, while a
        // press at z=5 is rejected and ends checking.
        if (IsMouseDown() && !isPress)
        {
            if (isCheckTrigger)
            {
                if (CurRoleCtrl)
                {
                    CurRoleCtrl.ToJump();
                }
                float dis = Vector3.Distance(colliderUnit.transform.position, RoleEnterPos);
                if (dis <= DEVIATION)
                {
                    startTime = Time.time;
                    isPress = true;
                    HoldCallBack(HOLD_TYPE.BEGIN, true);
                }
                else
                {
                    HoldCallBack(HOLD_TYPE.BEGIN, false);
                    if (colliderUnit)
                    {
                        colliderUnit.transform.Rotate(colliderUnit.transform.up, 90);
                    }
                    isCheckTrigger = false;
                }
            }
            Debug.Log("JumpAction,Start");
        }
        // isJumped keeps a release after an exit-triggered jump from running StartJump again.
        if (IsMouseUp() && !isJumped)
        {
            StartJump();
        }
    }
    public override void CustomUpdate()
    {
        base.CustomUpdate();
        // Runs every frame. showUIHintAction exists only when Init made the hint, and a press
        // while the hint's trigger is active ends the game.
        if (showUIHintAction && showUIHintAction.isCheckTrigger && IsMouseDown())
        {
            JumpFaild();
        }
    }
    IEnumerator WaitForJump(Vector3 targetPos, float time)
    {
        GameUtil.LogWarning(name, ("WaitForJump############"));
        // A failed jump lands 5 units short along the unit's forward and 2 units lower.
        var tarPos = !isJumpSuccess ? (targetPos - JumpUnit.transform.forward * 5F - JumpUnit.transform.up * 2F) : targetPos;
        // Any tilt of the unit's up away from world up gives -1, which makes the jump height
        // negative. An upright unit at y=0 gets height 4.
        var dir = Vector3.Angle(JumpUnit.transform.up, Vector3.up) > 0 ? -1 : 1;
        CurRoleCtrl.ShowHideTail(false);
        // One linear jump. The tail is hidden during it, and on completion the tail is shown again
        // and JumpUnit is cleared.
        var tween = JumpUnit.transform.DOJump(tarPos, (JumpUnit.transform.position.y + 4F) * dir, 1, time).SetEase(Ease.Linear)
        .OnComplete(() =>
        {
            CurRoleCtrl.ShowHideTail(true);
            JumpUnit = null;
        });
        yield return 0;
    }
    void ResetFlags()
    {
        isJumpSuccess = false;
        isPress = false;
        isJumped = false;
        isStartJump = false;
    }
    public override void ResetAction()
    {
        base.ResetAction();
        ResetFlags();

    }

}
