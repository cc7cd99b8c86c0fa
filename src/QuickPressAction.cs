/*
 * Runs a timed press sequence along a block. Each entry in timeArray is a press point whose z is a
 * distance along the block, and ExcuteAction turns the gap to the next point into a wait time at
 * the role speed, minus time already lost, then starts WaitForPress to judge one press. A press
 * close enough to that time lights the matching hint effect, reports true through pressDelegate
 * and advances pressCount. A miss reports false, stops movement, drops the unit and restores
 * gravity. While a unit is attached, CustomUpdate moves the block, the unit, loose hint UIs and
 * BindObject together along TargetDirect; ActionEnter must run first so flags, direction and
 * MOVE_SPEED are set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using DG.Tweening;

public class QuickPressAction : BaseControlAction
{
    [Header("快速按")]
    public DIRECTION MoveDirect = QuickPressAction.DIRECTION.NONE;

    public float MoveDistance = 0;

    #region old time
    /// <summary>
    /// Start overwrites this with the distance the role covers in 0.175 seconds, e.g. a role speed
    /// of 10 gives 1.75.
    /// </summary>
    public static float DEVIATION = 2f;

    /// <summary>
    /// WaitForPress keeps listening until leftTime passes minus this value, so a press up to 0.35
    /// seconds late still ends the loop, though only presses within 0.175 seconds count as correct.
    /// </summary>
    public const float DEVIATION_TIME = 0.35f;
    #endregion

    /// <summary>
    /// 路途上的UI提示
    /// </summary>
    [Tooltip("显示字符用于调试,非动态更新")]
    public TextMesh DT;
    /// <summary>
    /// 按键的UI提示
    /// </summary>
    public GameObject keyPressHint = null;
    /// <summary>
    /// 指引资源挂载点 - 用于一些非砖块的路径指引 如 角色动作
    /// </summary>
    public GameObject RoadHintRoot;
    /// <summary>
    /// 绑定的物体 如地面 会随着更新而移动
    /// </summary>
    public GameObject BindObject;
    /// <summary>
    /// 当前处理的角色 在MoveAction运行中时有效
    /// </summary>
    protected GameObject handleUnit = null;

    //动画指引
    public GameObject showUIHint = null;

    /// <summary>
    /// Not serialized, so any inspector value is dropped; ActionEnter computes it while totalLength
    /// is still 0.
    /// </summary>
    [System.NonSerialized]
    public float MOVE_SPEED = 15;
    public Vector3 TargetPos = Vector3.zero;
    public Vector3 TargetDirect = Vector3.up;
    /// <summary>
    /// Zero means not yet computed; once ActionEnter fills it, MOVE_SPEED is not recomputed on
    /// later entries.
    /// </summary>
    public float totalLength = 0;

    #region hint ui 是根据建立生成 所以存储了下面参数
    /// <summary>
    /// Press points; after ResetPosition each holds the start x and y, with z being the distance
    /// along the block's forward axis from the start.
    /// </summary>
    public List<Vector3> timeArray = new List<Vector3>();
    public List<float> pointTimeArray = new List<float>();
    public List<GameObject> hintUIs = new List<GameObject>();

    //特效相关
    public List<GameObject> hintEffects = new List<GameObject>();
    public List<PathNodeInfo> hintNodeInits = new List<PathNodeInfo>();
    public float showHintTime = 0.3f;
    #endregion

    public enum DIRECTION
    {
        NONE = 0,
        //倾斜板砖将角色抬升时
        UP = 1,
        /// <summary>
        /// 角色的前方 用作在地砖上作功
        /// </summary>
        //地砖按键后沿着Z轴方向移动
        FORWARD = 2,
        RIGHT = 3
    }

    public UnityFsm Fsm;

    public MOVE_STATUS MoveStatus;

    public enum MOVE_STATUS
    {
        NONE,
        UP,
        DOWN,
    }

    /// <summary>
    /// Index of the next press point to judge; IsPressSuccess holds once it reaches the number of
    /// points.
    /// </summary>
    private int pressCount = 0;
    public delegate void PressDelegate(bool isCorrect);
    public PressDelegate pressDelegate;

    /// <summary>
    /// Negative means no wait is running; ExcuteAction starts a check only then, and WaitForPress
    /// sets it back to -1 when done.
    /// </summary>
    public float CurWaitTime = -1;

    /// <summary>
    /// Set on each correct press to the seconds since ActionEnter, so ExcuteAction can tell how
    /// late the role is against the press schedule.
    /// </summary>
    protected float RoleRunTime;
    protected float RoleRunStartTime;

    //是否正在检查
    bool isChecking = false;

    bool isKeyPress = false;
    /// <summary>
    /// Without a PathGenerator instance, a show-hint prefab is spawned beside this block with its z
    /// scale stretched to the distance covered in showHintTime, e.g. 0.3 seconds at speed 10 gives
    /// 3.
    /// </summary>
    public override void Init()
    {
        AppMain.ClearConsole();

        if (RoadHintRoot == null)
        {
            RoadHintRoot = GameObject.Find("RoadHint");
        }

        if (!PathGenerator.instance)
        {
            showUIHint = GameUIUtil.setPrefebOnParent(ResourceDef.RES_SHOW_QUICK_PRESS_HINT, transform.parent, false);
            if (GameManager.Instance)
            {
                showUIHint.transform.localScale = new Vector3(showUIHint.transform.localScale.x, showUIHint.transform.localScale.y, showHintTime * GameManager.Instance.DefaultRoleSpeed);
            }
            else
            {
                showUIHint.transform.localScale = new Vector3(showUIHint.transform.localScale.x, showUIHint.transform.localScale.y, showHintTime * GameManager.DEFAULT_ROLE_SPEED);
            }
            // Sets the hint back along minus forward by this block's z scale plus the hint's z
            // scale plus one unit, so it sits clear of the block on the approach side.
            showUIHint.transform.position = transform.position - transform.forward * (transform.localScale.z + showUIHint.transform.localScale.z + 1);
            showUIHint.transform.rotation = transform.rotation;
            var script = showUIHint.GetComponent<ShowUIHintAction>();
            script.pressObject = this;
        }

        DT = transform.GetComponentInChildren<TextMesh>();
        CurWaitTime = -1;
    }
    void Start()
    {
        ResetHintUI();

        if (!PathGenerator.instance)
        {
            InitHintEffect();
        }

        // Speed comes from the GameManager instance when present, otherwise from the default
        // constant, matching the other speed lookups here.
        DEVIATION = 0.175f * (GameManager.Instance ? GameManager.Instance.DefaultRoleSpeed : GameManager.DEFAULT_ROLE_SPEED);
    }

    //加载特效【索引对应】
    private void InitHintEffect()
    {
        if (RoadHintRoot)
        {
            GameObject resPrefab = GameUIUtil.getPrefeb(ResourceDef.RES_PRESS_EFFECT);
            if (resPrefab)
            {
                // Starting point is the block's back end: half its scaled length behind its centre
                // along forward.
                Vector3 lineFirstPos = transform.position - transform.forward * (transform.localScale.z * ResourceDef.BaseSize.y / 2);
                for (int i = 0; i < timeArray.Count; i++)
                {
                    GameObject tipObj = GameUIUtil.AddObjToParent(resPrefab, RoadHintRoot.transform);
                    if (tipObj)
                    {
                        // Each effect sits at its press distance plus one unit along forward and
                        // one unit up, then is parented to the block so it moves with it.
                        tipObj.transform.position = lineFirstPos + transform.forward * (timeArray[i].z + 1) + transform.up;
                        tipObj.transform.rotation = transform.rotation;
                        tipObj.transform.SetParent(transform);
                        if (BindObject)
                        {
                            GameUIUtil.SetTransformsLayer(tipObj.transform, LayerMask.LayerToName(BindObject.layer));
                        }
                        hintEffects.Add(tipObj);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 点亮特效
    /// </summary>
    /// <param name="index"></param>
    public void HightHintEffect(int index)
    {
        // Indexes past the effect list are ignored; a lit effect is moved to the Invisible layer
        // and its animator is triggered.
        if (index < hintEffects.Count)
        {
            var eff = hintEffects[index];
            if (eff)
            {
                GameUIUtil.SetTransformsLayer(eff.transform, ResourceDef.Layer_ENUM.Invisible.ToString());
                var animator = eff.GetComponent<Animator>();
                if (animator)
                {
                    animator.SetTrigger(MODEL_ANIMATOR_PARAM);
                }
            }
        }
    }

    /// <summary>
    /// 重置提示 需调用
    /// </summary>
    public void ResetHintUI()
    {
    }

    /// <summary>
    /// Records the raw world position, which ResetPosition later turns into a distance, and places
    /// a visible key hint 0.2 units above it.
    /// </summary>
    public void AddKeyPress(Vector3 cursorPos)
    {
        GameUtil.LogWarning("AddKeyPress", "AddKeyPress:" + cursorPos.ToString());
        timeArray.Add(cursorPos);

        //添加一个ui提示 【编辑器始终点亮】
        GameObject go = GameObject.Instantiate(keyPressHint, RoadHintRoot.transform);
        go.SetActive(true);
        go.transform.position = cursorPos + transform.up * 0.2f;
        hintUIs.Add(go);
    }

    /// <summary>
    /// Converts every stored world point into a distance from the start. Example: start (0,0,0),
    /// forward +z, point (0,0,6): the line runs back 100 units to (0,0,-94), the start projects to
    /// (0,0,0), so the stored point becomes (0,0,6).
    /// </summary>
    public override void ResetPosition()
    {
        base.ResetPosition();
        Vector3 startPos = InitInfo.position;
        List<Vector3> posArr = new List<Vector3>();
        timeArray.ForEach(c =>
        {
            Vector3 targetPos = c;
            Vector3 linePos = targetPos - transform.forward * 100;
            Vector3 tempDirect = (targetPos - linePos).normalized;
            // Projects the start onto the line through the point along forward, so sideways
            // offsets do not count toward the distance.
            Vector3 projectPos = linePos + Vector3.Project(startPos - linePos, tempDirect);
            float tempDistance = Vector3.Distance(c, projectPos);
            Vector3 takePos = new Vector3(startPos.x, startPos.y, tempDistance);
            posArr.Add(takePos);
        });

        // After conversion the initial position is taken from the block's current position.
        timeArray = posArr;
        InitInfo.position = transform.position;
    }

    void OnEnable()
    {
        hintUIs.ForEach(h =>
        {
            if (h)
            {
                h.SetActive(true);
            }
        });
    }
    void OnDisable()
    {
        hintUIs.ForEach(h =>
        {
            if (h)
            {
                h.SetActive(false);
            }
        });
    }


    /// <summary>
    /// True while the block is moving up or down.
    /// </summary>
    public bool isMoving
    {
        get { return MoveStatus != MOVE_STATUS.NONE; }
    }

    /// <summary>
    /// Starting attaches the player as both collider and handled unit and begins moving up;
    /// stopping clears both and halts movement.
    /// </summary>
    public virtual void ForceMove(GameObject player, bool isStartMove = true)
    {
        if (isStartMove)
        {
            colliderUnit = player;
            handleUnit = player;
            MoveStatus = MOVE_STATUS.UP;
        }
        else
        {
            colliderUnit = null;
            MoveStatus = MOVE_STATUS.NONE;
            handleUnit = null;
        }
    }

    /// <summary>
    /// Runs only while a unit is attached; UP steps forward by speed times frame time, DOWN steps
    /// backward.
    /// </summary>
    public override void CustomUpdate()
    {
        if (colliderUnit)
        {
            base.CustomUpdate();
            if (MoveStatus != MOVE_STATUS.NONE)
            {
                float moveDis = 0f;
                switch (MoveStatus)
                {
                    case MOVE_STATUS.UP:
                        moveDis = Time.deltaTime * MOVE_SPEED;
                        break;
                    case MOVE_STATUS.DOWN:
                        moveDis = -Time.deltaTime * MOVE_SPEED;
                        break;
                }
                // Within 0.5 units of TargetPos the block snaps there and stops stepping, so
                // overshoot is at most one frame's step.
                if (Vector3.Distance(transform.position, TargetPos) > 0.5f)
                {
                    float angle0 = Vector3.Angle(transform.up, Vector3.up);
                    float angle1 = Vector3.Angle(transform.up, Vector3.right);

                    // When the block's up axis points more than 90 degrees from world up, i.e. it
                    // is upside down, the step direction is flipped.
                    if (angle0 > 90)
                    {
                        moveDis = -moveDis;
                    }
                    colliderUnit.transform.position += TargetDirect * moveDis;
                    transform.position += TargetDirect * moveDis;
                    // Hint UIs already parented to the block move with it, so only the others are
                    // shifted by hand to avoid moving them twice.
                    hintUIs.ForEach(h =>
                    {
                        if (h && h.transform.parent != transform)
                        {
                            h.transform.position += TargetDirect * moveDis;
                        }
                    });
                    //updwon 也修改
                    if (BindObject)
                    {
                        BindObject.transform.position += TargetDirect * moveDis;
                    }
                }
                else
                {
                    transform.position = TargetPos;
                }
            }
        }
    }

    public bool IsPressSuccess
    {
        get
        { return pressCount >= this.timeArray.Count; }

    }
    /// <summary>
    /// Counts leftTime down by frame time from waitTime; a mouse press ends the loop, otherwise it
    /// runs until leftTime drops below minus DEVIATION_TIME.
    /// </summary>
    IEnumerator WaitForPress(float waitTime)
    {
        GameUtil.LogWarning("ExcuteAction", "Check Start...");
        isKeyPress = false;
        bool isCorrectPress = false;

        float leftTime = waitTime;
        bool isPress = false;
        while (leftTime > -DEVIATION_TIME)
        {
            if (IsMouseDown())
            {
                GameUtil.LogWarning("ExcuteAction", "WaitForPress...IsMouseDown()=" + IsMouseDown() + ",pressCount="
                    + pressCount);
                isPress = true;
                break;
            }
            leftTime -= Time.deltaTime;
            yield return 0;
        }

        // Correct only within 0.175 seconds of the target. Example: waitTime 0.5, press after 0.4
        // seconds leaves leftTime near 0.1, which passes; a press after 0.2 seconds leaves 0.3 and
        // fails.
        if (isPress && Mathf.Abs(leftTime) <= 0.175f)
        {
            RoleRunTime = Time.time - RoleRunStartTime;
            isCorrectPress = true;
        }
        else
        {
            GameUtil.LogWarning("ExcuteAction", "Press faild: target ignro:" + 0.175f + " leftTime:" + leftTime);
            isCorrectPress = false;
        }

        if (isCorrectPress)
        {
            isKeyPress = true;
            //点亮提示
            HightHintEffect(pressCount);
            if (pressDelegate != null)
            {
                pressDelegate(true);
            }

            pressCount++;
        }
        else
        {
            //按下其他键 或 没有按 失败
            if (pressDelegate != null)
            {
                pressDelegate(false);
            }
            // On failure the unit is released from any parent, turned 90 degrees about its up
            // axis, gravity is set back to straight down, and trigger checks stop.
            MoveStatus = MOVE_STATUS.NONE;
            if (colliderUnit)
            {
                colliderUnit.transform.SetParent(null);
                colliderUnit.transform.Rotate(colliderUnit.transform.up, 90);
                GameManager.SetGravity(-Vector3.up * GameConfig.GRAVITY);
            }
            isCheckTrigger = false;
            StopAllCoroutines();
        }

        isChecking = false;

        CurWaitTime = -1;
    }

    /// <summary>
    /// NONE leaves TargetDirect as it was; the other directions take the block's current up,
    /// forward or right axis.
    /// </summary>
    public override void ActionEnter()
    {
        ResetFlags();
        switch (MoveDirect)
        {
            case DIRECTION.UP: TargetDirect = transform.up; break;
            case DIRECTION.FORWARD: TargetDirect = transform.forward; break;
            case DIRECTION.RIGHT: TargetDirect = transform.right; break;
        }


        RoleRunTime = 0;
        RoleRunStartTime = Time.time;

        // MOVE_SPEED is chosen so the block covers MoveDistance while the role crosses the block.
        // Example: length 10 at speed 10 takes 1 second, so a MoveDistance of 3 gives speed 3.
        if (totalLength == 0)
        {
            totalLength = transform.localScale.z * ResourceDef.BaseSize.y;
            MoveDistance = Vector3.Distance(InitInfo.position, TargetPos);
            float spendTime = totalLength / (GameManager.Instance ? GameManager.Instance.DefaultRoleSpeed : GameManager.DEFAULT_ROLE_SPEED);

            MOVE_SPEED = Mathf.Abs(MoveDistance / spendTime);
        }
        CurRoleCtrl.ShowHideTail(false);
    }

    public override void ActionExit()
    {
        CurRoleCtrl.ShowHideTail(true);
        StopAllCoroutines();
    }

    /// <summary>
    /// 修正前后的简化版
    /// 使用的 Forward方向修正 无大样修正则失效
    /// </summary>
    public override void ExcuteAction()
    {
        if (!colliderUnit)
        {
            return;
        }
        ResetHintUI();

        // Only one check runs at a time: not already checking, trigger still armed, and no wait
        // pending.
        if (!isChecking && isCheckTrigger && CurWaitTime < 0)
        {
            isChecking = true;
            MoveStatus = MOVE_STATUS.UP;
            if (pressCount < timeArray.Count)
            {
                StopAllCoroutines();
                this.isKeyPress = false;

                // Sums the segment times before the current point; the gaps telescope to the
                // previous point's distance over speed, e.g. distances 2 and 5 at speed 10 give
                // 0.5 seconds.
                float tempTime = 0;
                if (pressCount != 0)
                {
                    for (int t = 0; t < pressCount; t++)
                    {
                        float tempWaitTime;
                        if (t == 0)
                        {
                            tempWaitTime = timeArray[t].z;
                        }
                        else
                        {

                            tempWaitTime = timeArray[t].z - timeArray[t - 1].z;
                        }
                        tempTime += tempWaitTime / (GameManager.Instance ? GameManager.Instance.DefaultRoleSpeed : GameManager.DEFAULT_ROLE_SPEED);
                    }
                }

                // Time the last correct press came later than scheduled is taken off the next
                // wait. Example: RoleRunTime 0.6 against 0.5 gives 0.1; the next point at 8 after
                // 5 waits 0.3 minus 0.1, i.e. 0.2.
                float lostTime = 0;
                if (RoleRunTime > tempTime)
                {
                    lostTime = RoleRunTime - tempTime;
                }
                float pointDistance = pressCount == 0 ? timeArray[pressCount].z : (timeArray[pressCount].z - timeArray[pressCount - 1].z);

                //固定方向时计算距离使用局部坐标系下的时间

                float waitTime = pointDistance / (GameManager.Instance ? GameManager.Instance.DefaultRoleSpeed : GameManager.DEFAULT_ROLE_SPEED) - lostTime;

                CurWaitTime = waitTime;
                if (DT)
                {
                    DT.text += "\nP:" + pressCount + "\nWT:" + waitTime + "\nRT:" + RoleRunTime;
                }
                else
                {
                    GameUtil.LogWarning("QuickPress", "\nP:" + pressCount + "\nWT:" + waitTime + "\nRT:" + RoleRunTime);
                }
                StartCoroutine(WaitForPress(waitTime));
            }
        }
    }

    /// <summary>
    /// Restarts the sequence from the first press point with no check or wait pending.
    /// </summary>
    private void ResetFlags()
    {
        isChecking = false;
        pressCount = 0;
        CurWaitTime = -1;
    }
    /// <summary>
    /// 强制重置
    /// 重置前的准备工作
    /// </summary>
    public override void ResetAction()
    {
        base.ResetAction();
        ResetFlags();
    }

    /// <summary>
    /// Always asks to be reset.
    /// </summary>
    public override bool isNeedReset()
    {
        return true;
    }
}
