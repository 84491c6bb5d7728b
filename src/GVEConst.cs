// The keys and commands of the GVE battle server's messages (the PVP ones where both servers share them).
public class GVEConst {
    /// <summary>
    /// A name indented under a command is a key inside that command's parameter object. A key only
    /// has to differ from the other keys of the same message, which is why S is used under fire,
    /// prop and scope.
    /// </summary>
    public static string MOVE_ACTION                    = "MV";
    public static string   MOVE_POS                     = "P";
    public static string   MOVE_WAY                     = "W";

    public static string FIRE_ACTION                    = "FR";
    public static string   FIRE_IS_FIRE                 = "I";
    public static string   FIRE_SCOPE                   = "S";

    public static string PROP_ACTION                    = "PO";
    public static string   PROP_TYPE                    = "T";
    public static string   PROP_SCOPE                   = "S";

    /// <summary>
    /// PP is also the value of PROP_PICKUP_POSITION; the two are keys of different messages.
    /// </summary>
    public static string PROP_REFRESH_COMMAND           = "PR";
    public static string   PROP_REFRESH_POSITION        = "PP";

    public static string PROP_PICKUP_ACTION             = "PU";
    public static string   PROP_PICKUP_POSITION         = "PP";
    public static string   PROP_PICKUP_RESULT           = "PK";

    public static string SCOPE_ACTION                   = "SC";
    public static string   SCOPE_SCOPE                  = "S";

    public static string CHANGE_WEAPON_ACTION           = "CW";

    public static string RELOAD_ACTION                  = "RL";

    /// <summary>
    /// These are keys of one blood message: damage, the damage's name and type, the kill name and
    /// the combo count.
    /// </summary>
    public static string BLOOD_ACTION                   = "BO";
    public static string   BLOOD_DAMAGE                 = "D";
    public static string   BLOOD_DAMAGE_NAME            = "DN";
    public static string   BLOOD_DAMAGE_TYPE            = "DT";
    public static string   BLOOD_KILL_NAME              = "K";
    public static string   BLOOD_COMMBO_NUMBER          = "CN";

    public static string HIDDEN_ACTION                  = "HD";

    /// <summary>
    /// GVEConnection.SendReady puts the login user under ID and the stance under posi in the RE
    /// request. BuildParameters adds posi to every parameter object, and the login request writes
    /// the same posi as a literal string, so changing this value splits the two apart.
    /// </summary>
    public static string GVE_READY                      = "RE";
    public static string GVE_OWNER_ID                   = "ID";
    public static string GVE_POSITION                   = "posi";
    public static string UPDATE_COMMAND                 = "UP";

    /// <summary>
    /// sc is also the value of UPDATE_SCORE, which is used in update messages.
    /// </summary>
    public static string GAME_OVER_COMMAND              = "GO";
    public static string   GAME_OVER_SUCCESS            = "win";
    public static string   GAME_OVER_SCORE              = "sc";
    public static string   GAME_OVER_DAMAGE             = "dm";

    /// <summary>
    /// GVEConnection compares the cmd of each extension event with this value and raises
    /// PassSection on a match.
    /// </summary>
    public static string GVE_PASSSECTION_COMMAND        = "PS";

    public static string GVE_ACED_COMMAND               = "AC";
    public static string   GVE_ACED_TIMER               = "at";

    /// <summary>
    /// These are the keys of an AI sync message: the user, the client's fight id, the current time
    /// and the AI data.
    /// </summary>
    public static string GVE_SYNC_AI_DATA_ACTION        = "SA";
    public static string   GVE_USER                     = "U";
    public static string   CLIENT_FIGHT_ID              = "FI";
    public static string   GVE_TIME_NOW                 = "TN";
    public static string   GVE_AI_DATA                  = "AD";

    public static string NETSPEED_ACTION                = "NS";

    public static string TIME_STAMP                     = "TS";

    /// <summary>
    /// The three movement commands mark start, in-progress and stop; each can carry a transform
    /// under TRS.
    /// </summary>
    public static string MOVE_START_ACTION              = "MOS";
    public static string MOVEING_ACTION                 = "MOI";
    public static string MOVE_STOP_ACTION               = "MOE";
    public static string   MOVE_TRANSFORM               = "TRS";

    /// <summary>
    /// The lowercase keys belong to update messages for player and enemy data. Each keeps its id,
    /// score, health, bunker count, joined flag, speed and attack target under the keys that
    /// follow.
    /// </summary>
    public static string GVE_UPDATE_PLAYERDATA          = "pd";
    public static string GVE_UPDATE_ENEMYDATA           = "ed";
    public static string GVE_PLAYER_DATA                = "pl";
    public static string UPDATE_ID                      = "id";
    public static string UPDATE_SCORE                   = "sc";
    public static string UPDATE_HEALTH                  = "he";
    public static string UPDATE_BUNKERNUMBER            = "bu";
    public static string UPDATE_JOINED                  = "jo";
    public static string UPDATE_COMMUNICATE_SPEED       = "cs";
    public static string UPDATE_ATTACKTARGET_TYPE       = "tt";
    public static string UPDATE_ATTACKTARGET_ID         = "ti";
    public static string REVIVE_ACTION                  = "RV";

    public static string AI_BLOOD_ACTION                = "AB";

    /// <summary>
    /// Each value has to match the key the server uses for the same field.
    /// </summary>
    public static string UPDATE_NET_TIMER               = "t";
}
