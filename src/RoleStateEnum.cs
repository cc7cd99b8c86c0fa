/// <summary>
/// Role FSM states; the value 0 is the FSM's initial state.
/// </summary>
public enum RoleStateEnum
{
    Running,
    Jump,
    Die,
    TurnLeft,
    TurnRight,
    Jumping,
    Landing,
    Stop,
    Stand,
    RunStart
}
