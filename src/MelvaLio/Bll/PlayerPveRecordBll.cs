/*
 * Holds the player's PVE clear records in one static list filled from the login array. A record is
 * identified by chapter, section, hard level and the special flag. Records are found by linear
 * search. AddPlayerPveRecoed creates a record on the first clear and merges later clears into it.
 * The furthest-record queries share one comparison and run over all records or over one hard level
 * and chapter.
 */
using System.Collections.Generic;
using MelvaLio.Model;
using Sfs2X.Entities.Data;

namespace MelvaLio.Bll
{
    /// <summary>
    /// 玩家PVE关卡通关记录业务
    /// </summary>
    public class PlayerPveRecordBll
    {
        private static List<PlayerPveRecordModel> playerPveRecordList = new List<PlayerPveRecordModel>();

        public static void InitData(ISFSArray arr)
        {
            // Clearing first makes a second call replace the records rather than append to them.
            playerPveRecordList.Clear();
            for (int i = 0; i < arr.Size(); i++)
            {
                playerPveRecordList.Add(new PlayerPveRecordModel(arr.GetSFSObject(i)));
            }
        }

        public static List<PlayerPveRecordModel> GetPlayerAllRecord()
        {
            return playerPveRecordList;
        }

        public static PlayerPveRecordModel GetPlayerPveRecordModel(int chapter, int section, PveSectionHardLevelEnum hardLevel, bool isSpecial)
        {
            // All four keys must match; the first match is returned, and null if there is none.
            return playerPveRecordList.Find(model => model.Chapters == chapter && model.Section == section && model.HardLevel == hardLevel && model.IsSpecial == isSpecial);
        }

        /// <summary>
        /// 记录通关：星数取已有星数、本次星数和完成任务数中最大的
        /// </summary>
        public static void AddPlayerPveRecoed(int chapter, int section, PveSectionHardLevelEnum hardLevel, bool isSpecial, int starNum, List<int> overTaskIdList)
        {
            PlayerPveRecordModel record = GetPlayerPveRecordModel(chapter, section, hardLevel, isSpecial);
            if (record == null)
            {
                record = new PlayerPveRecordModel();
                record.Chapters = chapter;
                record.Section = section;
                record.HardLevel = hardLevel;
                record.IsSpecial = isSpecial;
                playerPveRecordList.Add(record);
            }
            // Works on a copy, so the record's previous list object is never changed in place. New
            // task ids are appended once each.
            List<int> taskIds = record.OverTaskIdList == null ? new List<int>() : new List<int>(record.OverTaskIdList);
            foreach (int taskId in overTaskIdList)
            {
                if (!taskIds.Contains(taskId))
                {
                    taskIds.Add(taskId);
                }
            }
            record.OverTaskIdList = taskIds;
            // Stars never go down: they become the largest of the stored stars, this clear's stars
            // and the number of distinct finished tasks. For example, stored 2, this run 1 and 3
            // tasks gives 3.
            record.StarNum = System.Math.Max(record.StarNum, System.Math.Max(starNum, taskIds.Count));
        }

        /// <summary>
        /// 最远的通关记录（难度、章、节依次比较）
        /// </summary>
        public static PlayerPveRecordModel GetPlayerMaxSectionRecord()
        {
            return GetMaxRecord(playerPveRecordList);
        }

        /// <summary>
        /// The hard level arrives as an int and is compared with the enum cast to int.
        /// </summary>
        public static PlayerPveRecordModel GetPlayerMaxSectionRecord(int hardLevel, int chapter)
        {
            return GetMaxRecord(playerPveRecordList.FindAll(model => (int)model.HardLevel == hardLevel && model.Chapters == chapter));
        }

        private static PlayerPveRecordModel GetMaxRecord(List<PlayerPveRecordModel> records)
        {
            PlayerPveRecordModel max = null;
            foreach (PlayerPveRecordModel record in records)
            {
                // Compares hard level first, then chapter, then section. Equal records keep the
                // earlier one, and an empty list returns null.
                if (max == null || record.HardLevel > max.HardLevel
                    || (record.HardLevel == max.HardLevel && (record.Chapters > max.Chapters || (record.Chapters == max.Chapters && record.Section > max.Section))))
                {
                    max = record;
                }
            }
            return max;
        }
    }
}
