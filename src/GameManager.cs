/*
 * Runs one level of a rhythm runner as a scene-wide singleton: Awake reveals or loads the level,
 * and Init gathers the scene's cameras, lights, road waypoints, animation trigger points and
 * checkpoints, spawns the role prefab and restores any saved checkpoint. StartGame sets the role
 * moving, unfreezes trigger animators, enables the camera drivers and starts the music.
 * SaveCheckPoint takes a snapshot of the camera, role, waypoints, animator progress, rewards,
 * gravity and lights. ResetFromCheckPoint applies that snapshot back by list index, so WayPoints,
 * AnimTriggerPoints and lights must be rebuilt in the same order each time. GameOver arrives as a
 * notification, stops the role and sends a finish event.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using UnityEngine.SceneManagement;
using hawk;
using UnityStandardAssets.ImageEffects;
using Cinemachine;
using DG.Tweening;

[RequireComponent(typeof(LineRenderer))]
public class GameManager : MonoBehaviour {

    /// <summary>
    /// Sum of the values of every note-type pickup in the scene, recounted from zero in Init and
    /// reported in both finish events.
    /// </summary>
    int TotalNote;
    const string MODEL_ANIMATOR_PARAM = "IsMove";
    const string TAG_ROLE_LIGHT = "run light";
    const string TAG_WATER_GROUP = "WaterGroup";
    public const float DEFAULT_ROLE_SPEED = 15f;
    /// <summary>
    /// Distance the role is placed behind the origin on a fresh start: local position z = -60 when
    /// there is no checkpoint.
    /// </summary>
    float dis_Role2Beginning = 60f;
    private GameObject waterGroup;
    private GameObject RoleLight;
    /// <summary>
    /// Replaced as a whole by SetAiSetting; the AIPlayer itself is only created in Init.
    /// </summary>
    private AIPlayer.AI_Setting aiSetting = new AIPlayer.AI_Setting();
    public bool EnableAI = false;
    public bool IsPriview = false;
    public Transform initRoadItem;
    LineRenderer LineRender;
    /// <summary>
    /// Transforms of the RotateAction components under WayPointParent; index i matches entry i of
    /// checkPoint.WayPointInfos.
    /// </summary>
    public List<Transform> WayPoints = new List<Transform>();
    public List<GuideAction> PassedGuideActions = new List<GuideAction>();
    public List<Light> lights = new List<Light>();
    const float m_WayPointDistance = 5.81f;
    public Transform WayPointParent;
    public GameObject Role;
    public RoleCtrl RoleCtrl;
    TrailRenderer TrailRender;
    /// <summary>
    /// Assigned in Awake, so the most recently awakened GameManager is the one other code reaches.
    /// </summary>
    public static GameManager Instance;
    /// <summary>
    /// PlayerActions that have an animator object; index i matches entry i of
    /// checkPoint.AnimPointsProcess.
    /// </summary>
    public List<PlayerAction> AnimTriggerPoints = new List<PlayerAction>();
    /// <summary>
    /// Rewards picked up this run, one entry per pickup; a checkpoint restore replaces it with the
    /// saved notes only.
    /// </summary>
    public List<GameConfigReward> CurrencyGetList = new List<GameConfigReward>();
    /// <summary>
    /// Null means a fresh start. Init loads it from LevelManager, and SaveCheckPoint creates it on
    /// first use.
    /// </summary>
    public CheckPointInfo checkPoint = null;
    public const float RoleScaleFactor = 1.5f;
    public LevelInfo CurrLevelInfo;
    private CameraPathAnimator cameraPathAnim;
    private CinemachineVirtualCamera cinemachieneCamera;
    private MRCameraPath mrCameraPath;
    public CameraCtrl cameraCtrl;
    private AIPlayer aiPlayer;
    /// <summary>
    /// Read in RoleInit to hide the role's tail when set.
    /// </summary>
    public static bool isRevive = false;
    /// <summary>
    /// Renamed "checkPoint_0", "checkPoint_1", … in Init so the names saved in triggerdCheckPoints
    /// match again after a reload.
    /// </summary>
    private List<CheckPointAction> checkPointWps;

    public void SetAIEnable(bool isEnableAI) {
        EnableAI = isEnableAI;
    }
    
    public AIPlayer.AI_Setting getAiSetting() {
        return aiSetting;
    }

    /// <summary>
    /// 注册aiSetting的属性。
    /// </summary>
    /// <param name="aiSetting"></param>
	public void SetAiSetting(AIPlayer.AI_Setting aiSetting) {
        this.aiSetting = aiSetting;
    }

    /// <summary>
    /// 是否有AI控制的角色
    /// </summary>
    /// <returns></returns>
    public AIPlayer HasAIPlayer() {
        // Returns the component itself, or null when Init did not add one; callers can test it as
        // a bool through Unity's object conversion.
        return aiPlayer;
    }

    #region Notification Register

    /// <summary>
    /// Registered in Awake for EVENT_CB_GAME_OVER; notify.data must hold a boxed bool (true = win),
    /// or the cast throws.
    /// </summary>
    private void GameOver(Notification notify) {
        bool isWin = (bool)notify.data;
        if (this.RoleCtrl) {
            this.RoleCtrl.MoveSpeed = 0;
            this.RoleCtrl.enabled = false;
            if (isWin) {
                this.RoleCtrl.ToStand();
                ResetGravity();
                // Without AppMain.initFinish a dialog is shown instead of the finish event.
                if (!AppMain.initFinish) {
                    GameUIUtil.showDialog("LEVEL_FINISH", "LB_YES");

                } else {
                    // Marks a level item as unlocked when a reward with the same typeId was picked
                    // up: keys {3, 7} with a collected typeId 7 sets 7 to true and leaves 3 as it
                    // was.
                    Dictionary<int, bool> unlockDict = CurrLevelInfo.GetLevelItemUnlockInfo();
                    var cursor = unlockDict.Keys;
                    for (int i = 0; i < cursor.Count; i++) {
                        // KeyCollection has no indexer, so the keys are copied to a list to read
                        // the i-th one.
                        var typeId = cursor.ToList()[i];
                        var rw = CurrencyGetList.Find(r => r.typeId == typeId);
                        if (rw != null) {
                            unlockDict[typeId] = true;
                        }
                    }
                    new GameFinishArg(LevelManager.GetSingleton().GetCurStartLevel(), 1f, GameManager.Instance.CurrencyGetList, true, TotalNote, CurrLevelInfo.isPerfectComplete(), unlockDict).SendEvent();
                }
                StopMusic();
            } else {
                // Progress is read before the death animation plays, so it reflects the moment of
                // failure and not the time the callback runs.
                float process = GetGameProcess();
                this.RoleCtrl.ToDie(() => {
                    ResetGravity();
                    if (!AppMain.initFinish) {
                        // Without AppMain initialized, a loss simply reloads the current scene.
                        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
                    } else {
                        new GameFinishArg(LevelManager.GetSingleton().GetCurStartLevel(), process, null, false, TotalNote, CurrLevelInfo.isPerfectComplete(), null).SendEvent();
                    }
                    StopMusic();
                });
            }
        }
        // The camera drivers stop on both win and loss, and even when there is no role.
        SetEnableCameraPathAnim(false);
    }
    #endregion
    /// <summary>
    /// 游戏暂停，用于震动镜头时停止时间流逝
    /// </summary>
    public void GamePause() {
        Instance.RoleCtrl.IsStartGame = true;
        Time.timeScale = 0f;
        MonoBehaviourSingleton<UISoundHandler>.GetSingleton().PauseMusic();
        SetEnableCameraPathAnim(false);
    }

    /// <summary>
    /// Undoes GamePause: time scale back to 1, music resumed, camera drivers re-enabled.
    /// </summary>
    public void GameResume() {
        // 游戏Timescale恢复方式发生变化，不需要暂停再恢复，
        // 与GamePause的调用配合可以实现特殊事件的游戏暂时
        Time.timeScale = 1f;
        MonoBehaviourSingleton<UISoundHandler>.GetSingleton().ResumeMusic();
        SetEnableCameraPathAnim(true);
    }


    /// <summary>
    /// Builds multi-line debug text: camera path percentage, music time, name of the role's current
    /// target and the checkpoint.
    /// </summary>
    public string GetDebugInfo() {
        StringBuilder log = new StringBuilder();
        if (cameraPathAnim) {
            log.AppendFormat("\nCameraPos:{0}",cameraPathAnim.percentage);
        }
        log.AppendFormat("\nMusicTime:{0}", MonoBehaviourSingleton<UISoundHandler>.GetSingleton().GetMusicTime());
        if (this.RoleCtrl) {
            log.AppendFormat("\nRoleUnder:{0}", (this.RoleCtrl.target ? this.RoleCtrl.target.name : "null"));
        }
        if(checkPoint != null) {
            log.AppendFormat("\nCheckPoint:{0}", checkPoint.ToString());
        }
        return log.ToString();
    }
    #region Public Method

    /// <summary>
    /// Each pickup is added as its own entry, so two pickups of the same typeId give two entries.
    /// </summary>
    public void PickUpReward(int typeId, int value) {
        GameConfigReward rw = new GameConfigReward();
        rw.typeId = typeId;
        rw.value = value;
        CurrencyGetList.Add(rw);
    }

    public bool HasChecnPoint() {
        return checkPoint != null;
    }
    #endregion
    /// <summary>
    /// Keeps the camera path's up vector equal to the role's up, so the camera turns with the role
    /// when gravity turns it.
    /// </summary>
    void Update() {
        if (cameraPathAnim && Role) {
            cameraPathAnim.targetModeUp = Role.transform.up;
        }
    }

    /// <summary>
    /// Activates only the water child whose name equals the quality enum name, and enables
    /// reflection probes only at high quality. Nothing changes without a GameUser or a WaterGroup
    /// object.
    /// </summary>
    public void ApplyQualitySetting() {
        if (!waterGroup) {
            waterGroup = GameObject.Find(TAG_WATER_GROUP);
        }
        if (BaseObserver.GetSingleton<GameUser>() && waterGroup) {
            UserSettingInfo setting = BaseObserver.GetSingleton<GameUser>().GetGameSetting();
            string pTag = ((ResourceDef.TAG_QUALITY)setting.quality).ToString();
            foreach (Transform trans in waterGroup.transform) {
                trans.gameObject.SetActive(trans.name == pTag);
            }
            ReflectionProbe[] reflections = GameObject.FindObjectsOfType<ReflectionProbe>();
            foreach (ReflectionProbe reflection in reflections) {
                if (reflection) {
                    reflection.enabled = setting.quality == (int)ResourceDef.TAG_QUALITY.LB_QUATILY_HIGH;
                }
            }
           
        }
    }

    /// <summary>
    /// The level's speed overrides the 15 default once CurrLevelInfo is set.
    /// </summary>
    public float DefaultRoleSpeed {
        get {
            if (CurrLevelInfo != null) {
                return CurrLevelInfo.speed;
            } else {
                return DEFAULT_ROLE_SPEED;
            }
        }
    }

    /// <summary>
    /// Delay before the music starts on a fresh run; StartGame passes it to Invoke.
    /// </summary>
    public float MusicDelayTime {
        get {
            if (CurrLevelInfo != null) {
                return CurrLevelInfo.musicDelay;
            } else {
                return 0;
            }
        }
    }



    /// <summary>
    /// With no main camera, the scene prefab is loaded asynchronously under a fade, then Init runs,
    /// the game is paused, and Resume is invoked one second later. Otherwise the existing scene is
    /// hidden and paused, then revealed and initialized inside the fade. The game-over observer is
    /// registered right away in both paths, before Init has run.
    /// </summary>
    void Awake() {
        Instance = this;
        if (!Camera.main) {
            GameUIUtil.ExcuteActionWithFadeMask(() => {
                // For a scene named "Level1" the path is "Scene/Level1Prefab".
                string path = "Scene/" + SceneManager.GetActiveScene().name + "Prefab";
                GameUIUtil.setPrefebOnParentAsync(path, null, false, (obj) => {
                    Init();
                    Pause();
                    Invoke("Resume", 1f);
                });
            }, UIActionWithFade.FADE_TYPE.BlackIn, UIActionWithFade.FADE_TYPE.BlackOut, 0.5f, 0.5f);
        } else {
            // The culling mask is saved and zeroed so nothing renders until the fade action puts
            // it back.
            int cullMask = Camera.main.cullingMask;
            Camera.main.cullingMask = 0;
            Pause();
            GameUIUtil.ExcuteActionWithFadeMask(() => {
                Camera.main.cullingMask = cullMask;
                Init();
            }, UIActionWithFade.FADE_TYPE.BlackIn, UIActionWithFade.FADE_TYPE.BlackOut, 0f, 0.5f);
        }
        NotificationCenter.DefaultCenter().AddObserver(this, NotifyEventDefine.EVENT_CB_GAME_OVER);
    }

    /// <summary>
    /// 游戏动态数据初始化
    /// </summary>
    private void Init() {
        CurrLevelInfo = LevelManager.GetSingleton().GetCurStartLevel();
        RoleLight = GameObject.Find(TAG_ROLE_LIGHT);
        cinemachieneCamera = FindObjectOfType<CinemachineVirtualCamera>();
        cameraPathAnim = FindObjectOfType<CameraPathAnimator>();
        mrCameraPath = FindObjectOfType<MRCameraPath>();
        cameraCtrl = FindObjectOfType<CameraCtrl>();
        // Light order here is the index order used for checkPoint.LightInfos.
        lights = new List<Light>(FindObjectsOfType<Light>());
        if (cameraCtrl) {
            cameraCtrl.FollowSpeed = DefaultRoleSpeed;
        }
        checkPoint = LevelManager.GetSingleton().LastCheckPoint;
        // A Road-tagged object must exist, since .transform is read on the result without a null
        // check.
        WayPointParent = GameObject.FindGameObjectWithTag(ResourceDef.TAG_ENUM.Road.ToString()).transform;
        GameObject[] RoadObjects = GameObject.FindGameObjectsWithTag(ResourceDef.TAG_ENUM.Road.ToString());
        // Each road object is retagged WayPoints. Its road-layer children get their child index as
        // a suffix, counting all children: a third child named "Road" becomes "Road_2". Children
        // with localScale.z ≤ 0.5 that carry a NormalAction are destroyed at the end of the frame,
        // so the loop keeps counting them.
        RoadObjects.ToList().ForEach((GameObject wp) => {
            GameUIUtil.SetTransformTag(wp.transform, ResourceDef.TAG_ENUM.WayPoints.ToString());
            int childIndex = 0;
            foreach (Transform child in wp.transform) {
                if (child.gameObject.layer == LayerMask.NameToLayer(ResourceDef.Layer_ENUM.RoadLayer.ToString())) {
                    child.name += "_" + childIndex;
                }

                if (child.localScale.z <= 0.5f && child.GetComponent<NormalAction>()) {
                    DestroyObject(child.gameObject);
                }

                childIndex++;
            }
        });

        checkPointWps = FindObjectsOfType<CheckPointAction>().ToList();
        for (int i = 0; i < checkPointWps.Count; i++) {
            var point = checkPointWps[i];
            point.name = string.Format("{0}_{1}", "checkPoint", i);
        }
        #region 
        WayPoints = GetTransformsInChildren<RotateAction>(WayPointParent);

        AnimTriggerPoints = FindObjectsOfType<PlayerAction>().ToList();
        // Points without an animator object are dropped, so save and restore index the same
        // filtered list.
        AnimTriggerPoints.RemoveAll(r => r.AnimatorGameObject == null);
        if (WayPointParent) {
            GameUIUtil.SetTransformLayer(WayPointParent, ResourceDef.Layer_ENUM.RoadLayer.ToString());
        }
        ApplyQualitySetting();
        // The role must exist before ResetFromCheckPoint, which moves RoleCtrl and the already
        // collected WayPoints.
        RoleInit(GetRolePath());
        LineRendererInit();
        // The AI is added only when EnableAI and the debugger's DebugOpenAI are both set.
        if (EnableAI && MonoBehaviourSingleton<hawk.Debugger>.GetSingleton().DebugOpenAI) {
            aiPlayer = RoleCtrl.gameObject.AddComponent<AIPlayer>();
            aiPlayer.Init(RoleCtrl);
        }
        ResetFromCheckPoint();
        // The main camera's GlobalFog is turned off when the user setting disables fog.
        if (BaseObserver.GetSingleton<GameUser>() && !BaseObserver.GetSingleton<GameUser>().GetGameSetting().enableFog) {
            if (Camera.main && Camera.main.GetComponent<GlobalFog>()) {
                Camera.main.GetComponent<GlobalFog>().enabled = false;
            }
        }
        // Animators with no controller are removed.
        Animator[] animators = FindObjectsOfType<Animator>();
        for (int i = 0; i < animators.Length; i++) {
            Animator animator = animators[i];
            if (animator.runtimeAnimatorController == null) {
                Destroy(animator);
            }
        }
        // Counts note value, not pickup objects: three note pickups of value 2 give TotalNote 6.
        TotalNote = 0; //修改笔记数为0
        List<PickUpRewardAction> pickUpList = FindObjectsOfType<PickUpRewardAction>().ToList();
        pickUpList.ForEach((PickUpRewardAction p) => {
            //由于曲线路径统计不到路标，无法直接判断道具是否在路标上
            if (p.rewardType == GameConfig.getConfig().constants.TYPE_NOTE)
                TotalNote += p.value;
        });
        #endregion
    }

    /// <summary>
    /// 获取角色路径
    /// </summary>
    /// <returns></returns>
    private string GetRolePath() {
        // With a GameUser, the role path comes from the shop skin matching the last chosen skin
        // id. Otherwise the first configured skin is used, and an empty skin list logs an error
        // and returns an empty path.
        if (BaseObserver.GetSingleton<GameUser>()) {
            int skinId = BaseObserver.GetSingleton<GameUser>().GetLastSkin();
            int index = BaseObserver.GetSingleton<ShopManager>().Skins.FindIndex((s) => { return s.typeId == skinId; });
            SkinInfo skin = BaseObserver.GetSingleton<ShopManager>().Skins[index];
            return skin.uiRole;
        } else {
            List<GameConfigSkin> skins = GameConfig.getConfig().skins;
            if (skins.Count > 0) {
                GameConfigSkin skin = skins[0];
                return skin.uirolePath;
            } else {
                GameUtil.LogError("GameManager", "Not Found Default Role");
                return string.Empty;
            }
        }


    }

    public void Start() {
        
    }
    
	/// <summary>
	/// Does nothing without a checkpoint. Otherwise it puts the role at the saved pose, frozen
	/// (speed 0, standing, IsStartGame true), sends GameStartArg, and restores the camera,
	/// waypoints, animators, lights, gravity and rewards.
	/// </summary>
	public void ResetFromCheckPoint() {
        if (checkPoint != null) {
            if (RoleCtrl) {
                RoleCtrl.BeginningPosition = checkPoint.RoleInfo.position;
                RoleCtrl.transform.rotation = checkPoint.RoleInfo.rotation;
                RoleCtrl.transform.position = checkPoint.RoleInfo.position;
                RoleCtrl.IsStartGame = true;
                RoleCtrl.MoveSpeed = 0;
                RoleCtrl.ToStand();
                SetEnableCameraPathAnim(false);
                new GameStartArg().SendEvent();
            }
            if (Camera.main) {
                Camera.main.transform.position = checkPoint.CameraInfo.position;
                Camera.main.transform.rotation = checkPoint.CameraInfo.rotation;
            }

            // A null entry means that waypoint was neither passed nor animated when saved, so it
            // keeps its scene pose; waypoints beyond the saved count are left alone too.
            for (int i = 0; i < WayPoints.Count; i++) {
                if (i < checkPoint.WayPointInfos.Count) {
                    PathNodeInfo waypointInfo = checkPoint.WayPointInfos[i];
                    if (waypointInfo != null) {
                        Transform wp = WayPoints[i];
                        wp.position = waypointInfo.position;
                        wp.rotation = waypointInfo.rotation;
                    }
                }
            }

            // Animations that had started are jumped to their saved normalized time (0.4 = 40%
            // through) and frozen at speed 0 until StartGame sets speed 1.
            for (int i = 0; i < AnimTriggerPoints.Count; i++) {
                if (i < checkPoint.AnimPointsProcess.Count) {
                    float process = checkPoint.AnimPointsProcess[i];
                    PlayerAction p = AnimTriggerPoints[i];
                    if (p.AnimatorGameObject && process > 0f) {
                        Animator animator = p.AnimatorGameObject.GetComponent<Animator>();
                        animator.SetTrigger(MODEL_ANIMATOR_PARAM);
                        animator.Play("Model Animation", 0, process);
                        animator.speed = 0f;
                    }
                }
            }

            // Checkpoints already triggered lose their collider so they cannot save again.
            for (int i = 0; i < checkPointWps.Count; i++) {
                var point = checkPointWps[i];
                if (checkPoint.triggerdCheckPoints.Contains(point.name)) {
                    Destroy(point.GetComponent<Collider>());
                }
            }

            // Lights are matched by index; saved entries beyond the current light count are
            // skipped.
            for (int i = 0; i < checkPoint.LightInfos.Count; i++) {
                if (i < lights.Count) {
                    LightInfo lightInfo = checkPoint.LightInfos[i];
                    Light light = lights[i];
                    lightInfo.ResetLight(ref light);
                }
            }

            if (cameraPathAnim) {
                cameraPathAnim.startPercent = checkPoint.CameraProcess;
                cameraPathAnim.Seek(checkPoint.CameraProcess);
            }
            if (cameraCtrl) {
                cameraCtrl.CurCameraAction = checkPoint.curCameraAction;
            }
            SetGravity(checkPoint.gravity);
            // Only notes survive a restore, and the checkpoint's own list is trimmed too: saved
            // [note 5, coin 10] becomes [note 5].
            checkPoint.CurrencyGetList.RemoveAll(rw => rw.typeId != GameConfig.getConfig().constants.TYPE_NOTE);
            CurrencyGetList = new List<GameConfigReward>(checkPoint.CurrencyGetList);
        }
    }

    /// <summary>
    /// Needs RoleCtrl and Camera.main. A waypoint not in RoadsPassed must carry a PlayerAction,
    /// since its isAnimTriggered is read.
    /// </summary>
    public void SaveCheckPoint(CheckPointAction checkPointAction) {
        if (RoleCtrl) {
            float musicTime = MonoBehaviourSingleton<UISoundHandler>.GetSingleton().GetMusicTime();
            if (checkPoint == null) {
                checkPoint = new CheckPointInfo();
            }
            checkPoint.CameraInfo.UpdateInfo(Camera.main.transform.position, Camera.main.transform.rotation, musicTime);
            checkPoint.RoleInfo.UpdateInfo(RoleCtrl.transform.position, RoleCtrl.transform.rotation, musicTime);
            // Names build up across saves and are never cleared, so every checkpoint reached stays
            // disabled.
            checkPoint.triggerdCheckPoints.Add(checkPointAction.name);
            checkPoint.WayPointInfos.Clear();
            checkPoint.AnimPointsProcess.Clear();
            if (cameraCtrl) {
                checkPoint.curCameraAction = cameraCtrl.CurCameraAction;
            }
            // Exactly one entry per waypoint is kept, with null for ones not passed or animated,
            // so indices stay aligned for ResetFromCheckPoint.
            WayPoints.ForEach(w => {
                PathNodeInfo info = new PathNodeInfo(w.position, w.rotation, 0f);
                PlayerAction pAction = w.GetComponent<PlayerAction>();
                if (RoleCtrl.RoadsPassed.Contains(w.gameObject) || pAction.isAnimTriggered) {
                    checkPoint.WayPointInfos.Add(info);
                } else {
                    checkPoint.WayPointInfos.Add(null);
                }
            });
            AnimTriggerPoints.ForEach(r => {
                if (r.isAnimTriggered) {
                    Animator animator = r.AnimatorGameObject.GetComponent<Animator>();
                    // normalizedTime counts loops, so a looping state can store values above 1.
                    float process = animator.GetCurrentAnimatorStateInfo(0).normalizedTime;
                    checkPoint.AnimPointsProcess.Add(process);
                } else {
                    checkPoint.AnimPointsProcess.Add(0f);
                }
            });
            // Copied so later pickups don't change the saved list.
            checkPoint.CurrencyGetList = new List<GameConfigReward>(CurrencyGetList);
            checkPoint.musicTime = musicTime;
            if (cameraPathAnim) {
                checkPoint.CameraProcess = cameraPathAnim.percentage;
            }
            checkPoint.gravity = Physics.gravity;
            checkPoint.LightInfos.Clear();
            if (lights != null) {
                for (int i = 0; i < lights.Count; i++) {
                    Light light = lights[i];
                    if (light) {
                        checkPoint.LightInfos.Add(new LightInfo(light));
                    }
                }
            }
            LevelManager.GetSingleton().SaveCheckPoint(checkPoint);
        }
    }

    /// <summary>
    /// The previous path animator is paused and disabled; pCameraAnim must not be null, since Play
    /// is called on it.
    /// </summary>
    public void SwitchCamera(CameraPathAnimator pCameraAnim) {
        if (cameraPathAnim != null) {
            cameraPathAnim.Pause();
            cameraPathAnim.enabled = false;
        }
        cameraPathAnim = pCameraAnim;
        if (Role) {
            cameraPathAnim.orientationTarget = Role.transform;
        }
        cameraPathAnim.Play(); 
    }

    /// <summary>
    /// Turns every camera driver on or off together, including iTween tweens on the CameraCtrl
    /// object.
    /// </summary>
    void SetEnableCameraPathAnim(bool isEnable) {
        if (cinemachieneCamera) {
            cinemachieneCamera.enabled = isEnable;
        }
        if (cameraPathAnim) {
            cameraPathAnim.enabled = isEnable;
        }
        if (cameraCtrl) {
            cameraCtrl.enabled = isEnable;
            if (isEnable) {
                iTween.Resume(cameraCtrl.gameObject);
            } else {
                iTween.Pause(cameraCtrl.gameObject);
            }
        }
        if (mrCameraPath) {
            mrCameraPath.enabled = false;
            if (mrCameraPath.enabled) mrCameraPath.PlayAnim();
        }

    }

    #region CallInvok
    /// <summary>
    /// Loads the start widget and holds the camera still until StartGame.
    /// </summary>
    public void UIInit() {
        MonoBehaviourSingleton<UISystem>.GetSingleton().LoadWidget<UIGameStart>(ResourceDef.UI_GAME_START);
        SetEnableCameraPathAnim(false);
    }

    /// <summary>
    /// From a checkpoint, the music resumes at the saved time at once, and the current camera
    /// action is triggered again when it is not isCheckTrigger. On a fresh run the music starts
    /// after MusicDelayTime. The song is stopped first so the level track always starts from a
    /// clean state.
    /// </summary>
    public void StartGame() {
        if (RoleCtrl) {
            RoleCtrl.ToRunStart();
            RoleCtrl.MoveSpeed = DefaultRoleSpeed;
        }
        for (int i = 0; i < AnimTriggerPoints.Count; i++) {
            PlayerAction t = AnimTriggerPoints[i];
            if (t.AnimatorGameObject) {
                Animator animator = t.AnimatorGameObject.GetComponent<Animator>();
                animator.speed = 1;
            }
        }
        SetEnableCameraPathAnim(true);
        StopMusic();
        if (checkPoint != null) {
            if (cameraCtrl && cameraCtrl.CurCameraAction&&!cameraCtrl.CurCameraAction.isCheckTrigger) {
                cameraCtrl.CurCameraAction.OnTriggerEnter(Role.GetComponent<Collider>());
            }
            PlayMusic(checkPoint.musicTime);
        } else {
            // Invoke calls by name with no arguments, so it reaches the parameterless PlayMusic,
            // which starts at 0.
            Invoke("PlayMusic", MusicDelayTime);
        }
    }

    void PlayMusic() {
        PlayMusic(0);
    }

    /// <summary>
    /// Plays the level's track once, not looping, from formTime seconds.
    /// </summary>
    void PlayMusic(float formTime) {
        MonoBehaviourSingleton<UISoundHandler>.GetSingleton().PlayMusic(CurrLevelInfo.musicId, false, formTime);
    }

    public void StopMusic() {
        MonoBehaviourSingleton<UISoundHandler>.GetSingleton().StopMusic();
    }

    #endregion

    /// <summary>
    /// Spawns the role prefab, tags it Player and ensures it has a RoleCtrl. With initRoadItem set,
    /// the role sits at the start of that item: position (0,0,100), forward +z and z scale 10 give
    /// (0,0.2,90). A checkpoint pose is applied later by ResetFromCheckPoint. Cameras are then
    /// pointed at the role.
    /// </summary>
    void RoleInit(string rolePath) {
        GameObject rolePrefab = GameUIUtil.getPrefeb<GameObject>(rolePath);
        if (rolePrefab) {
            Role = Instantiate(rolePrefab);
            if (Role) {
                GameUIUtil.SetTransformTag(Role.transform, ResourceDef.TAG_ENUM.Player.ToString());
                this.RoleCtrl = Role.GetComponent<RoleCtrl>();
                if (!this.RoleCtrl) {
                    this.RoleCtrl = Role.AddComponent<RoleCtrl>();
                }
                if (isRevive) {
                    RoleCtrl.ShowHideTail(false);
                }
                if (checkPoint == null) {
                    Role.transform.localPosition = new Vector3(0, 0.2f, -dis_Role2Beginning);
                    Role.transform.localRotation = Quaternion.identity;
                }
                if (initRoadItem) {
                    Role.transform.position = initRoadItem.position - initRoadItem.forward * initRoadItem.localScale.z + initRoadItem.up * 0.2f;
                    Role.transform.rotation = initRoadItem.rotation;
                    RoleCtrl.IsStartGame = true;
                }
                // Gravity points down the role's up axis: up (0,1,0) gives (0,-GRAVITY,0).
                SetGravity(-Role.transform.up * GameConfig.GRAVITY);
                Role.transform.localScale = Vector3.one * RoleScaleFactor;
                GameUIUtil.SetTransformsLayer(Role.transform, ResourceDef.Layer_ENUM.runMan.ToString());
                if (RoleLight) {
                   // The light is reparented keeping its world pose, so it follows the role from
                   // where it stands.
                   RoleLight.transform.SetParent(Role.transform, true);
                }
                RoleCtrl.MoveSpeed = DefaultRoleSpeed;
            }
            // Camera.main must exist here, as GetComponent is called on it directly.
            CameraCtrl cameraFollowScript = Camera.main.GetComponent<CameraCtrl>();
            if (cameraFollowScript && cameraFollowScript.enabled) {
                cameraFollowScript.Role = Role;
                cameraFollowScript.FixCameraPos();
            }
            CinemachineVirtualCamera cinemachineVC = FindObjectOfType<CinemachineVirtualCamera>();
            if (cinemachineVC) {
                cinemachineVC.Follow = Role.transform;
                cinemachineVC.LookAt = Role.transform;
            }
            if (mrCameraPath) {
                mrCameraPath.Target = Role;
            }
            if (cameraPathAnim) {
                cameraPathAnim.orientationTarget = Role.transform;
            }
        }
    }

    #region Tools Method
    /// <summary>
    /// Returns one transform per T component found under parent, so an object with two T components
    /// appears twice.
    /// </summary>
    public List<Transform> GetTransformsInChildren<T>(Transform parent) where T : Component {
        List<T> components = GameUtil.GetComponentsInChildren<T>(parent);
        List<Transform> trans = new List<Transform>();
        for(int i = 0; i < components.Count; i++) {
            trans.Add(components[i].transform);
        }
        return trans;
    }
    #endregion

    /// <summary>
    /// Draws the waypoint path from green to magenta; RequireComponent guarantees the LineRenderer
    /// is present.
    /// </summary>
    private void LineRendererInit() {
        LineRender = gameObject.GetComponent<LineRenderer>();
        LineRender.positionCount = WayPoints.Count;
        LineRender.startColor = Color.green;
        LineRender.endColor = Color.magenta;
        for (int i = 0; i < WayPoints.Count; i++) {
            LineRender.SetPosition(i, WayPoints[i].position);
        }
    }

    /// <summary>
    /// Progress is music time over total time: 30 s of 120 s gives 0.25.
    /// </summary>
    public float GetGameProcess() {
        return MonoBehaviourSingleton<UISoundHandler>.GetSingleton().GetMusicTime() /MonoBehaviourSingleton<UISoundHandler>.GetSingleton().GetMusicTotalTime();
    }

    private void HideRoadMesh(Transform waypointParent) {
        List<MeshRenderer> meshRenderers = GameUtil.GetComponentsInChildren<MeshRenderer>(waypointParent);
        for (int i = 0; i < meshRenderers.Count; i++) {
            meshRenderers[i].enabled = false;
        }
    }

    /// <summary>
    /// aiPlayer was added to the role object, so destroying its gameObject removes the role.
    /// Gravity is global and outlives the scene, so it is put back to default.
    /// </summary>
    void OnDestroy() {
        if (aiPlayer) {
            DestroyImmediate(aiPlayer.gameObject);
        }
        StopMusic();
        ResetGravity();
    }

    /// <summary>
    /// Resume, unlike Pause, needs RoleCtrl to be set.
    /// </summary>
    public void Pause() {
        if (RoleCtrl) {
            RoleCtrl.IsPause = true; 
        }
		SetEnableCameraPathAnim (false);
    }

    public void Resume() {
        RoleCtrl.IsPause = false;
		SetEnableCameraPathAnim (true);
    }

    /// <summary>
    /// Default gravity points straight down with magnitude GameConfig.GRAVITY.
    /// </summary>
    public static void ResetGravity() {
        SetGravity(-Vector3.up * GameConfig.GRAVITY);
    }

    /// <summary>
    /// 设置重力
    /// </summary>
    /// <param name="gravity"></param>
    public static void SetGravity(Vector3 gravity) {
        // Physics.gravity is global, so this affects every rigidbody in the scene.
        Physics.gravity = gravity;
    }
}
