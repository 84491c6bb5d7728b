// Stand-in of UnityEngine.UI.Image: a sprite with its fill amount.
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        float m_FillAmount = 1f;

        public Sprite sprite { get; set; }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }

        public void SetNativeSize()
        {
            if (sprite != null)
            {
                ((RectTransform)transform).sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
            }
        }
    }
}
