// Stand-in of UnityEngine.Material and Shader: a colour and a named shader; SetPass draws nothing.
namespace UnityEngine
{
    public class Material : Object
    {
        public Material(Shader shader)
        {
            this.shader = shader ?? new Shader { name = "Standard" };
        }

        // A material from shader source text: the shader takes the name quoted after "Shader".
        public Material(string contents)
        {
            string[] parts = contents.Split('"');
            shader = new Shader { name = parts.Length > 1 ? parts[1] : string.Empty };
        }

        public Shader shader { get; set; }

        public Color color { get; set; } = Color.white;

        /// <summary>
        /// Always true; Unity can return false.
        /// </summary>
        public bool SetPass(int pass)
        {
            return true;
        }
    }

    public sealed class Shader : Object
    {
    }
}
