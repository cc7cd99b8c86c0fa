/// <summary>
/// Role Animator parameter names: the int CurrState and one bool per transition.
/// </summary>
public enum AnimatorCondition
{
    CurrState,
    ToRunning,
    ToRunStart,
    ToJump,
    ToJumping,
    ToLanding,
    ToDie,
    ToLeft,
    ToRight,
    ToStop,
    ToStand
}
