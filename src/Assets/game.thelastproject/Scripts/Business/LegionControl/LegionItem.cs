/*
 * Fills one row of a legion list from a LegionSimpleInfoModel and wires its button to send a join
 * request for that legion's ID. A click goes through cheshiyixia to SendRequestJoinLegion, which
 * registers AcctionJoinLegion on the LegionSystemManager JoinLegion channel and then issues the
 * request. On reply the handler unregisters itself and shows a tip chosen by IsSuccess and by
 * whether the player's LegionID is now nonzero.
 */
using UnityEngine;
using UnityEngine.UI;
using MelvaLio.Bll;
using MelvaLio.Model;
using MelvaLio.Base.Utils;

public class LegionItem : MonoBehaviour {

	public Text RankText;

	public Image RankImage;

	public Image LegionIcon;

	public Text LegionActive;

	public Text LegionPersonNumber;

	public Button button;

	public Text LegionId;

	public Text LegionName;

	public Image LegionRank;

	public int Rank;

	/// <summary>
	/// Overload without a model: the button sends the given i as the legion ID.
	/// </summary>
	public void InitData(int i){
		button.transform.Find ("Text").GetComponent<Text> ().text = "申请";
		button.onClick.AddListener (delegate {
			cheshiyixia(button.gameObject,i);
		});
	}

	public void InitData(LegionSimpleInfoModel model){

		LegionId.text="ID："+model.LegionID.ToString();

		string picName=model.LegionIcon;

		LegionIcon.sprite=UICommonUtils.LoadSprite(picName);

		LegionName.text="战队："+model.LegionName;

		// Rank is kept in a public field and also picks the badge sprite, e.g. rank 3 loads
		// "Dan_3".
		Rank=model.LegionRank;

		LegionRank.sprite=UICommonUtils.LoadSprite("Dan_"+Rank);

		LegionActive.text="战队活跃度："+model.LegionActivePoint.ToString();

		// The member count is shown against a fixed cap of 50.
		LegionPersonNumber.text="成员数量："+model.LegionMemberNumber+"/50";
	
		button.transform.Find ("Text").GetComponent<Text> ().text="申请";

		button.onClick.AddListener (delegate {
			cheshiyixia(button.gameObject,model.LegionID);		
		});

	}

	void cheshiyixia(GameObject go,int legionId){
		SendRequestJoinLegion (legionId);
	}

	void JoinSucceed(){
		// A nonzero LegionID means the player already belongs to a legion, so LegionPage is
		// re-activated and switches to its has-legion view.
		if (Singleton<PlayerData> .Instance.BaseData.LegionID!=0){
			CommonToolPageManager.Instance.Current_Tips = "申请成功";
			CommonToolPageManager.Instance.OpenToolPageWithName ("SimpleErrorTipsPage",true);
			LegionPage.Instance.SetPageActive ();
		}
	}


	//动作请求申请加入某战队
	public void SendRequestJoinLegion(int legionId){
		// The handler is registered before the request is sent, so the JoinLegion reply finds it.
		Singleton<LegionSystemManager> .Instance.RegisterHandler (Singleton<LegionSystemManager> .Instance.JoinLegion, new CallbackHandlerDelegate (AcctionJoinLegion));
		Singleton<LegionSystemManager> .Instance.RequestJoinLegion (legionId);
	}
	//动作返回申请加入某战队的结果
	public void AcctionJoinLegion(object Result){
		Singleton<LegionSystemManager>.Instance.UnregisterHandler(Singleton<LegionSystemManager> .Instance.JoinLegion, new CallbackHandlerDelegate (AcctionJoinLegion));
		var info=Result as ResultActionModel;
		if(info.IsSuccess){
			// Success while LegionID is still 0 is treated as an application awaiting approval.
			if(Singleton<PlayerData> .Instance.BaseData.LegionID!=0){
				JoinSucceed();	
			}else{
				CommonToolPageManager.Instance.Current_Tips = "申请成功，等待审核";
				CommonToolPageManager.Instance.OpenToolPageWithName ("SimpleErrorTipsPage",true);
			}
		}else{
			CommonToolPageManager.Instance.Current_Tips =  info.ErrorMsg;
			CommonToolPageManager.Instance.OpenToolPageWithName ("SimpleErrorTipsPage",true);
		}
	}
}
