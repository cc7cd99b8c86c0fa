/*
 * Runs a self-playing preview of a level in a loop. Init records the starting pose of every child
 * transform, marks the PlayerAction children and sets up the role. StartMove gives the role speed
 * and an AIPlayer that steers it. On game over the role controller and AI are destroyed, and
 * StartGame restores the recorded poses, rebuilds the role and starts moving again half a second
 * later. OnDisable and OnEnable tear down and rebuild the same way.
 */
using System.Collections.Generic;
using UnityEngine;

public class PreviewManager : MonoBehaviour
{
    public GameObject Role;
    [HideInInspector] public RoleCtrl RoleCtrl;
    public CameraCtrl cameCtrl;

    /// <summary>
    /// Each child transform mapped to its pose at Init time; ResetTransform writes these back. Init
    /// must run once only, since a second call would Add the same keys and throw.
    /// </summary>
    private Dictionary<Transform, PathNodeInfo> InitInfos = new Dictionary<Transform, PathNodeInfo>();
    private AIPlayer aiPlayer;
    private bool isInited;
    private List<PlayerAction> wp;

    void Awake()
    {
    }

    void OnDisable()
    {
        ResetTransform();
        if (RoleCtrl)
        {
            RoleCtrl.ShowHideTail(false);
            RoleCtrl.ClearAllTail();
            RoleCtrl.MoveSpeed = 0;
        }

        // Destroying the component makes RoleCtrl compare as null, so the next RoleInit adds a
        // fresh RoleCtrl to the role.
        Destroy(RoleCtrl);
        Destroy(aiPlayer);

        // Cancels a StartMove still pending from OnEnable or StartGame, so it cannot fire on the
        // torn-down role.
        CancelInvoke("StartMove");
    }

    void OnEnable()
    {
        // Init must have run before this fires, or RoleCtrl is still null and StartMove does
        // nothing. After a disable, RoleInit gives the role back the RoleCtrl that OnDisable destroyed.
        if (isInited)
            RoleInit();
        Invoke("StartMove", 0.5f);
    }

    public void Init()
    {
        var list = GameUtil.GetComponentsInChildren<Transform>(transform);
        list.ForEach(tf =>
        {
            var NewInfo = new PathNodeInfo(tf.position, tf.rotation, 0);
            InitInfos.Add(tf, NewInfo);
        });

        wp = GameUtil.GetComponentsInChildren<PlayerAction>(transform);
        int wpCount = 0;
        wp.ForEach(w =>
        {
            // Adds the running index to each name so the actions get distinct names, e.g. two
            // "Jump" objects become "Jump_0" and "Jump_1".
            w.name = w.name + "_" + wpCount;
            w.isCheckTrigger = false;
            w.DisableInput = true;
            wpCount ++;
        });

        RoleInit();

        // Subscribes to the game-over event that GameOver handles to restart the loop.
        NotificationCenter.DefaultCenter().AddObserver(this, NotifyEventDefine.EVENT_CB_GAME_OVER);
    }

    public void ResetTransform(Transform tf, PathNodeInfo info)
    {
        if (tf != null)
        {
            if (info != null)
            {
                tf.position = info.position;
                tf.rotation = info.rotation;
                var w = tf.GetComponent<PlayerAction>();
                if (w)
                {
                    w.ResetAction();
                }
            }
        }
    }

    void StartMove()
    {
        if (RoleCtrl)
        {
            RoleCtrl.ShowHideTail(true);
            RoleCtrl.MoveSpeed = GameManager.DEFAULT_ROLE_SPEED;
            RoleCtrl.ToRunStart();

            // Reuses an AIPlayer already on the role, or adds one when the last one was destroyed.
            aiPlayer = RoleCtrl.gameObject.GetComponent<AIPlayer>();
            if (aiPlayer == null)
            {
                aiPlayer = RoleCtrl.gameObject.AddComponent<AIPlayer>();
            }
            
            aiPlayer.Init(RoleCtrl);
        }
    }

    void GameOver(Notification notify)
    {
        // Goes on only when the role has already stopped (speed 0); while it still moves, the
        // notification is ignored.
        if (RoleCtrl.MoveSpeed != 0)
            return;
        
        RoleCtrl.ShowHideTail(false);
        RoleCtrl.MoveSpeed = 0;
        if (cameCtrl)
        {
            cameCtrl.isCameraFollow = false;
        }

        RoleCtrl.ClearAllTail();
        Destroy(RoleCtrl);
        Destroy(aiPlayer);
        // StartGame runs 0.5 s from now and schedules StartMove for 0.5 s after that, so the role
        // moves again about 1 s after game over.
        Invoke("StartGame", 0.5f);
    }

    void ResetTransform()
    {
        foreach (var info in InitInfos)
        {
            ResetTransform(info.Key, info.Value);
        }
    }

    public void StartGame()
    {
        ResetTransform();
        if (cameCtrl)
        {
            cameCtrl.FixCameraPos();
        }

        RoleInit();
        Invoke("StartMove", 0.5f);
    }

    void OnDestroy()
    {
        if (aiPlayer)
        {
            Destroy(aiPlayer);
        }
    }

    void RoleInit()
    {
        if (Role)
        {
            if (RoleCtrl == null)
            {
                RoleCtrl = Role.GetComponent<RoleCtrl>();
                if (RoleCtrl == null)
                {
                    RoleCtrl = Role.AddComponent<RoleCtrl>();
                }
            }

            RoleCtrl.IsStartGame = true;
            RoleCtrl.CurrRoleFSMMgr = new RoleFSMMgr(RoleCtrl);
            // Tag and scale are applied on the first call only; later calls just rebuild the state
            // machine.
            if (!isInited)
            {
                GameUIUtil.SetTransformTag(Role.transform, ResourceDef.TAG_ENUM.Player.ToString());
                Role.transform.localScale = Vector3.one * GameManager.RoleScaleFactor;
                isInited = true;
            }
        }

        if (cameCtrl)
        {
            cameCtrl.Role = this.Role;
            // The follow offset is taken from current positions, so it depends on poses having
            // been reset first, as StartGame does.
            cameCtrl.Offset = cameCtrl.transform.position - this.Role.transform.position;
            cameCtrl.FixCameraPos();
            cameCtrl.isCameraFollow = true;
        }
    }
}
