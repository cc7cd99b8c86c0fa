/*
 * Base component for trigger zones along the path. When a Player-tagged collider enters, it stores
 * the RoleCtrl and the collider, fires the animator trigger and sets isCheckTrigger. It then calls
 * ActionEnter, calls ExcuteAction once and sends a PlayerActionArg event. Update keeps calling
 * ExcuteAction while isCheckTrigger is set, and calls CustomUpdate every frame. On exit it calls
 * ActionExit, then ExcuteAction once more, then clears its state.
 */
using UnityEngine;

public class PlayerAction : MonoBehaviour
{
    protected GameObject colliderUnit;
    [SerializeField]
    public PathNodeInfo InitInfo;
    [HideInInspector]
    public bool isAnimTriggered;
    public GameObject AnimatorGameObject;
    Animator animator;
    public bool DisableInput;
    public const string MODEL_ANIMATOR_PARAM = "IsMove";
    [HideInInspector]
    public RoleCtrl CurRoleCtrl;
    [HideInInspector]
    public bool isCheckTrigger;
    public void Awake()
    {
        if (AnimatorGameObject)
        {
            animator = AnimatorGameObject.GetComponent<Animator>();
        }
        // Calling Init from Awake means subclasses have finished setup before their Start runs.
        Init();

    }
    public virtual void Init()
    {
    }



    public void SetStartInfo(Vector3 pos, Quaternion rotate, float musicTime)
    {
        InitInfo = new PathNodeInfo(pos, rotate, musicTime);
    }
    void Update()
    {
        if (isCheckTrigger)
        {
            ExcuteAction();
        }
        CustomUpdate();
    }
    #region 需要重新重置位置的对象。。。
    public virtual bool IsInAction()
    {
        return false;
    }
    public virtual bool isNeedReset()
    {
        return false;
    }

    public virtual void ResetAction()
    {
        isCheckTrigger = false;
        CurRoleCtrl = null;
        colliderUnit = null;
    }
    public virtual void ResetPosition()
    {
        transform.rotation = InitInfo.rotation;
        // Rotation is set first because the offset uses the new forward. Example: with
        // localScale.z 4 and BaseSize.y 2, the object moves 3 units forward.
        transform.position = InitInfo.position + transform.forward * (transform.localScale.z - ResourceDef.BaseSize.y / 2);
    }
    #endregion

    /// <summary>
    /// A fake DOWN from the debugger forces true even when DisableInput is set, while a UI raycast
    /// hit blocks real input. IsMouseUp follows the same order.
    /// </summary>
    public bool IsMouseDown()
    {
        if (hawk.Debugger.GetSingleton().FakeKeyType == hawk.Debugger.FAKE_KEY_TYPE.DOWN)
        {
            return true;
        }
        if (UISystem.GetSingleton().CheckGuiRaycastObjects())
        {
            return false;
        }
        return Input.GetMouseButtonDown(0) && !DisableInput;
    }

    public bool IsMouseUp()
    {
        if (hawk.Debugger.GetSingleton().FakeKeyType == hawk.Debugger.FAKE_KEY_TYPE.UP)
        {
            return true;
        }
        if (UISystem.GetSingleton().CheckGuiRaycastObjects())
        {
            return false;
        }
        return Input.GetMouseButtonUp(0) && !DisableInput;
    }
    public virtual void CustomUpdate()
    {

    }
    public virtual void ExcuteAction()
    {

    }
    public virtual void ActionEnter()
    {

    }

    public virtual void ActionExit()
    {

    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag(ResourceDef.TAG_ENUM.Player.ToString()))
        {
            CurRoleCtrl = other.GetComponent<RoleCtrl>();
            if (animator)
            {
                animator.SetTrigger(MODEL_ANIMATOR_PARAM);
                isAnimTriggered = true;
            }
            isCheckTrigger = true;
            colliderUnit = other.gameObject;
            ActionEnter();
            ExcuteAction();
            new PlayerActionArg(this).SendEvent();
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag(ResourceDef.TAG_ENUM.Player.ToString()))
        {
            ActionExit();
            // ExcuteAction runs while colliderUnit is still set, so a subclass gets one last call
            // on exit before the state is cleared.
            ExcuteAction();
            colliderUnit = null;
            isCheckTrigger = false;

        }
    }
}
