// Stand-in for UnityEngine.LayerMask: a bit mask of layers, and the project's layer names.
using System;

namespace UnityEngine
{
    public struct LayerMask
    {
        // Built-in layers, then the game's: bit numbers read from the masks the game builds (AI 9, Enemy 10, ... as in 7680 and 1<<10..14).
        private static readonly string[] layerNames =
        {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "", "AI", "Enemy", "Ground", "Bunker", "Player", "Mercenary"
        };

        private int m_Mask;

        /// <summary>
        /// Fixed table here; Unity reads the project's layer settings.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(layerNames, layerName);
        }

        public static implicit operator int(LayerMask mask)
        {
            return mask.m_Mask;
        }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask;
            mask.m_Mask = intVal;
            return mask;
        }
    }
}
