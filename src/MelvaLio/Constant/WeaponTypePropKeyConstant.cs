/*
 * Maps weapon property names, such as shooting period, reload time, recoil and sight values, to
 * the exact lowercase strings used as keys; being const, these strings are compiled into each
 * caller.
 */
using System;

namespace MelvaLio.Constant
{
	public class WeaponTypePropKeyConstant
	{
		public const String WEAPON_TYPE_PROP_SHOOT_PERIOD = "shootperiod";
		public const String WEAPON_TYPE_PROP_ATK_LOOP = "atkloop";
		public const String WEAPON_TYPE_PROP_FIRE_TIME = "firetime";
		public const String WEAPON_TYPE_PROP_RELOAD_TIME = "reloadtime";
		public const String WEAPON_TYPE_PROP_BULLET_BASE_NUM = "bulletbasenum";
		public const String WEAPON_TYPE_PROP_MAX_OFFSET = "maxoffset";
		public const String WEAPON_TYPE_PROP_MIN_OFFSET = "minoffset";
		public const String WEAPON_TYPE_PROP_STABLE_SPEED = "stablespeed";
		public const String WEAPON_TYPE_PROP_RECOIL_BASE = "recoilbase";
		public const String WEAPON_TYPE_PROP_CORRECTION_VALUE = "correction";
		/// <summary>
		/// "recoilbase_2" begins with the text of "recoilbase", and "sightmax" begins with "sight",
		/// so these keys stay distinct only under exact matching.
		/// </summary>
		public const String WEAPON_TYPE_PROP_RECOIL_CORRECTION = "recoilbase_2";
		public const String WEAPON_TYPE_PROP_SIGHT_CORRECTION = "sight";
		public const String WEAPON_TYPE_PROP_SIGHT_MAX_VALUE = "sightmax";
		public const String WEAPON_TYPE_PROP_SIGHT_BACK_SPEED = "sight_back_speed";
	}
}
