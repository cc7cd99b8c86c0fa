/// <summary>
/// Notification names; NotificationCenter calls the observer method of the same name.
/// </summary>
public class NotifyEventDefine
{
    public const string EVENT_CB_GAME_OVER = "GameOver";
    public const string EVENT_CB_ROLE_ACTION_TURN = "onRoleTurn";
}
