/// <summary>
/// Named event ids; the values are those of the matching *Arg classes (ActionEventDefine).
/// </summary>
public enum EventId
{
    SceneLoadFinish = 10001,
    PlayerAction = 10002,
    GameFinish = 10003,
    ShowReward = 10004,
    GetMoreCurrency = 10005,
    GameStart = 10006,
    OpenUI = 10009,
    OpenPayList = 10011,
    PauseAnimator = 10017,
}
