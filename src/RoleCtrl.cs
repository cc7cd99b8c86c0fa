/*
 * Drives a runner character. AutoMoveAndRotate pushes it along its local z at MoveSpeed, and a
 * RoleFSMMgr holds its state; the manager is ticked in Update and switched by the To* methods.
 * While GameEngine's QueryPlugin<IGlobalPlugin>() check passes and the game has not started, the
 * runner slows to a stop near BeginningPosition, which sends the start event. When that check
 * fails, IsStartGame is forced true. Once started and not paused, CheckUnderRoad casts down for
 * the highest-numbered WayPoints tile not yet passed. Finding none ends the game with gravity on;
 * a pressed tile action turns the runner. RoadsPassed keeps tiles out of later casts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityStandardAssets.Utility;

/// <summary>
/// 跑步小人，地形
/// </summary>
[RequireComponent(typeof(AutoMoveAndRotate))]
public class RoleCtrl : MonoBehaviourSingleton<RoleCtrl>
{
    private AutoMoveAndRotate autoMoveScp;

    /// <summary>
    /// Holds tiles the runner has already used. OnTriggerExit and handleRotation add to it,
    /// CheckUnderRoad skips its entries, and Awake and ClearAllTail empty it.
    /// </summary>
    public List<GameObject> RoadsPassed = new List<GameObject>();



    public bool IsGameOver{get;set;}

    public float WayPointDistance;


    #region 动画
    private Animator _Animator;
    public Animator Animator
    {
        get
        {
            if (this._Animator == null)
                _Animator = GetComponentInChildren<Animator>();
            return this._Animator;
        }
    }
    #endregion

    #region 角色状态相关
    public RoleFSMMgr CurrRoleFSMMgr {get;set;}
    #endregion

    public Vector3 BeginningPosition;
    public float dis_Role2Beginning;
    private float moveSpeed;
    private bool isPause;
    private bool isStartGame;

    /// <summary>
    /// 拖尾对象(Trail Renderer / Particle System)
    /// </summary>  
    TrailRenderer trail;
    BaseTail customTail;

    private bool isRotating;

    /// <summary>
    /// 拖尾显示或隐藏
    /// </summary>
    /// <param name="isShow"></param>
    public void ShowHideTail(bool isShow)
    {

        if(trail)
        {
            if(!isShow)
            {
                // The trail is cleared before it is disabled, so old trail points do not reappear
                // when it is shown again.
                trail.Clear();
            }
            trail.enabled = isShow;
            
            // Hiding does not stop the child particle systems. It moves them to the Invisible
            // layer, and showing puts them back on runManTail.
            var pss = GameUtil.GetComponentsInChildren<ParticleSystem>(trail.transform);
            pss.ForEach(p =>
            {
                GameUIUtil.SetTransformsLayer(p.transform, isShow ? ResourceDef.Layer_ENUM.runManTail.ToString(): ResourceDef.Layer_ENUM.Invisible.ToString());
            });


        }
        if(customTail)
        {
            customTail.enabled = isShow;
        }
    }
    public void ClearAllTail()
    {
        if (customTail)
        {
            customTail.TailDestroy();
        }
        RoadsPassed.Clear();
    }
    public  float MoveSpeed
    {
        get { return moveSpeed; }
        set
        { 
            if(autoMoveScp)
            {
                // Both Vector3andSpace fields are created together when the move field is missing.
                if (autoMoveScp.moveUnitsPerSecond == null)
                {
                    autoMoveScp.moveUnitsPerSecond = new AutoMoveAndRotate.Vector3andSpace();
                    autoMoveScp.rotateDegreesPerSecond = new AutoMoveAndRotate.Vector3andSpace();
                }
                // Only z is written, in Self space, so the runner moves along its own forward axis
                // at the given units per second.
                autoMoveScp.moveUnitsPerSecond.value.z = value;
                autoMoveScp.moveUnitsPerSecond.space = Space.Self;
            }
           


            moveSpeed = value; 
        }
    }

    public bool IsPause
    {
        get { return isPause; }
        set
        {
            // Pausing disables AutoMoveAndRotate, which halts movement. This setter needs Awake to
            // have run so that autoMoveScp is set.
            this.autoMoveScp.enabled = !value;
            isPause = value;
        }

    }
    public bool IsStartGame
    {
        get { return isStartGame; }
        set { isStartGame = value; }
    }
    public Transform target;
    public GameObject colliderGo;
    Rigidbody rigidbody;
    private void Awake()
    {
        this.rigidbody= GetComponent<Rigidbody>();
        this.RoadsPassed.Clear();
        // Reuses the required component; if GetComponent returns null, ?? falls back to adding
        // one.
        this.autoMoveScp = GetComponent<AutoMoveAndRotate>() ?? gameObject.AddComponent<AutoMoveAndRotate>();
        this.trail =GameUtil.GetComponentInChildren<TrailRenderer>(transform);
        this.customTail = GameUtil.GetComponentInChildren<BaseTail>(transform);
        // The state manager is created in Awake so it exists before the first Update and before
        // any To* call.
        this.CurrRoleFSMMgr = new RoleFSMMgr(this);
    }
    private void Start()
    {
        if(trail)
        {
            // The trail bobs vertically at speed 0.5 within ±0.3 units.
            StartCoroutine(StartFloated(trail.transform, 0.5f, 0.3f));
        }
    }
    private void OnEnable()
    {
        // Gravity is on only while the runner is enabled. OnDisable zeroes the velocity and turns
        // gravity off so the body does not fall or drift while inactive.
        this.rigidbody.useGravity = true;
    }
    private void OnDisable()
    {
        this.rigidbody.velocity = Vector3.zero;
        this.rigidbody.useGravity = false;
    }
    //飘动,TrailRenderer需要设置自动清除功能
    protected IEnumerator StartFloated(Transform transform, float speed = 2, float range = 5)
    {

        // Each new target is measured from the starting local position. The trail therefore
        // wanders within ±range of its original height rather than drifting away.
        var oldPos = transform.localPosition;
        while (true)
        {

            float randomY = UnityEngine.Random.Range(-range, range);
            var newPos = oldPos + new Vector3(0, randomY, 0);

            // Only x and y are compared, and x never changes, so each leg ends when y reaches the
            // target under Unity's approximate vector equality. The coroutine then picks a new
            // random height, forever.
            while (new Vector2(transform.localPosition.x, transform.localPosition.y) != new Vector2(newPos.x, newPos.y))
            {
                transform.localPosition = Vector3.MoveTowards(transform.localPosition, new Vector3(newPos.x, newPos.y, newPos.z), Time.deltaTime * speed);
                yield return 0;
            }
        }
    }




    private void Update()
    {
        if(CurrRoleFSMMgr!=null)
        {
            CurrRoleFSMMgr.OnUpdate();
        }
        // The FSM tick and this start logic run before the pause check, so they continue while the
        // runner is paused.
        if (ScriptableSingleton<GameEngine>.GetSingleton().QueryPlugin<IGlobalPlugin>())
        {
            MoveToBeginning();
        }
        else
        {
            IsStartGame = true;
        }
        if (IsPause) return;
        if (IsStartGame)
        {
            
            CheckUnderRoad();
        }
    }
    private void MoveToBeginning()
    {
        // Once IsStartGame is true this method does nothing, so GameStartArg is sent at most once
        // per start.
        if (!IsStartGame)
        {
            this.dis_Role2Beginning = Vector3.Distance(transform.position, BeginningPosition);
            // Lerp clamps its factor to 0..1, so the speed is 0 from 1 unit out up to 2 units: on the
            // first frame within 2 units the start event is sent and the runner stands.
            if (this.dis_Role2Beginning <= 2)
            {

                ToStop();
                // The starting speed comes from GameManager.Instance when it exists, otherwise
                // from the DEFAULT_ROLE_SPEED constant.
                MoveSpeed = Mathf.Lerp(GameManager.Instance ? GameManager.Instance.DefaultRoleSpeed : GameManager.DEFAULT_ROLE_SPEED, 0, this.dis_Role2Beginning);
                if (MoveSpeed == 0)
                {
                    new GameStartArg().SendEvent(0);
                    ToStand();
                    IsStartGame = true;

                }
            }
        }
    }
    

    public void handleRotation(PlayerAction targetAction)
    {
        float angle = 0;
        // A NormalAction turns by the angle between forward and right, which is 90 degrees. A
        // RotateAction supplies its own angle, and any other PlayerAction gives 0. Setting
        // isCheckTrigger to false stops the same tile's action from firing again.
        if(targetAction is NormalAction)
        {
            angle = Vector3.Angle(transform.forward, transform.right);
            targetAction.isCheckTrigger = false;
        }
        if(targetAction is RotateAction)
        {
            angle = (targetAction as RotateAction).angle;
            targetAction.isCheckTrigger = false;
        }

        var forAngle = Vector3.Angle(transform.forward, this.target.transform.forward);
        var beforeForward = transform.forward;
        // If the runner is not already facing the tile's forward direction, it turns by +angle; if
        // it is aligned, it turns by -angle. The notification carries the signed angle that was
        // applied.
        if (forAngle != 0)
        {
            GameUtil.LogWarning("RoleCtrl", "Turn Angle:" + angle + " ,forwardAngle :" + forAngle);

            transform.RotateAround(transform.position, transform.up, angle);
            NotificationCenter.DefaultCenter().PostNotification(this, NotifyEventDefine.EVENT_CB_ROLE_ACTION_TURN, angle);

        }
        else
        {
            GameUtil.LogWarning("RoleCtrl", "Turn Angle:" + angle + " ,forwardAngle :" + forAngle);
            transform.RotateAround(transform.position, transform.up, -angle);
            NotificationCenter.DefaultCenter().PostNotification(this, NotifyEventDefine.EVENT_CB_ROLE_ACTION_TURN, -angle);
        }
        // The tile is marked as passed after the turn, so CheckUnderRoad will not pick it again.
        if (!RoadsPassed.Contains(target.gameObject))
        {
            RoadsPassed.Add(target.gameObject);
        }



    }

    public void CheckUnderRoad()
    {
            
        // target is reset every frame and stays null when no usable tile lies below.
        target = null;

        // The cast uses a world-aligned box with half extents (1, 0.5, 1). It starts half a unit
        // ahead of the runner and goes straight down with unlimited distance.
        var hits = Physics.BoxCastAll(transform.position+transform.forward*0.5f, new Vector3(1, 0.5f, 1), -transform.up);
        IEnumerable<RaycastHit> col_roads = hits;

            if (col_roads != null && col_roads.Count()>0)
            {
                // Hits are filtered to unpassed WayPoints tiles and sorted by the integer after
                // the last underscore, highest first, so "Road_12" comes before "Road_3". Names
                // without an underscore sort last, and a non-numeric suffix makes int.Parse throw.
                col_roads = col_roads.Where(
                    r =>
                    {
                        return !RoadsPassed.Contains(r.transform.gameObject) && r.transform.CompareTag(ResourceDef.TAG_ENUM.WayPoints.ToString());
                    })
                    .OrderByDescending(c =>
                    {
                        var trans = c.transform;
                        if (trans.name.Contains("_"))
                        {
                           return int.Parse( trans.name.Substring(trans.name.LastIndexOf("_")+1));
                        }
                        return int.MinValue;
                    })
                    .ToList();

                // A hit whose name contains "Road" is the tile itself; otherwise its parent is
                // used. The loop stops at the first tile carrying a non-Normal BaseControlAction.
                // Otherwise target is left as the last candidate checked.
                foreach(var col in col_roads)
                {
                    if(!col.transform.name.Contains("Road"))
                    {
                        
                        target= col.transform.parent;
                    }
                    else
                    {
                        target = col.transform;
                    }
                    if(target)
                    {
                        var actionScp = target.GetComponent<BaseControlAction>();
                        if(actionScp)
                        {
                            if(actionScp is NormalAction)
                            {
                                continue;
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                }
            }

        // No tile underneath turns gravity on and sets IsGameOver. The flag is recomputed every
        // frame, so it clears again as soon as a tile is found.
        if (!target)
        {
            this.rigidbody.useGravity = true;
            IsGameOver = true;
        }
        else
        {
            IsGameOver = false;
            // Runners that have an AIPlayer component skip the player-input turn.
            if(target && CanChangeDirection()&&!GetComponent<AIPlayer>() )
            {
                var action = target.GetComponent<PlayerAction>();
                // A turn needs the tile's action to report a press and to still have
                // isCheckTrigger set. handleRotation clears that flag, so each tile turns the
                // runner at most once.
                if (action && action.IsMouseDown() && action.isCheckTrigger)
                {
                    GameUtil.LogWarning("RoleCtrl","IsMouseDown");
                    handleRotation(action);
                }
            }
        }
    }

    IEnumerator RotateAnim(float angle , float time)
    {
        GameUtil.LogWarning("RotateAnim", "Role Turning...");
        isRotating = true;
        // The target rotation is found by turning and then restoring the old rotation. Progress
        // then advances at angle/time degrees per second; for example, 90 degrees over 0.3 s is
        // 300 degrees per second. The loop ends once |curAngle| passes |angle|, and the final line
        // snaps exactly onto the target. isRotating blocks new turns until then.
        float speed = angle / time;
        var oldRotate = transform.rotation;

        transform.RotateAround(transform.position, transform.up, angle);
        var newRotate = transform.rotation;
        transform.rotation = oldRotate;
        var curAngle = 0f;
        while (Mathf.Abs(curAngle) <= Mathf.Abs(angle))
        {
            transform.rotation = Quaternion.Lerp(oldRotate, newRotate, curAngle / angle);
            yield return 0;
            curAngle += speed * Time.deltaTime;

        }
        transform.rotation = newRotate;
        isRotating = false;
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag(ResourceDef.TAG_ENUM.WayPoints.ToString()))
        {
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag(ResourceDef.TAG_ENUM.WayPoints.ToString()))
        {
            //add into roads passed
            if (!RoadsPassed.Contains(other.gameObject))
            {
                // A tile is recorded only when the runner leaves its trigger, so the tile it is
                // standing on stays selectable.
                RoadsPassed.Add(other.gameObject);
            }
        }
    }

    
    private bool CanChangeDirection()
    {


        // Turning is refused when the game is over, the runner is stopped, the UISystem raycast
        // check reports a UI object, or a RotateAnim is running.
        if (IsGameOver 
            || MoveSpeed == 0 
            || MonoBehaviourSingleton<UISystem>.GetSingleton().CheckGuiRaycastObjects()
            || isRotating
            ) 
            return false;
        return true;
    }
        
        
    public void ToRunning()
    {
        this.CurrRoleFSMMgr.ChangeState(RoleStateEnum.Running);
    }

    public void ToJump()
    {
        this.CurrRoleFSMMgr.ChangeState(RoleStateEnum.Jump);
    }

    public void ToDie(Action animFinishCb)
    {
        this.CurrRoleFSMMgr.ChangeState(RoleStateEnum.Die);
        // The callback runs after a fixed 1.5 s, however long the die animation actually lasts.
        if(animFinishCb!=null)
            StartCoroutine(this.ExecuteAction(animFinishCb,1.5f));
    }

    public IEnumerator ExecuteAction(Action actionCb, float time)
    {
        yield return new WaitForSeconds(time);
        if(actionCb!=null)
        {
            actionCb();
        }
    }

    public void ToLeft()
    {
        this.CurrRoleFSMMgr.ChangeState(RoleStateEnum.TurnLeft);
    }

    public void ToRight()
    {
        this.CurrRoleFSMMgr.ChangeState(RoleStateEnum.TurnRight);
    }

    public void ToJumping()
    {
        this.CurrRoleFSMMgr.ChangeState(RoleStateEnum.Jumping);
    }

    public void ToLanding()
    {
        this.CurrRoleFSMMgr.ChangeState(RoleStateEnum.Landing);
    }
    public void ToStop()
    {
        this.CurrRoleFSMMgr.ChangeState(RoleStateEnum.Stop);
    }
    public void ToStand()
    {
        this.CurrRoleFSMMgr.ChangeState(RoleStateEnum.Stand);
    }
 
    public void ToRunStart()
    {
        this.CurrRoleFSMMgr.ChangeState(RoleStateEnum.RunStart);
        // Entering RunStart also shows the trail.
        ShowHideTail(true);
    }
}
