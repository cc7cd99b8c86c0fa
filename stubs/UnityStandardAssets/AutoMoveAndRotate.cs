// Stand-in for Unity Standard Assets' AutoMoveAndRotate (UnityStandardAssets.Utility), the project's copy with `isPause`: moves and turns its object each frame unless paused.
using System;
using UnityEngine;

namespace UnityStandardAssets.Utility
{
    public class AutoMoveAndRotate : MonoBehaviour
    {
        public Vector3andSpace moveUnitsPerSecond = new Vector3andSpace();
        public Vector3andSpace rotateDegreesPerSecond = new Vector3andSpace();
        public bool isPause;

        private void Update()
        {
            if (isPause) return;
            transform.Translate(moveUnitsPerSecond.value * Time.deltaTime, moveUnitsPerSecond.space);
            transform.Rotate(rotateDegreesPerSecond.value * Time.deltaTime, rotateDegreesPerSecond.space);
        }

        [Serializable]
        public class Vector3andSpace
        {
            public Vector3 value;
            public Space space = Space.Self;
        }
    }
}
