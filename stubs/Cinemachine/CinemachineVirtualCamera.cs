// Stand-in for Cinemachine's virtual camera (Cinemachine): Follow and LookAt as plain data; no camera is driven.
using UnityEngine;

namespace Cinemachine
{
    public abstract class CinemachineVirtualCameraBase : MonoBehaviour
    {
        public abstract Transform Follow { get; set; }
        public abstract Transform LookAt { get; set; }
    }

    public class CinemachineVirtualCamera : CinemachineVirtualCameraBase
    {
        public Transform m_Follow;
        public Transform m_LookAt;

        public override Transform Follow { get { return m_Follow; } set { m_Follow = value; } }
        public override Transform LookAt { get { return m_LookAt; } set { m_LookAt = value; } }
    }
}
