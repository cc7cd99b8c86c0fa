/// <summary>
/// Named event ids; the values are those of the matching *Arg classes (ActionEventDefine).
/// </summary>
public enum EventId
{
    SceneLoadFinish = ActionEventDefine.EVENT_ID_SCENE_LOAD_FINISH,
    PlayerAction = ActionEventDefine.EVENT_ID_PLAYER_ACTION,
    GameFinish = ActionEventDefine.EVENT_ID_GAME_FINISH,
    ShowReward = ActionEventDefine.EVENT_ID_SHOW_REWARD,
    GetMoreCurrency = ActionEventDefine.EVENT_ID_GET_MORE_CURRENCY,
    GameStart = ActionEventDefine.EVENT_ID_GAME_START,
    OpenUI = ActionEventDefine.EVENT_ID_OPEN_UI,
    OpenPayList = ActionEventDefine.EVENT_ID_OPEN_SHOPLIST,
    PauseAnimator = ActionEventDefine.EVENT_ID_PAUSE_ANIMATOR,
}
