/*
 * Drives a role automatically along a track. Each frame, while the game runs and nothing is being
 * handled, it casts four rays from in front of the role and merges their hits. It then picks a
 * waypoint-tagged hit as target. Once the role moves, CheckOnRoad runs as a coroutine for that
 * target. The coroutine waits for the target's action to report a trigger, then turns the role or
 * presses and releases the Debugger fake key to suit the action type. isChecking, target and
 * checkCoroutine are shared by Update and the coroutine, and CheckOnRoad clears all three when it
 * ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using hawk;

public class AIPlayer : MonoBehaviour
{
    private RoleCtrl role;
    private List<GameObject> _waypoints;
    /// <summary>
    /// Waypoints already handled or lying before the start piece; AddRayInfo ignores hits on them
    /// and CheckOnRoad skips any target already listed here.
    /// </summary>
    private List<GameObject> _PasedWaypoints = new List<GameObject>();
    public bool isChecking;
    public Transform target;
    private Coroutine checkCoroutine;
    private void Awake()
    {
        // Clears any fake key state before the AI starts pressing.
        Debugger.GetSingleton().ResetFakeKey();
    }

    public void Init(RoleCtrl role)
    {
        Debugger.GetSingleton().ResetFakeKey();
        this.role = role;
        _waypoints = new List<GameObject>(GameObject.FindGameObjectsWithTag(ResourceDef.TAG_ENUM.WayPoints.ToString()));
        if (GameManager.Instance) {
            // When a GameManager exists, its RoleCtrl replaces the role passed in.
            this.role = GameManager.Instance.RoleCtrl;
            if (GameManager.Instance.initRoadItem) {
                // The start piece's index is the number after the last underscore in its name,
                // e.g. a name ending in "_12" gives 12; int.Parse throws if that suffix is not
                // numeric.
                int initIndex = int.Parse(GameManager.Instance.initRoadItem.name.Substring(GameManager.Instance.initRoadItem.name.LastIndexOf("_") + 1));
                foreach (Transform item in GameManager.Instance.WayPointParent) {
                    {
                        // Children without an underscore are skipped; each child whose suffix
                        // index is below the start index counts as passed, so "_5" is marked when
                        // starting at 12.
                        if (item.name.Contains("_")) {
                            int itemIndex = int.Parse(item.name.Substring(item.name.LastIndexOf("_") + 1));
                            if (itemIndex < initIndex) {
                                _PasedWaypoints.Add(item.gameObject);
                            }
                        }
                    }
                }
            }
        }
    }
    public AI_Setting aiSetting = new AI_Setting();
    /// <summary>
    /// One detection ray: AngleX turns the role's forward about its up axis, AngleY then tilts it
    /// about its right axis (both passed to GameUtil.V3RotateAround), and Length is the raycast
    /// distance.
    /// </summary>
    [Serializable]
    public class AI_Detecline
    {
        public float AngleX;
        public float AngleY;
        public float Length;
        public AI_Detecline(float AngleX, float AngleY, float Length)
        {
            this.AngleX = AngleX;
            this.AngleY = AngleY;
            this.Length = Length;
        }
    }
    /// <summary>
    /// Defaults: the side rays turn by -20 and 20 about up and 45 about right, the forward ray only
    /// 10 about right; all three reach 5 units.
    /// </summary>
    [Serializable]
    public class AI_Setting
    {
        public AI_Detecline DetecLineLeft = new AI_Detecline(-20, 45, 5);
        public AI_Detecline DetecLineRight = new AI_Detecline(20, 45, 5);
        public AI_Detecline DetecLineForward = new AI_Detecline(0, 10, 5);
    }
    private string debugInfo = string.Empty;
    /// <summary>
    /// Appends each hit of addInfos unless its transform is a passed waypoint or already in infos,
    /// so the merged list holds one hit per transform in first-seen order; nothing is added when
    /// infos is null.
    /// </summary>
    public void AddRayInfo(List<RaycastHit> infos, List<RaycastHit> addInfos)
    {
        if (infos != null) {
            addInfos.ForEach(c =>
            {
                bool isExist = _PasedWaypoints.Find(pw => pw != null && pw.transform == c.transform) != null;
                if (!isExist) {
                    infos.ForEach(r =>
                    {
                        if (r.transform == c.transform) {
                            isExist = true;
                        }
                    }
                    );
                }
                if (!isExist)
                    infos.Add(c);
            });
        }
    }
    void Update()
    {
        // Nothing happens until a role is set and its game has started.
        if (!role || !role.IsStartGame) {
            return;
        }
        //Player Detect Waypoints
        if ((!isChecking) && target == null) {
            Vector3 DetecDirForward = GameUtil.V3RotateAround(role.transform.forward, Vector3.zero, role.transform.right, aiSetting.DetecLineForward.AngleY);
            Vector3 midDirRight =
                GameUtil.V3RotateAround(role.transform.forward, Vector3.zero, role.transform.up, aiSetting.DetecLineRight.AngleX);
            Vector3 DetecDirRight =
                GameUtil.V3RotateAround(midDirRight, Vector3.zero, role.transform.right, aiSetting.DetecLineRight.AngleY);
            Vector3 midDirLeft =
                GameUtil.V3RotateAround(role.transform.forward, Vector3.zero, role.transform.up, aiSetting.DetecLineLeft.AngleX);
            Vector3 DetecDirLeft =
                GameUtil.V3RotateAround(midDirLeft, Vector3.zero, role.transform.right, aiSetting.DetecLineLeft.AngleY);
            // All rays start 1.5 units above and 1.5 ahead of the role; the side rays are shifted
            // a further 1.5 to either side.
            Vector3 gizmosStart = role.transform.position + (role.transform.up * 1.5f) + (role.transform.forward * 1.5f);
            List<RaycastHit> rayInfos = new List<RaycastHit>();
            List<RaycastHit> hits = new List<RaycastHit>(Physics.RaycastAll(gizmosStart, DetecDirForward,
                aiSetting.DetecLineForward.Length));
            AddRayInfo(rayInfos, hits);

            List<RaycastHit> hitsRight = new List<RaycastHit>(
                Physics.RaycastAll(gizmosStart + role.transform.right * 1.5f, DetecDirRight,
                    aiSetting.DetecLineRight.Length));
            AddRayInfo(rayInfos, hitsRight);

            List<RaycastHit> hitsLeft = new List<RaycastHit>(
                Physics.RaycastAll(gizmosStart - role.transform.right * 1.5f, DetecDirLeft,
                    aiSetting.DetecLineLeft.Length));
            AddRayInfo(rayInfos, hitsLeft);

            // The ground ray points straight down with a fixed length of 5.
            List<RaycastHit> hitsGround = new List<RaycastHit>(
        Physics.RaycastAll(gizmosStart, -role.transform.up, 5));
            AddRayInfo(rayInfos, hitsGround);
            if (rayInfos != null && rayInfos.Count > 0) {
                List<RaycastHit> unusedInfos = new List<RaycastHit>();
                // A hit whose parent was also hit is dropped, so of a child and its parent only
                // the parent hit remains.
                for (int index = 0; index < rayInfos.Count; index++) {
                    RaycastHit c = rayInfos[index];
                    bool isUnused = false;
                    for (int j = 0; j < rayInfos.Count; j++) {
                        if (rayInfos[j].transform == c.transform.parent) {
                            isUnused = true;
                            break;
                        }
                    }
                    if (isUnused) {
                        unusedInfos.Add(c);
                    }
                }
                rayInfos.RemoveAll(r => unusedInfos.Contains(r));
                // Sorting by name suffix puts the lowest-numbered piece first.
                rayInfos.Sort(rayComparer);
                // Each waypoint hit overwrites target; the loop stops at the first target with a
                // BaseControlAction but no NormalAction, otherwise the last waypoint hit wins.
                foreach (RaycastHit item in rayInfos) {
                    if (item.transform.CompareTag(ResourceDef.TAG_ENUM.WayPoints.ToString())) {
                        // A hit whose name lacks "Road" has its parent taken as target.
                        if (!item.transform.name.Contains("Road")) {
                            target = item.transform.parent;
                        }
                        else {
                            target = item.transform;
                        }
                        if (!target.GetComponent<NormalAction>() && target.GetComponent<BaseControlAction>()) {
                            break;
                        }
                    }
                }
            }
        }
        // Redraws the four rays in the scene view using their direction vectors rather than the
        // raycast lengths.
        if (role) {
            Vector3 gizmosDir = role.transform.forward;
            Vector3 gizmosUpDir = role.transform.up;
            Vector3 DetecDirForward = GameUtil.V3RotateAround(role.transform.forward, Vector3.zero, role.transform.right, aiSetting.DetecLineForward.AngleY);
            Vector3 midDirRight = GameUtil.V3RotateAround(role.transform.forward, Vector3.zero, role.transform.up, aiSetting.DetecLineRight.AngleX);
            Vector3 DetecDirRight = GameUtil.V3RotateAround(midDirRight, Vector3.zero, role.transform.right, aiSetting.DetecLineRight.AngleY);
            Vector3 midDirLeft = GameUtil.V3RotateAround(role.transform.forward, Vector3.zero, role.transform.up, aiSetting.DetecLineLeft.AngleX);
            Vector3 DetecDirLeft = GameUtil.V3RotateAround(midDirLeft, Vector3.zero, role.transform.right, aiSetting.DetecLineLeft.AngleY);
            Vector3 gizmosStart = role.transform.position + (role.transform.up * 1.5f) + (role.transform.forward * 1.5f);
            Debug.DrawRay(gizmosStart, DetecDirForward, Color.red);
            Debug.DrawRay(gizmosStart + role.transform.right * 1.5f, DetecDirRight, Color.red);
            Debug.DrawRay(gizmosStart - role.transform.right * 1.5f, DetecDirLeft, Color.red);
            Debug.DrawRay(gizmosStart, -role.transform.up, Color.red);
            if (target) {
                // The green marker starts half the target's local z scale behind the role.
                Vector3 gizmosEnd = role.transform.position - role.transform.forward * target.localScale.z / 2;
                Debug.DrawLine(gizmosEnd, gizmosEnd - role.transform.up * 10, Color.green);
            }
        }
        // A stopped role never starts a check, though targets can still be found while it stands.
        if (role.MoveSpeed <= 0) {
            return;
        }
        // isChecking is set before StartCoroutine because CheckOnRoad can run to its end
        // synchronously inside that call.
        if ((!isChecking) && target && checkCoroutine == null) {
            isChecking = true;
            StopAllCoroutines();
            checkCoroutine = StartCoroutine(CheckOnRoad());
            // A check that ended at once (a piece with nothing to play) has already cleared its slot.
            if (!isChecking)
            {
                checkCoroutine = null;
            }
        }
    }
    /// <summary>
    /// Orders hits by the integer after the last underscore in their names, e.g. "_3" before "_10";
    /// if either name lacks an underscore or a numeric suffix, the pair compares equal and
    /// List.Sort may place it either way.
    /// </summary>
    private int rayComparer(RaycastHit x, RaycastHit y)
    {
        string xName = x.transform.name;
        string yName = y.transform.name;
        if (xName.Contains("_") && yName.Contains("_")) {
            int xIndex = int.MaxValue;
            int yIndex = int.MaxValue;
            if (int.TryParse(xName.Substring(xName.LastIndexOf("_") + 1), out xIndex)
                && int.TryParse(yName.Substring(yName.LastIndexOf("_") + 1), out yIndex)) {
                if (xIndex < yIndex) {
                    return -1;
                }
                else if (xIndex > yIndex) {
                    return 1;
                }
            }
        }
        return 0;
    }
    void FakeMouseDown()
    {
        MonoBehaviourSingleton<Debugger>.GetSingleton().SetFakeKeyDown();
    }
    void FakeMouseUp()
    {
        MonoBehaviourSingleton<Debugger>.GetSingleton().SetFakeKeyUp();
    }
    /// <summary>
    /// Press and release happen in the same frame.
    /// </summary>
    void FakeMouseClick()
    {
        FakeMouseDown();
        FakeMouseUp();
    }
    /// <summary>
    /// Yields every frame until GetRoleDistance reports 1 or less.
    /// </summary>
    IEnumerator WaitRoleMoveToTarget(Vector3 target)
    {
        float dis = GetRoleDistance(target);

        while (dis > 1f) {
            dis = GetRoleDistance(target);
            yield return 0;
        }
    }
    /// <summary>
    /// Measures from a point 0.2 below the role, advanced by this frame's movement, and divides by
    /// 1.5; e.g. a raw distance of 3 returns 2.
    /// </summary>
    private float GetRoleDistance(Vector3 target)
    {
        Vector3 position = role.transform.position - role.transform.up * 0.2f + role.transform.forward * (role.MoveSpeed * Time.deltaTime);
        float dis = Vector3.Distance(position, target);
        dis /= 1.5f;
        return dis;
    }
    public IEnumerator CheckOnRoad()
    {
        // A null or already passed target goes straight to the reset at the end.
        if (target && !_PasedWaypoints.Contains(target.gameObject)) {
            GameUtil.LogWarning(name, "Start CheckOnRoad:" + target.name);
            // Recorded at once so later raycasts ignore hits on this target.
            _PasedWaypoints.Add(target.gameObject);
            GameUtil.LogWarning(name, "target:" + target.name);
            PlayerAction targetAction = target.GetComponent<PlayerAction>();
            if (targetAction) {
                GameUtil.LogWarning(name, "targetAction:" + targetAction.name + ":" + targetAction.GetType().Name);
                if (targetAction is RotateAction) {
                    yield return new WaitUntil(() => targetAction.isCheckTrigger);
                    GameUtil.LogWarning(name, "isCheckTrigger RotateAction:" + target.name);
                    //计算从靠近转角拐弯 
                    float dis2Center = Vector3.Distance((role.transform.position - role.transform.forward * 1.5f), target.position) / 2;
                    // Wait time is half the distance to the corner divided by speed, e.g. 6 units
                    // at speed 3 gives 3 / 3 = 1 second.
                    float waitTime = dis2Center / role.MoveSpeed;
                    yield return new WaitForSeconds(waitTime);
                    GameUtil.LogWarning(name, "Click RotateAction:" + target.name);
                    float angle = (targetAction as RotateAction).angle;
                    GameUtil.LogWarning("RoleCtrl", targetAction.name + ", Turn Angle:" + angle);
                    // Rotates this object about its own up axis by the action's angle, then posts
                    // the turn event with that angle.
                    transform.RotateAround(transform.position, transform.up, angle);
                    NotificationCenter.DefaultCenter().PostNotification(this, NotifyEventDefine.EVENT_CB_ROLE_ACTION_TURN, angle);
                }
                if (targetAction is JumpAction) {
                    JumpAction jumpAction = targetAction as JumpAction;
                    // Holds the fake key for pressTime seconds, calling ExcuteAction on press and
                    // again on release.
                    yield return new WaitUntil(() => targetAction.isCheckTrigger);
                    GameUtil.LogWarning(name, "Click JumpAction:" + target.name);
                    FakeMouseDown();
                    targetAction.ExcuteAction();
                    yield return new WaitForSeconds(jumpAction.pressTime);
                    FakeMouseUp();
                    targetAction.ExcuteAction();
                }
                if (targetAction is QuickPressAction) {
                    QuickPressAction quickPress = targetAction as QuickPressAction;
                    yield return new WaitUntil(() => targetAction.isCheckTrigger);
                    // One press per timeArray entry: after the first it waits for a positive
                    // CurWaitTime, sleeps that long and holds the key one frame; if the trigger
                    // has ended, the key is released and the remaining presses are dropped.
                    for (int i = 0; i < quickPress.timeArray.Count; i++) {
                        if (i != 0) {
                            yield return new WaitUntil(() => quickPress.CurWaitTime > 0);
                        }
                        yield return new WaitForSeconds(quickPress.CurWaitTime);
                        FakeMouseDown();
                        yield return 0;
                        if (!quickPress.isCheckTrigger) {
                            Debugger.GetSingleton().ResetFakeKey();
                            break;
                        }
                        GameUtil.LogWarning(name, "Click QuickPressAction:" + target.name);
                        Debugger.GetSingleton().ResetFakeKey();
                    }
                }
            }
        }
        // Every path reaches this reset, including skipped targets, so Update can look for the
        // next target.
        target = null;
        checkCoroutine = null;
        isChecking = false;
    }
    void OnDestroy()
    {
        // Stops any running check and releases the fake key so no press stays held.
        StopAllCoroutines();
        Debugger.GetSingleton().ResetFakeKey();
    }
    /// <summary>
    /// The text is rebuilt only while a target and a role exist, otherwise the last text is
    /// returned; its distance uses GetRoleDistance's point without the 1.5 division.
    /// </summary>
    public string GetDebugString()
    {
        if (target && role) {
            debugInfo = string.Empty;
            Vector3 position = role.transform.position - role.transform.up * 0.2f + role.transform.forward * (role.MoveSpeed * Time.deltaTime);
            float dis = Vector3.Distance(position, target.position);
            debugInfo += target.name + "\n";
            debugInfo += "Dis = " + dis;
        }
        return debugInfo;
    }
}
