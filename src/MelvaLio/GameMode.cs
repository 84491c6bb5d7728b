// Names of game modes that pages compare with the current MainGameMode.
using MelvaLio.InGame.Data;

namespace MelvaLio
{
    public static class GameMode
    {
        /// <summary>
        /// Shares value 0 with PVC, so a PVC mode also equals CaiTing.
        /// </summary>
        public const MainGameMode CaiTing = MainGameMode.CT;
    }
}
