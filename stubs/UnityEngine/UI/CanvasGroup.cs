// Stand-in of UnityEngine.CanvasGroup: the alpha and raycast blocking of a group of UI elements.
namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        float m_Alpha = 1f;

        public float alpha
        {
            get { return m_Alpha; }
            set { m_Alpha = Mathf.Clamp01(value); }
        }

        public bool blocksRaycasts { get; set; } = true;
    }
}
