/*
 * Holds guide flags for fight scenarios and a shared current id, -1 until set.
 */
using UnityEngine;

namespace FightGuide.Data
{
    public class FightGuideData
    {
        public bool yunbingche;
        public bool surname;
        public bool injured;
        public bool dancerKing;
        public static int nowId = -1;

    }
}
