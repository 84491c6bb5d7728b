// Stand-in of UnityEngine.UI.Slider: a value kept between 0 and maxValue, shown by the width of its fill.
namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        float m_Value;
        float m_MaxValue = 1f;

        public RectTransform fillRect { get; set; }

        public float maxValue
        {
            get { return m_MaxValue; }
            set { m_MaxValue = value; this.value = m_Value; }
        }

        public float value
        {
            get { return m_Value; }
            set
            {
                m_Value = Mathf.Clamp(value, 0f, m_MaxValue);
                if (fillRect != null)
                {
                    float fill = m_MaxValue > 0f ? m_Value / m_MaxValue : 0f;
                    fillRect.anchorMax = new Vector2(fill, fillRect.anchorMax.y);
                }
            }
        }
    }
}
