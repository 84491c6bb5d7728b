/*
 * VIP gift bag: a claimable flag, a claimed flag and the list of items inside. It is built either
 * from a server object, whose "mat" array becomes CommonItemModel entries, or from values given
 * directly.
 */
using System.Collections.Generic;
using Sfs2X.Entities.Data;

namespace MelvaLio.Model
{
    /// <summary>
    /// VIP礼包类
    /// </summary>
    public class VIPGiftBagModel
    {
        /// <summary>
        /// 礼包中的物品列表，列表中的每个物品均为CommonItemModel类型
        /// </summary>
        public List<CommonItemModel> itemList = new List<CommonItemModel>();

        public VIPGiftBagModel()
        {

        }

        /// <summary>
        /// 传来协议包生成一个VIP礼包数据类
        /// </summary>
        /// <param name="sfsObj"></param>
        public VIPGiftBagModel(ISFSObject sfsObj)
        {
            // Both flags are read without ContainsKey checks, so the server object must carry
            // them.
            isTake = sfsObj.GetBool("isTake");
            isTaked = sfsObj.GetBool("isTaked");

            // Each element of "mat" becomes one CommonItemModel in array order. An empty array
            // leaves the list empty.
            ISFSArray vipGiftBagArray = sfsObj.GetSFSArray("mat");
            for (int i = 0; i < vipGiftBagArray.Size(); i++)
            {

                CommonItemModel commonItemModel = new CommonItemModel(vipGiftBagArray.GetSFSObject(i));
                itemList.Add(commonItemModel);
            }
        }

        /// <summary>
        /// The given list is stored by reference, so later changes the caller makes to it show up
        /// in this bag.
        /// </summary>
        public VIPGiftBagModel(bool isTake, bool isTaked,List<CommonItemModel> itemList)
        {
            this.isTake = isTake;
            this.isTaked = isTaked;
            this.itemList = itemList;
        }

        /// <summary>
        /// 是否可被领取, true可被领取，false不可领取
        /// </summary>
        public bool isTake { get; private set; }

        /// <summary>
        /// 是否已经被领取，true已领取，false未领取
        /// </summary>
        public bool isTaked { get; private set; }
    }
}
