// Stand-in for uGUI's EventSystem (UnityEngine.EventSystems): `current` is the last enabled one; no input processing, raycasts find nothing.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> systems = new List<EventSystem>();

        public static EventSystem current
        {
            get { return systems.Count > 0 ? systems[systems.Count - 1] : null; }
            set { systems.Remove(value); if (value != null) systems.Add(value); }
        }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) { }

        protected override void OnEnable() { current = this; }

        protected override void OnDisable() { systems.Remove(this); }
    }
}
