/*
 * Event payload classes for the game's event system. ActionEventArgs keeps an event id and,
 * through SendEvent, wraps itself in an IEvent and hands it to the GameEngine singleton. Each
 * subclass fixes that id in its constructor, mostly to an ActionEventDefine constant, and adds the
 * fields that belong to that event. A caller builds one of these objects through its constructor,
 * then calls SendEvent to dispatch it.
 */
using System.Collections.Generic;
using hawk;

#region ACTION

public class ActionEventArgs : IEventArgs
{
    /// <summary>
    /// Id used when SendEvent dispatches; subclass constructors set it, and SendEvent may overwrite
    /// it.
    /// </summary>
    public int EventId;

    public ActionEventArgs(int eventId)
    {
        EventId = eventId;
    }

    public void SendEvent(int pEventId = 0)
    {
        // A pEventId of 0 keeps the current id. Any other value replaces EventId for good, so
        // later calls without an argument reuse it. SimpleEventArgs starts at 0 and is sent under
        // id 0 unless a nonzero id is given here.
        if (pEventId != 0)
        {
            EventId = pEventId;
        }

        // The args object itself travels inside the IEvent, so handlers receive this same instance
        // with all its fields.
        ScriptableSingleton<GameEngine>.GetSingleton().SendEvent(new IEvent(EventId, this));
    }
}

/// <summary>
/// Each constructor fills only one of the three fields. The others keep their defaults of null,
/// false and 0, so a handler has to know which one was meant.
/// </summary>
public class SimpleEventArgs : ActionEventArgs
{
    public string StringArg { get; set; }
    public bool BoolArg;
    public int IntArg;

    public SimpleEventArgs(string arg) : base(0)
    {
        StringArg = arg;
    }

    public SimpleEventArgs(bool arg) : base(0)
    {
        BoolArg = arg;
    }

    public SimpleEventArgs(int arg) : base(0)
    {
        IntArg = arg;
    }
}

public class SceneLoadArg : ActionEventArgs
{
    public string sceneName;

    public SceneLoadArg(string sceneName) : base(ActionEventDefine.EVENT_ID_SCENE_LOAD)
    {
        this.sceneName = sceneName;
    }
}

public class SceneLoadFinishArg : ActionEventArgs
{
    public string sceneName;

    public SceneLoadFinishArg(string sceneName) : base(ActionEventDefine.EVENT_ID_SCENE_LOAD_FINISH)
    {
        this.sceneName = sceneName;
    }
}

public class PlayerActionArg : ActionEventArgs
{
    public PlayerAction action;

    public PlayerActionArg(PlayerAction pAction) : base(ActionEventDefine.EVENT_ID_PLAYER_ACTION)
    {
        this.action = pAction;
    }
}

public class ShowRewardsArg : ActionEventArgs
{
    public List<GameConfigReward> rewards;

    /// <summary>
    /// Arguments come as flat typeId, value pairs: (1, 100, 2, 5) yields two rewards, {1, 100} and
    /// {2, 5}. No arguments gives an empty list, since 0 is even. An odd count logs a warning and
    /// leaves rewards null.
    /// </summary>
    public ShowRewardsArg(params int[] rewards) : base(ActionEventDefine.EVENT_ID_SHOW_REWARD)
    {
        if (rewards.Length % 2 == 0)
        {
            this.rewards = new List<GameConfigReward>();
            int elementCount = rewards.Length / 2;
            for (int i = 0; i < elementCount; i++)
            {
                int typeId = rewards[2 * i];
                int value = rewards[2 * i + 1];

                GameConfigReward reward = new GameConfigReward();
                reward.typeId = typeId;
                reward.value = value;
                this.rewards.Add(reward);
            }
        }
        else
        {
            GameUtil.LogWarning(typeof(ShowRewardsArg).Name, "ClaimRewardArg params count error!");
        }
    }

    private void SetReward(List<GameConfigReward> rewards)
    {
        this.rewards = rewards;
    }
}

public class GameFinishArg : ActionEventArgs
{
    public LevelInfo info;
    public List<GameConfigReward> CurrencyGetList;
    public int process;
    public bool AlreadyPerfectCompleteLevel;
    public Dictionary<int, bool> LevelItemUnlockinfo;
    public bool isFinish;
    public int totalNote;

    public GameFinishArg(LevelInfo info, float process, List<GameConfigReward> CurrencyGetList, bool isFinish,
        int totalNote, bool AlreadyPerfectCompleteLevel, Dictionary<int, bool> LevelItemUnlockinfo) : base(ActionEventDefine.EVENT_ID_GAME_FINISH)
    {
        this.info = info;
        // Turns a 0..1 fraction into a whole percentage. The cast truncates, so 0.999f becomes 99
        // and 1f becomes 100.
        this.process = (int)(process * 100);
        // The list and the dictionary are stored as given, so later changes the caller makes to
        // them show through in this event.
        this.CurrencyGetList = CurrencyGetList;
        this.isFinish = isFinish;
        this.AlreadyPerfectCompleteLevel = AlreadyPerfectCompleteLevel;
        this.LevelItemUnlockinfo = LevelItemUnlockinfo;
        this.totalNote = totalNote;
    }
}

public class GetMoreCurrencyArg : ActionEventArgs
{
    public int typeId;

    public GetMoreCurrencyArg(int typeId) : base(ActionEventDefine.EVENT_ID_GET_MORE_CURRENCY)
    {
        this.typeId = typeId;
    }
}

public class GameStartArg : ActionEventArgs
{
    public GameStartArg() : base(ActionEventDefine.EVENT_ID_GAME_START)
    {
    }
}

public class OpenUIArg : ActionEventArgs
{
    public string path;

    public OpenUIArg(string path) : base(ActionEventDefine.EVENT_ID_OPEN_UI)
    {
        this.path = path;
    }
}

public class BuyGoodsArg : ActionEventArgs
{
    public int goodsId;
    public int itemNum;
    public float price;

    public BuyGoodsArg(int goodsId, int itemNum, float price) : base(ActionEventDefine.EVENT_ID_BUY_GOODS)
    {
        this.goodsId = goodsId;
        this.itemNum = itemNum;
        this.price = price;
    }
}

public class RoleActionTurnArgs : ActionEventArgs
{
    public float angle;

    public RoleActionTurnArgs(float angle) : base(ActionEventDefine.EVENT_ID_ROLE_ACTION_TURN)
    {
        this.angle = angle;
    }
}

public class UnLockLevelArg : ActionEventArgs
{
    public int levelId;
    public int levelDifficulty;
    public int levelPrice;

    public UnLockLevelArg(int levelId, int levelDifficulty, int levelPrice) : base(ActionEventDefine.EVENT_ID_UNLOCK_LEVEL)
    {
        this.levelId = levelId;
        this.levelPrice = levelPrice;
        this.levelDifficulty = levelDifficulty;
    }
}

public class OpenPayListArg : ActionEventArgs
{
    public int shoptype;

    public OpenPayListArg(int shoptype) : base(ActionEventDefine.EVENT_ID_OPEN_SHOPLIST)
    {
        this.shoptype = shoptype;
    }
}

public class UpdateSkinInfoArg : ActionEventArgs
{
    public UpdateSkinInfoArg() : base(ActionEventDefine.EVENT_ID_UPDATE_SKININFO)
    {
    }
}

public class BuyInfinityVitalityArg : ActionEventArgs
{
    public int infinityTime;

    public BuyInfinityVitalityArg(int infinityTime) : base(ActionEventDefine.EVENT_ID_BUY_VITALITY_INFINITY)
    {
        this.infinityTime = infinityTime;
    }
}

public class PauseAnimatorArg : ActionEventArgs
{
    public bool isPause;

    public PauseAnimatorArg(bool ispause) : base(ActionEventDefine.EVENT_ID_PAUSE_ANIMATOR)
    {
        isPause = ispause;
    }
}

public class PurchaseInitEventArgs : ActionEventArgs
{
    /// <summary>
    /// Product collection from Unity IAP, carried with the event.
    /// </summary>
    public UnityEngine.Purchasing.ProductCollection Products;
    public PurchaseInitEventArgs(UnityEngine.Purchasing.ProductCollection products) : base(10015)
    {
        Products = products;
    }
}
#endregion ACTION
