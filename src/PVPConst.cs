/*
 * Holds the short string keys and command names used in SFSObject messages exchanged with the PVP
 * server. Unindented names are commands or actions, and the indented ones below each are field
 * keys inside that action's payload, so one value, such as S, can appear under several actions.
 */
using UnityEngine;

public class PVPConst {
    public static string MOVE_ACTION                    = "MV";
    public static string   MOVE_POS                     = "P";
    public static string   MOVE_WAY                     = "W";

    public static string FIRE_ACTION                    = "FR";
    public static string   FIRE_IS_FIRE                 = "I";
    public static string   FIRE_SCOPE                   = "S";

    public static string PROP_ACTION                    = "PO";
    public static string   PROP_TYPE                    = "T";
    public static string   PROP_SCOPE                   = "S";

    public static string PROP_REFRESH_ACTION            = "PR";
    public static string   PROP_REFRESH_POSITION        = "PP";
    public static string   PROP_REFRESH_TYPE            = "PT";

    public static string SCOPE_ACTION                   = "SC";
    public static string   SCOPE_SCOPE                  = "S";

    public static string CHANGE_WEAPON_ACTION           = "CW";

    public static string RELOAD_ACTION                  = "RL";

    public static string BLOOD_ACTION                   = "BO";
    public static string   BLOOD_DAMAGE                 = "D";
    public static string   BLOOD_DAMAGE_NAME            = "DN";
    public static string   BLOOD_DAMAGE_TYPE            = "DT";
    public static string   BLOOD_KILL_NAME              = "K";

    public static string HIDDEN_ACTION                  = "HD";

    /// <summary>
    /// Keys used by PVPConnection: DI, RE and CF are server command names, TC carries every
    /// in-match action, PA holds the action name, UP the update object, SC the confirm result and
    /// ID the sender id added to outgoing payloads.
    /// </summary>
    public static string PVP_ACTION                     = "PA";
    public static string PVP_DISCONNECTED               = "DI";
    public static string PVP_READY                      = "RE";
    public static string PVP_CONFIRM                    = "CF";
    public static string PVP_SUCCESS                    = "SC";
    public static string PVP_OWNER_ID                   = "ID";
    public static string TRANSMIT_COMMAND               = "TC";
    public static string UPDATE_COMMAND                 = "UP";
    /// <summary>
    /// PVPConnection raises GO itself when a DI message lists no users.
    /// </summary>
    public static string GAME_OVER                      = "GO";

    public static string NETSPEED_ACTION                = "NS";

    public static string TIME_STAMP                     = "TS";

    public static string PVP_MATCH                      = "MCH";


    public static string MOVE_START_ACTION              = "MOS";
    public static string MOVEING_ACTION                 = "MOI";
    public static string MOVE_STOP_ACTION               = "MOE";
    public static string   MOVE_TRANSFORM               = "TRS";


    public static string UPDATE_TRANSFORM               = "transform";
    public static string UPDATE_ID                      = "id";
    public static string UPDATE_SCORE                   = "sc";
    public static string UPDATE_DEATH                   = "de";
    public static string UPDATE_HEALTH                  = "he";
    public static string UPDATE_BUNKERNUMBER            = "bu";
    public static string REVIVE_ACTION                  = "RV";

    public static string AI_BLOOD_ACTION                = "AB";



    /// <summary>
    /// Read from the confirm payload as the match start time.
    /// </summary>
    public static string UPDATE_NET_TIMER               = "t";//update时传递同步的时间


    /// <summary>
    /// Shares its value with PROP_REFRESH_TYPE, as SCOPE_ACTION does with PVP_SUCCESS, so a key's
    /// meaning comes from the command or payload it appears in.
    /// </summary>
    public static string PORTAL_ACTION = "PT";


    public static string PORTAL_PATHNUMBER = "path"; //1 2 3 portal number
    public static string PORTAL_POINTNUMBER = "point"; // 1 or 2 enter Point or exit Point
    public static string PLAYER_STANCE = "STA";////玩家姿态，用于NetRemoteProxy设置默认角色状态
    /// <summary>
    /// SendAction moves a PID value into ID and removes PID before sending.
    /// </summary>
    public static string PLAYERID = "PID";
}
