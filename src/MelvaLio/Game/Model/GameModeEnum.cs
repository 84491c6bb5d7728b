// The online modes that have rules and rewards in the game-rule table (as GameModel).
namespace MelvaLio.Game.Model
{
    public enum GameModeEnum
    {
        /// <summary>
        /// Values start at 1, so 0 matches no mode.
        /// </summary>
        PVP = 1,
        GVE = 2,
        PVC = 3,
    }
}
