using UnityEngine;

/// <summary>
/// State machine slot of QuickPressAction (its Fsm field); nothing drives it.
/// </summary>
public class UnityFsm : MonoBehaviour
{
}
