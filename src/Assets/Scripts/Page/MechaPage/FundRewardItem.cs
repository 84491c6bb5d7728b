/*
 * Displays one fund reward row and handles claiming it. Init stores the model and shows exactly
 * one of three states: locked when the fund was not bought or the player's level is too low,
 * claimable when the fund was bought, the reward is untaken and the level is reached, and taken
 * otherwise. Clicking claim sends a request through FundManager and marks the matching dictionary
 * entries as taken right away. The response handler then shows a tip and the reward popup and
 * switches the row to the taken state.
 */
using UnityEngine;
using MelvaLio.Model;
using UnityEngine.UI;
using MelvaLio.Base.Utils;
using MelvaLio.Bll;

public class FundRewardItem : MonoBehaviour {

	/// <summary>
	/// Kept from Init for the click and response handlers.
	/// </summary>
	FundRewardModel currentModel;
	public Text text_level;
	public Text text_HardMoney;
	public Text text_getReward;

	public GameObject Button_Reward;
	public GameObject Button_Lock;
	public GameObject Buttoned_Image;

	public void Init(FundRewardModel model)
	{
		currentModel = model;
		text_level.text = string.Format("达到{0}级可领取", model.NeedLevel);
		text_HardMoney.text = model.GiftItem.ItemNumber.ToString();

		if (FundManager.Instance.GetPlayerIsBuyFund == false)
		{
			SetDeactive(Button_Reward);
			SetDeactive(Buttoned_Image);
			SetActive(Button_Lock);

		}
		else
		{
			// The level is read only when the fund was bought.
			int playerLevel = PlayerData.Instance.BaseData.UserLevel;

			if (model.isTaked)
			{
				SetDeactive(Button_Reward);
				SetActive(Buttoned_Image);
				SetDeactive(Button_Lock);
			}
			else
			{
					// The level comparison is inclusive: a player at level 10 can claim a reward
					// with NeedLevel 10.
					if (playerLevel >= model.NeedLevel)
					{
						
						SetActive(Button_Reward);
						SetDeactive(Buttoned_Image);
						SetDeactive(Button_Lock);
						// AddListener appends, so each call of Init in this state adds another
						// listener to the button.
						Button_Reward.GetComponent<Button>().onClick.AddListener( ()=>  {
							OnClick_Button_Reward();
						});
					}
					else
					{
						
						SetDeactive(Button_Reward);
						SetDeactive(Buttoned_Image);
						SetActive(Button_Lock);
					}
			}
		}
	}

	void SetDeactive(GameObject obj)
	{
		obj.SetActive(false);
	}

	void SetActive(GameObject obj)
	{
		obj.SetActive(true);
	}

	public void OnClick_Button_Reward()
	{
		// The handler is removed before it is added, so repeated clicks re-attach it rather than
		// adding it alongside an earlier registration.
		FundManager.Instance.UnregisterHandler(FundManager.Instance.GetTakePlayerFundReward,ActionTakePlayerFundReward);
		FundManager.Instance.RegisterHandler(FundManager.Instance.GetTakePlayerFundReward,ActionTakePlayerFundReward);
		FundManager.Instance.RequestTakePlayerFundReward(currentModel.FundID);

		// Entries are flagged as taken as soon as the request is sent, before any response; every
		// entry with the same FundID is updated.
		foreach (var item in FundManager.Instance.GetFundRewardDic.Values)
		{
			if (item.FundID == currentModel.FundID)
			{
				item.isTaked = true;
			}
		}
	}

	public void ActionTakePlayerFundReward(object ra)
	{
		// The handler removes itself first, so it handles one response per click.
		FundManager.Instance.UnregisterHandler(FundManager.Instance.GetTakePlayerFundReward,ActionTakePlayerFundReward);
		ResultActionModel res = ra as ResultActionModel;
		// On a failed response nothing here changes, and the button stays visible.
		if (res.IsSuccess)
		{
			CommonToolPageManager.Instance.Current_Tips = "领取成功";
			CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage",true);

			System.Collections.Generic.List<CommonItemModel> list = new System.Collections.Generic.List<CommonItemModel>();
			list.Add(currentModel.GiftItem);


			// The coroutine runs on this component, so it stops if the row is destroyed.
			StartCoroutine(UICommonUtils.ShowReward(list));

			SetDeactive(Button_Reward);
			SetActive(Buttoned_Image);
			SetDeactive(Button_Lock);

			Debug.Log("领取礼包成功：" + currentModel.FundID);
		}
	}
}
