/*
 * Loads the sensitive word list once through NickNameSensitiveDal on the first Instance access,
 * then checks names for those words and masks them in chat text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MelvaLio.Dal;

namespace MelvaLio.Bll
{
    public class NickNameSensitiveBll
    {
        private static NickNameSensitiveBll instance;

        private static object lockObj = new object();

        private NickNameSensitiveBll()
        {
            InitData();
        }

        public static NickNameSensitiveBll Instance
        {
            get
            {
                lock (lockObj)
                {
                    if (instance == null)
                    {
                        instance = new NickNameSensitiveBll();
                    }
                    return instance;
                }
            }
        }

        private static List<string> sensitiveWordList = null;

        private void InitData()
        {
            DataTable dt = null;
            try
            {
                dt = NickNameSensitiveDal.GetAllData();
            }
            catch (Exception)
            {
                throw;
            }
            sensitiveWordList = new List<string>();
            foreach (DataRow dr in dt.Rows)
            {
                string word = dr["word"].ToString().Trim();
                // Blank words are dropped after trimming, because an empty word would make
                // Contains true for every name and would make string.Replace throw.
                if (word != string.Empty)
                {
                    sensitiveWordList.Add(word);
                }
            }
        }

        /// <summary>
        /// 名称中不含敏感词时返回true
        /// </summary>
        public bool CheckLegionNameIsRight(string name)
        {
            if (sensitiveWordList == null || string.IsNullOrEmpty(name))
            {
                return true;
            }
            foreach (string word in sensitiveWordList)
            {
                // Matching is a case-sensitive substring test, so any listed word inside the name
                // rejects it; a null or empty name passes.
                if (name.Contains(word))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 把聊天内容中的敏感词替换为*
        /// </summary>
        public string ReturnNewChatText(string text)
        {
            if (sensitiveWordList == null || string.IsNullOrEmpty(text))
            {
                return text;
            }
            foreach (string word in sensitiveWordList)
            {
                // Each word becomes stars of the same length, applied in list order to the already
                // masked text, so with the word ab the text xaby becomes x**y.
                text = text.Replace(word, new string('*', word.Length));
            }
            return text;
        }
    }
}
