// Stand-in for Unity's RectTransform (UnityEngine): anchors, pivot and size as plain data; rect follows the parent's rect; no layout engine.
namespace UnityEngine
{
    public class RectTransform : Transform
    {

        Vector2 min = new Vector2(0.5f, 0.5f), max = new Vector2(0.5f, 0.5f), piv = new Vector2(0.5f, 0.5f), size = new Vector2(100f, 100f);

        Vector2 ParentSize => parent is RectTransform r ? r.rect.size : Vector2.zero;
        Vector2 AnchorRef
        {
            get
            {
                if (!(parent is RectTransform r)) return Vector2.zero;
                Rect pr = r.rect;
                return new Vector2(pr.x + pr.width * (min.x + (max.x - min.x) * piv.x), pr.y + pr.height * (min.y + (max.y - min.y) * piv.y));
            }
        }

        public Vector2 anchoredPosition
        {
            get => (Vector2)localPosition - AnchorRef;
            set { var a = AnchorRef; localPosition = new Vector3(value.x + a.x, value.y + a.y, localPosition.z); }
        }
        public Vector2 anchorMin { get => min; set { var a = anchoredPosition; min = value; anchoredPosition = a; } }
        public Vector2 anchorMax { get => max; set { var a = anchoredPosition; max = value; anchoredPosition = a; } }
        public Vector2 pivot { get => piv; set { var a = anchoredPosition; piv = value; anchoredPosition = a; } }
        public Vector2 sizeDelta { get => size; set => size = value; }

        public Rect rect
        {
            get
            {
                Vector2 ps = ParentSize, s = new Vector2(size.x + (max.x - min.x) * ps.x, size.y + (max.y - min.y) * ps.y);
                return new Rect(-piv.x * s.x, -piv.y * s.y, s.x, s.y);
            }
        }

        public Vector2 offsetMin
        {
            get => anchoredPosition - new Vector2(size.x * piv.x, size.y * piv.y);
            set
            {
                Vector2 d = value - offsetMin;
                size -= d;
                anchoredPosition += new Vector2(d.x * (1f - piv.x), d.y * (1f - piv.y));
            }
        }
        public Vector2 offsetMax
        {
            get => anchoredPosition + new Vector2(size.x * (1f - piv.x), size.y * (1f - piv.y));
            set
            {
                Vector2 d = value - offsetMax;
                size += d;
                anchoredPosition += new Vector2(d.x * piv.x, d.y * piv.y);
            }
        }
    }
}
