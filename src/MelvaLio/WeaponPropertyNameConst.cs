/*
 * Gathers the string keys for weapon properties as constants, so code that reads or writes them
 * uses one spelling.
 */
using System;

namespace MelvaLio
{
    //武器属性的键
    public class WeaponPropertyNameConst
    {
        public const string kAtk = "atk";
        public const string kRes = "res";
        public const string kCrit = "crit";
        public const string kSpeed = "speed";
        public const string kClip = "clip";
        public const string kHit = "hit";
        public const string kPer = "per";
        public const string kStr = "str";
    }
}
