/*
 * Holds data records for levels. LevelInfo loads the easy and hard variants of a scene's config
 * when it is built, and its properties read whichever variant curDifficulty selects. LightInfo
 * snapshots a light's transform and settings so they can be written back later. CheckPointInfo is
 * a checkpoint snapshot with a copy constructor.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// 读取关卡的数据存储在此 方便关卡管理
/// easy 和 hard 模式 信息分开 方便取值
/// </summary>
public class LevelInfo
{
    /// <summary>
    /// Easy and Hard are 0 and 1. These ints key LevelItemDic and are passed to the config and user
    /// lookups, so their order matters.
    /// </summary>
    public enum Difficulty
    {
        Easy,
        Hard
    }

    public Difficulty curDifficulty;
    private hawk.GameConfigScene easyConfig;
    private hawk.GameConfigScene hardConfig;
    private hawk.GameConfigLevelInfo easyInfoConfig;
    private hawk.GameConfigLevelInfo hardInfoConfig;
    /// <summary>
    /// Holds only keys 0 (easy) and 1 (hard), filled by the constructor.
    /// </summary>
    public Dictionary<int, List<hawk.GameConfigLevelItem>> LevelItemDic = new Dictionary<int, List<hawk.GameConfigLevelItem>>();
    
    public bool isEasyMode;
    public bool HardUnlock;
    public bool EasyUnlock;

    public LevelInfo(hawk.GameConfigScene config,Difficulty curDifficulty = Difficulty.Easy)
    {
        this.curDifficulty = curDifficulty;
        // Both variants are looked up by the given config's typeId and a difficulty index, so only
        // the typeId of the passed config is used.
        easyConfig = MonoBehaviourSingleton<GameConfig>.GetSingleton().GetSceneInfo(config.typeId,0);
        hardConfig = MonoBehaviourSingleton<GameConfig>.GetSingleton().GetSceneInfo(config.typeId,1);
        easyInfoConfig = MonoBehaviourSingleton<GameConfig>.GetSingleton().GetLevelInfo(easyConfig.levelInfo);
        hardInfoConfig = MonoBehaviourSingleton<GameConfig>.GetSingleton().GetLevelInfo(hardConfig.levelInfo);
        LevelItemDic.Clear();
        LevelItemDic.Add(0, MonoBehaviourSingleton<GameConfig>.GetSingleton().GetLevelItemByScene(config.typeId,0));
        LevelItemDic.Add(1,MonoBehaviourSingleton<GameConfig>.GetSingleton().GetLevelItemByScene(config.typeId,1));
        
        // levelPrice reads the variant picked by curDifficulty, so both flags follow that one
        // price. For example, built as Easy with an easy price of 0, both flags are true whatever
        // the hard price is.
        EasyUnlock = levelPrice == 0;
        HardUnlock = levelPrice == 0;
    }


    /// <summary>
    /// Every later property reads through these two selectors, so ToggleDifficulty switches all of
    /// them at once.
    /// </summary>
    hawk.GameConfigScene config { get { return curDifficulty == Difficulty.Easy ? easyConfig : hardConfig; }}
    hawk.GameConfigLevelInfo infoConfig { get { return curDifficulty == Difficulty.Easy ? easyInfoConfig : hardInfoConfig; }}
    
    public int TypeId { get { return config.typeId; } }

    public float musicDelay { get { return (float)infoConfig.musicDelay; } }
    
    public string menuItemBg { get { return infoConfig.menuItemBg; } }

    public bool IsUnlock
    {
        get { return curDifficulty == Difficulty.Easy ? EasyUnlock : HardUnlock; }
    }

    public string title { get { return MonoBehaviourSingleton<LangProxy>.GetSingleton().getText(infoConfig.title); } }

    public List<hawk.GameConfigLevelItem> LevelItems
    {
        get { return LevelItemDic[(int)curDifficulty]; }
    }

    /// <summary>
    /// Maps each item type id at the current difficulty to whether the user owns that item.
    /// Duplicate type ids in the list would make Add throw.
    /// </summary>
    public Dictionary<int, bool> GetLevelItemUnlockInfo()
    {
        Dictionary<int, bool> LockInfo= new Dictionary<int, bool>();
        for (int i = 0; i < LevelItems.Count; i++)
        {
            var item = LevelItems[i];
            LockInfo.Add(item.typeId,BaseObserver.GetSingleton<GameUser>().UserInfo.GetItem(item.typeId) != null);
        }

        return LockInfo;
    }

    public string musicId{get { return infoConfig.musicId; }}
    public string sceneName { get { return config.sceneName; } }

    public int speed
    {
        get { return infoConfig.speed; }
    }

    public string menuPrefab { get { return infoConfig.menuPrefab; } }

    public void ToggleDifficulty(Difficulty difficulty)
    {
        this.curDifficulty = difficulty;
    }

    public string titleBg
    {
        get { return infoConfig.titleBg; }
    }

    public string coverImgPath { get { return infoConfig.coverImg; } }
    public int levelPrice { get { return config.price; } }
    public List<hawk.GameConfigReward> rewards { get { return config.rewards; } }
    /// <summary>
    /// Perfect means the level is complete at the current difficulty and every item of that
    /// difficulty is owned.
    /// </summary>
    public bool isPerfectComplete()
    {
        bool isGameComplete = BaseObserver.GetSingleton<GameUser>().isLevelComplete(TypeId, (int)curDifficulty);
        // hasItems is true when at least one item is not owned.
        bool hasItems = LevelItems.Find(item => BaseObserver.GetSingleton<GameUser>().UserInfo.GetItem(item.typeId) ==
                                                null) != null;
        
        return isGameComplete && !hasItems;
    }
    
    /// <summary>
    /// Only 0 and 1 unlock anything; other values are ignored.
    /// </summary>
    public void UnlockDifficulty(int difficulty)
    {
        if (difficulty == 0)
        {
            EasyUnlock = true;
        }

        if (difficulty == 1)
        {
            HardUnlock = true;
        }
    }

}

/// <summary>
/// 对灯光进行设置 灯光颜色位置角度
/// </summary>
public class LightInfo
{
    private Quaternion rotation;
    private Vector3 position;
    private int cullingMask;
    private Color color;
    private float intensity;

    public LightInfo(Light light)
    {
        this.rotation = light.transform.rotation;
        this.position = light.transform.position;
        this.cullingMask = light.cullingMask;
        this.color = light.color;
        this.intensity = light.intensity;
    }

    /// <summary>
    /// A null light is left alone; otherwise the captured pose, colour, mask and intensity are
    /// written back.
    /// </summary>
    public void ResetLight(ref Light light)
    {
        if (light != null)
        {
            light.transform.rotation = rotation;
            light.transform.position = position;
            light.color = color;
            light.cullingMask = cullingMask;
            light.intensity = intensity;
        }
    }
}

/// <summary>
/// 关卡情况
/// </summary>
[Serializable]
public class CheckPointInfo
{
    public int index;
    public float musicTime;
    public Vector3 gravity;
    public PathNodeInfo CameraInfo;
    public PathNodeInfo RoleInfo;
    
    public List<PathNodeInfo> WayPointInfos;

    public List<string> triggerdCheckPoints;

    public float CameraProcess;
    public List<float> AnimPointsProcess;
    public CameraAction curCameraAction;
    public List<LightInfo> LightInfos;

    public List<hawk.GameConfigReward> CurrencyGetList;


    /// <summary>
    /// Gravity starts as the current Physics.gravity; every list starts empty rather than null.
    /// </summary>
    public CheckPointInfo()
    {
        gravity = Physics.gravity;
        CameraInfo = new PathNodeInfo();
        RoleInfo = new PathNodeInfo();
        WayPointInfos = new List<PathNodeInfo>();
        triggerdCheckPoints = new List<string>();
        CurrencyGetList = new List<hawk.GameConfigReward>();
        AnimPointsProcess = new List<float>();
        musicTime = 0;
        CameraProcess = 0;
        LightInfos = new List<LightInfo>();
    }

    
    /// <summary>
    /// Camera and role poses are copied through PathNodeInfo's copy constructor. The lists are new
    /// lists, but they hold the same element objects as the source, and curCameraAction is shared.
    /// </summary>
    public CheckPointInfo(CheckPointInfo info)
    {
        index = info.index;
        CameraInfo = new PathNodeInfo(info.CameraInfo);
        RoleInfo = new PathNodeInfo(info.RoleInfo);

        WayPointInfos = new List<PathNodeInfo>(info.WayPointInfos);
        AnimPointsProcess = new List<float>(info.AnimPointsProcess);
        triggerdCheckPoints = new List<string>(info.triggerdCheckPoints);
        CurrencyGetList = new List<hawk.GameConfigReward>(info.CurrencyGetList);
        LightInfos = new List<LightInfo>(info.LightInfos);
        musicTime = info.musicTime;
        CameraProcess = info.CameraProcess;
        gravity = info.gravity;
        curCameraAction = info.curCameraAction;
    }

    public override string ToString()
    {
        // Shows only music time, camera pose, camera progress and the number of animation progress
        // points.
        StringBuilder s = new StringBuilder(string.Format("Music Time:{0}", musicTime));
        s.Append("\nCameraPos:");
        s.Append(CameraInfo.ToString());
        s.Append("\nCameraProcess:");
        s.Append(CameraProcess);
        s.Append("\nAnimPointsProcess:");
        s.Append(AnimPointsProcess.Count);
        return s.ToString();
    }
}
