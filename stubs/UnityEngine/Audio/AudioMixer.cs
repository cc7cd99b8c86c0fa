// Stand-in for Unity's audio mixer assets (UnityEngine.Audio): plain objects; nothing is mixed, so a snapshot transition changes nothing.
namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
    }

    public class AudioMixerSnapshot : Object
    {
        public void TransitionTo(float timeToReach) { }
    }
}
