/*
 * Builds the list of playable levels from the game config and tracks the level last started.
 * Starting a level records it as the user's last played level and sends a scene load event. It
 * also keeps the last saved checkpoint, and unlock checks read the user's stored level records.
 */
using hawk;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class LevelManager : MonoBehaviourSingleton<LevelManager>
{
    private List<LevelInfo> _levels = new List<LevelInfo>();

    private CheckPointInfo _lastCheckPoint;

    private LevelInfo _curStartLevel;

    public List<LevelInfo> Levels { get { return _levels; } }

    void Awake()
    {
        Init();
    }
    void Init()
    {
        Levels.Clear();
        // Only scene configs with difficulty 0 are loaded, each wrapped as an Easy level, so
        // Levels holds no other difficulty.
        var easyConfig = GameConfig.getConfig().scenes.FindAll(c => c.difficulty == 0);
        foreach (var config in easyConfig)
        {
            Levels.Add(new LevelInfo(config, LevelInfo.Difficulty.Easy));
        }

    }
    public LevelInfo GetLevel(int typeId)
    {
        // Returns null when no level has that type id; StartLevel then skips it.
        return _levels.Find(c => c.TypeId == typeId);
    }

    public void StartLevel(LevelInfo info)
    {
        if (info != null)
        {
            // The user record is updated before the scene load event is sent, so it already holds
            // this level when loading begins.
            BaseObserver.GetSingleton<GameUser>().SetLastPlayLevel(info.TypeId, (int)info.curDifficulty);
            _curStartLevel = info;
            var arg = new SceneLoadArg(info.sceneName);
            arg.SendEvent(0);
        }
    }



    public CheckPointInfo LastCheckPoint
    {
        get { return _lastCheckPoint; }
        set { _lastCheckPoint = value; }
    }


    public void SaveCheckPoint(CheckPointInfo checkPoint)
    {
        // Stores a new CheckPointInfo built from the argument rather than the argument itself.
        LastCheckPoint = new CheckPointInfo(checkPoint);
    }

    public LevelInfo GetCurStartLevel()
    {
        return _curStartLevel;
    }
    public void StartLevel(int levelId)
    {
        StartLevel(this.GetLevel(levelId));
    }
    public bool IsLevelUnlock(LevelInfo levelInfo)
    {
        if (IsLevelUnlock(levelInfo.TypeId, (int)levelInfo.curDifficulty))
        {
            return true;
        }
        return false;
    }

    public bool IsLevelUnlock(int infoId, int difficulty)
    {
        var m = BaseObserver.GetSingleton<GameUser>().UserInfo.GetLevel(infoId, difficulty);
        if(m.IsUnlock)
        {
            return true;
        }
        return false;
    }
}
