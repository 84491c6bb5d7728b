/*
 * Maps one data table row about a weapon fragment into an object with private setters. Numeric
 * columns go through int.Parse, and text columns are trimmed. A column whose text is empty is
 * skipped and keeps its default of 0 or null, so callers must expect a null Name, Descript or
 * IconName.
 */
using System;
using System.Data;

namespace MelvaLio.Model.MF
{
    public class WeaponFragmentModel
    {
        /// <summary>
        /// Every listed column must exist in the row's table, because the DataRow indexer throws on
        /// an unknown column name before the check runs. Non-numeric text in a number column makes
        /// int.Parse throw.
        /// </summary>
        public WeaponFragmentModel(DataRow row)
        {
            if (row["id"] != null && row["id"].ToString() != string.Empty)
            {
                Id = int.Parse(row["id"].ToString());
            }
            if (row["name"] != null && row["name"].ToString() != string.Empty)
            {
                // A cell that holds only spaces passes the empty check. Trim then turns it into an
                // empty string, so Name is "" rather than null.
                Name = row["name"].ToString().Trim();
            }
            if (row["weaponId"] != null && row["weaponId"].ToString() != string.Empty)
            {
                WeaponId = int.Parse(row["weaponId"].ToString());
            }
            if (row["number"] != null && row["number"].ToString() != string.Empty)
            {
                Number = int.Parse(row["number"].ToString());
            }
            if (row["colorLevel"] != null && row["colorLevel"].ToString() != string.Empty)
            {
                ColorLevel = int.Parse(row["colorLevel"].ToString());
            }
            if (row["descript"] != null && row["descript"].ToString() != string.Empty)
            {
                Descript = row["descript"].ToString().Trim();
            }
            if (row["iconname"] != null && row["iconname"].ToString() != string.Empty)
            {
                IconName = row["iconname"].ToString().Trim();
            }
            if (row["superimPosition"] != null && row["superimPosition"].ToString() != string.Empty)
            {
                // If this column is blank, SuperimPosition stays 0, the same value a row that
                // stores 0 would give.
                SuperimPosition = int.Parse(row["superimPosition"].ToString());
            }
        }

        public int Id
        {
            get;
            private set;
        }

        public string Name
        {
            get;
            private set;
        }

        public int WeaponId
        {
            get;
            private set;
        }

        public int Number
        {
            get;
            private set;
        }

        public int ColorLevel
        {
            get;
            private set;
        }

        public string Descript
        {
            get;
            private set;
        }

        public string IconName
        {
            get;
            private set;
        }

        public int SuperimPosition
        {
            get;
            private set;
        }
    }
}
