/*
 * Builds one cumulative sign-in reward entry from a server ISFSObject: the day count, whether the
 * player has signed, and the reward materials grouped first by material type and then by material
 * id. SetIsSign later flips the signed flag after a successful sign-in, and CompareTo lets a list
 * of entries sort by day count.
 */
using System.Collections.Generic;
using Sfs2X.Entities.Data;
namespace MelvaLio.Model
{
    public class AccumulateSignModel : System.IComparable<AccumulateSignModel>
    {
        /// <summary>
        /// Each key is read only when present, so a missing key leaves the default 0 or false.
        /// </summary>
        public AccumulateSignModel(ISFSObject sfsObj)
        {
            if (sfsObj.ContainsKey("days"))
            {
                AccumlateDays = sfsObj.GetInt("days");
            }
            if (sfsObj.ContainsKey("isSign"))
            {
                PlayerIsSign = sfsObj.GetBool("isSign");
            }

            //dataMaterials:
            if (sfsObj.ContainsKey("datMa"))
            {
                // RewardMaterialDic stays null when "datMa" is absent; otherwise it is created
                // before the loop, so an empty array gives an empty dictionary.
                RewardMaterialDic = new Dictionary<MaterialsTypeEnum, Dictionary<int, int>>();
                Dictionary<int, int> materialDic = null;
                foreach (ISFSObject datMaObj in sfsObj.GetSFSArray("datMa"))
                {
                    MaterialsTypeEnum meterialType = (MaterialsTypeEnum)datMaObj.GetInt("mType");
                    // Entries with type None, id 0 or count 0 are dropped before anything is
                    // inserted.
                    if (meterialType == MaterialsTypeEnum.None)
                    {//未知材料类型
                        continue;
                    }
                    int materialId = datMaObj.GetInt("mId");
                    if (materialId == 0)
                    {//材料Id有问题
                        continue;
                    }
                    int materialNum = datMaObj.GetInt("num");
                    if (materialNum == 0)
                    {
                        continue;
                    }//此材料个数有问题
                    // Repeated type and id pairs are summed: two entries of the same type with id
                    // 7 and counts 3 and 2 give RewardMaterialDic[type][7] == 5.
                    if (RewardMaterialDic.ContainsKey(meterialType))
                    {
                        if (RewardMaterialDic[meterialType].ContainsKey(materialId))
                        {
                            RewardMaterialDic[meterialType][materialId] += materialNum;
                        }
                        else
                        {
                            RewardMaterialDic[meterialType].Add(materialId, materialNum);
                        }
                    }
                    else
                    {
                        materialDic = new Dictionary<int, int>();
                        materialDic.Add(materialId, materialNum);
                        RewardMaterialDic.Add(meterialType, materialDic);
                    }
                }
            }


        }
        //累计天数
        public int AccumlateDays { get; private set; }
        //玩家是否签到
        public bool PlayerIsSign { get; private set; }
        public Dictionary<MaterialsTypeEnum, Dictionary<int, int>> RewardMaterialDic { get; private set; }
        //从后台得到签到的状态,成功签到之后调用
        public void SetIsSign()
        {
            // Only moves the flag from false to true; nothing here sets it back to false.
            if (PlayerIsSign)
            {
                return;
            }
            PlayerIsSign = true;
        }

        #region 排序规则
        public int CompareTo(AccumulateSignModel other)
        {
            // Sorts ascending by day count; other must not be null.
            return AccumlateDays.CompareTo(other.AccumlateDays);
        }
        #endregion
    }
}
