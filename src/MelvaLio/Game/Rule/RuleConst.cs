/*
 * String keys for looking up combat-formula constants. Each constant's value is exactly its own
 * name, so code can use either the constant or the same literal and get the same key. Nothing here
 * checks that a key exists in the table, so a new key needs a matching row there.
 */
using System;

namespace MelvaLio.Game.Rule
{
    //战斗计算公式常量的键(FightCalculateFormulaBase表)
    public class RuleConst
    {
        /// <summary>
        /// Keys are kept in alphabetical order.
        /// </summary>
        public const string ATTACK_SPEED_S1 = "ATTACK_SPEED_S1";
        public const string CLIP_SIZE_L1 = "CLIP_SIZE_L1";
        public const string COLD_DOWN_K1 = "COLD_DOWN_K1";
        public const string CRITICAL_C1 = "CRITICAL_C1";
        public const string DAMAGE_RATE_CRIT = "DAMAGE_RATE_CRIT";
        public const string DEF_D1 = "DEF_D1";
        public const string DEF_D2 = "DEF_D2";
        public const string DEF_D3 = "DEF_D3";
        public const string DEF_D4 = "DEF_D4";
        public const string DODGE_O1 = "DODGE_O1";
        public const string EXCUSE_DAMAGE_RATE = "EXCUSE_DAMAGE_RATE";
        public const string HIT_A1 = "HIT_A1";
        public const string HIT_I1 = "HIT_I1";
        public const string MAX_ATTACK_SPEED = "MAX_ATTACK_SPEED";
        public const string MAX_CRITICAL_RATE = "MAX_CRITICAL_RATE";
        /// <summary>
        /// MAX_HIT and MIN_HIT, like MAX_STR and MIN_STR, form upper and lower key pairs for the
        /// same quantity name.
        /// </summary>
        public const string MAX_HIT = "MAX_HIT";
        /// <summary>
        /// MAX_OPEN_LV has no MIN_ counterpart in this list.
        /// </summary>
        public const string MAX_OPEN_LV = "MAX_OPEN_LV";
        public const string MAX_RATE_ACC = "MAX_RATE_ACC";
        public const string MAX_RATE_CLIP = "MAX_RATE_CLIP";
        public const string MAX_RATE_DOD = "MAX_RATE_DOD";
        public const string MAX_RATE_SKILLCD = "MAX_RATE_SKILLCD";
        public const string MAX_RELOAD_RES = "MAX_RELOAD_RES";
        public const string MAX_SPEED_MOV = "MAX_SPEED_MOV";
        public const string MAX_STR = "MAX_STR";
        public const string MAX_SUNDER_ARMOR_RATE = "MAX_SUNDER_ARMOR_RATE";
        public const string MIN_ACC = "MIN_ACC";
        public const string MIN_DOD = "MIN_DOD";
        public const string MIN_HIT = "MIN_HIT";
        public const string MIN_MOV = "MIN_MOV";
        public const string MIN_RATE_CLIP = "MIN_RATE_CLIP";
        public const string MIN_RATE_CRIT = "MIN_RATE_CRIT";
        public const string MIN_RES = "MIN_RES";
        public const string MIN_SKILLCD = "MIN_SKILLCD";
        public const string MIN_SPEED = "MIN_SPEED";
        public const string MIN_STR = "MIN_STR";
        public const string MOVE_SPEED_M1 = "MOVE_SPEED_M1";
        public const string RELOAD_R1 = "RELOAD_R1";
        public const string STR_T1 = "STR_T1";
        public const string SUNDER_ARMOR_P1 = "SUNDER_ARMOR_P1";
    }
}
