// Stand-in for uGUI's InputField and Scrollbar (UnityEngine.UI): the entered text as plain data; a scrollbar holds nothing.
namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        private string m_Text = "";

        public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
    }

    public class Scrollbar : Selectable
    {
    }
}
