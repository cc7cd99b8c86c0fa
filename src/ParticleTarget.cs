using UnityEngine;

/// <summary>
/// Marks the particles of a pickup that are drawn to a target; PickUpRewardAction switches it off.
/// </summary>
public class ParticleTarget : MonoBehaviour
{
}
