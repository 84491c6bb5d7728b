// Stand-in of UnityEngine.Renderer and its kinds (mesh, skinned mesh, sprite, line): they keep their state and draw nothing.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material m_Material;

        public bool enabled { get; set; } = true;

        public int sortingOrder { get; set; }

        public Material material
        {
            // If unset, this stub makes a material with a null shader; Unity instead copies the
            // shared material.
            get { return m_Material ?? (m_Material = new Material((Shader)null)); }
            set { m_Material = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }

        public Color color { get; set; } = Color.white;
    }

    public sealed class LineRenderer : Renderer
    {
        Vector3[] m_Positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position)
        {
            if (index >= m_Positions.Length)
            {
                Array.Resize(ref m_Positions, index + 1);
            }
            m_Positions[index] = position;
        }
    }
}
