// Stand-in of UnityEngine.UI.RawImage: a texture shown in the UI.
namespace UnityEngine.UI
{
    public class RawImage : Graphic
    {
    }
}
