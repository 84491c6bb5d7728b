// Stand-in of UnityEngine.GL and GUI (immediate-mode drawing): calls are accepted and nothing is drawn.
namespace UnityEngine
{
    public static class GL
    {
        public const int TRIANGLE_STRIP = 5;
        public const int LINES = 1;

        public static void PushMatrix()
        {
        }

        public static void PopMatrix()
        {
        }

        public static void LoadPixelMatrix()
        {
        }

        public static void Begin(int mode)
        {
        }

        public static void End()
        {
        }

        public static void Color(Color c)
        {
        }

        public static void Vertex3(float x, float y, float z)
        {
        }
    }

    public static class GUI
    {
        public static void Label(Rect position, string text)
        {
        }

        public static void DrawTexture(Rect position, Texture image)
        {
        }
    }
}
