// Stand-in for uGUI's Text (UnityEngine.UI): text and font settings as plain data; preferred sizes are a rough estimate of one fontSize per character and line (no text layout).
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        private string m_Text = "";

        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
        public FontStyle fontStyle { get; set; }
        public TextAnchor alignment { get; set; }
        public bool resizeTextForBestFit { get; set; }
        public float lineSpacing { get; set; } = 1f;

        public virtual float preferredWidth
        {
            get
            {
                int longest = 0;
                foreach (string line in m_Text.Split('\n')) longest = Mathf.Max(longest, line.Length);
                return longest * fontSize;
            }
        }

        public virtual float preferredHeight { get { return m_Text.Split('\n').Length * fontSize * lineSpacing; } }
        public virtual float flexibleHeight { get { return -1f; } }
    }
}
