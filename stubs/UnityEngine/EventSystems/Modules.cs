// Stand-in for uGUI's raycaster and input module bases (UnityEngine.EventSystems): no input is read here; the host sends events through ExecuteEvents.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public abstract class BaseRaycaster : UIBehaviour
    {
        public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);
    }

    public class StandaloneInputModule : UIBehaviour
    {
    }
}
