// Stand-in for Unity Standard Assets' AutoMoveAndRotate (UnityStandardAssets.Utility), the project's copy with `isPause`: moves and turns its object each frame unless paused.
using System;
using UnityEngine;

namespace UnityStandardAssets.Utility
{
    public class AutoMoveAndRotate : MonoBehaviour
    {
        public Vector3andSpace moveUnitsPerSecond = new Vector3andSpace();
        public Vector3andSpace rotateDegreesPerSecond = new Vector3andSpace();
        public bool ignoreTimescale;
        public bool isPause;
        private float m_LastRealTime;

        private void Start()
        {
            m_LastRealTime = Time.realtimeSinceStartup;
        }

        private void Update()
        {
            float deltaTime = Time.deltaTime;
            if (ignoreTimescale)
            {
                deltaTime = Time.realtimeSinceStartup - m_LastRealTime;
                m_LastRealTime = Time.realtimeSinceStartup;
            }
            if (isPause) return;
            transform.Translate(moveUnitsPerSecond.value * deltaTime, moveUnitsPerSecond.space);
            transform.Rotate(rotateDegreesPerSecond.value * deltaTime, moveUnitsPerSecond.space);
        }

        [Serializable]
        public class Vector3andSpace
        {
            public Vector3 value;
            public Space space = Space.Self;
        }
    }
}
