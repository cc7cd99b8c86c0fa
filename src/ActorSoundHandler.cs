using UnityEngine;

/// <summary>
/// Names the sound group of the object it sits on; its presence mutes UIYesNo's default sounds.
/// </summary>
public class ActorSoundHandler : MonoBehaviour
{
    public string ActorSoundType;
}
