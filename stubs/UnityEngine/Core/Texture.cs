// Stand-in of UnityEngine.Texture and Texture2D: a size, no pixels.
namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; set; }

        public int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }
}
