/*
 * Holds a serialized PathNodeInfo for this node and has no behaviour of its own.
 */
using UnityEngine;

public class MRCameraNode : MonoBehaviour
{
    [SerializeField]
    public PathNodeInfo pathInfo;

    void Awake(){
    }
}
