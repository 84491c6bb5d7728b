/*
 * Holds the player level and VIP level needed to unlock a fight cell, read from a DataRow. IsAnd
 * does not come from a column: it stays false until SetIsAnd is called. Its comment says it
 * decides whether both levels must be reached or only one of them.
 */
using System;
using System.Data;

namespace MelvaLio.Model
{
    public class EmployFightCellUnlockModel
    {
        public EmployFightCellUnlockModel(DataRow row)
        {
            if (row["fightCell"] != null && row["fightCell"].ToString() != string.Empty)
            {
                FightCell = int.Parse(row["fightCell"].ToString());
            }
            if (row["needUserLevel"] != null && row["needUserLevel"].ToString() != string.Empty)
            {
                NeedUserLevel = int.Parse(row["needUserLevel"].ToString());
            }
            if (row["needVIPLevel"] != null && row["needVIPLevel"].ToString() != string.Empty)
            {
                NeedVIPLevel = int.Parse(row["needVIPLevel"].ToString());
            }
        }

        public int FightCell
        {
            get;
            private set;
        }

        public int NeedUserLevel
        {
            get;
            private set;
        }

        public int NeedVIPLevel
        {
            get;
            private set;
        }

        //true: 等级与VIP等级都需达到; false: 达到其一即可
        public bool IsAnd
        {
            get;
            private set;
        }

        /// <summary>
        /// The only way to change IsAnd after construction, since its setter is private.
        /// </summary>
        public void SetIsAnd(bool isAnd)
        {
            IsAnd = isAnd;
        }
    }
}
