/*
 * Loads the localized texts for one fixed language through LocalizationDal on the first Instance
 * access, and looks texts up by numeric code.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MelvaLio.Dal;

namespace MelvaLio.Bll
{
    public class LocalizationBll
    {
        private static LocalizationBll instance;

        private static object lockObj = new object();

        private LocalizationBll()
        {
            InitData();
        }

        public static LocalizationBll Instance
        {
            get
            {
                lock (lockObj)
                {
                    if (instance == null)
                    {
                        instance = new LocalizationBll();
                    }
                    return instance;
                }
            }
        }

        //当前语言
        private const string LANGUAGE = "zh_cn";

        private static Dictionary<int, string> contentDic = null;

        private void InitData()
        {
            try
            {
                contentDic = LocalizationDal.GetDataByLanguage(LANGUAGE);
            }
            catch (Exception)
            {
                // A load failure is swallowed and contentDic stays null. Since the instance is
                // still created, the load is not retried, and every lookup falls back to the code.
                return;
            }
        }

        /// <summary>
        /// 根据编码获取本地化文本，没有配置时返回编码本身
        /// </summary>
        public string GetContentByCode(int code)
        {
            if (contentDic == null || !contentDic.ContainsKey(code))
            {
                // A missing text shows as the code itself, so code 1001 with no entry yields
                // "1001".
                return code.ToString();
            }
            return contentDic[code];
        }
    }
}
