/*
 * Holds one localized text entry: an id, a language value and the content, all of which can be set
 * after construction.
 */
using System;
using System.Data;

namespace MelvaLio.Model
{
    public class LocalizationModel
    {
        public LocalizationModel()
        { }
        public LocalizationModel(DataRow row)
        {
            if (row["id"] != null && row["id"].ToString() != string.Empty)
            {
                Id = int.Parse(row["id"].ToString());
            }
            if (row["language"] != null && row["language"].ToString() != string.Empty)
            {
                // Unlike content, the language value is not trimmed, so spaces around it stay part
                // of it.
                Language = row["language"].ToString();
            }
            if (row["content"] != null && row["content"].ToString() != string.Empty)
            {
                // Trimming removes leading and trailing white space from the text, including line
                // breaks.
                Content = row["content"].ToString().Trim();
            }
        }
        public int Id
        {
            get;
            set;
        }
        public string Language
        {
            get;
            set;
        }
        public string Content
        {
            get;
            set;
        }
    }
}
