// Game-wide enumerations named through MelvaLio.Common.Data.Enumz; GameMode numbers the modes as MainGameMode does.
namespace MelvaLio.Common.Data
{
    public class Enumz
    {
        /// <summary>
        /// Each value equals its MainGameMode counterpart, so casting between the two enums keeps
        /// the mode.
        /// </summary>
        public enum GameMode
        {
            PVE = MelvaLio.InGame.Data.MainGameMode.PVE,
            PVP = MelvaLio.InGame.Data.MainGameMode.PVP,
            PVC = MelvaLio.InGame.Data.MainGameMode.PVC,
            GVE = MelvaLio.InGame.Data.MainGameMode.GVE,
        }
    }
}
