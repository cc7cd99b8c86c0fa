/// <summary>
/// Role Animator state names.
/// </summary>
public enum AnimatorName
{
    Running,
    RunStart,
    JumpStart,
    Jumping,
    Landing,
    Die,
    TurnLeft,
    TurnRight,
    Stop,
    Stand
}
