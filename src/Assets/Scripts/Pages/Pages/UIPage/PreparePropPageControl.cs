/*
 * Runs the pre-battle prop screen for PVE. It builds a shop list of consumable props and three
 * carry slots, lets the player buy props and a blessing buff, and moves props in and out of the
 * slots. EquipmentPropList holds one prop id per slot, with -1 for an empty slot. PropItemDic maps
 * prop id to shop item and PropCaseDic maps slot index to slot view. These three collections are
 * kept in step by SetEuqipmentActive and SetEuqipmentDeactive. The persisted carry list stores 0
 * for an empty slot, and each equip or unequip also writes the change through
 * GamePropBll.ChangeCarriedProp. Item and slot ids are parsed back from the GameObject names
 * "Prop_<id>" and "PropCase_<index>".
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

using MelvaLio.Bll;
using MelvaLio.Model;
using MelvaLio.InGame.Data;
using MelvaLio.Commom;
using MelvaLio.Base.Utils;
using PVE = MelvaLio.Game.PVE;

/// <summary>
/// 战斗前准备，使用道具控制
/// </summary>
public class PreparePropPageControl : BasicPageControl {

    public UICreateChildren CreatePropItem;
    public UICreateChildren CreatePropCase;

    public GameObject ShowWishDescrtion;
    public UnityEngine.UI.Text Text_ShowWish;
    /// <summary>
    /// Holds the last blessing description fetched by Refresh_Buff or ReReshBuff.
    /// </summary>
    string playerBuff;

    int playerId;

    /// <summary>
    /// Remembers the shop item whose blessing purchase is pending.
    /// </summary>
    GameObject LS_BuyGoods;

	public GameObject BuffParticle;
	public GameObject BuffParticle1;

    public Text ReviveBNum;

    public GameObject PropShopListParent;

    /// <summary>
    /// One entry per slot, in slot order; -1 marks an empty slot.
    /// </summary>
    List<int> EquipmentPropList = new List<int>();

    public Dictionary<int, PropItem> PropItemDic = new Dictionary<int, PropItem> ();

    /// <summary>
    /// Slot index to slot view; filled once in InitPropCaseLiseData with keys 0 to 2.
    /// </summary>
    Dictionary<int, PropCase> PropCaseDic = new Dictionary<int, PropCase> ();

    /// <summary>
    /// Debounce flag for OnClick_PropItem; it is reset by ResetCanClick 0.3 seconds after a click.
    /// </summary>
    bool CanClick = true;

    public List<int> GetEquipmentPropList()
    {
        return EquipmentPropList;
    }

    void Start()
    {
        playerId = PlayerGameDataInfoBll.GetPlayerInfo().PlayerId;
        // Builds the shop list before the slots, because the slots are looked up later in
        // PropItemDic.
        InitData();
    }


    void InitData()
    {
        GetMissiontemp();
        InitPropItemListData();
        InitPropCaseLiseData();
        CanClick = true;
    }

    #region 重写页面管理

    public override void SetPageActive()
    {
        base.SetPageActive();
        // Refresh_Buff hides the blessing panel, so the panel starts hidden on every activation
        // even when a blessing is carried.
        Refresh_Buff();
    }

    #endregion
    
    void GetMissiontemp()
    {
    }

    /// <summary>
    /// 初始化 物品列表
    /// </summary>
    void InitPropItemListData()
    {
        List<Parameters> alldata = Singleton<PVE.PVEManager>.Instance.Store;
        List<Parameters> consumabledata = new List<Parameters>();
        List<Parameters> bufferdata = new List<Parameters>();

        // Store entries with sectionType 1 go into the consumable list; every other entry goes
        // into the second list.
        for (int i = 0; i < alldata.Count; ++i)
        {
            if (alldata[i].GetInt("sectionType") == 1)
            {
                consumabledata.Add(alldata[i]);
            }
            else
            {
                bufferdata.Add(alldata[i]);
            }
        }

        for (int i = 0, max = consumabledata.Count; i < max; i++)
        {
            GameObject tempprop = CreatePropItem.CreateOneItem();
            PropItem loaditem = tempprop.GetComponent<PropItem>();

            int tempID = consumabledata[i].GetInt("matId");

            // Items already in the persisted PVE carry list start marked as in use.
            if (Singleton<GamePropBll>.Instance.IsPropInCarried(MainGameMode.PVE, tempID))
            {
                loaditem.uiPropItem.IsUsed = true;
            }
            else
            {
                loaditem.uiPropItem.IsUsed = false;
            }

            if (loaditem != null)
            {
                loaditem.InitData(consumabledata[i]);
            }

            // The entry with matId 1 and matType 9 is priced at its raw moneyCost. An added
            // CanvasGroup stops its buy button from receiving raycasts, and it is also published
            // as SystemControl.GetProp1.
            if ((consumabledata[i].GetInt("matId") == 1) && (consumabledata[i].GetInt("matType") == 9))
            {
                SystemControl.Instance.GetProp1 = tempprop;

                loaditem.uiPropItem.Text_PropSoldCost.text = consumabledata[i].GetInt("moneyCost").ToString();

                loaditem.uiPropItem.Button_Buy.transform.gameObject.AddComponent<CanvasGroup>().blocksRaycasts = false;
            }
            else
            {
                // Other items show five times moneyCost, which matches the quantity of 5 that
                // Onclick_BuyProItem requests. For example, a moneyCost of 20 is shown as 100.
                loaditem.uiPropItem.Text_PropSoldCost.text = (consumabledata[i].GetInt("moneyCost")*5).ToString();

                loaditem.uiPropItem.Button_Buy.onClick.AddListener(() => Onclick_BuyProItem(tempprop));
            }
            



            //添加物品按钮事件
            Button button = tempprop.GetComponent<Button>();

            // The first consumable acts as the blessing button; every other item toggles in and
            // out of a slot.
            if (i != 0)
            {
                button.onClick.AddListener(() => OnClick_PropItem(tempprop));
            }
            else
            {
                button.onClick.AddListener(() => OnClick_BuffButton(tempprop));
            }

            // Entries with matType 9 are left out of PropItemDic, so slot logic never finds them.
            if (consumabledata[i].GetInt("matType") != 9)
            {
                PropItemDic.Add(consumabledata[i].GetInt("matId"), loaditem);
            }
        }

        // The revive item stays in the dictionary but is hidden from the shop list.
        if (PropItemDic.ContainsKey(UICommonPageData.Instance.ReviveBID))
        {
            PropItemDic[UICommonPageData.Instance.ReviveBID].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 初始化导入道具盒子
    /// </summary>
    void InitPropCaseLiseData()
    {
        int casemax = 3;
        EquipmentPropList.Clear();

        List<int> carryitemlist = Singleton<GamePropBll>.Instance.GetCarriedPropByGameMode(MainGameMode.PVE);

        for (int i = 0; i < casemax; i++)
        {
            GameObject tempcase = CreatePropCase.CreateOneItem();
            PropCase casecontrol = tempcase.GetComponent<PropCase>();

            // The persisted carry list must have at least three entries; its 0 for an empty slot
            // becomes the local sentinel -1.
            int modelpropid = carryitemlist[i];

            if (modelpropid == 0)
            {
                modelpropid = -1;
            }

            if (casecontrol != null)
            {
                // The slot's own view shows the persisted state; PropItemDic is not consulted
                // here.
                casecontrol.InitData(i, modelpropid);
            }

            Button button = tempcase.GetComponent<Button>();
            button.onClick.AddListener(() => OnClick_PropCase(tempcase));

            PropCaseDic.Add(i, casecontrol);

            EquipmentPropList.Add(modelpropid);
        }
    }

    /// <summary>
    /// 更新道具装备列表
    /// </summary>
    /// <param name="gameMode"></param>
    public void UpdatePropCaseLiseData(MainGameMode gameMode)
    {
        int casemax = 3;
        EquipmentPropList.Clear();
        
        List<int> carryitemlist = Singleton<GamePropBll>.Instance.GetCarriedPropByGameMode(gameMode);

        // Clears the in-use mark on every shop item first, then re-marks only the props found in
        // the new carry list.
        foreach (int propId in PropItemDic.Keys)
        {
            PropItemDic[propId].UpdateData(false);
        }

        for (int i = 0; i < casemax; i++)
        {
            int modelpropid = carryitemlist[i];
            if (modelpropid == 0)
            {
                modelpropid = -1;
            }
            EquipmentPropList.Add(modelpropid);
            // Positive ids are re-equipped through SetEuqipmentActive, which checks the owned
            // count again. If that count is zero, the slot keeps the id in EquipmentPropList but
            // its view is not updated.
            if (carryitemlist[i] > 0)
            {
                SetEuqipmentActive(carryitemlist[i], i);
            }
            else
            {
				if(PropCaseDic.ContainsKey(i)){
					PropCaseDic[i].UpdateData(-1, null);
				}
            }
        }

        // Shows or hides the blessing panel at once, with no delay.
        ReReshBuff();
    }

    /// <summary>
    /// 更新复活币的数据
    /// </summary>
    public void UpdateReviveB()
    {
        PlayerConsumeModel tempModel = PlayerConsumeBll.GetPlayerConsumeModel(UICommonPageData.Instance.ReviveBID);
		int tempMaxHave = Singleton<GVEManagerBll>.Instance.GetBigSectionCanHaveReplayCost();
		if(tempModel != null)
        {
			// The number shown is capped at the most the current big section allows. For example,
			// owning 7 with a cap of 3 shows 3.
			if(tempModel.Number > tempMaxHave)
			{
				ReviveBNum.text = string.Format("{0}", tempMaxHave);
			}
			else
			{
				ReviveBNum.text = string.Format("{0}", tempModel.Number);
			}
        }
        else
        {
            ReviveBNum.text = string.Format("{0}", 0);
        }
    }
    
    /// <summary>
    /// 检查下一个空的位置
    /// </summary>
    /// <returns></returns>
    int CheckNextEnemyPropCase()
    {
        // Returns the first empty slot, or -1 when all three slots are filled.
        for (int i = 0; i < EquipmentPropList.Count; i++)
        {
            if (EquipmentPropList[i] == -1)
            {
                return i;
            }
        }
        return -1;
    }
    
    /// <summary>
    /// 检查道具所在的盒子ID
    /// </summary>
    /// <param name="propid"></param>
    /// <returns></returns>
    int CheckPropCaseId(int propid)
    {
        int casepos = -1;
        // No break, so if a prop sits in several slots, the last matching slot wins.
        for (int i = 0; i < EquipmentPropList.Count; i++)
        {
            if (EquipmentPropList[i] == propid)
            {
                casepos = i;
            }
        }
        return casepos;
    }
    
    /// <summary>
    /// 检查道具盒子是不是空
    /// </summary>
    /// <param name="propcaseid"></param>
    /// <returns></returns>
    bool CheckIsPropCaseEmepy(int propcaseid)
    {
        // An out-of-range index counts as not empty rather than throwing an error.
        if ((propcaseid >= 0) && (propcaseid < EquipmentPropList.Count))
        {
            if (EquipmentPropList[propcaseid] == -1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }
    
    /// <summary>
    /// 物品的点击事件
    /// </summary>
    /// <param name="propitem"></param>
    public void OnClick_PropItem(GameObject propitem)
    {
		if(!CanClick)
		{
			return;
		}

        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");

        // Throws if the object name is not "Prop_" followed by an integer.
        int propid = int.Parse(propitem.name.Replace("Prop_", string.Empty));
		
		// The revive item can't be equipped; this early return also skips the debounce.
		if(propid == UICommonPageData.Instance.ReviveBID){
			return;
		}

        int hascaseid = CheckPropCaseId(propid);

        // Toggles the item: an equipped prop is unequipped, otherwise it goes into the first free
        // slot. When no slot is free, the click changes nothing.
        if (hascaseid != -1)
        {
            SetEuqipmentDeactive(propid, hascaseid);
        }
        else
        {
            int emptycaseid = CheckNextEnemyPropCase();
            if (emptycaseid != -1)
            {
                // The persisted carry list is written before SetEuqipmentActive. That method still
                // skips the UI and local update if the owned count is zero.
                Singleton<GamePropBll>.Instance.ChangeCarriedProp(MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.CurrentGameMode, emptycaseid, propid);
                SetEuqipmentActive(propid, emptycaseid);
            }
        }
		
		CanClick = false;
		// Invoke finds the method by name, so the string must match ResetCanClick exactly.
		Invoke("ResetCanClick", 0.3f);
    }
	
	public void ResetCanClick()
	{
		CanClick = true;
	}

    /// <summary>
    /// 购买物品
    /// </summary>
    /// <param name="propitem"></param>
    public void Onclick_BuyProItem(GameObject propitem)
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        
        int propid = int.Parse(propitem.name.Replace("Prop_", string.Empty));

        PVELevelBasicData currentLevelData = MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.CurrentPVELevelData;

        // A chapter or section of 0 is sent as 1.
        if (currentLevelData.Chapter == 0)
            currentLevelData.Chapter = 1;

        if (currentLevelData.Section == 0)
            currentLevelData.Section = 1;

        // Always requests 5 units of the prop, in the currently selected game mode.
        if (Singleton<PVE.PVEManager>.Instance.PrepareBuyProp(
            currentLevelData.Chapter, currentLevelData.Section, currentLevelData.IsSpecial,currentLevelData.HardLevel, propid, 5,
            UICommonPageData.Instance.CurrentGameMode))
        {
            if(propid == UICommonPageData.Instance.ReviveBID)
            {
                // The revive counter is shown apart from the list, so it is refreshed on its own.
                UpdateReviveB();
            }
            propitem.GetComponent<PropItem>().UpdateNumber(propid);
        }
        else
        {
            CommonToolPageManager.Instance.Current_Tips = "购买失败！";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
            return;
        }
    }

    public void RefreshProItemNum()
    {
		GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");

		foreach (int key in PropItemDic.Keys)
        {
            // Refreshes each listed item's owned count from its id; the revive item is included
            // even though it is hidden.
            PropItemDic[key].gameObject.GetComponent<PropItem>().UpdateNumber(key);
        }
    }
	
	public void RefreshProCase()
	{
		// Empties any slot whose prop now shows an owned count of zero or less. Empty slots hold
		// -1, which is never a PropItemDic key, so they are skipped.
		foreach (int key in PropCaseDic.Keys)
		{
		
		int id = EquipmentPropList[key];
		
		if(PropItemDic.ContainsKey(id))
		{
			// Relies on the number text holding a plain integer; int.Parse throws otherwise.
			if(int.Parse (PropItemDic[id].uiPropItem.Text_PropNumber.text) <= 0)
			{
				SetEuqipmentDeactive(id, key);
			}
		}
		}
	}

    /// <summary>
    /// 盒子点击事件
    /// </summary>
    /// <param name="propcase"></param>
    public void OnClick_PropCase(GameObject propcase)
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");

        int caseid = int.Parse(propcase.name.Replace("PropCase_", string.Empty));
        // The slot index comes from the object name "PropCase_<index>"; an empty slot ignores the
        // click.
        int itemid = EquipmentPropList[caseid];

        if (itemid != -1)
        {
            SetEuqipmentDeactive(itemid, caseid);
        }
    }

    //根据物品的ID 盒子的ID 装备一个道具
    void SetEuqipmentActive(int propid, int caseid)
    {
		GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        if (PropItemDic.ContainsKey(propid))
        {
            // The owned count is read back from the item's displayed number text.
            int proitemnum = int.Parse(PropItemDic[propid].uiPropItem.Text_PropNumber.text.ToString());
            if (proitemnum > 0)
            {
                // A slot shows at most 5 of a prop. For example, owning 12 shows 5 and owning 3
                // shows 3.
                int equipmax = Mathf.Min(5, proitemnum);

                // Neither this method nor the update path writes the persisted carry list;
                // OnClick_PropItem does that before calling here.
                PropCaseDic[caseid].UpdateData(propid, equipmax);
                PropItemDic[propid].UpdateData(true);

				
                EquipmentPropList[caseid] = propid;
            }
        }
    }

    //卸载一个道具
    public void SetEuqipmentDeactive(int propid, int caseid)
    {
        // A prop that isn't in any slot returns early, so a bad caseid is never used in that case.
        if (EquipmentPropList.Contains(propid) == false)
        {
            return;
        }

        EquipmentPropList[caseid] = -1;
        // Stores 0, the persisted marker for an empty slot, while the local list stores -1.
        Singleton<GamePropBll>.Instance.ChangeCarriedProp(MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.CurrentGameMode, caseid, 0);
        PropCaseDic[caseid].UpdateData(-1, null);
        if (PropItemDic.ContainsKey(propid))
        {
            PropItemDic[propid].UpdateData(false);
        }
    }
    
    /// <summary>
    /// 从物品ID获取装备盒子的ID
    /// </summary>
    /// <param name="propid"></param>
    /// <returns></returns>
    public int GetCaseidFromPropid(int propid)
    {
        for (int i = 0; i < EquipmentPropList.Count; i++)
        {
            if (EquipmentPropList[i] == propid)
            {
                return i;
            }
        }
        // Returns 3, one past the last slot, when the prop isn't equipped.
        return 3;
    }
    
    /// <summary>
    /// 弹出物品口
    /// </summary>
    /// <param name="propid"></param>
    public void SetPropidDeactive(int propid){
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        // If the prop isn't equipped, caseid is 3, but SetEuqipmentDeactive returns early before
        // it is used.
        int caseid = GetCaseidFromPropid(propid);
        SetEuqipmentDeactive(propid, caseid);
    }

    private void OnClick_BuffButton(GameObject propitem)
    {
		// Further purchases are blocked while the blessing particle is still showing.
		if(BuffParticle && BuffParticle.active)
        {
			return;
        }

		GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");

        // The response handler is registered before the request is sent. If the request can't be
        // sent, it is removed again in the else branch.
        Singleton<PVE.PVEManager>.Instance.RegisterHandler("OnPVEBuyBufferResponse", Action_BuyBuffResult);

        PVELevelBasicData currentLevelData = MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.CurrentPVELevelData;
        
        if (Singleton<PVE.PVEManager>.Instance.BuyBuffer(currentLevelData.Chapter, currentLevelData.Section, currentLevelData.IsSpecial,currentLevelData.HardLevel, MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.CurrentGameMode))
        {
            LS_BuyGoods = propitem;
        }
        else
        {
            CommonToolPageManager.Instance.Current_Tips = "购买失败！";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);

            Singleton<PVE.PVEManager>.Instance.UnregisterHandler("OnPVEBuyBufferResponse", Action_BuyBuffResult);
            return;
        }
    }

    /// <summary>
    /// 更新祝福信息
    /// </summary>
    bool Refresh_Buff()
    {
        playerBuff = Singleton<PlayerData>.Instance.GetCarryBufferPropDescription();

        // Always hides the panel; callers show it later, Action_BuyBuffResult through
        // SetBuffActive after 0.5 seconds.
        ShowWishDescrtion.SetActive(false);

        // Returns true only when a non-empty description exists, and only that sets the text.
        if (!string.IsNullOrEmpty(playerBuff))
        {
            Text_ShowWish.text = playerBuff;

            return true;
        }

        return false;
    }

    /// <summary>
    /// 重新刷新祝福
    /// </summary>
    public void ReReshBuff()
    {
        playerBuff = Singleton<PlayerData>.Instance.GetCarryBufferPropDescription();

        if (!string.IsNullOrEmpty(playerBuff))
        {
            Text_ShowWish.text = playerBuff;
            ShowWishDescrtion.SetActive(true);
        }
        else
        {
            ShowWishDescrtion.SetActive(false);
        }
    }

    /// <summary>
    /// 购买祝福回调
    /// </summary>
    /// <param name="Result"></param>
    void Action_BuyBuffResult(object Result)
    {
        // Unregistering first keeps the handler to one response per purchase.
        Singleton<PVE.PVEManager>.Instance.UnregisterHandler("OnPVEBuyBufferResponse", Action_BuyBuffResult);
        // The result's string form must parse as a bool; any other text throws.
        bool IsSuccess = bool.Parse(Result.ToString());

        if (IsSuccess)
        {
            if (Refresh_Buff())
            {
                // The description appears after 0.5 seconds, and the particles are turned off
                // after 0.75 seconds.
                Invoke("SetBuffActive", 0.5f);

				if(BuffParticle)
                {
                    BuffParticle.gameObject.SetActive(true);
                }
				if(BuffParticle1)
                {
                    BuffParticle1.gameObject.SetActive(true);
					Invoke("SetParticleDeActive",0.75f);
                }
            }
        }
    }

    void SetBuffActive()
    {
        ShowWishDescrtion.SetActive(true);
    }

	void SetParticleDeActive(){
		if(BuffParticle)
        {
            BuffParticle.gameObject.SetActive(false);
        }
		if(BuffParticle1)
        {
            BuffParticle1.gameObject.SetActive(false);
        }
	}

    public void PropListMoveUp(){
        // Keeps the list's x position, sets y to 380 and resets z to 0.
        PropShopListParent.transform.localPosition = new Vector3(PropShopListParent.transform.localPosition.x, 380, 0); 
    }

    public void SetEquipmentPropListIdDown(int id)
    {
        // Unequips the prop from the last slot that holds it; does nothing if it isn't equipped.
        int casepos = CheckPropCaseId(id);

        if (casepos != -1)
        {
            SetEuqipmentDeactive(id, casepos);
        }
    }
}
