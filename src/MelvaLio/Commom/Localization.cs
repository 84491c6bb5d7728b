/*
 * Looks up display strings for the current locale in an XML file whose entries are keyed by a hash
 * of the source text. The first read of Locale or call to GetString loads
 * Localization/<locale>.xml into a static dictionary. Setting a different Locale clears the
 * dictionary and reloads it. GetString hashes the requested key with the same SDBM function and
 * returns the stored text, or an empty string.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.IO; 

namespace MelvaLio.Commom
{
    public class Localization
    {
        static bool initialized;
       
        static string locale = "zh_cn";

        static Dictionary<long, string> languageDic = new Dictionary<long, string>();
        static System.Text.UTF8Encoding Encoding = new System.Text.UTF8Encoding();
        /// <summary>
        /// 获取当前语言环境
        /// </summary>
        public static string Locale
        {
            get
            {
                if (!initialized)
                    Initialize();
                   
                return locale;
            }
            set
            {
                // Only a changed value triggers a reload; assigning the current locale does
                // nothing.
                if (locale != value)
                {
                    locale = value;
                    Initialize();
                }
            }
        }

        static void Initialize()
        {
            languageDic.Clear();

            string path = "Localization/" + locale + ".xml";
           
            DeserializeXml(path);

            // Set even when the file is missing or unreadable, so a failed load is not retried
            // until the locale changes.
            initialized = true;

        }
       
        /// <summary>
        /// 使用SDBM算法创建哈希码
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        static long SDBMHash(string str)
        {
            byte[] bytes = Encoding.GetBytes(str);
            long num = 0;

            // Each UTF-8 byte updates num = byte + num·64 + num·65536 − num. The mask keeps 31
            // bits, so the result fits the int Hash attributes; for example "a" gives 97 and "ab"
            // gives 98 + 6208 + 6356992 − 97 = 6363201.
            foreach (byte ch in bytes)
                num = ch + (num << 6) + (num << 16) - num;
           
            return (num & 0x7fffffffL);
        }

        public static bool DeserializeXml(string path)
        {
            if (!File.Exists(path))
            {
                return false;
            }
            Stream stream = SerializeXmlUtils.LoadXML(path) as MemoryStream; 

            if (stream == null)
            {
                return false;
            }
            StreamReader reader = new StreamReader(stream);

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(reader);

            XmlNode rootNode = doc.SelectSingleNode("Localization");
            if (rootNode == null)
            {
                return true;
            }

            // Every child of the root must be an element with a Hash attribute that parses as int;
            // a later entry with the same hash overwrites the earlier text.
            foreach (XmlNode childNode in rootNode.ChildNodes)
            {
                XmlElement element = (XmlElement)childNode;

                int hashCode = Convert.ToInt32(element.GetAttribute("Hash"));
                languageDic[hashCode] = element.InnerText;
            }

            reader.Close();
            stream.Close();

            return true;
        }

        static void Destroy()
        {
            locale = null;
            initialized = false;
            languageDic = null;
        }

        /// <summary>
        /// 获得本地化语言字符串
        /// </summary>
        /// <param name="strKey"></param>
        /// <returns></returns>
        public static string GetString(string strKey)
        {
            if (!initialized)
                Initialize();

            long num = SDBMHash(strKey);

            if (languageDic.ContainsKey(num))
            {
                return languageDic[num];
            }
            return string.Empty;
        }

        public static string GetStringFormat(string strKey, params object[] args)
        {
            // Formats first and then hashes the formatted text, so ("Lv{0}", 5) looks up the entry
            // for "Lv5".
            string tempString = string.Format(strKey,args);

            return GetString(tempString);
        }
    }
}
