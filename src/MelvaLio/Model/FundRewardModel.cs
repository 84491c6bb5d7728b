/*
 * Holds one fund reward as sent by the server, read from an SFS object with the keys fid, nl,
 * mType, mId, num and it. Only isTaked can be set from outside, which lets reward rows mark the
 * reward as claimed.
 */
using Sfs2X.Entities.Data;
using MelvaLio.Base.Utils;

namespace MelvaLio.Model
{
	/// <summary>
	/// 基金奖励
	/// </summary>
	public class FundRewardModel
	{
		CommonItemModel giftItem;
		/// <summary>
		/// This constructor leaves giftItem null, so GiftItem returns null.
		/// </summary>
		public FundRewardModel() { }


		public FundRewardModel(ISFSObject sfsObj)
		{
			FundID = sfsObj.GetInt("fid");
			NeedLevel = sfsObj.GetInt("nl");
			// The gift item is built from the type, id and count keys, with the last argument
			// fixed at 0.
			giftItem = new CommonItemModel(sfsObj.GetInt("mType"), sfsObj.GetInt("mId"), sfsObj.GetInt("num"),0);
			isTaked = sfsObj.GetBool("it");
		}
		/// <summary>
		/// 宝箱ID
		/// </summary>
		public int FundID
		{ get; private set; }
		/// <summary>
		/// 需要玩家等级
		/// </summary>
		public int NeedLevel
		{ get; private set; }
		/// <summary>
		/// 奖励物品
		/// </summary>
		public CommonItemModel GiftItem
		{ get {return giftItem; } }
		/// <summary>
		/// 是否领取
		/// </summary>
		public bool isTaked
		{ get; set;}



	}
		

	
}
