/*
 * Drives the page where the leader's or an employee's defend parts are upgraded, either by one
 * level or with a one-key upgrade. UICommonPageData supplies the focused part id, the employee id
 * and whether the page targets the leader or an employee. SetPageActive reads these, refreshes the
 * info panels and fills the level and cost texts. The upgrade click handlers store the level
 * before the request, register a one-shot network handler and then call the business layer, which
 * may fail at once; in that case they show its error and unregister. Each response handler plays
 * effects, records analytics, refreshes the page and can move focus to the next part that can
 * still be upgraded.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using MelvaLio.Model;
using MelvaLio.Bll;
using MelvaLio.Game.DataAnalytics;
using MelvaLio.Base.Utils;
using MelvaLio.Scripts.NetScript;

/// <summary>
/// The mode comes from UICommonPageData.Instance.currentDefendPartType: Player mode uses the
/// leader's defends, and Employee mode uses those of the employee whose id is
/// CurrentCompare_EmployeeId.
/// </summary>
public class PlayerPartUpgradePageControl : BasicPageControl
{
	/// <summary>
	/// The focused part as the int value of DefendTypeEnum. It mirrors
	/// UICommonPageData.OnfocusPlayer_PartId, and the part toggles are indexed one lower, so part
	/// id 3 focuses toggle 2.
	/// </summary>
	private int currentComponentType;

	private PlayerDepthInfoItem currentPlayerDepthInfo;
	/// <summary>
	/// Panels for the leader: the current stats, and the stats at the chosen component level.
	/// </summary>
	private PlayerDepthInfoItem addPlayerDepthInfo;

	private MercenaryDepthInfoItem currentMercenaryDepthInfo;
	/// <summary>
	/// The employee counterparts of the two leader panels above.
	/// </summary>
	private  MercenaryDepthInfoItem addMercenaryDepthInfo;
	
	/// <summary>
	/// The employee shown in Employee mode. UpdateDataEmployee fills it, and every employee path
	/// reads playerEmployeeId from it, so it must be loaded before those paths run.
	/// </summary>
	PlayerEmployeeModel employeeProperty;

	
	private PlayerPartsInfoItem playerPartsInfoItem;
	private UITogglePage uiToggleParts;//部件切换
	private UITogglePage uiToggleWeaponParts;
	
	public delegate void DelegateFreshDada();
	/// <summary>
	/// A static event raised after a leader upgrade response succeeds, so that other listeners can
	/// reload their data. The employee handlers do not raise it.
	/// </summary>
	public static event DelegateFreshDada FreshPageData;
	/// <summary>
	/// The cost of raising the focused part by one level. Each UpdataUpgrade or
	/// UpdataUpgradeEmployee call recomputes it, and the result handlers read it for analytics.
	/// </summary>
	private int moneyCost;
	/// <summary>
	/// The estimated total resource cost of a one-key upgrade, set when the business layer accepts
	/// the request.
	/// </summary>
	private int AllmoneyCost;
	/// <summary>
	/// The part level read just before an upgrade request. Result handlers use it as the lower
	/// bound of the level range whose materials are recorded as consumed.
	/// </summary>
	private int BeforeLevel;
	[System.Serializable]
	public class UIPlayerPartUpgradePageControl{
		public Text Text_Cost;
		public Text Text_Level;
		public Text Text_Add_Level;
		public Image Image_Title_Icon;
		public Text Text_Title_Level;
	}
	
	public UIPlayerPartUpgradePageControl uiPlayerPartUpgradePageControl;

	/// <summary>
	/// Maps each leader defend type to the model shown for it in the current mode. It is rebuilt
	/// from scratch on every refresh.
	/// </summary>
	private Dictionary<DefendTypeEnum, PlayerDefendModel> playerPartLevelDic = new Dictionary<DefendTypeEnum, PlayerDefendModel>();
	
	public Transform MainUIInfo;
	public Transform DropOutUIInfo;
	
	//材料瀑布流
	public UICommonAnimation ThisUICommonAnimation;
	DropOutInfo DropOutInfo;
	/// <summary>
	/// The duration handed to ThisUICommonAnimation by SetUIAnimationActive.
	/// </summary>
	float AnimationTimer = 0.2f;	

	#region 部件升级特效
	/// <summary>
	/// Per-part upgrade effects plus a common one. They are hidden when the page opens and before
	/// each request, and shown by the result handlers on success.
	/// </summary>
	public GameObject ParticleGlove;
	public GameObject ParticleArmyBoots;
	public GameObject ParticleHelmet;
	public GameObject ParticleBulletproofClothes;
	public GameObject ParticleFightClothes;
	public GameObject ParticleCommon;
	#endregion
	/// <summary>
	/// Caches child components by fixed child names. FindChild returns null for a missing child, so
	/// GetComponent on it would throw a NullReferenceException here.
	/// </summary>
	void Start ()
	{	
		currentPlayerDepthInfo = base.transform.FindChild ("CurrentPlayerDepthInfo").GetComponent<PlayerDepthInfoItem> ();
		addPlayerDepthInfo = base.transform.FindChild ("AddPlayerDepthInfo").GetComponent<PlayerDepthInfoItem> ();
		
		currentMercenaryDepthInfo = base.transform.FindChild ("CurrentMercenaryDepthInfo").GetComponent<MercenaryDepthInfoItem> ();
		addMercenaryDepthInfo = base.transform.FindChild ("AddMercenaryDepthInfo").GetComponent<MercenaryDepthInfoItem> ();
		
		// GetComponentInChildren also searches this object itself and returns the first match it
		// finds.
		playerPartsInfoItem = this.transform.GetComponentInChildren<PlayerPartsInfoItem> ();
		DropOutInfo = this.transform.GetComponentInChildren<DropOutInfo> ();

		uiToggleParts = this.transform.GetComponent<UITogglePage>();   //UITogglePage组件
	}
	
	/// <summary>
	/// InitData runs before the base activation, so the texts and panels are filled by the time the
	/// page shows.
	/// </summary>
	public override void SetPageActive ()
	{	
		InitData ();	
		base.SetPageActive ();
	}
	
	private void InitData ()
	{
		// Converts the shared part id to the zero-based toggle index, as in the other
		// InitFocusToggle calls in this class.
		int _partId = UICommonPageData.Instance.OnfocusPlayer_PartId-1;	//部位id		
		uiToggleParts.InitFocusToggle(_partId);//初始聚焦Toggle
		UICommonPageData.Instance.OnfocusPlayer_PartId = UICommonPageData.Instance.OnfocusPlayer_PartId;	//部位id	

		currentComponentType = UICommonPageData.Instance.OnfocusPlayer_PartId;
		// Only the Player and Employee values refresh anything; for any other value the texts keep
		// whatever they showed before.
		switch(UICommonPageData.Instance.currentDefendPartType)
		{
		case UICommonPageData.DefendPartType.Player:
			UpdateData();
			
			UpdataUpgrade();
			
			break;
			
		case UICommonPageData.DefendPartType.Employee:
			UpdateDataEmployee();
			
			UpdataUpgradeEmployee();
			break;
		}

		// Hides every effect so that an effect from an earlier upgrade is not still visible when
		// the page reopens.
		if (ParticleCommon) {
			ParticleCommon.SetActive(false);		//打开页面时先隐藏升级特效
		}
		if(ParticleFightClothes){
			ParticleFightClothes.SetActive(false);
		}
		if(ParticleBulletproofClothes){
			ParticleBulletproofClothes.SetActive(false);
		}
		if(ParticleHelmet){
			ParticleHelmet.SetActive(false);
		}
		if(ParticleArmyBoots){
			ParticleArmyBoots.SetActive(false);
		}
		if(ParticleGlove){
			ParticleGlove.SetActive(false);
		}
	}
	
	/// <summary>
	/// Refreshes the leader's current stats panel and the parts list in Player mode.
	/// </summary>
	private void UpdateData ()
	{
		if (currentPlayerDepthInfo) {	
			currentPlayerDepthInfo.UpdateData ();
		}
		
		if (playerPartsInfoItem) {	
			playerPartsInfoItem.InitData (PlayerPartsInfoItem.PartInfoType.Player);
		}
	}
	
	/// <summary>
	/// Rebuilds playerPartLevelDic from the leader's defends, writes the focused part's level texts
	/// and next-level cost, and updates the comparison panel and the title icon.
	/// </summary>
	private void UpdataUpgrade ()
	{
		// The dictionary must be cleared first, because Add throws on a key that is already
		// present and this method runs on every refresh.
		playerPartLevelDic.Clear ();
		
		var allLeaderDefendDic = PlayerGameDataInfoBll.GetLeaderDefend ();
		foreach (var curent in allLeaderDefendDic) {
			playerPartLevelDic.Add (curent.Key, curent.Value);
			
			// Only the focused part writes the level texts. The other parts just fill the
			// dictionary used by addPlayerDepthInfo.
			if ((int)(curent.Key) == currentComponentType) {
				
				bool isCanUpgrade = PlayerDefendBll.CheckCanUpgradeLeaderDefend ((DefendTypeEnum)currentComponentType).IsSuccess;
				
				if (uiPlayerPartUpgradePageControl.Text_Level) {
					uiPlayerPartUpgradePageControl.Text_Level.text = curent.Value.Level.ToString ();
				}
				
				if (uiPlayerPartUpgradePageControl.Text_Title_Level) {
					uiPlayerPartUpgradePageControl.Text_Title_Level.text = string.Format ("Lv.{0}", curent.Value.Level);
				}
				if (uiPlayerPartUpgradePageControl.Text_Add_Level) {
					uiPlayerPartUpgradePageControl.Text_Add_Level.text = (curent.Value.Level + 1).ToString ();
					// The next-level text stays hidden when CheckCanUpgradeLeaderDefend reports
					// failure for the focused part.
					uiPlayerPartUpgradePageControl.Text_Add_Level.gameObject.SetActive (isCanUpgrade);
				}
			}
		}

		moneyCost = 0;
		// The cost is for the level after the current one; for example, a part at level 4 shows
		// the cost of reaching level 5. currentComponentType must be a key returned by
		// GetLeaderDefend, or the indexer throws KeyNotFoundException.
		moneyCost = PlayerDefendBll.GetLeaderDefednUpgradeLevelResourceCost ((DefendTypeEnum)currentComponentType,
                                                                             playerPartLevelDic[(DefendTypeEnum)currentComponentType].Level + 1).ResourceNum;
		if (addPlayerDepthInfo) {
			
			addPlayerDepthInfo.UpdateDataToChooseComponentLevel (playerPartLevelDic, currentComponentType);
		}
		
		//花费 当前
		if (uiPlayerPartUpgradePageControl.Text_Cost) {
			uiPlayerPartUpgradePageControl.Text_Cost.text = moneyCost.ToString ();	
		}
		
		
        if ( uiPlayerPartUpgradePageControl.Image_Title_Icon) {
			uiPlayerPartUpgradePageControl.Image_Title_Icon.sprite = UICommonUtils.LoadDefendSprite (currentComponentType);
		}
	}
	
	/// <summary>
	/// Loads the employee named by CurrentCompare_EmployeeId into employeeProperty, then refreshes
	/// that employee's stats panel and the parts list.
	/// </summary>
	private void UpdateDataEmployee ()
	{
		long playerEmployeeId = UICommonPageData.Instance.CurrentCompare_EmployeeId;

		employeeProperty = PlayerEmployeeBll.GetPlayerEmployeeInfo (playerEmployeeId);

		if (currentMercenaryDepthInfo) {	
			currentMercenaryDepthInfo.UpdateData (playerEmployeeId);
		}
		
		if (playerPartsInfoItem) {	
			playerPartsInfoItem.InitData(PlayerPartsInfoItem.PartInfoType.Employee);
		}
		
	}
	
	/// <summary>
	/// The employee version of UpdataUpgrade. The part keys come from the leader's defend list, but
	/// each value is the employee's own defend for that part.
	/// </summary>
	private void  UpdataUpgradeEmployee ()
	{
		// This is cleared for the same reason as in UpdataUpgrade: Add would throw on keys left
		// from the previous refresh.
		playerPartLevelDic.Clear ();
		var allLeaderDefendDic = PlayerGameDataInfoBll.GetLeaderDefend ();
		foreach (var curent in allLeaderDefendDic) {
            var defend = PlayerEmployeeBll.GetPlayerEmployeeDefendInfo(employeeProperty.playerEmployeeId, curent.Key);
            playerPartLevelDic.Add(curent.Key, defend);

			if ((int)(curent.Key) == currentComponentType) {
				
                bool isCanUpgrade = PlayerDefendBll.CheckCanUpgradeEmployeeDefend(employeeProperty.playerEmployeeId, (DefendTypeEnum)currentComponentType).IsSuccess;
				if (uiPlayerPartUpgradePageControl.Text_Level) {
                    uiPlayerPartUpgradePageControl.Text_Level.text = defend.Level.ToString();
				}
				
				if (uiPlayerPartUpgradePageControl.Text_Title_Level) {
                    uiPlayerPartUpgradePageControl.Text_Title_Level.text = string.Format("Lv.{0}", defend.Level);
				}
				if (uiPlayerPartUpgradePageControl.Text_Add_Level) {
                    uiPlayerPartUpgradePageControl.Text_Add_Level.text = (defend.Level + 1).ToString();
					uiPlayerPartUpgradePageControl.Text_Add_Level.gameObject.SetActive (isCanUpgrade);
				}
			}
		}

        // Reads the focused defend again and rewrites the three level texts. The visibility of the
        // next-level text is left as the loop set it.
        PlayerDefendModel currentDefend = PlayerEmployeeBll.GetPlayerEmployeeDefendInfo(employeeProperty.playerEmployeeId, (DefendTypeEnum)currentComponentType);
        if (uiPlayerPartUpgradePageControl.Text_Level)
        {
            uiPlayerPartUpgradePageControl.Text_Level.text = currentDefend.Level.ToString();
        }

        if (uiPlayerPartUpgradePageControl.Text_Title_Level)
        {
            uiPlayerPartUpgradePageControl.Text_Title_Level.text = string.Format("Lv.{0}", currentDefend.Level);
        }
        if (uiPlayerPartUpgradePageControl.Text_Add_Level)
        {
            uiPlayerPartUpgradePageControl.Text_Add_Level.text = (currentDefend.Level + 1).ToString();
        }

		moneyCost = 0;
        // The cost of the employee's focused part at the next level; for example, a part at level
        // 2 shows the cost of level 3.
        moneyCost = PlayerDefendBll.GetEmployeeDefednUpgradeLevelResourceCost(employeeProperty.playerEmployeeId, (DefendTypeEnum)currentComponentType,
                                                                              currentDefend.Level + 1).ResourceNum;

		if (addMercenaryDepthInfo) {
			
			addMercenaryDepthInfo.UpdateDataToChooseComponentLevel (employeeProperty,(DefendTypeEnum)currentComponentType);
		}
		
		//花费 当前
		if (uiPlayerPartUpgradePageControl.Text_Cost) {
			uiPlayerPartUpgradePageControl.Text_Cost.text = moneyCost.ToString ();
		}
		
      
		if (uiPlayerPartUpgradePageControl.Image_Title_Icon) {
			uiPlayerPartUpgradePageControl.Image_Title_Icon.sprite = UICommonUtils.LoadDefendSprite (currentComponentType);
		}
	}

	/// <summary>
	/// 计算防具可一键升级到的等级
	/// </summary>
	/// <returns>The compent can upgrade level.</returns>
	/// <param name="DefendModel">Defend model.</param>
	/// <param name="Level">Level.</param> 
	private int WeaponCompentCanUpgradeLevel(PlayerDefendModel DefendModel, int Level)
	{
		// Walks up from Level one level at a time, stopping at the first level the player cannot
		// afford, and returns the last level that passed. For example, with Level 5, if level 6
		// passes and level 7 fails, NeedLevel ends at 7 and 6 is returned; if level 6 already
		// fails, the result is 5.
		bool isCanUpgradeOne = true;
		int NeedLevel = Level;

		while (isCanUpgradeOne) {
			NeedLevel++;
			
			//金钱
			DefendUpgradeCostResourceModel moneyModel = DefendUpgradeCostResourceBll.Instance.GetLeaderDefendUpgradeCostResourceModel (NeedLevel,DefendModel.DefendId,DefendModel.Grade);
			// Each level's money cost is checked on its own against the player's current
			// resources; the costs of earlier levels in the loop are not added up.
			ResultActionModel isMoneyCanUpgrade = PlayerResourceBll.CheckPlayerResourceIsEnough (moneyModel.ResourceId, moneyModel.ResourceNum);
			
			bool isMatCanUpgrade = true;
			bool isMatOrMoneyCanUpgrade = false;
			Dictionary<int,int> needMaterials = DefendUpgradeMaterialsBll.Instance.GetLeaderDefendUpgradeNeedMaterialQualityNum(DefendModel.DefendId,NeedLevel,DefendModel.Grade);
			// A level with no material table, either null or empty, counts as not upgradable,
			// which ends the loop.
			if(needMaterials == null||needMaterials.Count == 0)
			{
				isMatCanUpgrade = false; 
			}
			// This guard keeps foreach from running on a null table. isMatCanUpgrade has already
			// been set to false in that case.
			if (needMaterials != null)
			{
				foreach (var curData in needMaterials.Keys)
				{
					ResultActionModel isComponentOneCanUpgrade = PlayerDefendComponentMatBll.CheckPlayerDefendComponentMatIsEnough (curData,needMaterials[curData]);
					
					// A shortage of any single material makes the whole level fail. The loop does
					// not break, so the remaining materials are still checked.
					if (isComponentOneCanUpgrade.IsSuccess == false) {
						isMatCanUpgrade = false;
					}
				}
			}
			
			// A target level above the player's UserLevel also stops the loop, which caps the
			// result at UserLevel.
			if (PlayerGameDataInfoBll.GetPlayerInfo ().UserLevel < NeedLevel) {
				isMatOrMoneyCanUpgrade = true;
			}
			
			if (isMoneyCanUpgrade.IsSuccess == false || isMatCanUpgrade == false || isMatOrMoneyCanUpgrade) {
				isCanUpgradeOne = false;
			}
		}
		// NeedLevel is the first level that failed, so the level below it is the highest one
		// reachable.
		return NeedLevel - 1;
	}


	/// <summary>
	/// Switches the focused part and refreshes the upgrade texts for the current mode. The result
	/// handlers also call it to jump to the next upgradable part.
	/// </summary>
	public void OnClick_ChangeWeaponComponentPartId (int partid)
	{
		// Choosing the part that is already focused does nothing, so no refresh runs.
		if(UICommonPageData.Instance.OnfocusPlayer_PartId == partid){
			return;
		}
		UICommonPageData.Instance.OnfocusPlayer_PartId = partid;
		currentComponentType = partid;

		switch(UICommonPageData.Instance.currentDefendPartType)
		{
		case UICommonPageData.DefendPartType.Player:
			UpdataUpgrade();	
			break;
			
		case UICommonPageData.DefendPartType.Employee:
			// Employee mode needs employeeProperty, so it is loaded here if the page has not
			// loaded it yet.
			if(employeeProperty == null)
			{
				UpdateDataEmployee();
			}
			
			UpdataUpgradeEmployee();	
			break;
			
		default:
			break;
		}
	}
	
	/// <summary>
	/// Clears CurrentPageName after closing, so the page manager no longer reports this page as
	/// current.
	/// </summary>
	public void OnClick_CloseItself ()
	{
		CommonToolPageManager.Instance.CloseCurrentPage ("PlayerPartUpgradePage");
		CommonToolPageManager.Instance.CurrentPageName = string.Empty;
	}


	void Test(object oldData,DataMonitor nowData,string reson)
	{
	}
	
	/// <summary>
	/// Asks the business layer to upgrade the focused part by one level. The result arrives later
	/// through the handler registered under "OnDefendUpgradeResponse".
	/// </summary>
	public void OnClick_UpgradePlayerComponent()
	{	
		ResultActionDataModel<UpgradeResultModel> isCanUpgrade = new ResultActionDataModel<UpgradeResultModel> ();
		switch(UICommonPageData.Instance.currentDefendPartType)
		{
		case UICommonPageData.DefendPartType.Player:
            PlayerDefendModel curdef = PlayerDefendBll.GetLeaderDefendById((DefendTypeEnum)currentComponentType);
            // Read before the request, so that the result handler can compare this level with the
            // new level to find the consumed materials.
            BeforeLevel = curdef.Level;
            //请求当前等级，升级之前的等级

			NetSupplement.RegisterHandler ("OnDefendUpgradeResponse", Aciton_DefendUpResult);
			isCanUpgrade = PlayerDefendBll.UpgradeLeaderDefend ((DefendTypeEnum)currentComponentType);	
			//协议及时机监听
			break;
			
		case UICommonPageData.DefendPartType.Employee:
            PlayerDefendModel mercenary = PlayerDefendBll.GetEmployeeDefendById(employeeProperty.playerEmployeeId, (DefendTypeEnum)currentComponentType);
            BeforeLevel = mercenary.Level;
            //请求当前等级，升级之前的等级

			NetSupplement.RegisterHandler ("OnDefendUpgradeResponse", Action_MercenaryPartUpResult);
            isCanUpgrade = PlayerDefendBll.UpgradeEmployeeDefend(employeeProperty.playerEmployeeId, (DefendTypeEnum)currentComponentType);	
			//协议及时机监听

			break;
		}
		// An immediate failure means no response will be handled, so the error is shown and both
		// possible handlers are removed, whichever mode registered one.
		if (isCanUpgrade.IsSuccess == false) {
			
			CommonToolPageManager.Instance.Current_Tips = isCanUpgrade.ErrorMsg;
			CommonToolPageManager.Instance.OpenToolPageWithName ("SimpleErrorTipsPage", true);
			//解除监听
			NetSupplement.UnregisterHandler ("OnDefendUpgradeResponse", Aciton_DefendUpResult);
			NetSupplement.UnregisterHandler ("OnDefendUpgradeResponse", Action_MercenaryPartUpResult);
		} else {
			// On acceptance, all effects are hidden so that the result handler's SetActive(true)
			// shows them again from a hidden state.
			if (ParticleGlove) {
				ParticleGlove.SetActive(false);
			}
			if (ParticleArmyBoots) {
				ParticleArmyBoots.SetActive(false);
			}
			if (ParticleHelmet) {
				ParticleHelmet.SetActive(false);
			}
			if (ParticleBulletproofClothes) {
				ParticleBulletproofClothes.SetActive(false);
			}
			if (ParticleFightClothes) {
				ParticleFightClothes.SetActive(false);
			}
			if(ParticleCommon){
				ParticleCommon.SetActive(false);   //先隐藏升级特效
			}
		}
	}
	
	/// <summary>
	/// The one-key variant: the same request, register and fail pattern as the single upgrade,
	/// using the "OnDefendOneKeyUpgradeResponse" response and its own handlers.
	/// </summary>
	public void OnClick_UpgradePlayerComponent_All()
	{		
		
		ResultActionDataModel<UpgradeResultModel> isCanUpgrade = new ResultActionDataModel<UpgradeResultModel> ();
		PlayerDefendModel curDefendModel = new PlayerDefendModel ();
		switch(UICommonPageData.Instance.currentDefendPartType)
		{
		case UICommonPageData.DefendPartType.Player:
            curDefendModel = PlayerDefendBll.GetLeaderDefendById((DefendTypeEnum)currentComponentType);
			BeforeLevel = curDefendModel.Level;
			NetSupplement.RegisterHandler ("OnDefendOneKeyUpgradeResponse", Action_OneKeysDefendUpResult);
			isCanUpgrade = PlayerDefendBll.OneKeyUpgradeLeaderDefend ((DefendTypeEnum)currentComponentType);	
			break;

		case UICommonPageData.DefendPartType.Employee:
            curDefendModel = PlayerDefendBll.GetEmployeeDefendById(employeeProperty.playerEmployeeId, (DefendTypeEnum)currentComponentType);
			BeforeLevel = curDefendModel.Level;
			NetSupplement.RegisterHandler ("OnDefendOneKeyUpgradeResponse", Aciton_MercenaryPartOneKeysUpResult);
            isCanUpgrade = PlayerDefendBll.OneKeyUpgradeEmployeeDefend(employeeProperty.playerEmployeeId, (DefendTypeEnum)currentComponentType);		
			break;
		}
		if (isCanUpgrade.IsSuccess == false) {	
			CommonToolPageManager.Instance.Current_Tips = isCanUpgrade.ErrorMsg;	
			CommonToolPageManager.Instance.OpenToolPageWithName ("SimpleErrorTipsPage", true);
			//解除监听
			NetSupplement.UnregisterHandler ("OnDefendOneKeyUpgradeResponse", Action_OneKeysDefendUpResult);
			NetSupplement.UnregisterHandler ("OnDefendOneKeyUpgradeResponse", Aciton_MercenaryPartOneKeysUpResult);
		}
		else{
			// AllmoneyCost is the cost from BeforeLevel up to the level
			// WeaponCompentCanUpgradeLevel reaches; for example, from 5 to 8 when levels 6 to 8
			// each pass. Both modes look it up with RoleTypeEnum.Leader.
			DefendUpgradeCostResourceModel moneyModel = DefendUpgradeCostResourceBll.Instance.GetRoleDefendUpgradeCostResource(RoleTypeEnum.Leader,curDefendModel.DefendId,curDefendModel.Grade,BeforeLevel,WeaponCompentCanUpgradeLevel(curDefendModel,BeforeLevel));
			AllmoneyCost = moneyModel.ResourceNum;
			
			if (ParticleGlove) {
				ParticleGlove.SetActive(false);
			}
			if (ParticleArmyBoots) {
				ParticleArmyBoots.SetActive(false);
			}
			if (ParticleHelmet) {
				ParticleHelmet.SetActive(false);
			}
			if (ParticleBulletproofClothes) {
				ParticleBulletproofClothes.SetActive(false);
			}
			if (ParticleFightClothes) {
				ParticleFightClothes.SetActive(false);
			}
			if(ParticleCommon){
				ParticleCommon.SetActive(false);   //先隐藏升级特效
			}
		}
	}

	/// <summary>
	/// Stores the material's type and id in UICommonPageData before activating the drop-out panel.
	/// </summary>
	public void OnClick_ShowDropOut(int type, int id)
	{
		UICommonPageData.Instance.OnfocusMaterial_Id   = id; 	//id
		UICommonPageData.Instance.OnfocusMaterial_Type = type; 	//type

		this.DropOutInfo.SetPageActive ();
	}

	/// <summary>
	/// Null-checked, because DropOutInfo stays null when Start found no such child.
	/// </summary>
	public void OnClick_CloseDropOutInfo()
	{
		if (this.DropOutInfo) {
			this.DropOutInfo.SetPageDeactive ();
		}
	}
		
	/// <summary>
	/// Slides the animated element horizontally between x = -150 and x = 0 at y = -50. Hiding moves
	/// it from 0 to -150, and showing moves it from -150 to 0.
	/// </summary>
	private void SetUIAnimationActive(bool active)
	{
		if (ThisUICommonAnimation == null) {
			return;
		}
		
		if (active == false) {
			ThisUICommonAnimation.Form = new Vector3 (0f, -50f, 0f);
			ThisUICommonAnimation.To = new Vector3 (-150f, -50f, 0f);
			// ResetToBeginning runs after the endpoints are set, so playback starts from the new
			// Form value instead of the previous one.
			ThisUICommonAnimation.ResetToBeginning ();
			
			ThisUICommonAnimation.Duration = AnimationTimer;
			ThisUICommonAnimation.PlayForward ();
			
		} else {
			ThisUICommonAnimation.To = new Vector3 (0f, -50f, 0f);
			ThisUICommonAnimation.Form = new Vector3 (-150f, -50f, 0f);
			ThisUICommonAnimation.ResetToBeginning ();
			
			ThisUICommonAnimation.Duration = AnimationTimer;
			ThisUICommonAnimation.PlayForward ();
		}
	}

	

	/// <summary>
	/// 主角部件升级结果
	/// </summary>
	/// <param name="result">Result.</param>
	private void Aciton_DefendUpResult (object result)
	{
		// Handles the leader's single-level upgrade response. result is cast to bool, so any other
		// payload throws InvalidCastException.
		GameAudioManager.Instance.PlayAudionOnce ("UI_Button_bujian");   //部件升级音效
		
		// Unregisters first, so that this handler runs for one response only and the next click
		// registers it again.
		NetSupplement.UnregisterHandler ("OnDefendUpgradeResponse", Aciton_DefendUpResult);
		bool isSuccess = (bool)result;
		
		if (isSuccess) {
			CommonToolPageManager.Instance.Current_Tips = "升级成功!!!";
			
			CommonToolPageManager.Instance.OpenToolPageWithName ("SimpleErrorTipsPage", true);
			
			// Reports the upgrade to the mission system, only on success.
			Singleton<PlayerMissionBll>.Instance.MissionComplete (MissionCompleteEnum.UpDefendPartLevel);

			//播放部件对应升级特效
			switch((DefendTypeEnum)currentComponentType)
			{
			case DefendTypeEnum.DefendHelmet:
				if(ParticleHelmet){
					ParticleHelmet.SetActive(true);
				}
				break;
			case DefendTypeEnum.DefendBulletproofClothes:
				if(ParticleBulletproofClothes){
					ParticleBulletproofClothes.SetActive(true);
				}
				break;
			case DefendTypeEnum.DefendFightClothes:
				if(ParticleFightClothes){
					ParticleFightClothes.SetActive(true);
				}
				break;
			case DefendTypeEnum.DefendGlove:
				if(ParticleGlove){
					ParticleGlove.SetActive(true);
				}
				break;
			case DefendTypeEnum.DefendArmyBoots:
				if(ParticleArmyBoots){
					ParticleArmyBoots.SetActive(true);
				}
				break;
			default:
				break;
			}

			// The common effect is shown on every success. The per-part effect above is shown only
			// for the five listed part types.
			if(ParticleCommon){
				ParticleCommon.SetActive(true);   //显示升级特效 
			}

			// Writes the focused part back to the shared data, so that a reopened page focuses the
			// part that was just upgraded.
			UICommonPageData.Instance.OnfocusPlayer_PartId = currentComponentType;
			
			//数据埋点 tips
            PlayerDefendModel defend = PlayerDefendBll.GetLeaderDefendById((DefendTypeEnum)currentComponentType);
			// Gets the materials needed between BeforeLevel and the new level. For a single
			// upgrade from 4 to 5, this covers the one step, and each material is logged by its
			// component name.
			Dictionary<int, int> needclist = DefendUpgradeMaterialsBll.Instance.GetRoleDefendUpgradeNeedMaterialsNum (RoleTypeEnum.Leader, (DefendTypeEnum)currentComponentType, defend.Grade, BeforeLevel, defend.Level);
			foreach (var keyData in needclist.Keys) {
				DefendComponentModel currentDefendComponent = DefendComponentBll.Instance.GetDefendComponentInfo (keyData);
				Singleton<DataMonitorManager>.Instance.RecordConsume (currentDefendComponent.Name, needclist [keyData], "主角防具升级");
			}
			Singleton<DataMonitorManager>.Instance.RecordEquipUpdate (1,"玩家", defend.DefendName, defend.Level);
			// This runs before the refresh below, so moneyCost still holds the one-level cost
			// computed before the request.
			Singleton<DataMonitorManager>.Instance.RecodeEquipUpdatePurchase (defend.DefendName, moneyCost);
      
			
			// A shared flag in UICommonPageData that is set after every successful upgrade in this
			// class.
			UICommonPageData.Instance.IsUpdateTeamPart = true;
			
			// The refresh recomputes moneyCost for the following level and rebuilds the level
			// texts from the updated models.
			switch (UICommonPageData.Instance.currentDefendPartType) {
			case UICommonPageData.DefendPartType.Player:
				UpdateData ();
				UpdataUpgrade();
				break;
				
			case UICommonPageData.DefendPartType.Employee:
				UpdateDataEmployee ();
				UpdataUpgradeEmployee();
				break;
			default:
				break;
			}		
			
            // Reson is set on the shared analytics singleton only for the two increments, and it
            // is cleared right after them.
            Singleton<DataMonitorManager>.Instance.Reson = string.Format("pve.playerPartUpgrade.{0}.{1}",currentPlayerDepthInfo,addPlayerDepthInfo);
            Singleton<DataMonitorManager>.Instance.RecordIncrment("Pve.playerPartUpgrade.num", 1);
			Singleton<DataMonitorManager>.Instance.RecordIncrment("Pve.playerPartUpgrade.cost",moneyCost);
            Singleton<DataMonitorManager>.Instance.Reson = string.Empty;
			
			// The event is raised only when it has subscribers, because invoking a null event
			// throws.
			if (FreshPageData != null) {
				FreshPageData ();
			}
			#region upgrade to next
			// If the same part can still be upgraded, focus stays on it and the search for another
			// part is skipped.
			bool PlayerCanUpgradeLeaderDefend = PlayerDefendBll.CheckCanUpgradeLeaderDefend ((DefendTypeEnum)currentComponentType).IsSuccess;
			if (PlayerCanUpgradeLeaderDefend) {//当前部位还能升级
				return;
			}
			
			int nextUpgradeId = 0;
			// Checks parts in dictionary order with Glove and ArmyBoots exchanged. For an order of
			// Helmet, Glove, ArmyBoots, the checks run Helmet, ArmyBoots, Glove, and the first
			// part that passes wins.
			foreach (var curdef in PlayerDefendBll.GetLeaderAllDefendDic()) {
				DefendTypeEnum tempTypeEnum = curdef.Key;
				if(curdef.Key == DefendTypeEnum.DefendGlove)tempTypeEnum = DefendTypeEnum.DefendArmyBoots;
				else if(curdef.Key == DefendTypeEnum.DefendArmyBoots)tempTypeEnum = DefendTypeEnum.DefendGlove;

				bool PlayerCanUpgradeLeaderDefendOthers = PlayerDefendBll.CheckCanUpgradeLeaderDefend (tempTypeEnum).IsSuccess;
				
				if (PlayerCanUpgradeLeaderDefendOthers) {//部件排序顺序，如有不能升级的则自动聚焦下个能升级的
					nextUpgradeId = (int)tempTypeEnum;
					break;
				}
			}
			
			// 0 means no part passed the check, and focus stays where it is.
			if (nextUpgradeId != 0) {
				OnClick_ChangeWeaponComponentPartId (nextUpgradeId);
				// The one-lower toggle index matches the offset used in InitData.
				uiToggleParts.InitFocusToggle(nextUpgradeId - 1);//初始聚焦Toggle
			}
			#endregion
		}	
		else
		{
			// A false result hands control to SuspendControl's system error handling. No UI
			// refresh happens.
			SuspendControl.Instance.SystemError();
		}
	}
	/// <summary>
	/// 主角部件一键处理
	/// </summary>
	/// <param name="result">Result.</param>
	private void Action_OneKeysDefendUpResult (object result)
	{
		// Handles the leader's one-key response with the same steps as the single-level handler.
		// Analytics use AllmoneyCost instead of moneyCost.
		GameAudioManager.Instance.PlayAudionOnce ("UI_Button_bujian");	//一键升级音效

		// A one-shot handler: it is removed before anything else runs, as in the single-level
		// handler.
		NetSupplement.UnregisterHandler ("OnDefendOneKeyUpgradeResponse", Action_OneKeysDefendUpResult);
		bool isSuccess = (bool)result;
		if (isSuccess) {			
			CommonToolPageManager.Instance.Current_Tips = "升级成功!!!";
			
			CommonToolPageManager.Instance.OpenToolPageWithName ("SimpleErrorTipsPage", true);
			
			//播放部件对应升级特效
			switch((DefendTypeEnum)currentComponentType)
			{
			case DefendTypeEnum.DefendHelmet:
				if(ParticleHelmet){
					ParticleHelmet.SetActive(true);
				}
				break;
			case DefendTypeEnum.DefendBulletproofClothes:
				if(ParticleBulletproofClothes){
					ParticleBulletproofClothes.SetActive(true);
				}
				break;
			case DefendTypeEnum.DefendFightClothes:
				if(ParticleFightClothes){
					ParticleFightClothes.SetActive(true);
				}
				break;
			case DefendTypeEnum.DefendGlove:
				if(ParticleGlove){
					ParticleGlove.SetActive(true);
				}
				break;
			case DefendTypeEnum.DefendArmyBoots:
				if(ParticleArmyBoots){
					ParticleArmyBoots.SetActive(true);
				}
				break;
			default:
				break;
			}
			if(ParticleCommon){
				ParticleCommon.SetActive(true);
			}
			
			UICommonPageData.Instance.OnfocusPlayer_PartId = currentComponentType;
			
			//数据埋点 tips
            PlayerDefendModel defend = PlayerDefendBll.GetLeaderDefendById((DefendTypeEnum)currentComponentType);
			// The material range runs from BeforeLevel to the reached level; for example, levels 5
			// through 8 after a jump from 5 to 8.
			Dictionary<int, int> needclist = DefendUpgradeMaterialsBll.Instance.GetRoleDefendUpgradeNeedMaterialsNum (RoleTypeEnum.Leader, (DefendTypeEnum)currentComponentType, defend.Grade, BeforeLevel, defend.Level);
			foreach (var keyData in needclist.Keys) {
				DefendComponentModel currentDefendComponent = DefendComponentBll.Instance.GetDefendComponentInfo (keyData);
				Singleton<DataMonitorManager>.Instance.RecordConsume (currentDefendComponent.Name, needclist [keyData], "主角防具一键升级");
			}
			Singleton<DataMonitorManager>.Instance.RecordEquipUpdate (1,"玩家", defend.DefendName, defend.Level);
			// AllmoneyCost was set in OnClick_UpgradePlayerComponent_All when the request was
			// accepted.
			Singleton<DataMonitorManager>.Instance.RecodeEquipUpdatePurchase (defend.DefendName, AllmoneyCost);
			
			UICommonPageData.Instance.IsUpdateTeamPart = true;

            Singleton<DataMonitorManager>.Instance.Reson = string.Format("pve.playerPartUpgrade.{0}.{1}", currentPlayerDepthInfo, addPlayerDepthInfo);
            Singleton<DataMonitorManager>.Instance.RecordIncrment("Pve.playerPartUpgrade.num", 1);
            Singleton<DataMonitorManager>.Instance.RecordIncrment("Pve.playerPartUpgrade.cost", AllmoneyCost);
			Singleton<DataMonitorManager>.Instance.Reson = string.Empty;
			
			// The refresh runs after the analytics, and FreshPageData follows once the page shows
			// the new level.
			switch (UICommonPageData.Instance.currentDefendPartType) {
			case UICommonPageData.DefendPartType.Player:
				UpdateData();
				UpdataUpgrade();
				break;
				
			case UICommonPageData.DefendPartType.Employee:
				UpdateDataEmployee();
				UpdataUpgradeEmployee();
				break;
				
			default:
				break;
			}		
			
			if (FreshPageData != null) {
				FreshPageData ();
			}

			#region 一键升级完成 跳到下一个可升级部件
			// There is no early return here, so the search may pick the part that is still
			// focused. OnClick_ChangeWeaponComponentPartId then returns at once, but the toggle is
			// still set.
			int nextUpgradeId = 0;
			foreach (var curdef in PlayerDefendBll.GetLeaderAllDefendDic()) {
				DefendTypeEnum tempTypeEnum = curdef.Key;
				if(curdef.Key == DefendTypeEnum.DefendGlove)tempTypeEnum = DefendTypeEnum.DefendArmyBoots;
				else if(curdef.Key == DefendTypeEnum.DefendArmyBoots)tempTypeEnum = DefendTypeEnum.DefendGlove;

				bool PlayerCanUpgradeLeaderDefendOthers = PlayerDefendBll.CheckCanUpgradeLeaderDefend (tempTypeEnum).IsSuccess;
				
				if (PlayerCanUpgradeLeaderDefendOthers) {//部件排序顺序，如有不能升级的则自动聚焦下个能升级的
					nextUpgradeId = (int)tempTypeEnum;
					break;
				}
			}
			
			if (nextUpgradeId != 0) {
				OnClick_ChangeWeaponComponentPartId (nextUpgradeId);
				uiToggleParts.InitFocusToggle(nextUpgradeId - 1);//初始聚焦Toggle
			}
			#endregion
		} else {
            // A false result goes to SuspendControl's system error handling, and the page is not
            // refreshed.
            SuspendControl.Instance.SystemError();
		}
	}

	/// <summary>
	/// 玩家佣兵属性升级结果
	/// </summary>
	/// <param name="result">Result.</param>
	private void Action_MercenaryPartUpResult (object result)
	{
		// Handles an employee's single-level upgrade response. It reads employeeProperty
		// throughout, so that field must be loaded before the response arrives.
		GameAudioManager.Instance.PlayAudionOnce ("UI_Button_bujian");	//部件升级音效
		
		// Removes itself at once, so that each request is paired with one handled response.
		NetSupplement.UnregisterHandler ("OnDefendUpgradeResponse", Action_MercenaryPartUpResult);
		bool isSuccess = (bool)result;
		if (isSuccess) {
			CommonToolPageManager.Instance.Current_Tips = "升级成功";	
			CommonToolPageManager.Instance.OpenToolPageWithName ("SimpleErrorTipsPage", true);

			//播放部件对应升级特效
			switch((DefendTypeEnum)currentComponentType)
			{
			case DefendTypeEnum.DefendHelmet:
				if(ParticleHelmet){
					ParticleHelmet.SetActive(true);
				}
				break;
			case DefendTypeEnum.DefendBulletproofClothes:
				if(ParticleBulletproofClothes){
					ParticleBulletproofClothes.SetActive(true);
				}
				break;
			case DefendTypeEnum.DefendFightClothes:
				if(ParticleFightClothes){
					ParticleFightClothes.SetActive(true);
				}
				break;
			case DefendTypeEnum.DefendGlove:
				if(ParticleGlove){
					ParticleGlove.SetActive(true);
				}
				break;
			case DefendTypeEnum.DefendArmyBoots:
				if(ParticleArmyBoots){
					ParticleArmyBoots.SetActive(true);
				}
				break;
			default:
				break;
			}
			if(ParticleCommon){
				ParticleCommon.SetActive(true);
			}
			
			//数据埋点 tips
            PlayerDefendModel defend = PlayerDefendBll.GetEmployeeDefendById(employeeProperty.playerEmployeeId, (DefendTypeEnum)currentComponentType);
			// Employee materials are looked up with RoleTypeEnum.Leader, the same as in the leader
			// handlers, for the range from BeforeLevel to the new level.
			Dictionary<int, int> needclist = DefendUpgradeMaterialsBll.Instance.GetRoleDefendUpgradeNeedMaterialsNum (RoleTypeEnum.Leader, (DefendTypeEnum)currentComponentType, defend.Grade, BeforeLevel, defend.Level);
			foreach (var keyData in needclist.Keys) {
				DefendComponentModel currentDefendComponent = DefendComponentBll.Instance.GetDefendComponentInfo (keyData);
				Singleton<DataMonitorManager>.Instance.RecordConsume (currentDefendComponent.Name, needclist [keyData], "佣兵防具升级");
			}
			// Uses category 2 and a label built from the defend's UserId, where the leader
			// handlers use 1 and a fixed label.
			Singleton<DataMonitorManager>.Instance.RecordEquipUpdate (2, string.Format ("佣兵 {0}", defend.UserId), defend.DefendName, defend.Level);
			Singleton<DataMonitorManager>.Instance.RecodeEquipUpdatePurchase (defend.DefendName, moneyCost);
			
			//变化显示
			if (UICommonPageData.IsUpdateMercenaryPart_Action != null) {
				UICommonPageData.IsUpdateMercenaryPart_Action ();
			}

            // Reson is formatted from employeeProperty and the part id for the two increments,
            // then cleared.
            Singleton<DataMonitorManager>.Instance.Reson = string.Format("MercenaryPartUpgrade.{0}.{1}", employeeProperty, currentComponentType);
            Singleton<DataMonitorManager>.Instance.RecordIncrment("Mercenary.partUpgradeNum", 1);
			Singleton<DataMonitorManager>.Instance.RecordIncrment("Mercenary.partUpgradeCost", moneyCost);
            Singleton<DataMonitorManager>.Instance.Reson = string.Empty;
			
			UICommonPageData.Instance.OnfocusPlayer_PartId = currentComponentType;
			UICommonPageData.Instance.IsUpdateTeamPart = true;
			
			// Reloads employeeProperty and the upgrade texts, which also recomputes moneyCost for
			// the next level.
			UpdateDataEmployee();
			UpdataUpgradeEmployee();

			#region upgrade to next
			// If the focused part can still be upgraded, focus stays and the search is skipped.
			bool PlayerCanUpgradeLeaderDefend = PlayerDefendBll.CheckCanUpgradeEmployeeDefend (employeeProperty.playerEmployeeId, (DefendTypeEnum)currentComponentType).IsSuccess;
			if (PlayerCanUpgradeLeaderDefend) {//当前部位还能升级
				return;
			}
			
			int nextUpgradeId = 0;
			// Same search as the leader handler, over the employee's defends, with Glove and
			// ArmyBoots exchanged in the check order.
			foreach (var curdef in PlayerDefendBll.GetEmployeeAllDefendDic (employeeProperty.playerEmployeeId)) {
				DefendTypeEnum tempTypeEnum = curdef.Key;
				if(curdef.Key == DefendTypeEnum.DefendGlove)tempTypeEnum = DefendTypeEnum.DefendArmyBoots;
				else if(curdef.Key == DefendTypeEnum.DefendArmyBoots)tempTypeEnum = DefendTypeEnum.DefendGlove;

				bool PlayerCanUpgradeLeaderDefendOthers = PlayerDefendBll.CheckCanUpgradeEmployeeDefend (employeeProperty.playerEmployeeId, tempTypeEnum).IsSuccess;
				
				if (PlayerCanUpgradeLeaderDefendOthers) {//部件排序顺序，如有不能升级的则自动聚焦下个能升级的
					nextUpgradeId = (int)tempTypeEnum;
					break;
				}
			}
			
			// Focuses the found part and its toggle; 0 leaves focus unchanged.
			if (nextUpgradeId != 0) {
				OnClick_ChangeWeaponComponentPartId (nextUpgradeId);
				uiToggleParts.InitFocusToggle(nextUpgradeId - 1);//初始聚焦Toggle
			}
			#endregion

		} else {
        
            // A false result goes to SuspendControl's system error handling with no refresh.
            SuspendControl.Instance.SystemError();
		}
	}
	/// <summary>
	/// 玩家佣兵属性一键升级结果
	/// </summary>
	/// <param name="result">Result.</param>
	private void Aciton_MercenaryPartOneKeysUpResult (object result)
	{
		// Handles an employee's one-key upgrade response with the same steps as the single-level
		// employee handler.
		GameAudioManager.Instance.PlayAudionOnce ("UI_Button_bujian");		//部件升级音效

		// Removed at once, so that the handler stays one-shot.
		NetSupplement.UnregisterHandler ("OnDefendOneKeyUpgradeResponse", Aciton_MercenaryPartOneKeysUpResult);
		bool isSuccess = (bool)result;
		if (isSuccess) {
			CommonToolPageManager.Instance.Current_Tips = "升级成功";	
			
			CommonToolPageManager.Instance.OpenToolPageWithName ("SimpleErrorTipsPage", true);
			
			//播放部件对应升级特效
			switch((DefendTypeEnum)currentComponentType)
			{
			case DefendTypeEnum.DefendHelmet:
				if(ParticleHelmet){
					ParticleHelmet.SetActive(true);
				}
				break;
			case DefendTypeEnum.DefendBulletproofClothes:
				if(ParticleBulletproofClothes){
					ParticleBulletproofClothes.SetActive(true);
				}
				break;
			case DefendTypeEnum.DefendFightClothes:
				if(ParticleFightClothes){
					ParticleFightClothes.SetActive(true);
				}
				break;
			case DefendTypeEnum.DefendGlove:
				if(ParticleGlove){
					ParticleGlove.SetActive(true);
				}
				break;
			case DefendTypeEnum.DefendArmyBoots:
				if(ParticleArmyBoots){
					ParticleArmyBoots.SetActive(true);
				}
				break;
			default:
				break;
			}
			
			if(ParticleCommon){
				ParticleCommon.SetActive(true);
			}
			
			//数据埋点 tips
            PlayerDefendModel defend = PlayerDefendBll.GetEmployeeDefendById(employeeProperty.playerEmployeeId, (DefendTypeEnum)currentComponentType);
			// The materials consumed are those between BeforeLevel and the level the employee's
			// part reached.
			Dictionary<int, int> needclist = DefendUpgradeMaterialsBll.Instance.GetRoleDefendUpgradeNeedMaterialsNum (RoleTypeEnum.Leader, (DefendTypeEnum)currentComponentType, defend.Grade, BeforeLevel, defend.Level);
			foreach (var keyData in needclist.Keys) {
				DefendComponentModel currentDefendComponent = DefendComponentBll.Instance.GetDefendComponentInfo (keyData);
				Singleton<DataMonitorManager>.Instance.RecordConsume (currentDefendComponent.Name, needclist [keyData], "佣兵防具一键升级");
			}
			Singleton<DataMonitorManager>.Instance.RecordEquipUpdate (2, string.Format ("佣兵 {0}", defend.UserId), defend.DefendName, defend.Level);
			// The purchase record uses AllmoneyCost, which was stored when the one-key request was
			// accepted.
			Singleton<DataMonitorManager>.Instance.RecodeEquipUpdatePurchase (defend.DefendName, AllmoneyCost);
			
			// The fixed Reson is applied to the two increments and cleared right after.
			Singleton<DataMonitorManager>.Instance.Reson = "MercenaryPartUpgrade";
			Singleton<DataMonitorManager>.Instance.RecordIncrment("Mercenary.partUpgradeNum", 1);
			Singleton<DataMonitorManager>.Instance.RecordIncrment("Mercenary.partUpgradeCost", moneyCost);
			Singleton<DataMonitorManager>.Instance.Reson = string.Empty;
			
			UICommonPageData.Instance.OnfocusPlayer_PartId = currentComponentType;
			UICommonPageData.Instance.IsUpdateTeamPart = true;
			
			// Refreshes employeeProperty, the level texts and moneyCost before the search for the
			// next part.
			UpdateDataEmployee();
			UpdataUpgradeEmployee();
				
			// There is no early return here, so the focused part may be picked again if it can
			// still be upgraded.
			int nextUpgradeId = 0;
			foreach (var curdef in PlayerDefendBll.GetEmployeeAllDefendDic (employeeProperty.playerEmployeeId)) {
				DefendTypeEnum tempTypeEnum = curdef.Key;
				if(curdef.Key == DefendTypeEnum.DefendGlove)tempTypeEnum = DefendTypeEnum.DefendArmyBoots;
				else if(curdef.Key == DefendTypeEnum.DefendArmyBoots)tempTypeEnum = DefendTypeEnum.DefendGlove;

				bool PlayerCanUpgradeLeaderDefendOthers = PlayerDefendBll.CheckCanUpgradeEmployeeDefend (employeeProperty.playerEmployeeId, tempTypeEnum).IsSuccess;
				
				if (PlayerCanUpgradeLeaderDefendOthers) {//部件排序顺序，如有不能升级的则自动聚焦下个能升级的
					nextUpgradeId = (int)tempTypeEnum;
					break;
				}
			}
			
			if (nextUpgradeId != 0) {
				OnClick_ChangeWeaponComponentPartId (nextUpgradeId);
				uiToggleParts.InitFocusToggle(nextUpgradeId - 1);//初始聚焦Toggle
			}
			
		} else {
            // A false result goes to SuspendControl's system error handling, and the page is left
            // unchanged.
            SuspendControl.Instance.SystemError();
		}
	}




}
