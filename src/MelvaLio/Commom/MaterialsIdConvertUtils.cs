/*
 * Builds and splits numeric ids by joining decimal digit strings and parsing the result. A player
 * item id is the player id, then the zero-padded type id, then the order index. The Get…Index
 * methods undo this by rebuilding the same prefix and parsing what follows it, so both sides must
 * pad the same way. A zero input returns 0 instead of an id.
 */
using System;
using System.Linq;
using System.Text;

namespace MelvaLio.Commom
{
    public class MaterialsIdConvertUtils
    {
        private static int repeatCount = 0;

       
        public static long BuildNewPlayerWeaponId(int playerId,int weaponId,int orderIndex)
        {
            if (playerId == 0 || weaponId == 0)
            {
                return 0;
            }
            // For example (12, 7, 3) gives "12" + "007" + "3" = 120073; a weaponId above 999 pads
            // to an empty string and so drops out of the id.
            string key = AddZero(weaponId);
            return long.Parse(string.Format("{0}{1}{2}",playerId, key, orderIndex));
        }

        public static int GetPlayerWeaponIndexNum(long playerWeaponId,int playerId,int weaponId)
        {
            if(playerWeaponId==0||playerId==0||weaponId==0)
            {
                return 0;
            }
            // Strips the prefix by length: for (120073, 12, 7) the prefix "12007" has 5
            // characters, and the rest, "3", gives 3. The id must begin with that prefix and be
            // longer than it, otherwise Substring or Parse throws.
            string playerWeaponString = playerWeaponId.ToString();
            string tempWeaponIdString = string.Format("{0}{1}", playerId, AddZero(weaponId));
            string playerWeaponIndexNumString = playerWeaponString.Substring(tempWeaponIdString.Length);
            return int.Parse(playerWeaponIndexNumString);
        }

        public static long BuildNewPlayerEmployeeId(int playerId, int employeeId, int orderIndex)
        {
            if (playerId == 0 || employeeId == 0)
            {
                return 0;
            }
            // Employee ids are padded to at least three digits, so (12, 45, 2) gives "12" + "045"
            // + "2" = 120452.
            string key = AddZero(3, employeeId);
            return long.Parse(string.Format("{0}{1}{2}", playerId, key, orderIndex));
        }

        public static int GetPlayerEmployNumIndex(long playerEmployId, int playerId, int employId)
        {
            if (playerEmployId == 0  || playerId == 0 || employId == 0)
            {
                return 0;
            }
            string playerWeaponString = playerEmployId.ToString();
            string tempWeaponIdString = string.Format("{0}{1}", playerId, AddZero(3, employId));
            string playerWeaponIndexNumString = playerWeaponString.Substring(tempWeaponIdString.Length);
            return int.Parse(playerWeaponIndexNumString);
        }

        public static int BuildPveSectionId(int chapter,int section,bool isSpecial,int hardLevel)
        {
            // Digits are joined in the order chapter, section, hard level, special flag, so (2, 5,
            // true, 1) gives 2511.
            return int.Parse(string.Format("{0}{1}{2}{3}",chapter,section,hardLevel,isSpecial?1:0));
        }

        private static string AddZero(int id)
        {
            string idKey = string.Empty;

            if (id == 0 || id > 999)
            {
                return idKey;
            }

            if (id < 10)
            {
                idKey = string.Format("00{0}", id);
            }
            else if (id < 100)
            {
                idKey = string.Format("0{0}", id);
            }
            else
            {
                idKey = id.ToString();
            }
            return idKey;
        }


        /// <summary>
        /// Counts num's digits, then left-pads it with zeros to size digits: (3, 5) gives "005",
        /// (3, 0) gives "000", and (3, 1234) returns "1234" unchanged.
        /// </summary>
        public static string AddZero(int size, int num)
        {
            int numberTemp = 1;

            for (int i = num; i / 10 != 0; i = i / 10)
            {
                numberTemp++;
            }

            string numberKey = num.ToString();

            //如果数字需要的位数比设置的长度大就直接返回数字字符串
            if (numberTemp > size)
            {
                return numberKey;
            }

            //1位  9位 往前添8个0
            StringBuilder sb = new StringBuilder();
            for (; numberTemp < size; numberTemp++)
            {
                sb.Append(0);
            }
            sb.Append(numberKey);
            numberKey = sb.ToString();

            return numberKey;
        }

        public static int GetWeaponComponentMeatialsId(int weaponType, int componentType, int qualityId)
        {
            if (weaponType == 0 || componentType == 0 || qualityId == 0)
            {
                return 0;
            }
            // For example (1, 2, 3) gives 123; the parts are joined without padding.
            string resultId = string.Format("{0}{1}{2}",weaponType,componentType,qualityId);
            return int.Parse(resultId);
        }

        public static int GetDefendMeatialsId(int defendTypeId,int qualityId)
        {
            if (defendTypeId == 0 || qualityId == 0)
            {
                return 0;
            }
            // For example (4, 2) gives 42.
            string resultId = string.Format("{0}{1}", defendTypeId,qualityId);
            return int.Parse(resultId);
        }
        

        /// <summary>  
        /// 随机数
        /// </summary>  
        /// <param name="minNum"> 产生的最小值 </param>  
        /// <param name="maxNum"> 产生的最大值 </param>  
        /// <returns> 返回随机整数 </returns>  
        public static int RandomNewNumber(int minNum, int maxNum)
        {
            // The counter wraps from 32767 back to 1 and is added to the tick seed, which
            // separates calls made in the same tick; maxNum is exclusive.
            if (repeatCount == 32767)
            {
                repeatCount = 0;
            }
            repeatCount++;
            Random random = new Random((int)DateTime.Now.Ticks + repeatCount);
            return random.Next(minNum,maxNum);
        }
     }
}
