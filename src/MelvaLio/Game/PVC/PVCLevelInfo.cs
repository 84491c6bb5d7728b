/*
 * Per-level state for PVC play: level number, mode, props, bonus and join flags, a buff id, and a
 * report object created with each instance. It also derives the level's position within a group of
 * levels.
 */
using System.Collections.Generic;
using MelvaLio.Commom;
namespace MelvaLio.Game.PVC
{
    public class PVCLevelInfo
    {
        private List<int> prop;
        private int level;
        private PVC_PLAY_MODE playMode;

        public bool IsJion;
        public int BuffID;
        public bool IsBonus; //是否奖励关

        public PVCLevelReport Report = new PVCLevelReport();

        /// <summary>
        /// 获取本局游戏的道具
        /// </summary>
        public List<int> Prop
        {
            get { return prop; }
            set { prop = value; }
        }

        /// <summary>
        /// 组的第一个
        /// </summary>
        public bool IsGroupFirst
        {
            // With pvcLevelsOfGroup at 5, levels 1, 6 and 11 come first and 5, 10 and 15 last.
            // With a group size of 1, level % 1 is always 0, so no level is first.
            get { return level % SystemConfig.pvcLevelsOfGroup == 1; }
        }

        /// <summary>
        /// 组的最后一个
        /// </summary>
        public bool IsGroupLast
        {
            // & on bools evaluates both sides but gives the same result as &&. A bonus level is
            // never last.
            get { return level % SystemConfig.pvcLevelsOfGroup == 0 & !IsBonus; }
        }

        public int Level
        {
            get { return level; }
            set { level = value; }
        }

        public PVC_PLAY_MODE Mode
        {
            get { return playMode; }
            set { playMode = value; }
        }
    }
}
