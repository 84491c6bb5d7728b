/*
 * Shows one player weapon in a storage, equipment or selection list and reacts to taps on it.
 * UpdateData(long) records the id, loads the model into pro and calls the model overload, which
 * fills each assigned widget of uiGoodWeaponItem; an id of 0 or a null model runs EmptyData
 * instead. Focus lives in isOnFocus and is mirrored into IsOnFocusObj. OnClick_ChangePage reads
 * the shared storage-choose mode in UICommonPageData and then opens the weapon page, keeps a
 * single chosen weapon through LastFocusWeapon, or adds and removes the weapon in the multi-choice
 * list used for advancing and upgrading. An empty slot opens the choose page.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class GoodWeaponItem : GoodBasicItem
{
    #region
    /// <summary>
    /// Inspector-assigned widgets that may be left empty; each use checks for that. The exception
    /// is Text_UseMode, which is written without a check whenever Obj_UseMode is set, so it must be
    /// assigned together with Obj_UseMode.
    /// </summary>
    [Serializable]
    public class UIGoodWeaponItem:UIGoodBasicItem
    {
        public Text Text_Level_Name;

        /// <summary>
        /// 等级
        /// </summary>
        public Text Text_Level;

        public GameObject Image_Lv_BG;

        /// <summary>
        /// 火力
        /// </summary>
        public Text Text_Power;

        /// <summary>
        /// Despite its name, this is a Slider; it receives the base star level as its value.
        /// </summary>
        public Slider Text_Grade;

        /// <summary>
        /// 进阶值
        /// </summary>
        public Slider Slider_StarRate;

        /// <summary>
        /// 选中
        /// </summary>
        public GameObject IsOnFocusObj;

        /// <summary>
        /// 是否被装备
        /// </summary>
        public Text Text_UseMode;
        public GameObject Obj_UseMode;

        /// <summary>
        /// 售价
        /// </summary>
        public Text Text_SoldMoney;

        public GameObject Obj_UpgradeTips;

        public GameObject Obj_Null;

        public Text TextLimitTime;

        public Image WeaponType;

        public Image WeaponQualityByColor;

        public GameObject NullLock;
    }
    #endregion

    public UIGoodWeaponItem uiGoodWeaponItem;

    /// <summary>
    /// 是否在仓库中
    /// </summary>
    public bool isStorage;

    /// <summary>
    /// 属性
    /// </summary>
    private MelvaLio.Model.PlayerWeaponModel pro;
    /// <summary>
    /// Read-only view of the model last loaded by UpdateData(long); it is null for an empty slot.
    /// </summary>
    public MelvaLio.Model.PlayerWeaponModel Prop { get { return pro; } }

    /// <summary>
    /// 武器ID
    /// </summary>
    private long thisweaponid;

    /// <summary>
    /// 是否被选中
    /// </summary>
    private bool isOnFocus;

    #region Override
    /// <summary>
    /// When false, InitData keeps whatever scale and position the RectTransform already has.
    /// </summary>
    public bool IsInitTransform = true;
    public override void InitData(long weaponid)
    {
        RectTransform rt = GetComponent<RectTransform>();

        if (IsInitTransform)
        {
            rt.localScale = Vector3.one;
            rt.localPosition = Vector3.zero;
        }

        UpdateData(weaponid);
    }

    public override void InitData()
    {
        RectTransform rt = GetComponent<RectTransform>();

        if (IsInitTransform)
        {
            rt.localScale = Vector3.one;
            rt.localPosition = Vector3.zero;
        }
    }
    #endregion

    /// <summary>
    /// Shows or hides the lock overlay; nothing happens if NullLock is unassigned.
    /// </summary>
    public void SetLock(bool islock)
    {
        if (uiGoodWeaponItem.NullLock)
        {
            uiGoodWeaponItem.NullLock.SetActive(islock);
        }
    }

    #region Data
    /// <summary>
    /// 用ID更新数据
    /// </summary>
    /// <param name="weaponid"></param>
    public void UpdateData(long weaponid)
    {
        // The id is stored before the zero check, so that OnClick_ChangePage later sees 0 for an
        // empty slot and opens the choose page.
        thisweaponid = weaponid;

        if (thisweaponid == 0)
        {
            pro = null;
            EmptyData();
            return;
        }

        pro = MelvaLio.Bll.PlayerWeaponBll.GetPlayerWeaponInfo(weaponid);
        // UpdateData(prop) does not touch pro or thisweaponid. Calling it directly with another
        // model therefore changes only the display, while Prop, the click handlers and the
        // upgrade-tip check still use the stored model.
        UpdateData(pro);
    }

    /// <summary>
    /// 更新数值
    /// </summary>
    /// <param name="prop"></param>
    public void UpdateData(MelvaLio.Model.PlayerWeaponModel prop)
    {
        if (prop == null)
        {
            EmptyData();
            return;
        }

        //更新武器等级背景
        if (uiGoodWeaponItem.Image_Lv_BG)
        {
            uiGoodWeaponItem.Image_Lv_BG.gameObject.SetActive(true);
        }

        //更新图
        if (uiGoodWeaponItem.Image_Icon)
        {
            uiGoodWeaponItem.Image_Icon.enabled = true;
            uiGoodWeaponItem.Image_Icon.sprite = UICommonUtils.LoadSprite(prop.WeaonBaseInfo.Image);
        }

        if (uiGoodWeaponItem.IsOnFocusObj)
        {
            // Focus follows the shared single-choice id, so a redrawn entry stays highlighted when
            // it is the current choice. When IsOnFocusObj is unassigned, isOnFocus is left as it
            // was.
            if (UICommonPageData.Instance.CurrentChoose_WeaponId == prop.PlayerWeaponId)
            {
                UpdateOnFocusData(true);
            }
            else
            {
                UpdateOnFocusData(false);
            }
        }

        if (uiGoodWeaponItem.Text_Name)
        {
            uiGoodWeaponItem.Text_Name.text = UICommonUtils.GetLevelName(prop.WeaonBaseInfo.Name, (int)prop.Quality);
        }

        if (uiGoodWeaponItem.Text_Level_Name)
        {
            uiGoodWeaponItem.Text_Level_Name.text = "Lv.";
        }

        if (uiGoodWeaponItem.Text_Level)
        {
            uiGoodWeaponItem.Text_Level.text = string.Format("{0}", prop.Level);
        }

        if(uiGoodWeaponItem.WeaponType)
        {
            uiGoodWeaponItem.WeaponType.sprite = UICommonUtils.GetWeaponTypeIcon((int)prop.WeaonBaseInfo.WeaponType);
        }
        

        if (uiGoodWeaponItem.Text_Power)
        {
            uiGoodWeaponItem.Text_Power.text = string.Format("火力：{0}", prop.WeaponFirePower);
        }

        if (uiGoodWeaponItem.Text_Grade)
        {
            uiGoodWeaponItem.Text_Grade.value = (float)prop.WeaonBaseInfo.StarLevel;
        }

        if (uiGoodWeaponItem.Text_SoldMoney)
        {
            // Shows the sale price from the price table, keyed by material type Weapon and the
            // base weapon id.
            uiGoodWeaponItem.Text_SoldMoney.text = string.Format("{0}", MelvaLio.Bll.MaterialsPriceBll.Instance.GetMateriaslPriceModel(MelvaLio.Model.MaterialsTypeEnum.Weapon, prop.WeaonBaseInfo.Id, MelvaLio.Model.PriceTypeEnum.Sale).Price);
        }

        //更新品质图
        if (uiGoodWeaponItem.Image_Quality)
        {
            uiGoodWeaponItem.Image_Quality.gameObject.SetActive(true);
            uiGoodWeaponItem.Image_Quality.color = UICommonUtils.GetColorByQuality((int)prop.Quality);
        }
        //武器icon背景品质写死在素材里了，所以需要单独做处理
        else if(uiGoodWeaponItem.WeaponQualityByColor)
        {
            uiGoodWeaponItem.WeaponQualityByColor.gameObject.SetActive(true);
            uiGoodWeaponItem.WeaponQualityByColor.color = UICommonUtils.GetColorByQuality((int)prop.Quality);
        }

        //进阶值
        if (uiGoodWeaponItem.Slider_StarRate)
        {
            // The bar value comes from the base weapon's star level, looked up again by id. The
            // helper splits it into a max part and a current part, and only the current part is
            // used.
            int maxlevel = 0;
            int currentlevel = 0;
            var baseinfo = MelvaLio.Bll.MF.WeaponBaseInfoBll.Instance.GetWeaponBaseInfo(prop.WeaonBaseInfo.Id);
            UICommonUtils.GetStarModeByStarLevel(baseinfo.StarLevel, out maxlevel, out currentlevel);
            uiGoodWeaponItem.Slider_StarRate.gameObject.SetActive(true);
            uiGoodWeaponItem.Slider_StarRate.value = currentlevel;

            // From instance star 6 up, the fill and background sprites are swapped for the
            // higher-tier set. Below 6 the sprites are not set here.
            if ((int)prop.StarLevel >= 6)
            {
                uiGoodWeaponItem.Slider_StarRate.fillRect.GetComponent<Image>().sprite = UICommonUtils.LoadSprite("Icon_GoodStar_1_F");
                uiGoodWeaponItem.Slider_StarRate.transform.FindChild("Background").GetComponent<Image>().sprite = UICommonUtils.LoadSprite("Icon_GoodStar_1_B");
            }
        }

        // A leader's weapon reads main hand or off hand from OnhandType and leaves the container's
        // active state as it was. An employee's weapon shows the mercenary's battle slot, so
        // FightCell 3 gives the label for mercenary 3. Other holders hide the container.
        if (uiGoodWeaponItem.Obj_UseMode)
        {
            if (prop.UserType == MelvaLio.Model.RoleTypeEnum.Leader)
            {
                if (prop.OnhandType == MelvaLio.Model.WeaponOnHandTypeEnum.Primary)
                {
                    uiGoodWeaponItem.Text_UseMode.text = "主手";
                }
                else if (prop.OnhandType == MelvaLio.Model.WeaponOnHandTypeEnum.Secondary)
                {
                    uiGoodWeaponItem.Text_UseMode.text = "副手";
                }
            }
            else if (prop.UserType == MelvaLio.Model.RoleTypeEnum.Employee)
            {
                var employeeProp = MelvaLio.Bll.PlayerEmployeeBll.GetPlayerEmployeeInfo(prop.UserId);
                if (employeeProp==null)
                {
                    // If the holding employee cannot be found, the method returns here, so
                    // Obj_Null, the upgrade tip and the time-limit label keep their earlier state.
                    return;
                }
                uiGoodWeaponItem.Obj_UseMode.SetActive(true);
                if (employeeProp != null)
                {
                    int idx = employeeProp.FightCell;
                    if (idx != 0)
                    {
                        uiGoodWeaponItem.Text_UseMode.text = string.Format("佣兵{0}", idx);
                    }
                }
            }
            else
            {
                uiGoodWeaponItem.Obj_UseMode.SetActive(false);
            }
        }


        if (uiGoodWeaponItem.Obj_Null)
        {
            uiGoodWeaponItem.Obj_Null.SetActive(false);
        }

        // The upgrade hint shows when either the weapon check or the component check reports
        // something. Both checks use the stored pro rather than the prop argument.
        if (uiGoodWeaponItem.Obj_UpgradeTips)
        {
            //武器升级
            uiGoodWeaponItem.Obj_UpgradeTips.SetActive(RedPointControl.Instance.CheckWeapon(pro) || RedPointControl.Instance.CheckWeaponComponent(pro));
        }

        UICommonUtils.SetLimitTime(uiGoodWeaponItem.TextLimitTime, prop);
    }

    /// <summary>
    /// 空数值
    /// </summary>
    public void EmptyData()
    {
        // Resets the widgets for an empty slot: it hides the level background, quality, star bar
        // and tint, clears the texts, shows Obj_Null and drops focus. Obj_UseMode, Text_SoldMoney,
        // WeaponType and TextLimitTime are not changed.
        if (uiGoodWeaponItem.Image_Lv_BG)
        {
            uiGoodWeaponItem.Image_Lv_BG.gameObject.SetActive(false);
        }

        if (uiGoodWeaponItem.Image_Quality)
        {
            uiGoodWeaponItem.Image_Quality.gameObject.SetActive(false);
        }

        if (uiGoodWeaponItem.Text_Name)
        {
            uiGoodWeaponItem.Text_Name.text = string.Empty;
        }

        if (uiGoodWeaponItem.Text_Level)
        {
            uiGoodWeaponItem.Text_Level.text = string.Empty;
        }

        if (uiGoodWeaponItem.Text_Level_Name)
        {
            uiGoodWeaponItem.Text_Level_Name.text = string.Empty;
        }

        if (uiGoodWeaponItem.Text_Power)
        {
            uiGoodWeaponItem.Text_Power.text = string.Empty;
        }

        if (uiGoodWeaponItem.Text_Grade)
        {
            uiGoodWeaponItem.Text_Grade.value=0;
        }

        if (uiGoodWeaponItem.Image_Icon)
        {
            uiGoodWeaponItem.Image_Icon.enabled = false;
        }

        if (uiGoodWeaponItem.Obj_Null)
        {
            uiGoodWeaponItem.Obj_Null.SetActive(true);
        }

        if (uiGoodWeaponItem.Obj_UpgradeTips)
        {
            uiGoodWeaponItem.Obj_UpgradeTips.SetActive(false);
        }

        if (uiGoodWeaponItem.Slider_StarRate)
        {
            uiGoodWeaponItem.Slider_StarRate.gameObject.SetActive(false);
        }

        if (uiGoodWeaponItem.WeaponQualityByColor)
        {
            uiGoodWeaponItem.WeaponQualityByColor.gameObject.SetActive(false);
        }

        isOnFocus = false;
        if (uiGoodWeaponItem.IsOnFocusObj)
        {
            uiGoodWeaponItem.IsOnFocusObj.SetActive(isOnFocus);
        }
    }

    /// <summary>
    /// 按类型激活
    /// </summary>
    /// <param name="type"></param>
    public void SetActiveByType(int type)
    {
        // A filter of 0 shows the entry. Any other value shows it only when it equals the base
        // WeaponType of pro, so filter 1 hides a weapon of type 2. A non-zero filter reads pro, so
        // it needs a loaded weapon.
        if(type == 0)
        {
            this.gameObject.SetActive(true);
        }
        else if(type != (int)pro.WeaonBaseInfo.WeaponType)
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
        if (uiGoodWeaponItem.IsOnFocusObj)
        {
            uiGoodWeaponItem.IsOnFocusObj.SetActive(isOnFocus);
        }
    }

    public void UpdateOnFocusData(bool active)
    {
        isOnFocus = active;
        if (uiGoodWeaponItem.IsOnFocusObj)
        {
            uiGoodWeaponItem.IsOnFocusObj.SetActive(isOnFocus);
        }
    }
    #endregion

    #region OnClick
    /// <summary>
    /// 改变页面
    /// </summary>
    public void OnClick_ChangePage()
    {
        // When this entry's use-mode label reads off hand and the weapon system is locked, a tip
        // page opens and the tap goes no further.
        if(gameObject.GetComponent<GoodWeaponItem>().uiGoodWeaponItem.Text_UseMode != null && gameObject.GetComponent<GoodWeaponItem>().uiGoodWeaponItem.Text_UseMode.text == "副手" && SystemControl.Instance.IsLockWeapon())
        {
            CommonToolPageManager.Instance.Current_Tips = string.Format("{0}" , "通关“闯关模式1-4”解锁");
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
            return;
        }

        // Empty slot: both shared weapon ids are cleared, the choose page opens, and the optional
        // IsUpdateWeapon_Action callback is invoked with true.
        if (thisweaponid == 0)
        {
            UICommonPageData.Instance.CurrentCompare_WeaponId = 0;
            UICommonPageData.Instance.CurrentChoose_WeaponId = 0;

            OnClick_GoToWeaponChoosePage();

            if (UICommonPageData.IsUpdateWeapon_Action != null)
            {
                UICommonPageData.IsUpdateWeapon_Action(true);
            }
        }
        else
        {
            switch (UICommonPageData.Instance.OnfocusStorageChoose_Type)
            {
                case UICommonPageData.StorageChooseType.None:
                    OnClick_GoToWeaponInfoPage();
                    break;
                case UICommonPageData.StorageChooseType.Weapon:
                case UICommonPageData.StorageChooseType.WeaponSetting:

                    // The shared choice is decided from the focus before it is flipped: an
                    // unfocused entry becomes the choice, and a focused one clears it. The
                    // previously focused weapon is then unfocused, so at most one entry stays
                    // highlighted. For example, tapping B while A is chosen sets the id to B,
                    // focuses B and unfocuses A.
                    if (isOnFocus)
                    {
                        UICommonPageData.Instance.CurrentChoose_WeaponId = 0;
                    }
                    else
                    {
                        UICommonPageData.Instance.CurrentChoose_WeaponId = pro.PlayerWeaponId;
                    }

                    //更新选中节点
                    SetChangeOnFocus();
                    if (UICommonPageData.Instance.LastFocusWeapon != null && UICommonPageData.Instance.LastFocusWeapon != this)
                    {
                        UICommonPageData.Instance.LastFocusWeapon.UpdateOnFocusData(false);
                    }
                    UICommonPageData.Instance.LastFocusWeapon = this;
                    break;
                // Advance and upgrade share the same multi-choice handling.
                case UICommonPageData.StorageChooseType.WeaponAdvance:
                    OnClikc_AddChooseNumber();
                    break;
                case UICommonPageData.StorageChooseType.WeaponUpgrade:
                    OnClikc_AddChooseNumber();
                    break;
            }

        }
    }

    /// <summary>
    /// 跳转到武器详细页面
    /// </summary>
    public void OnClick_GoToWeaponInfoPage()
    {
        // Does nothing for an empty slot; otherwise the shared focus id is set to this weapon
        // before NewWeaponUpGrade opens.
        if (pro != null)
        {
            UICommonPageData.Instance.OnfocusWeapon_Id = thisweaponid;
            CommonToolPageManager.Instance.OpenToolPageWithName("NewWeaponUpGrade", true);
        }
    }

    /// <summary>
    /// 跳转到武器选择页面
    /// </summary>
    public void OnClick_GoToWeaponChoosePage()
    {
        // Setting the mode to Weapon makes a later OnClick_ChangePage take the single-choice
        // branch. The compare id keeps this weapon, or 0 for an empty slot.
        UICommonPageData.Instance.OnfocusStorageChoose_Type = UICommonPageData.StorageChooseType.Weapon;
        if (pro != null)
        {
            UICommonPageData.Instance.CurrentCompare_WeaponId = pro.PlayerWeaponId;
            UICommonPageData.Instance.CurrentChoose_WeaponId = 0;
        }
        else
        {
            UICommonPageData.Instance.CurrentCompare_WeaponId = 0;
            UICommonPageData.Instance.CurrentChoose_WeaponId = 0;
        }

        AllPageManager.Instance.ChangePageWithButtonClick("StorageChoose_Page", false);
    }

    /// <summary>
    /// 设置当前使用武器方案
    /// </summary>
    /// <param name="mode"></param>
    public void OnClick_EquipmentWeaponMode(int mode)
    {
        // The caller's number is taken directly as the enum's underlying value.
        UICommonPageData.Instance.Current_EquipMode = (UICommonPageData.EquipMode)mode;
    }

    /// <summary>
    /// 添加点击数量
    /// </summary>
    public void OnClikc_AddChooseNumber()
    {
        // Deselecting is always allowed; selecting only while IsChooseGoodFull is false. Focus is
        // set before UpdateChooseGoodData because that method reads it to choose Number.
        if (isOnFocus)
        {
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
        // The record sent to the shared page data carries this weapon's id, type Weapon, Number 1
        // when focused or 0 when not, and the base image name.
        UICommonPageData.ChooseGood chooseGood = new UICommonPageData.ChooseGood();

        chooseGood.Goodid = pro.PlayerWeaponId;
        chooseGood.Type = UICommonPageData.ChooseGoodType.Weapon;

        if (isOnFocus)
        {
            chooseGood.Number = 1;
        }
        else
        {
            chooseGood.Number = 0;
        }
        chooseGood.IconName = pro.WeaonBaseInfo.Image;

        UICommonPageData.Instance.UpdateTempChooseGoodDic(chooseGood);
    }

    /// <summary>
    /// 当前使用武器点击方法
    /// </summary>
    public void OnClick_SettingChangeFocus()
    {
        // Focus is flipped first, then the shared choice id follows the new state: focused gives
        // this weapon's id, unfocused gives 0. LastFocusWeapon is not updated here.
        SetChangeOnFocus();

        if (isOnFocus)
        {
            UICommonPageData.Instance.CurrentChoose_WeaponId = pro.PlayerWeaponId;
        }
        else
        {
            UICommonPageData.Instance.CurrentChoose_WeaponId = 0;
        }
    }
    #endregion
}
