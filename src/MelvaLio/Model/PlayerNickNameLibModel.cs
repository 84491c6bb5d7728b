/*
 * Holds one entry of a nickname table: an id, a first name and a last name, each trimmed and left
 * null when its cell is blank.
 */
using System;
using System.Data;

namespace MelvaLio.Model
{
    public class PlayerNickNameLibModel
    {
        /// <summary>
        /// The first and last names are stored separately, and this class does not join them.
        /// </summary>
        public PlayerNickNameLibModel(DataRow row)
        {
            if (row["id"] != null && row["id"].ToString() != string.Empty)
            {
                Id = int.Parse(row["id"].ToString());
            }
            if (row["firstName"] != null && row["firstName"].ToString() != string.Empty)
            {
                FirstName = row["firstName"].ToString().Trim();
            }
            if (row["lastName"] != null && row["lastName"].ToString() != string.Empty)
            {
                LastName = row["lastName"].ToString().Trim();
            }
        }
        public int Id
        {
            get;
            private set;
        }
        public string FirstName
        {
            get;
            private set;
        }
        public string LastName
        {
            get;
            private set;
        }
    }
}
