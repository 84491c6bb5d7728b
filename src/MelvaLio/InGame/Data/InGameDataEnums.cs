/*
 * Declares the integer-backed enums the in-game layer uses for carrier and player states,
 * difficulty, game mode, mission kind, prop kind and weapon hand.
 */
namespace MelvaLio.InGame.Data
{
    public enum CarrierStatus
    {
        DEACTIVE = 0,
        OUTATTACK = 1,
        ATTACK = 2,
        SKILL = 3,
    }

    public enum MainGameDifficulty
    {
        NONE = 0,
        EASY = 1,
        HARD = 2,
        TORMENT = 3,
    }

    public enum MainGameMode
    {
        PVC = 0,
        PVE = 1,
        BEACHING = 2,
        CARRIER = 3,
        PVP = 4,
        TEACHER = 5,
        GVE = 6,
        Dungeon = 7,
        /// <summary>
        /// CT is an alias with the same value 0 as PVC, so the two compare equal and a stored 0
        /// cannot tell which name was meant.
        /// </summary>
        CT = PVC,
        /// <summary>
        /// UNDEFINED is -1, below every real mode, while an unset MainGameMode field defaults to
        /// PVC (0).
        /// </summary>
        UNDEFINED = -1,
    }

    public enum MissionTypes
    {
        TUTORIAL = 0,
        COMMON = 1,
        SIDE_PLANE = 2,
        SIDE_HELPER = 3,
        SIDE_TANK = 4,
        SIDE_SNIPE = 5,
        SIDE_GRENADE = 6,
        PVP = 7,
        BOSS = 8,
    }

    public enum PlayerMode
    {
        USE_PLAYER = 0,
        USE_CARRIER = 1,
        USE_MECHA = 2,
    }

    public enum PlayerStatus
    {
        /// <summary>
        /// NONE is -1 rather than 0, so an unset PlayerStatus field or default(PlayerStatus) reads
        /// as DEACTIVE, not NONE.
        /// </summary>
        NONE = -1,
        DEACTIVE = 0,
        ENTRANCE = 1,
        HIDDEN = 2,
        READYLOADING = 3,
        LOADING = 4,
        CHANGEWEAPON = 5,
        MODE1_READYTOATTACK = 6,
        MODE1_ATTACK = 7,
        MODE2_HIDDENTOREADYTOATTACK = 8,
        MODE2_READYTOATTACK = 9,
        MODE2_ATTACK = 10,
        MODE2_ATTACKTOHIDDEN = 11,
        READYTOUSEPROP = 12,
        USEPROP = 13,
        ROLLING_LEFT = 14,
        ROLLING_RIGHT = 15,
        ROLLING_OVER = 16,
        DEATH = 17,
        WIN = 18,
        DEFEAT = 19,
        TempPVCDeath = 20,
        ADVANCE = 21,
    }

    public enum PropBasicType
    {
        Grenade = 0,
        Medikit = 1,
        Rocket = 2,
        PointFire = 3,
    }

    public enum WeaponHand
    {
        HAND_LEFT = 0,
        HAND_RIGHT = 1,
    }
}
