/*
 * Holds one cumulative login reward day read from a server ISFSObject: day number, can-take and
 * taken flags, and the reward items. For each reward item other than player experience, the
 * constructor looks up the material's quality in PrimaryData and stores it on the item, using 0
 * when none is listed. CompareTo orders days ascending.
 */
using System;
using System.Collections.Generic;
using MelvaLio.Bll;
using MelvaLio.Base.Utils;
using Sfs2X.Entities.Data;
namespace MelvaLio.Model
{
    public class TotalLoginModel : System.IComparable<TotalLoginModel>
    {
        List<CommonItemModel> itemList = new List<CommonItemModel>();
        public TotalLoginModel(ISFSObject sfsObj)
        {
            Days = sfsObj.GetInt("days");
            IsTake = sfsObj.GetBool("isTake");
            IsTaked = sfsObj.GetBool("isTaked");
            // The "datMa" array is read without a ContainsKey check, so the server object has to
            // include it.
            ISFSArray awardArray = sfsObj.GetSFSArray("datMa");
            for (int i = 0; i < awardArray.Size(); i++)
            {
                CommonItemModel itemModel = new CommonItemModel(awardArray.GetSFSObject(i));
                // Player experience items skip the quality lookup and keep whatever quality
                // CommonItemModel gave them.
                if (itemModel.ItemType != (int)MaterialsTypeEnum.PlayerExp)
                {
                    MelvaLio.Base.Utils.Parameters itemParameters = Singleton<PrimaryData>.Instance.GetMaterialsInfo((MaterialsTypeEnum)itemModel.ItemType, itemModel.ItemID);
                    if (itemParameters.ContainsKey("quality"))
                    {
                        itemModel.SetItemQuality(itemParameters.GetInt("quality"));
                    }
                    else
                    {
                        itemModel.SetItemQuality(0);
                    }
                }

                itemList.Add(itemModel);
            }
        }
        //天数
        public int Days { get; private set; }
        //是否可以领取
        public bool IsTake { get; private set; }
        //是否已经领取
        public bool IsTaked { get; private set; }
        //物品列表
        public List<CommonItemModel> ItemList { get { return itemList; } private set { itemList = value; } }

        /// <summary>
        /// 从后台得到领取的状态,成功之后调用
        /// </summary>
        public void SetTake()
        {
            // Changes only IsTake, from false to true; IsTaked keeps its server value.
            if (IsTake)
            {
                return;
            }
            IsTake = true;
        }
        #region 排序规则
        public int CompareTo(TotalLoginModel other)
        {
            return Days.CompareTo(other.Days);
        }
        #endregion
    }
}
