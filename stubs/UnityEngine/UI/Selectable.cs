// Stand-in for uGUI's Selectable (UnityEngine.UI): interactable flag (also off under a non-interactable CanvasGroup) and target graphic.
namespace UnityEngine.UI
{
    public class Selectable : EventSystems.UIBehaviour
    {
        public Graphic targetGraphic;

        public bool interactable { get; set; } = true;
        // Unity's editor links the object's own graphic when the component is added; here on first use.
        public Image image
        {
            get { if (targetGraphic == null) targetGraphic = GetComponent<Graphic>(); return targetGraphic as Image; }
            set { targetGraphic = value; }
        }

        public virtual bool IsInteractable()
        {
            if (!interactable) return false;
            for (Transform t = transform; t != null; t = t.parent)
            {
                CanvasGroup g = t.GetComponent<CanvasGroup>();
                if (g != null && g.enabled && !g.interactable) return false;
            }
            return true;
        }
    }
}
