// Stand-in for uGUI's layout components (UnityEngine.UI): horizontal and vertical layout groups stack their active children by size and spacing; the grid, ContentSizeFitter, LayoutElement and CanvasScaler as plain data.
namespace UnityEngine.UI
{
    public abstract class LayoutGroup : EventSystems.UIBehaviour { }
    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing { get; set; }

        // Once a frame after the scripts, as uGUI rebuilds a layout before drawing: from the rect's left edge rightwards
        // (horizontal) or its top edge downwards (vertical), each active child by its size plus spacing.
        void LateUpdate()
        {
            Rect r = ((RectTransform)transform).rect;
            float offset = 0f;
            foreach (Transform t in transform)
            {
                if (!t.gameObject.activeSelf || !(t is RectTransform child)) continue;
                Rect c = child.rect;
                Vector3 p = child.localPosition;
                if (this is HorizontalLayoutGroup) { p.x = r.xMin + offset - c.xMin; offset += c.width + spacing; }
                else { p.y = r.yMax - offset - c.yMax; offset += c.height + spacing; }
                child.localPosition = p;
            }
        }
    }
    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class GridLayoutGroup : LayoutGroup { }

    public class ContentSizeFitter : EventSystems.UIBehaviour
    {
        public enum FitMode { Unconstrained, MinSize, PreferredSize }

        public FitMode horizontalFit { get; set; }
        public FitMode verticalFit { get; set; }
    }

    public class LayoutElement : EventSystems.UIBehaviour
    {
        public float preferredWidth { get; set; } = -1f;
        public float preferredHeight { get; set; } = -1f;
    }

    public class CanvasScaler : EventSystems.UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
        public enum ScreenMatchMode { MatchWidthOrHeight, Expand, Shrink }

        public ScaleMode uiScaleMode { get; set; }
        public ScreenMatchMode screenMatchMode { get; set; }
        public Vector2 referenceResolution { get; set; } = new Vector2(800, 600);
    }
}
