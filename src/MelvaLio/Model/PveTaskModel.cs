/*
 * Reads one PVE task definition from a table row. Chapter and section place the task, and the
 * other columns give its target, damage way, prop, weapon and count. Each column is read only when
 * its text is not empty, so a blank cell leaves the property at its default (0, false or null).
 * Properties are set only by the constructor.
 */
using System;
using System.Data;

namespace MelvaLio.Model
{
    public class PveTaskModel
    {
        public PveTaskModel(DataRow row)
        {
            // A DBNull cell's ToString is empty, so the empty-text test also skips null cells. A
            // row that lacks the column throws instead.
            if (row["chapter"] != null && row["chapter"].ToString() != string.Empty)
            {
                // int.Parse accepts surrounding whitespace but throws FormatException on
                // non-numeric text and OverflowException beyond the int range.
                Chapter = int.Parse(row["chapter"].ToString());
            }
            if (row["section"] != null && row["section"].ToString() != string.Empty)
            {
                Section = int.Parse(row["section"].ToString());
            }
            if (row["isSpecial"] != null && row["isSpecial"].ToString() != string.Empty)
            {
                // bool.Parse accepts only true or false text, in any case; a cell holding 1 or 0
                // throws FormatException.
                IsSpecial = bool.Parse(row["isSpecial"].ToString());
            }
            if (row["taskId"] != null && row["taskId"].ToString() != string.Empty)
            {
                TaskId = int.Parse(row["taskId"].ToString());
            }
            if (row["description"] != null && row["description"].ToString() != string.Empty)
            {
                // Only the description is trimmed; the numeric parses already tolerate surrounding
                // whitespace.
                Description = row["description"].ToString().Trim();
            }
            if (row["damageWay"] != null && row["damageWay"].ToString() != string.Empty)
            {
                DamageWay = int.Parse(row["damageWay"].ToString());
            }
            if (row["targetEnemyId"] != null && row["targetEnemyId"].ToString() != string.Empty)
            {
                TargetEnemyId = int.Parse(row["targetEnemyId"].ToString());
            }
            if (row["targetAiId"] != null && row["targetAiId"].ToString() != string.Empty)
            {
                TargetAiId = int.Parse(row["targetAiId"].ToString());
            }
            if (row["usePropId"] != null && row["usePropId"].ToString() != string.Empty)
            {
                UsePropId = int.Parse(row["usePropId"].ToString());
            }
            if (row["useWeaponId"] != null && row["useWeaponId"].ToString() != string.Empty)
            {
                UseWeaponId = int.Parse(row["useWeaponId"].ToString());
            }
            if (row["number"] != null && row["number"].ToString() != string.Empty)
            {
                Number = int.Parse(row["number"].ToString());
            }
        }

        public int Chapter
        {
            get;
            private set;
        }

        public int Section
        {
            get;
            private set;
        }

        public bool IsSpecial
        {
            get;
            private set;
        }

        public int TaskId
        {
            get;
            private set;
        }

        public string Description
        {
            get;
            private set;
        }

        public int DamageWay
        {
            get;
            private set;
        }

        public int TargetEnemyId
        {
            get;
            private set;
        }

        public int TargetAiId
        {
            get;
            private set;
        }

        public int UsePropId
        {
            get;
            private set;
        }

        public int UseWeaponId
        {
            get;
            private set;
        }

        public int Number
        {
            get;
            private set;
        }
    }
}
