/*
 * Shows one diamond recharge option and starts a payment for it. InitData copies a
 * ChargeLimitModel into the labels and keeps it. OnClick_Charge later reads that stored model to
 * build an order id and a semicolon-separated parameter string, whose layout depends on the login
 * platform. It then records the request and hands it to the iPhone or Android payment SDK, so
 * InitData must run before any click.
 */
using System;
using MelvaLio.Bll;
using MelvaLio.Model;
using MelvaLio.Base.Utils;
using UnityEngine;
using UnityEngine.UI;

public class ChargeMoneyItem : MonoBehaviour
{
	public GameObject FirstCharge;
	public Text Diamond;
	public Text RewardDiamond;
	public Text Price;

	public int itemID;
	ChargeLimitModel model;
	public bool isWaitRespense;
	public int DiamondPrice{ get; private set; }
	public void InitData(ChargeLimitModel model,int id)
	{
		DiamondPrice = model.ChargePrice;
		Diamond.text = "x" + model.ChargeBaseDiamond.ToString();
		// The reward row and the first-charge badge appear only for a first charge that carries a
		// nonzero reward; otherwise both stay hidden.
		if (model.IsFirst && model.ChargeRewardDiamond != 0) {
			RewardDiamond.transform.parent.gameObject.SetActive(true);
			FirstCharge.SetActive(true);
			RewardDiamond.text = model.ChargeRewardDiamond.ToString();
		} else {
			FirstCharge.SetActive(false);
			RewardDiamond.transform.parent.gameObject.SetActive(false);
		}
		Price.text ="￥" + model.ChargePrice.ToString();
		this.model = model;
		itemID = id;
	}

	public void OnClick_Charge()
	{
		UICommonPageData.Instance.ChargeItemID = itemID;

		var price = DiamondPrice;
		int serverId =  NetResponseHandler.GetPlayerLoginServerId;
		string body = "钻石x"+ model.ChargeBaseDiamond;
		// Order time is whole seconds since the Unix epoch in UTC, so player 1001 clicking at
		// second T gets the order id "1001_T".
		TimeSpan t1 = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);
		string orderTime = Convert.ToInt64(t1.TotalSeconds).ToString();
		string cpOrderId = PlayerData.Instance.BaseData.PlayerId+"_"+orderTime+string.Empty;
		string playerId = PlayerData.Instance.BaseData.PlayerId+string.Empty;
		var param = string.Empty;
		// Default layout: server;player;body;base diamonds;reward diamonds;platform;MAC;order id.
		param=serverId+";"+playerId+";"+body+";"+model.ChargeBaseDiamond+";"+model.ChargeRewardDiamond+";"+NorlaroSDKManager.Instance().LoginInfo.Platform+";"+PlayerData.Instance.BaseData.MACAddress+";"+cpOrderId;
		//i4 需求
		if (NorlaroSDKManager.Instance().LoginInfo.Platform.Equals("i4")) {
			// For i4, the player id passed to the iOS SDK becomes the order id. The param string
			// also puts the base diamond count in the body slot and leaves out the order id.
			playerId = cpOrderId;
			param=serverId+";"+PlayerData.Instance.BaseData.PlayerId+";"+model.ChargeBaseDiamond+";"+model.ChargeBaseDiamond+";"+model.ChargeRewardDiamond+";"+NorlaroSDKManager.Instance().LoginInfo.Platform+";"+PlayerData.Instance.BaseData.MACAddress;
		}
		if (NorlaroSDKManager.Instance().LoginInfo.Platform.Equals("HM")||NorlaroSDKManager.Instance().LoginInfo.Platform.Equals("TB")) {
			// HM and TB use the default layout with the SDK user uid appended as a ninth field.
			param=serverId+";"+playerId+";"+body+";"+model.ChargeBaseDiamond+";"+model.ChargeRewardDiamond+";"+NorlaroSDKManager.Instance().LoginInfo.Platform+";"+PlayerData.Instance.BaseData.MACAddress+";"+cpOrderId+";"+NorlaroSDKManager.Instance().UserInfo.uid;
		}
		// Only iPhone and Android builds send anything; on other platforms a click just stores the
		// item id.
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			//统计数据
			TDGAVirtualCurrency.OnChargeRequest (cpOrderId, body, price, "CNY", model.ChargeBaseDiamond, NorlaroSDKManager.Instance().LoginInfo.Platform);
			IOS_SDK.Instance.Send_IOS_Pay (price + string.Empty,serverId+string.Empty,body,playerId+string.Empty,param,model.ChargeBaseDiamond,null);
		} else if (Application.platform == RuntimePlatform.Android) {
			TDGAVirtualCurrency.OnChargeRequest (cpOrderId, body, price, "CNY", model.ChargeBaseDiamond, NorlaroSDKManager.Instance().LoginInfo.Platform);
			ChannelSDK.Instance.Pay(price.ToString(),param, body,model.ChargeBaseDiamond.ToString(),serverId.ToString(),null);
		}
	}

	private void HandleRequstPlayerDiamondChargeReward(object Result)
	{
		
	}
}
