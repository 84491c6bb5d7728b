/*
 * Static helpers for reading files into memory streams, drawing random numbers, building short
 * alphanumeric codes and formatting int lists. OpenFile resolves a per-platform location, copies
 * the file there from streaming assets when it is absent, then passes the path to LoadFile.
 * LoadFile reads the file as text and returns it as a UTF-8 MemoryStream. The random helpers share
 * one Random, seeded from the clock when the class loads.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

using UnityEngine;


namespace MelvaLio.Base.Utils
{
    public class DeviceUtils
    {
        private static System.Random random = new System.Random((int)DateTime.Now.Ticks);
        private static int repeatCount = 0;

        /// <summary>
        /// 读取本地文件 或者 网络文件
        /// </summary>
        /// <param name="fullFileName"></param>
        /// <returns></returns>
        public static Stream LoadFile(string fullFileName)
        {
            // Returns null, not an empty stream, when the file content is empty; a missing file on
            // iOS or desktop throws from OpenText.
            MemoryStream memorySteam = null;
            string dataAsString = string.Empty;

            FileInfo fileInfo = null;
            //加载流
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                fileInfo = new FileInfo(fullFileName);
                StreamReader reader = fileInfo.OpenText();
                dataAsString = reader.ReadToEnd();
                reader.Close();
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                WWW srcData = new WWW(fullFileName.Contains("://") ? fullFileName : "file://" + fullFileName);
                while (srcData.error == null && !srcData.isDone) { }
                dataAsString = srcData.text;
            }
            else
            {
                fileInfo = new FileInfo(fullFileName);
                StreamReader reader = fileInfo.OpenText();
                dataAsString = reader.ReadToEnd();
                reader.Close();
            }

            if (dataAsString.ToString() != string.Empty)
            {
                // The text is re-encoded as UTF-8, and the stream is created writable over that
                // byte array.
                byte[] bytes = Encoding.UTF8.GetBytes(dataAsString);
                memorySteam = new MemoryStream(bytes, true);
            }
            return memorySteam;
        }

        public static Stream OpenFile(string fileName)
        {
            //获取文件路径
            string filename = fileName;
           
            // The editor reads straight from the project's StreamingAssets folder; on non-editor
            // platforms missing from the switch, the name is used as given.
            if (Application.isEditor)
            {
                filename = Application.dataPath + "/StreamingAssets/" + fileName;
            }
            else
            {
                switch (Application.platform)
                {
                    //android对我们的数据文件进行了压缩，我们访问不到里面的文件  
                    case RuntimePlatform.Android:
                        filename = Path.Combine(Application.persistentDataPath, fileName);
                        break;
                    //IOS下,我们可以直接读取里面的数据  
                    case RuntimePlatform.IPhonePlayer:
                        filename = Application.persistentDataPath + "/" + fileName;
                        break;
                    case RuntimePlatform.WindowsPlayer:
                        filename = Application.dataPath + "/StreamingAssets/" + fileName;
                        break;
                }
            }

            // When the target is missing it is first filled from streaming assets; a failed
            // download or a missing source returns null before LoadFile is reached.
            if (!File.Exists(filename))
            {
                //拷贝到应用程序目录 
                string path = Path.Combine(Application.streamingAssetsPath, fileName);
                //判断是否是万维网目录  
                //如果包含"://"说明为URL地址
                if (path.Contains("://"))
                {
                    // Streaming assets reached by URL, such as a jar: path inside the Android
                    // package, are fetched with WWW (busy-waiting) and written to the target as
                    // bytes.
                    WWW www = new WWW(path);
                    while (!www.isDone) { }
                    if (string.IsNullOrEmpty(www.error))
                        File.WriteAllBytes(filename, www.bytes);
                    else
                        return null;
                }
                else
                {
                    if (File.Exists(path))
                        File.Copy(path, filename, true);
                    else
                        return null;
                }
            }
            return LoadFile(filename);
        }


        /// <summary>
        /// Returns one of 0.00, 0.01 … 0.99, because Next's upper bound is exclusive.
        /// </summary>
        public static double RandomFloat()
        {
            double tem = random.Next(0, 100);
            return tem / 100;
        }

        public static double RandomFloat(int min, int max)
        {
            // Works in hundredths: (1, 3) calls Next(100, 300) and yields 1.00 to 2.99; max itself
            // is never returned.
            double tem = random.Next(min * 100, max * 100);
            return tem / 100;
        }

        public static int RandomInt(int min, int max)
        {
            // max is exclusive, as with System.Random.Next.
            return random.Next(min, max);
        }

        public static string GenerateCheckCode(int codeCount)
        {
            //使用时间刻度作为种子，确保生成随机整数
            long tick = DateTime.Now.Ticks + repeatCount;
            // The static counter changes the seed between calls made in the same clock tick; it
            // also sets the shift applied to the tick in the second seed term.
            repeatCount++;

            System.Random rand = new System.Random((int)(tick & 0xffffffffL) | (int)(tick >> repeatCount));

            string resultCheckCode = string.Empty;

            for (int i = 0; i < codeCount; i++)
            {
                char charValue;

                // An even draw picks a digit from itemRand % 10 and an odd draw picks an uppercase
                // letter from itemRand % 26; for example 1234 gives '4', and 1235 gives 65 + 13 =
                // 'N'.
                int itemRand = rand.Next();
                if (itemRand % 2 == 0)
                {
                    charValue = (char)(48 + (ushort)(itemRand % 10));
                }
                else
                {
                    charValue = (char)(65 + (ushort)(itemRand % 26));
                }
                resultCheckCode += charValue.ToString();
            }
            return resultCheckCode;
        }


        public static string FormatList(List<int> list)
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();

            // Produces brace-wrapped, comma-separated text, so [1, 2, 3] gives {1,2,3} and an
            // empty list gives {}.
            builder.Append("{");
            for (int i = 0; i < list.Count; i++)
            {
                builder.Append(list[i]);

                if (i != list.Count - 1)
                {
                    builder.Append(",");
                }
            }
            builder.Append("}");

            return builder.ToString();
        }
    }
}
