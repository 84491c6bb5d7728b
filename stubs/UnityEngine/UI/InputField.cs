// Stand-in of UnityEngine.UI.InputField: the typed text, cut to characterLimit when that is set, shown in its textComponent.
namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        string m_Text = string.Empty;

        public int characterLimit { get; set; }

        // The Text that shows the typed text (the prefab links it).
        public Text textComponent { get; set; }

        public string text
        {
            get { return m_Text; }
            set
            {
                m_Text = value ?? string.Empty;
                if (characterLimit > 0 && m_Text.Length > characterLimit)
                {
                    m_Text = m_Text.Substring(0, characterLimit);
                }
                if (textComponent != null)
                {
                    textComponent.text = m_Text;
                }
            }
        }
    }
}
