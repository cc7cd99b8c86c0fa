// Stand-in for spine-unity's SkeletonGraphic (Spine.Unity): a UI graphic holding a skeleton with no animations (the art is missing) and its animation state.
using UnityEngine.UI;

namespace Spine.Unity
{
    public class SkeletonGraphic : MaskableGraphic
    {
        public string startingAnimation;

        public SkeletonData SkeletonData { get; } = new SkeletonData();
        public AnimationState AnimationState { get; } = new AnimationState();
    }
}
