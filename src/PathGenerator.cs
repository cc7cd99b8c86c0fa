/*
 * Records a road path while music plays: a cursor object moves on its own, and key presses read in
 * Update lay road pieces at the cursor's pose. Turn pieces are placed at once, while jump,
 * quick-press and flip pieces are built over several frames under SpecialStatus. CreateNextRoad
 * places each piece, links it to the one before through lastItem, stores the cursor pose and music
 * time in RoadItemDic and adds camera nodes under CameraPath. UpdateRoadItemSize then stretches
 * the newest piece every frame so it reaches the cursor. While paused, ForwardRoad and
 * BackwardRoad step between pieces that carry a PlayerAction and hide later pieces, which
 * ResumeRoad destroys before rewinding the music.
 */
using hawk;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.Utility;

public class PathGenerator : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it points at the PathGenerator whose Awake ran last.
    /// </summary>
    public static PathGenerator instance;

    /// <summary>
    /// Names of scene objects looked up with GameObject.Find in Awake; RoadCursor is used at once
    /// there, so that object must exist when the scene loads.
    /// </summary>
    private const string TAG_PATH_INFO = "PathInfo";
    private const string TAG_CAMERA_PATH = "CameraPath";
    private const string TAG_ROAD_ROOT = "RoadPaths";
    private const string TAG_ROAD_CURSOR = "RoadCursor";

    public GameObject PathRoot;
    public GameObject PathInfo;
    public GameObject CameraPath;

    /// <summary>
    /// NONE means Update places pieces from single key presses. The other values mean a piece
    /// started on an earlier frame is still being recorded, and Update reads keys for that piece
    /// instead.
    /// </summary>
    private enum SPECIAL_STATUS
    {
        NONE,
        JUMP_POWER,
        JUMP_START,
        QUICK_PRESS_START,
        QUICK_PRESS_RECORDING,
    }

    private SPECIAL_STATUS SpecialStatus;

    /// <summary>
    /// Maps each placed piece to the cursor pose, after any turn, and the music time at placement;
    /// ForwardRoad, BackwardRoad and ResumeRoad read it back, and ResumeRoad is the only place
    /// entries are removed.
    /// </summary>
    public Dictionary<Transform, PathNodeInfo> RoadItemDic = new Dictionary<Transform, PathNodeInfo>();

    public GameObject RoadNormal;
    public GameObject RoadRotate;
    public GameObject RoadLongPress;
    public GameObject RoadQuickPress;
    public GameObject RoadFlipOver;
    public GameObject RoadFinish;

    private string RoadPath = string.Empty;
    private Vector3 StartPos; //第一个道路块的位置
    private Vector3 LastPos; //上一个道路块的位置（道路块拉长时需要获取）
    /// <summary>
    /// Cursor pose taken by PauseRoad; ForwardRoad returns the cursor here when it steps back onto
    /// the newest piece.
    /// </summary>
    private PathNodeInfo PauseInfo;
    private PathNodeInfo LastCameraNode; //用于计算运动时长

    public GameObject RoadCursor;
    public AudioSource sourceMusic;

    /// <summary>
    /// Pieces hidden by BackwardRoad, keyed to their RoadItemDic info; ForwardRoad shows and drops
    /// some of them again, and ResumeRoad destroys the rest.
    /// </summary>
    public Dictionary<Transform, PathNodeInfo> RoadItemRemovedDic = new Dictionary<Transform, PathNodeInfo>();

    private bool _isStart = false;

    public bool IsStart
    {
        get { return _isStart; }
        set { _isStart = value; }
    }
    private bool _isPause = false;

    public bool IsPause
    {
        get { return _isPause; }
    }
    private bool _isFinish = false;

    public bool IsFinish
    {
        // Reads false until IsStart is set, so before any StartMove the guard in StopMove never
        // returns early.
        get { return IsStart && _isFinish; }
        set { _isFinish = value; }
    }

    private void Awake()
    {
        instance = this;
        PathInfo = GameObject.Find(TAG_PATH_INFO);
        CameraPath = GameObject.Find(TAG_CAMERA_PATH);
        PathRoot = GameObject.Find(TAG_ROAD_ROOT);
        RoadCursor = GameObject.Find(TAG_ROAD_CURSOR);
        // StartPos and LastPos both begin at the cursor, so the first piece is measured from where
        // the cursor stands.
        StartPos = RoadCursor.transform.position;
        LastPos = StartPos;

        sourceMusic.Stop();
        // IsStart is still false here, so this call adds no finish piece; it only freezes the
        // cursor and music and sets _isFinish.
        StopMove();
    }

    private void Start()
    {
        // First normal piece at the start pose with no turn; the StopMove after it holds the
        // cursor still until V or the start button.
        CreateNextRoad(RoadNormal, 0);
        StopMove();
    }

    public void SaveData()
    {
    }

    private void OnDestroy()
    {
    }

    public void StartMove()
    {
        IsStart = true;
        // Clears _isFinish so StopMove can run its finish step again for this run.
        IsFinish = false;
        RoadCursor.GetComponent<AutoMoveAndRotate>().enabled = true;
        if (sourceMusic.isPlaying)
        {
            sourceMusic.UnPause();
        }
        else
        {
            sourceMusic.Play();
        }
    }

    public void StopMove()
    {
        // A finished road is stopped once: a second stop would add another finish piece.
        if (IsFinish)
        {
            return;
        }
        // After a started run, a finish piece is placed at the cursor, and stretching is switched
        // off first so UpdateRoadItemSize does not resize the finish piece.
        if (IsStart)
        {
            isNeedUpdateRoadSize = false;
            CreateNextRoad(Instantiate(RoadFinish, PathRoot.transform), 0);
        }
        IsFinish = true;

        RoadCursor.GetComponent<AutoMoveAndRotate>().enabled = false;
        if (sourceMusic.isPlaying)
        {
            sourceMusic.Pause();
        }
        else
        {
            sourceMusic.Stop();
        }
        var players = GameUtil.GetComponentsInChildren<PlayerAction>(PathRoot.transform);
        if (players.Count() > 0)
        {
            players.ForEach(r =>
            {
                if (r.isNeedReset())
                {
                    r.ResetPosition();
                }
            });
            // The first PlayerAction returned gets 60 more z scale and is moved 60 world units
            // back along its forward axis.
            var newItem = players[0];
            newItem.transform.localScale += Vector3.forward * 60;
            newItem.transform.Translate(-newItem.transform.forward * 60, Space.World);
        }
    }

    public void Restart()
    {
        new SceneLoadArg(SceneManager.GetActiveScene().name).SendEvent();
    }

    public void TestPlay()
    {
        new SceneLoadArg("TestPlay").SendEvent();
    }

    /// <summary>
    /// Walks every KeyCode value in enum order and returns the first one pressed this frame. new
    /// KeyCode() is 0 (KeyCode.None), which is returned when no key went down. If two keys go down
    /// together, only the one that comes first in the enum is seen.
    /// </summary>
    public KeyCode GetKeyDownCode()
    {
        KeyCode key = new KeyCode();
        if (Input.anyKeyDown)
        {
            foreach (KeyCode keyCode in System.Enum.GetValues(typeof(KeyCode)))
            {
                if (Input.GetKeyDown(keyCode))
                {
                    key = keyCode;
                    break;
                }
            }
        }
        return key;
    }

    /// <summary>
    /// Returns the pressed key only when it is S, X, Q or E, else 0; it shares GetKeyDownCode's
    /// one-key-per-frame scan.
    /// </summary>
    public KeyCode isRecordQuickPass()
    {
        KeyCode key = GetKeyDownCode();
        if (key == KeyCode.S || key == KeyCode.X || key == KeyCode.Q || key == KeyCode.E)
        {
            return key;
        }
        return 0;
    }

    /// <summary>
    /// Returns the pressed key only when it is H, K, U, N, I, M or J, else 0.
    /// </summary>
    public KeyCode isRecordFlipAction()
    {
        KeyCode key = GetKeyDownCode();
        if (key == KeyCode.H || key == KeyCode.K || key == KeyCode.U || key == KeyCode.N || key == KeyCode.I || key == KeyCode.M || key == KeyCode.J)
        {
            return key;
        }
        return 0;
    }

    private void Update()
    {
        // While paused only the V key is read, so V resumes.
        if (IsPause && !Input.GetKeyDown(KeyCode.V))
        {
            return;
        }

        // V starts a run that has not begun, resumes when paused and otherwise pauses; after
        // StopMove, IsStart and IsFinish are both true, so V only toggles pause.
        if (Input.GetKeyDown(KeyCode.V))
        {
            if (!IsStart && !IsFinish)
            {
                StartMove();
            }
            else if (IsPause)
            {
                ResumeRoad();
            }
            else
            {
                PauseRoad();
            }
        }

        if (Input.GetKeyDown(KeyCode.B))
        {
            StopMove();
        }

        // Defaults: a normal piece with no turn. A piece is placed this frame only if isTurn is
        // set here or the rotate-distance rule below holds.
        var roadPath = RoadNormal;
        bool isTurn = false;
        float angle = 0;

        if (SpecialStatus == SPECIAL_STATUS.NONE)
        {
            if (Input.GetKeyDown(KeyCode.D))
            {
                isTurn = true;
                angle = 90;
                roadPath = RoadRotate;
            }

            // Checked after D, so if both keys go down in one frame the turn is -90.
            if (Input.GetKeyDown(KeyCode.A))
            {
                angle = -90;
                isTurn = true;
                roadPath = RoadRotate;
            }

            // The jump piece is created now with pressTime set to the press moment. isTurn makes
            // CreateNextRoad place it at the end of this Update, because JUMP_POWER is not
            // JUMP_START.
            if (Input.GetKeyDown(KeyCode.Space))
            {
                isTurn = true;
                SpecialStatus = SPECIAL_STATUS.JUMP_POWER;
                roadPath = Instantiate(RoadLongPress, PathRoot.transform);
                roadPath.name = RoadLongPress.name;
                var action = roadPath.GetComponent<PlayerAction>();
                if (action && action is JumpAction)
                {
                    (action as JumpAction).pressTime = Time.time;
                    JumpStartPos = RoadCursor.transform.position;
                }
            }

            // Quick-press direction comes from the previous piece's axes: Q gives -right, E right,
            // S up and X down. Each key matches only one of the two switches.
            var keyCode = isRecordQuickPass();
            if (keyCode != 0)
            {
                isTurn = true;
                SpecialStatus = SPECIAL_STATUS.QUICK_PRESS_START;
                roadPath = Instantiate(RoadQuickPress, PathRoot.transform);
                roadPath.name = RoadQuickPress.name;
                JumpStartPos = RoadCursor.transform.position;
                isNeedUpdateRoadSize = true;
                var action = roadPath.GetComponent<PlayerAction>();
                if (action && action is QuickPressAction)
                {
                    var scp = action as QuickPressAction;
                    switch (keyCode)
                    {
                        case KeyCode.Q:
                            scp.TargetDirect = -lastItem.right;
                            break;
                        case KeyCode.E:
                            scp.TargetDirect = lastItem.right;
                            break;
                        default:
                            break;
                    }
                    switch (keyCode)
                    {
                        case KeyCode.S:
                            scp.TargetDirect = lastItem.up;
                            break;
                        case KeyCode.X:
                            scp.TargetDirect = -lastItem.up;
                            break;
                        default:
                            break;
                    }

                    scp.AddKeyPress(RoadCursor.transform.position);
                    scp.ForceMove(RoadCursor);
                }
            }

            // A flip piece also uses QUICK_PRESS_START, so the recording branch below tells it
            // apart from a quick press by the action's type.
            if (isRecordFlipAction() != 0)
            {
                isTurn = true;
                SpecialStatus = SPECIAL_STATUS.QUICK_PRESS_START;
                roadPath = Instantiate(RoadFlipOver, PathRoot.transform);
                roadPath.transform.rotation = RoadCursor.transform.rotation;
                roadPath.name = RoadFlipOver.name;
                JumpStartPos = RoadCursor.transform.position;
                var action = roadPath.GetComponent<PlayerAction>();
                if (action && action is FlipAction)
                {
                    (action as FlipAction).AddKeyPress(RoadCursor.transform.position);
                }
            }

            // Only D or A reach here with SpecialStatus still NONE, and roadPath is then the
            // prefab, so it is cloned and the name is set back because Instantiate adds "(Clone)".
            if (isTurn)
            {
                if (SpecialStatus == SPECIAL_STATUS.NONE)
                {
                    var name = roadPath.name;
                    roadPath = Instantiate(roadPath, PathRoot.transform);
                    roadPath.name = name;
                    if (roadPath.name == RoadRotate.name)
                    {
                        isNeedUpdateRoadSize = false;
                    }
                    else
                    {
                        isNeedUpdateRoadSize = true;
                    }
                }
            }
        }
        else
        {
            // Jump pieces take two presses. Releasing Space in JUMP_POWER turns pressTime into the
            // hold time: pressed at 10.0 s and released at 10.6 s gives 0.6. The next Space press
            // in JUMP_START sets isTurn with roadPath still RoadNormal, so a landing piece is
            // placed, and CreateNextRoad makes it the jump's jumpTarget.
            if (SpecialStatus == SPECIAL_STATUS.JUMP_POWER || SpecialStatus == SPECIAL_STATUS.JUMP_START)
            {
                if (Input.GetKeyUp(KeyCode.Space))
                {
                    if (SpecialStatus == SPECIAL_STATUS.JUMP_POWER)
                    {
                        SpecialStatus = SPECIAL_STATUS.JUMP_START;
                        isNeedUpdateRoadSize = false;
                        var action = lastItem.GetComponent<PlayerAction>();
                        if (action && action is JumpAction)
                        {
                            (action as JumpAction).pressTime = Time.time - ((action as JumpAction).pressTime);
                            JumpStartPos = RoadCursor.transform.position;
                        }
                    }
                }
                if (Input.GetKeyDown(KeyCode.Space))
                {
                    if (SpecialStatus == SPECIAL_STATUS.JUMP_START)
                    {
                        SpecialStatus = SPECIAL_STATUS.NONE;
                        isTurn = true;
                        isNeedUpdateRoadSize = true;
                    }
                }
            }

            // lastItem is the piece made when this state began. Quick-press keys add key points to
            // a quick press. Flip keys set the rotation of a flip that has not started: U -90 or I
            // +90 about right, H -90 or K +90 about up, and J -90, M -180 or N +90 about forward.
            if (SpecialStatus == SPECIAL_STATUS.QUICK_PRESS_START || SpecialStatus == SPECIAL_STATUS.QUICK_PRESS_RECORDING)
            {
                var action = lastItem.GetComponent<PlayerAction>();
                var keyPress = isRecordQuickPass();
                var keyFlipAction = isRecordFlipAction();
                if (keyPress != 0 || keyFlipAction != 0)
                {
                    SpecialStatus = SPECIAL_STATUS.QUICK_PRESS_RECORDING;
                    if (action)
                    {
                        if (action is QuickPressAction)
                        {
                            var scp = action as QuickPressAction;
                            scp.AddKeyPress(RoadCursor.transform.position);
                        }

                        if (action is FlipAction)
                        {
                            var scp = action as FlipAction;
                            if (!scp.isMoving)
                            {
                                if (keyFlipAction == KeyCode.U)
                                {
                                    scp.TargetRotate = -90;

                                    scp.FlipAxis = QuickPressAction.DIRECTION.RIGHT;
                                    scp.RotateAxis = lastItem.right;
                                }
                                if (keyFlipAction == KeyCode.I)
                                {
                                    scp.TargetRotate = 90;

                                    scp.FlipAxis = QuickPressAction.DIRECTION.RIGHT;
                                    scp.RotateAxis = lastItem.right;
                                }

                                if (keyFlipAction == KeyCode.H)
                                {
                                    scp.TargetRotate = -90;

                                    scp.FlipAxis = QuickPressAction.DIRECTION.UP;
                                    scp.RotateAxis = lastItem.up;
                                }
                                if (keyFlipAction == KeyCode.K)
                                {
                                    scp.TargetRotate = 90;

                                    scp.FlipAxis = QuickPressAction.DIRECTION.UP;
                                    scp.RotateAxis = lastItem.up;
                                }

                                if (keyFlipAction == KeyCode.J)
                                {
                                    scp.TargetRotate = -90;

                                    scp.FlipAxis = QuickPressAction.DIRECTION.FORWARD;
                                    scp.RotateAxis = lastItem.forward;
                                }
                                if (keyFlipAction == KeyCode.M)
                                {
                                    scp.TargetRotate = -180;

                                    scp.FlipAxis = QuickPressAction.DIRECTION.FORWARD;
                                    scp.RotateAxis = lastItem.forward;
                                }
                                if (keyFlipAction == KeyCode.N)
                                {
                                    scp.TargetRotate = 90;

                                    scp.FlipAxis = QuickPressAction.DIRECTION.FORWARD;
                                    scp.RotateAxis = lastItem.forward;
                                }

                                GameUtil.LogWarning("PathGenerator", "scp.ForceMove(RoadCursor)");
                            }
                        }
                    }
                }

                // A flip that has moved and finished rotating ends the state. Stretching resumes,
                // the cursor is detached from any parent, and isTurn places a normal piece where
                // the flip left the cursor.
                if (action is FlipAction)
                {
                    var scp = action as FlipAction;
                    if (scp.isMoving && scp.isRotateFinish)
                    {
                        isNeedUpdateRoadSize = true;
                        scp.ForceMove(RoadCursor, false);
                        (action as FlipAction).ResetHintUI();
                        SpecialStatus = SPECIAL_STATUS.NONE;
                        isTurn = true;
                        RoadCursor.transform.SetParent(null);
                        hawk.Debugger.GetSingleton().StopTime("Cost Time");
                    }
                }
                // W on a flip that has neither moved nor rotated starts it and parents the hint
                // UIs to the flip piece. W on any other action ends recording: for a quick press,
                // the target becomes the piece's current position, and a normal piece follows.
                if (Input.GetKeyDown(KeyCode.W) && action)
                {
                    if (action is FlipAction)
                    {
                        var scp = action as FlipAction;

                        if (!scp.isMoving && !scp.isRotateFinish)
                        {
                            AddCameraPathNode();
                            isNeedUpdateRoadSize = false;
                            scp.ForceMove(RoadCursor);
                            hawk.Debugger.GetSingleton().StartTime();
                            scp.hintUIs.ForEach(h =>
                             {
                                 if (h)
                                 {
                                     h.transform.SetParent(scp.transform);
                                 }
                             });
                        }
                    }
                    else
                    {
                        if (action is QuickPressAction)
                        {
                            var scp = action as QuickPressAction;
                            scp.ForceMove(RoadCursor, false);
                            scp.TargetPos = lastItem.position;
                            // Distance from the action's InitInfo position to where the piece now
                            // stands.
                            scp.MoveDistance = Vector3.Distance(scp.InitInfo.position, lastItem.position);
                            scp.ResetHintUI();
                            scp.hintUIs.ForEach(h =>
                            {
                                if (h)
                                {
                                    h.transform.SetParent(lastItem);
                                }
                            });
                        }
                        RoadCursor.transform.SetParent(null);
                        SpecialStatus = SPECIAL_STATUS.NONE;
                        isTurn = true;
                    }
                }
            }
        }

        // A piece is also placed once the newest piece is a rotate piece and the cursor is at
        // least 2 units from LastPos, so a normal piece follows each turn after 2 units. Nothing
        // is placed in JUMP_START, because the jump still waits for its landing press.
        if (isTurn || (lastItem && lastItem.name == RoadRotate.name && Vector3.Distance(RoadCursor.transform.position, LastPos) >= 2))
        {
            if (SpecialStatus != SPECIAL_STATUS.JUMP_START)
            {
                if (roadPath.name == RoadNormal.name)
                {
                    isNeedUpdateRoadSize = true;
                }
                CreateNextRoad(roadPath, angle);
            }
        }

        UpdateRoadItemSize();
    }

    /// <summary>
    /// Stretches the newest piece back from the cursor to LastPos, measured along the cursor's
    /// heading. It is skipped while stretching is off or while the piece's PlayerAction reports it
    /// is in action.
    /// </summary>
    private void UpdateRoadItemSize()
    {
        if (lastItem && isNeedUpdateRoadSize)
        {
            if (lastItem.GetComponent<PlayerAction>() && lastItem.GetComponent<PlayerAction>().IsInAction())
            {
                return;
            }

            var sourcePos = RoadCursor.transform.position;
            var proPos = sourcePos - RoadCursor.transform.forward * 100; //获取向前延长线之外足够远的一点，用来计算垂直

            var cd = proPos - sourcePos;
            var nd = cd.normalized;

            // Foot of the perpendicular from LastPos to the cursor's line of travel. With LastPos
            // at the origin and the cursor at (0,0,10) facing +z: proPos is (0,0,-90), crossPos is
            // (0,0,0), length is 10, z scale becomes 5 and position (0,0,4).
            var crossPos = proPos + Vector3.Project(LastPos - proPos, nd);

            var length = Vector3.Distance(RoadCursor.transform.position, crossPos);

            lastItem.localScale = new Vector3(lastItem.localScale.x, lastItem.localScale.y, length / 2);
            lastItem.position = RoadCursor.transform.position + lastItem.forward * (-length / 2 - 1);
        }
    }

    /// <summary>
    /// 获取所有的道路块，除去hint
    /// </summary>
    /// <returns></returns>
    public List<Transform> GetRoadItems()
    {
        // Direct children of PathRoot in sibling order, including inactive ones, so hidden pieces
        // keep their index.
        var items = new List<Transform>();
        foreach (Transform item in PathRoot.transform)
        {
            if (item.name != "RoadHint")
            {
                items.Add(item);
            }
        }
        return items;
    }

    /// <summary>
    /// Adds a camera node with the main camera's pose and the music time passed since the previous
    /// node, which is 0 for the first. For example, a previous node at 3.5 s and music now at 5.0 s
    /// gives 1.5. LastCameraNode only carries that time forward.
    /// </summary>
    public void AddCameraPathNode()
    {
        GameObject CameraNode = new GameObject();
        MRCameraNode cmn = CameraNode.AddComponent<MRCameraNode>();
        var cPos = Camera.main.transform.position;
        var timeNow = LastCameraNode == null ? 0 : sourceMusic.time - LastCameraNode.musicTime;

        if (LastCameraNode == null)
        {
            LastCameraNode = new PathNodeInfo(cPos, Camera.main.transform.rotation, sourceMusic.time);
        }
        else
        {
            LastCameraNode.musicTime = sourceMusic.time;
        }

        cmn.pathInfo = new PathNodeInfo(cPos, Camera.main.transform.rotation, timeNow);
        CameraNode.transform.SetParent(CameraPath.transform);
        CameraNode.transform.position = cmn.pathInfo.position;
        CameraNode.transform.rotation = cmn.pathInfo.rotation;
        // Named by child count after parenting, so nodes are numbered from 1.
        CameraNode.name = CameraPath.transform.childCount.ToString();
    }

    /// <summary>
    /// Places a piece at the cursor. Only the RoadNormal prefab is cloned here; every other caller
    /// passes an instance it has already created. LastPos is taken before the turn, the cursor
    /// turns about its own up axis, and the piece takes the turned rotation.
    /// </summary>
    private void CreateNextRoad(GameObject nextRoadItem, float rotateAngle)
    {
        AddCameraPathNode();
        var road = nextRoadItem;
        if (nextRoadItem == RoadNormal)
        {
            road = Instantiate(nextRoadItem, PathRoot.transform);
        }

        LastPos = RoadCursor.transform.position;

        road.transform.position = RoadCursor.transform.position;
        RoadCursor.transform.RotateAround(RoadCursor.transform.position, RoadCursor.transform.up, rotateAngle);
        road.transform.rotation = RoadCursor.transform.rotation;

        var action = road.GetComponent<PlayerAction>();
        if (action)
        {
            action.SetStartInfo(road.transform.position, road.transform.rotation, sourceMusic.time);
            if (action is RotateAction)
            {
                (action as RotateAction).angle = rotateAngle;
            }
        }
        if (lastItem != null)
        {
            var lastAction = lastItem.GetComponent<PlayerAction>();
            // A pending jump piece gets the new piece as the place it lands.
            if (lastAction && lastAction is JumpAction)
            {
                (lastAction as JumpAction).jumpTarget = road.transform;
            }
        }

        lastItem = road.transform;
        lastItem.name = nextRoadItem.name;

        AddCameraPathNode();

        // Dictionary.Add throws on a key already present; each call passes a new instance.
        RoadItemDic.Add(road.transform, new PathNodeInfo(RoadCursor.transform.position, RoadCursor.transform.rotation, sourceMusic.time));
    }

    /// <summary>
    /// BaseSize.y times a piece's z scale gives the distance ForwardRoad and BackwardRoad move the
    /// cursor to a piece's far end.
    /// </summary>
    private static Vector2 BaseSize = ResourceDef.BaseSize;
    private Transform lastItem;
    private Vector3 JumpStartPos;
    private bool isNeedUpdateRoadSize = true;

    /// <summary>
    /// Rotation is set at once, while position is tweened over 0.2 s, so the cursor arrives a
    /// moment after the call.
    /// </summary>
    public void SetCursor(PathNodeInfo info)
    {
        float time = 0.2f;
        RoadCursor.transform.rotation = info.rotation;
        iTween.MoveTo(RoadCursor, info.position, time);
    }

    /// <summary>
    /// Steps to the next later piece that has a PlayerAction, or to the last piece if there is
    /// none. Pieces from the current one up to the target are shown again and dropped from
    /// RoadItemRemovedDic.
    /// </summary>
    public void ForwardRoad()
    {
        var roadItems = GetRoadItems();

        if (lastItem != roadItems.Last())
        {
            var targetItem = roadItems.Last();
            var removeIndex = roadItems.IndexOf(lastItem);
            var targetIndex = roadItems.Count - 1;
            for (var i = removeIndex + 1; i < roadItems.Count; i++)
            {
                if (roadItems[i].GetComponent<PlayerAction>())
                {
                    targetIndex = i;
                    targetItem = roadItems[targetIndex];
                    break;
                }
            }
            if (targetIndex > removeIndex)
            {
                var addItems = roadItems.GetRange(removeIndex, targetIndex - removeIndex);
                foreach (var remove in addItems)
                {
                    remove.gameObject.SetActive(true);
                    RoadItemRemovedDic.Remove(remove);
                }
            }
            targetItem.gameObject.SetActive(true);

            lastItem = targetItem;
            // A copy: the stored pose must not move with the cursor.
            var info = new PathNodeInfo(RoadItemDic[targetItem]);
            if (targetIndex != 0)
            {
                LastPos = roadItems[targetIndex - 1].position;
                if (targetItem == roadItems.Last())
                {
                    info = PauseInfo;
                }
                else
                {
                    // Moves to the piece's far end: if localScale.z * BaseSize.y is 10, the cursor
                    // goes 9 units along the piece's forward axis.
                    info.position = info.position + lastItem.forward * (lastItem.localScale.z * BaseSize.y - 1);
                }
            }
            else
            {
                info.position = StartPos;
                LastPos = StartPos;
            }

            SetCursor(info);
        }
    }

    /// <summary>
    /// Steps back to the nearest earlier piece that has a PlayerAction, searching down to index 1;
    /// if none is found, it falls back to the first piece. Every piece after the target is hidden
    /// and recorded in RoadItemRemovedDic, which is refilled each call.
    /// </summary>
    public void BackwardRoad()
    {
        var roadItems = GetRoadItems();
        var targetItem = roadItems[0];
        var removeIndex = roadItems.IndexOf(lastItem);

        for (var i = removeIndex - 1; i > 0; i--)
        {
            var newTarget = roadItems[i];
            if (newTarget.GetComponent<PlayerAction>())
            {
                targetItem = newTarget;
                break;
            }
        }
        if (targetItem)
        {
            var removeStartIndex = roadItems.IndexOf(targetItem) + 1;
            var removeItems = roadItems.GetRange(removeStartIndex, roadItems.Count - removeStartIndex);
            RoadItemRemovedDic.Clear();
            foreach (var remove in removeItems)
            {
                remove.gameObject.SetActive(false);
                RoadItemRemovedDic.Add(remove, RoadItemDic[remove]);
            }
        }

        if (targetItem)
        {
            lastItem = targetItem;
            if (lastItem != roadItems[0])
            {
                LastPos = lastItem.position;
            }
            else
            {
                LastPos = StartPos;
            }
        }
        var info = new PathNodeInfo(RoadItemDic[targetItem]);
        if (lastItem != roadItems[0])
        {
            info.position = info.position + lastItem.forward * (lastItem.localScale.z * BaseSize.y - 1);
        }
        else
        {
            // At the first piece, that piece is hidden too and the cursor returns to the start
            // position.
            lastItem.gameObject.SetActive(false);
            info.position = StartPos;
        }

        SetCursor(info);
    }

    /// <summary>
    /// Saves the cursor pose and music time for ForwardRoad, then stops music and cursor; it does
    /// not check IsStart.
    /// </summary>
    public void PauseRoad()
    {
        _isPause = true;
        PauseInfo = new PathNodeInfo(RoadCursor.transform.position, RoadCursor.transform.rotation, sourceMusic.time);
        sourceMusic.Pause();
        RoadCursor.GetComponent<AutoMoveAndRotate>().enabled = false;
    }

    public void ResumeRoad()
    {
        _isPause = false;
        // Keys are copied first, because removing from the dictionary while enumerating it would
        // throw.
        var removedItems = RoadItemRemovedDic.Keys.ToList();
        foreach (var remove in removedItems)
        {
            if (remove != lastItem)
            {
                DestroyObject(remove.gameObject);
                RoadItemRemovedDic.Remove(remove);
                RoadItemDic.Remove(remove);
            }
        }
        // Music rewinds to the time recorded when the current piece was placed, and the cursor
        // moves on from where SetCursor put it.
        PathNodeInfo info = RoadItemDic[lastItem];
        sourceMusic.time = info.musicTime;
        sourceMusic.UnPause();
        RoadCursor.GetComponent<AutoMoveAndRotate>().enabled = true;
    }
}
