// Stand-in of UnityEngine.TextMesh and GUITexture: 3D text and a screen-space texture that keep their state.
namespace UnityEngine
{
    public sealed class TextMesh : Component
    {
        public string text { get; set; }
    }

    public sealed class GUITexture : Behaviour
    {
        public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);
    }
}
