/*
 * Shows one player mercenary in a storage list and reacts to taps on it. InitData looks the model
 * up by id and hands it to UpdateData, which fills each assigned widget of uiGoodPlayerItem; a
 * null model clears the slot through EmptyData. The selected state lives in isOnFocus, is mirrored
 * into IsOnFocusObj, and is rebuilt from the shared TempChooseGoodList on every refresh.
 * OnClick_ChangePage reads the storage-choose mode held by UICommonPageData and then opens the
 * info page, records a single choice, or adds or removes the mercenary in the advance selection.
 * An empty slot opens the choose page instead.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// 囤积物品条目,玩家三人
/// </summary>
public class GoodPlayerItem : GoodBasicItem
{
    #region
    /// <summary>
    /// Widget references set in the Inspector. Any of them may be left unassigned, and every use in
    /// this class tests it first, so a prefab only fills the parts it has.
    /// </summary>
    [Serializable]
    public class UIGoodPlayerItem : UIGoodBasicItem
    {
        /// <summary>
        /// 等级
        /// </summary>
        public Text Text_Level;

        /// <summary>
        /// 力量
        /// </summary>
        public Text Text_Power;

        /// <summary>
        /// 进阶值
        /// </summary>
        public Slider Slider_StarRate;

        /// <summary>
        /// 选中
        /// </summary>
        public GameObject IsOnFocusObj;

        #region 保卫战

        /// <summary>
        /// 出战编号
        /// </summary>
        public Text Text_CaseNumber;

        /// <summary>
        /// 出战背景
        /// </summary>
        public GameObject Obj_InCase;

        #endregion

        public Text Text_MercenaryType;
    }
    #endregion

    public UIGoodPlayerItem uiGoodPlayerItem;

    /// <summary>
    /// 人物属性
    /// </summary>
    private MelvaLio.Model.PlayerEmployeeModel employeeProperty;

    /// <summary>
    /// 是否被选中
    /// </summary>
    private bool isOnFocus;

    #region Override

    public override void InitData(int playerid)
    {
        RectTransform rt = GetComponent<RectTransform>();
        // The object is named from the requested id, and UpdateData renames it from the loaded
        // model's playerEmployeeId. This name therefore only remains when the lookup returns null.
        rt.name = string.Format("Player_{0}", playerid);
        rt.localScale = Vector3.one;
        rt.localPosition = Vector3.zero;

        employeeProperty = MelvaLio.Bll.PlayerEmployeeBll.GetPlayerEmployeeInfo(playerid);
        UpdateData(employeeProperty);
    }

    /// <summary>
    /// Overload used without an id: it only resets scale and position and leaves the shown data and
    /// the object name untouched.
    /// </summary>
    public override void InitData()
    {
        RectTransform rt = GetComponent<RectTransform>();
        rt.localScale = Vector3.one;
        rt.localPosition = Vector3.zero;
    }

    #endregion

    #region Data
    /// <summary>
    /// 更新数值
    /// </summary>
    /// <param name="prop"></param>
    public void UpdateData(MelvaLio.Model.PlayerEmployeeModel prop)
    {
        // The model is stored even when it is null, so SetActiveByType and OnClick_ChangePage
        // afterwards treat this entry as empty.
        employeeProperty = prop;
        if (employeeProperty == null)
        {
            EmptyData();
            return;
        }

        this.gameObject.name = string.Format("Player_{0}", prop.playerEmployeeId);

        //更新图
        if (uiGoodPlayerItem.Image_Icon)
        {
            uiGoodPlayerItem.Image_Icon.enabled = true;
            // The sprite name is the base image name plus an _M suffix; for example, image Hero_01
            // loads Hero_01_M.
            uiGoodPlayerItem.Image_Icon.sprite = UICommonUtils.LoadSprite(employeeProperty.EmployeeBaseProp.Image + "_M");
        }

        if (uiGoodPlayerItem.Text_Name)
        {
            uiGoodPlayerItem.Text_Name.text = employeeProperty.EmployeeBaseProp.EmployeeName;
        }

        if (uiGoodPlayerItem.Text_Level)
        {
            uiGoodPlayerItem.Text_Level.text = string.Format("{0}", employeeProperty.CurrentLevel);
        }

        if (uiGoodPlayerItem.Text_Power)
        {
            uiGoodPlayerItem.Text_Power.text = employeeProperty.EmployeeFightPower.ToString();
        }

        //更新品质图
        if (uiGoodPlayerItem.Image_Quality)
        {
            // The tint depends only on the star level, never on a quality field: star 5 gets
            // quality 3's color and star 6 gets quality 4's color.
            uiGoodPlayerItem.Image_Quality.color = UICommonUtils.GetColorByQuality(3);
            //当人物属性星级大于5时使用更高品质的颜色
            if ((int)employeeProperty.CurrentStarLevel > 5)
            {
                uiGoodPlayerItem.Image_Quality.color = UICommonUtils.GetColorByQuality(4);
            }
        }

        //进阶值
        if (uiGoodPlayerItem.Slider_StarRate)
        {
            UICommonUtils.UpdateStarSliderDataByLevel(uiGoodPlayerItem.Slider_StarRate, (int)employeeProperty.CurrentStarLevel);
        }

        if (uiGoodPlayerItem.Text_CaseNumber)
        {
            // The label gets the number even when FightCell is 0. Only Obj_InCase below depends on
            // it: FightCell 2 shows the marker, and FightCell 0 hides it.
            uiGoodPlayerItem.Text_CaseNumber.text = string.Format("佣兵{0}", employeeProperty.FightCell);
        }

        if (uiGoodPlayerItem.Obj_InCase)
        {
            bool isactive = (employeeProperty.FightCell != 0) ? true : false;
            uiGoodPlayerItem.Obj_InCase.SetActive(isactive);
        }

        if (uiGoodPlayerItem.Text_MercenaryType)
        {
            uiGoodPlayerItem.Text_MercenaryType.text = UICommonUtils.GetMercenaryTypNameByType(employeeProperty.EmployId);
        }

        //当选择添加数值时，更新数据
        UpdateOnFocusData(false);
        // Focus is cleared first and then set again if the shared temporary choice list holds an
        // entry whose Goodid equals this employee id. A redrawn entry therefore shows the same
        // selection as the list. The loop stops at the first match.
        foreach(var choosedata in UICommonPageData.Instance.TempChooseGoodList)
        {
            if(choosedata.Goodid == prop.playerEmployeeId)
            {
                UpdateOnFocusData(true);
                break;
            }
        }
    }

    /// <summary>
    /// 空数值
    /// </summary>
    private void EmptyData()
    {
        // Clears the widgets for an empty slot and drops focus. The object name, Image_Quality,
        // Text_CaseNumber and Text_MercenaryType keep their previous values.
        if (uiGoodPlayerItem.Image_Icon)
        {
            uiGoodPlayerItem.Image_Icon.enabled = false;
        }

        if (uiGoodPlayerItem.Text_Name)
        {
            uiGoodPlayerItem.Text_Name.text = string.Empty;
        }

        if (uiGoodPlayerItem.Text_Level)
        {
            uiGoodPlayerItem.Text_Level.text = string.Empty;
        }

        if (uiGoodPlayerItem.Text_Power)
        {
            uiGoodPlayerItem.Text_Power.text = string.Empty;
        }

        if(uiGoodPlayerItem.Slider_StarRate)
        {
            uiGoodPlayerItem.Slider_StarRate.value = 0.0f;
        }

        if (uiGoodPlayerItem.Obj_InCase)
        {
            uiGoodPlayerItem.Obj_InCase.SetActive(false);
        }

        isOnFocus = false;
        if (uiGoodPlayerItem.IsOnFocusObj)
        {
            uiGoodPlayerItem.IsOnFocusObj.SetActive(isOnFocus);
        }
    }

    /// <summary>
    /// 按类型进行激活
    /// </summary>
    /// <param name="type"></param>
    public void SetActiveByType(int type)
    {
        // Filters by weapon type. A filter of 0 shows every entry; any other value shows the entry
        // only when it equals the mercenary's base WeaponType, so filter 2 hides a mercenary of
        // type 3. With no model, the active state is left unchanged.
        if(employeeProperty == null)
        {
            return;
        }

        if(type == 0)
        {
            this.gameObject.SetActive(true);
        }
        else if(type != (int)employeeProperty.EmployeeBaseProp.WeaponType)
        {
            this.gameObject.SetActive(false);
        }
        else
        {
            this.gameObject.SetActive(true);
        }
    }
    #endregion

    #region Change OnFocusData

    public override void SetChangeOnFocus()
    {
        //改变数值
        isOnFocus = !isOnFocus;
        if (uiGoodPlayerItem.IsOnFocusObj)
        {
            uiGoodPlayerItem.IsOnFocusObj.SetActive(isOnFocus);
        }
    }

    public void UpdateOnFocusData(bool active)
    {
        isOnFocus = active;
        if (uiGoodPlayerItem.IsOnFocusObj)
        {
            uiGoodPlayerItem.IsOnFocusObj.SetActive(isOnFocus);
        }
    }
    #endregion

    #region OnClick
    /// <summary>
    /// 跳转页面
    /// </summary>
    public void OnClick_ChangePage()
    {
        // An empty slot (no model, or id 0) opens the mercenary choose page and returns before
        // StorageIndex is set.
        if (employeeProperty == null || employeeProperty.playerEmployeeId == 0)
        {

            OnClick_GoToMercenaryChooseInfo();
            return;
        }

        switch (UICommonPageData.Instance.OnfocusStorageChoose_Type)
        {
            case UICommonPageData.StorageChooseType.None:
                OnClick_GoToMercenaryInfo();
                break;
            case UICommonPageData.StorageChooseType.Mercenary:
                // Only the shared choice id changes here. It is cleared when this entry is already
                // focused and set to this employee otherwise; isOnFocus itself is left as it was.
                if (isOnFocus)
                {
                    UICommonPageData.Instance.CurrentChoose_EmployeeId = 0;
                }
                else
                {
                    UICommonPageData.Instance.CurrentChoose_EmployeeId = employeeProperty.playerEmployeeId;
                }
                break;
            //进阶时添加背包佣兵信息
            case UICommonPageData.StorageChooseType.MercenaryAdvance:
                OnClikc_AddChooseNumber();
                break;
        }

        //回退参数
        UICommonPageData.Instance.StorageIndex = 1;
    }

    /// <summary>
    /// 跳转佣兵界面
    /// </summary>
    public void OnClick_GoToMercenaryInfo()
    {
        // Both shared ids point at this employee before the info tool page opens.
        UICommonPageData.Instance.OnfocusTeam_PlayerId = employeeProperty.playerEmployeeId;
        UICommonPageData.Instance.CurrentCompare_EmployeeId = employeeProperty.playerEmployeeId;
        // 佣兵信息
        CommonToolPageManager.Instance.OpenToolPageWithName("MercenaryInfoPage", true);
    }

    /// <summary>
    /// 跳转佣兵选择界面
    /// </summary>
    public void OnClick_GoToMercenaryChooseInfo()
    {
        // Switching the shared mode to Mercenary makes a later OnClick_ChangePage take the
        // Mercenary branch. The compare id carries this slot's employee, or 0 for an empty slot,
        // and any earlier choice is cleared.
        UICommonPageData.Instance.OnfocusStorageChoose_Type = UICommonPageData.StorageChooseType.Mercenary;
        if(employeeProperty != null)
        {
            UICommonPageData.Instance.CurrentCompare_EmployeeId = employeeProperty.playerEmployeeId;
            UICommonPageData.Instance.CurrentChoose_EmployeeId = 0;
        }
        else
        {
            UICommonPageData.Instance.CurrentCompare_EmployeeId = 0;
            UICommonPageData.Instance.CurrentChoose_EmployeeId = 0;
        }

        AllPageManager.Instance.ChangePageWithButtonClick("StorageChoose_Page", false);
    }

    /// <summary>
    /// 添加点击数量
    /// </summary>
    public void OnClikc_AddChooseNumber()
    {
        // Deselecting is always allowed. Selecting needs room in the shared choice list, so
        // tapping an unfocused entry while IsChooseGoodFull is true does nothing.
        if (isOnFocus)
        {
            // Focus must change before UpdateChooseGoodData runs, because that method reads
            // isOnFocus to decide the Number it sends.
            UpdateOnFocusData(false);
            UpdateChooseGoodData();
            return;
        }

        if (UICommonPageData.Instance.IsChooseGoodFull == false)
        {
            UpdateOnFocusData(true);
            UpdateChooseGoodData();
        }
    }

    /// <summary>
    /// 更新已选择数据
    /// </summary>
    private void UpdateChooseGoodData()
    {
        // Builds a choice record for this employee, with Number 1 when focused and 0 when not, and
        // passes it to the shared page data.
        UICommonPageData.ChooseGood chooseGood = new UICommonPageData.ChooseGood();

        chooseGood.Goodid = employeeProperty.playerEmployeeId;
        chooseGood.Type = UICommonPageData.ChooseGoodType.Mercenary;

        if (isOnFocus)
        {
            chooseGood.Number = 1;
        }
        else
        {
            chooseGood.Number = 0;
        }
        chooseGood.IconName = employeeProperty.EmployeeBaseProp.Image;

        UICommonPageData.Instance.UpdateTempChooseGoodDic(chooseGood);
    }
    #endregion
}
