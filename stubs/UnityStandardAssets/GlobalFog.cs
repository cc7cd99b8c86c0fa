// Stand-in for Unity Standard Assets' GlobalFog image effect (UnityStandardAssets.ImageEffects): nothing is rendered, so it is a plain component.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class GlobalFog : MonoBehaviour
    {
    }
}
