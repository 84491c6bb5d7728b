/*
 * Fills a weapon detail panel from the PlayerWeaponModel held in playerWeaponModel. Each UI
 * reference in the serialized UIWeaponBasicInfoItem group is optional and is skipped when it is
 * unassigned. UpdateData gets or receives the model and clears the panel on null. Otherwise it
 * runs UpdateCommonData for the fixed details, then UpdateDataToNow for level, experience, attack
 * and fire power. UpdateDataToTop shows the full-level values instead, and the three
 * UpdateDataToChoose methods take their own model and preview attack and fire power at a chosen
 * level, colour level or next component level, hiding labels whose value would not change.
 */
using MelvaLio.Model;
using UnityEngine;
using UnityEngine.UI;
using MelvaLio;
using System.Collections.Generic;
using MelvaLio.Bll;

public class WeaponBasicInfoItem : MonoBehaviour
{
    /// <summary>
    /// Groups the panel's UI references so they can be assigned in the Inspector. Each one is
    /// checked before use, except in MoveInCenter and in the null branch of UpdateData(long).
    /// </summary>
    [System.Serializable]
    public class UIWeaponBasicInfoItem
    {
        //基础属性
        public Text Text_Name;              //名称
        public Text Text_Power;             //火力值
        public Text Text_Damage;            //攻击力
        public Text Text_Level;             //等级
        /// <summary>
        /// A Slider despite its Text prefix. UpdateCommonData sets its value to the weapon's base
        /// StarLevel, and MoveInCenter positions it from that value.
        /// </summary>
        public Slider Text_Grade;           //星级
        public Text Text_Type;              //类型
        public Image Image_Type;             //类型Icon

        public Text Text_Description;       //描述
        public Text Text_ExpRate;           //经验进度（Text）
        public Slider Slider_Exp;           //经验进度（Slider）
        public Text Slider_StarRate_Now;    //等级进度（当前）
        public Text Slider_StarRate_Top;    //等级进度（上限）
        public Image Image_Icon;            //图标
        public Image Quality;               //品质
    }

    /// <summary>
    /// Every method reads this group without a null check, so it must be assigned before any update
    /// runs.
    /// </summary>
    public UIWeaponBasicInfoItem uiWeaponBasicInfoItem;

    //相关变量
    public PlayerWeaponModel playerWeaponModel;

    //上一个界面
    public enum NowPage { Normal, Shop, WeaponSetting }
    /// <summary>
    /// Any value other than Normal makes the quality image load the "Gradient" sprite before it is
    /// tinted; Normal keeps whatever sprite the image already has.
    /// </summary>
    public NowPage nowPage = NowPage.Normal;
    //特效
    public GameObject WeaponEffect_1;
    public GameObject WeaponEffect_2;
    //武器对应属性及基础属性值
    public Dictionary<string, double> CurrentLevelPropDic = new Dictionary<string, double>();              //武器当前属性信息
    /// <summary>
    /// Replaced by UpdateDataToTop with the full-level property dictionary, whose attack entry
    /// feeds the damage label there.
    /// </summary>
    public Dictionary<string, double> MaxLevelPropDic = new Dictionary<string, double>();                  //最大等级属性信息
    /// <summary>
    /// Replaced by UpdateDataToChooseLevel with the properties at the previewed level.
    /// </summary>
    public Dictionary<string, double> WeaponLevelInfo = new Dictionary<string, double>();                  //武器升级等级条件下的属性信息
    /// <summary>
    /// Replaced by UpdateDataToChooseComponentLevel with the properties after the selected
    /// component gains one level.
    /// </summary>
    public Dictionary<string, double> WeaponPropByCompLevl = new Dictionary<string, double>();             //武器升级配件条件下武器的属性信息 
    /// <summary>
    /// Base property values for the weapon's WeaponId. Each value-showing method reloads it and
    /// passes it to GetPropPercent along with a property dictionary.
    /// </summary>
    public Dictionary<string, double> WeaponPropInitVal = new Dictionary<string, double>();


    public virtual void UpdateData(long weaponid)
    {
        playerWeaponModel = PlayerWeaponBll.GetPlayerWeaponInfo(weaponid);

        if (playerWeaponModel == null)
        {
            // Shows the unequipped label and zero fire power, then returns without calling
            // EmptyData, so the other widgets keep whatever an earlier weapon put there.
            uiWeaponBasicInfoItem.Text_Name.text = "未装备";
            uiWeaponBasicInfoItem.Text_Power.text = "0";
            return;
        }

        UpdateData(playerWeaponModel);
    }
    public virtual void UpdateData(PlayerWeaponModel baseModel)
    {
        // Stored before anything else because the methods below read the field, not a parameter.
        playerWeaponModel = baseModel;
        if (playerWeaponModel == null)
        {
            EmptyData();
            return;
        }
        // Common details first, then current values. Both read playerWeaponModel as set above.
        UpdateCommonData();
        UpdateDataToNow();
    }
    public virtual void UpdateCommonData()
    {
        if (playerWeaponModel == null)
        {
            return;
        }
        //武器名称
        if (uiWeaponBasicInfoItem.Text_Name)
        {
            uiWeaponBasicInfoItem.Text_Name.text = UICommonUtils.GetColorLevelName(playerWeaponModel, (int)playerWeaponModel.Quality);
        }
        //武器星级
        if (uiWeaponBasicInfoItem.Text_Grade)
        {
            uiWeaponBasicInfoItem.Text_Grade.value = (float)playerWeaponModel.WeaonBaseInfo.StarLevel;
        }
        //武器类型
        if (uiWeaponBasicInfoItem.Text_Type)
        {
            uiWeaponBasicInfoItem.Text_Type.text = UICommonUtils.GetWeaponTypeNameByType((int)playerWeaponModel.WeaonBaseInfo.WeaponType);
        }
        //武器类型Icon
        if (uiWeaponBasicInfoItem.Image_Type)
        {
            uiWeaponBasicInfoItem.Image_Type.sprite = UICommonUtils.GetWeaponTypeIcon((int)playerWeaponModel.WeaonBaseInfo.WeaponType);
        }
        //武器描述
        if (uiWeaponBasicInfoItem.Text_Description)
        {
            uiWeaponBasicInfoItem.Text_Description.text = playerWeaponModel.WeaonBaseInfo.Descript;
        }
        //武器图片
        if (uiWeaponBasicInfoItem.Image_Icon)
        {
            uiWeaponBasicInfoItem.Image_Icon.sprite =UICommonUtils.LoadSprite(playerWeaponModel.WeaonBaseInfo.Image);
            // Re-enabled because EmptyData disables the icon. Without this, an icon hidden for an
            // empty slot would stay hidden after a weapon is shown.
            uiWeaponBasicInfoItem.Image_Icon.enabled = true;
        }
        //武器品质
        if (uiWeaponBasicInfoItem.Quality)
        {
            if (nowPage != NowPage.Normal)
            {
                uiWeaponBasicInfoItem.Quality.sprite =UICommonUtils.LoadSprite("Gradient");
                uiWeaponBasicInfoItem.Quality.color = UICommonUtils.GetColorByQuality((int)playerWeaponModel.Quality);
            }
            else
            {
                uiWeaponBasicInfoItem.Quality.color = UICommonUtils.GetColorByQuality((int)playerWeaponModel.Quality);
            }
        }
    }
    //武器属性随等级达到最大时 UI表现
    public virtual void UpdateDataToTop()
    {
        // No null check here, so playerWeaponModel must already hold a weapon, as it does after
        // UpdateData with a non-null model.
        long playerWeaponId = playerWeaponModel.PlayerWeaponId;
        WeaponPropInitVal = WeaponTypePropInitValBll.Instance.GetWeaponPropInitValDic(playerWeaponModel.WeaponId);
        //获取满级武器属性信息 
        MaxLevelPropDic = PlayerWeaponBll.GetWeaponFullLevelProp(playerWeaponModel.PlayerWeaponId);
        //获取升级后火力值 
        double fireNumber = PlayerWeaponBll.GetWeaponFullLevelFirePower(playerWeaponId);
        //获取升级后攻击力倍数 
        double theattackMultiple = double.Parse(UICommonPageData.Instance.GetPropPercent(MaxLevelPropDic, WeaponPropertyNameConst.kAtk, WeaponPropInitVal));

        //武器品质
        if (uiWeaponBasicInfoItem.Quality)
        {
            // Quality colour, level and both star labels use the caps ColorLevelLimit and
            // LevelLimit rather than the weapon's current values, so the panel shows its ceiling.
            uiWeaponBasicInfoItem.Quality.color = UICommonUtils.GetColorByQuality(playerWeaponModel.WeaonBaseInfo.ColorLevelLimit);
        }
        //火力值
        if (uiWeaponBasicInfoItem.Text_Power)
        {
            uiWeaponBasicInfoItem.Text_Power.text = string.Format("{0}", fireNumber);
        }
        //攻击力
        if (uiWeaponBasicInfoItem.Text_Damage)
        {
            uiWeaponBasicInfoItem.Text_Damage.text = string.Format("伤害 {0}", (int)theattackMultiple);
        }
        //武器等级
        if (uiWeaponBasicInfoItem.Text_Level)
        {
            uiWeaponBasicInfoItem.Text_Level.text = string.Format("{0}", playerWeaponModel.WeaonBaseInfo.LevelLimit);
        }
        //经验
        if (uiWeaponBasicInfoItem.Text_ExpRate)
        {
            // Shows only the current ExpValue with an "Exp: " prefix, not the current/required
            // form used by UpdateDataToNow.
            uiWeaponBasicInfoItem.Text_ExpRate.text = string.Format("Exp: {0}", playerWeaponModel.ExpValue);
        }
        //经验
        if (uiWeaponBasicInfoItem.Slider_Exp)
        {
            uiWeaponBasicInfoItem.Slider_Exp.value = (float)(playerWeaponModel.ExpValue
                /PlayerWeaponBll.GetWeaponLevelExpVal(playerWeaponId));
        }
        //星级 右下
        if (uiWeaponBasicInfoItem.Slider_StarRate_Now)
        {
            uiWeaponBasicInfoItem.Slider_StarRate_Now.text = UICommonUtils.GetColorLevelName(playerWeaponModel, playerWeaponModel.WeaonBaseInfo.ColorLevelLimit);
        }
        //星级 右上
        if (uiWeaponBasicInfoItem.Slider_StarRate_Top)
        {
            uiWeaponBasicInfoItem.Slider_StarRate_Top.text = UICommonUtils.GetColorLevelName(playerWeaponModel, playerWeaponModel.WeaonBaseInfo.ColorLevelLimit);
        }
    }

    public virtual void UpdateDataToNow()
    {
        // Reloaded on every call because GetPropPercent below needs the base values for this
        // WeaponId.
        WeaponPropInitVal = WeaponTypePropInitValBll.Instance.GetWeaponPropInitValDic(playerWeaponModel.WeaponId);
        long playerWeaponId = playerWeaponModel.PlayerWeaponId;

        //火力值

        if (uiWeaponBasicInfoItem.Text_Power)
        {
            uiWeaponBasicInfoItem.Text_Power.text = string.Format("{0}",playerWeaponModel.WeaponFirePower);
        }
        //攻击力
        if (uiWeaponBasicInfoItem.Text_Damage)
        {
            // Shows the GetPropPercent string for the attack key as returned, without the 伤害
            // prefix or the truncation used in UpdateDataToTop.
            uiWeaponBasicInfoItem.Text_Damage.text = string.Format("{0}", UICommonPageData.Instance.GetPropPercent(playerWeaponModel.WeaponPropDic, WeaponPropertyNameConst.kAtk, WeaponPropInitVal));
        }
        //武器等级
        if (uiWeaponBasicInfoItem.Text_Level)
        {
            uiWeaponBasicInfoItem.Text_Level.text = string.Format("{0}", playerWeaponModel.Level);
        }
        //经验
        if (uiWeaponBasicInfoItem.Text_ExpRate)
        {
            // Current over required experience for this level, for example 30/120.
            uiWeaponBasicInfoItem.Text_ExpRate.text = string.Format("{0}/{1}", playerWeaponModel.ExpValue, PlayerWeaponBll.GetWeaponLevelExpVal(playerWeaponId));
        }
        //经验
        if (uiWeaponBasicInfoItem.Slider_Exp)
        {
            // A required experience of zero sets the bar to empty instead of dividing. Otherwise
            // both sides are cast to float, so the division is in floating point: 30 over 120
            // gives 0.25.
            if (PlayerWeaponBll.GetWeaponLevelExpVal(playerWeaponId) != 0)
            {
                uiWeaponBasicInfoItem.Slider_Exp.value = (float)playerWeaponModel.ExpValue / (float)PlayerWeaponBll.GetWeaponLevelExpVal(playerWeaponId);
            }
            else
            {
                uiWeaponBasicInfoItem.Slider_Exp.value = 0f;
            }
        }
        //星级 右下
        if (uiWeaponBasicInfoItem.Slider_StarRate_Now)
        {
            // The lower star label uses the current Quality and the upper one uses
            // ColorLevelLimit, showing current against cap.
            uiWeaponBasicInfoItem.Slider_StarRate_Now.text = UICommonUtils.GetColorLevelName(playerWeaponModel, (int)playerWeaponModel.Quality);
        }
        //星级 右上
        if (uiWeaponBasicInfoItem.Slider_StarRate_Top)
        {
            uiWeaponBasicInfoItem.Slider_StarRate_Top.text = UICommonUtils.GetColorLevelName(playerWeaponModel, playerWeaponModel.WeaonBaseInfo.ColorLevelLimit);
        }

        //武器品质
        if (uiWeaponBasicInfoItem.Quality)
        {
            // Repeats the quality styling from UpdateCommonData, so a call to UpdateDataToNow
            // alone also refreshes it.
            if (nowPage != NowPage.Normal)
            {
                uiWeaponBasicInfoItem.Quality.sprite = UICommonUtils.LoadSprite("Gradient");
                uiWeaponBasicInfoItem.Quality.color = UICommonUtils.GetColorByQuality((int)playerWeaponModel.Quality);
            }
            else
            {
                uiWeaponBasicInfoItem.Quality.color = UICommonUtils.GetColorByQuality((int)playerWeaponModel.Quality);
            }

        }
    }

    /// <summary>
    /// Previews the weapon at newlevel by filling the level, damage and fire power labels with the
    /// would-be values. The parameter replaces playerWeaponModel, and a null model returns with the
    /// panel untouched.
    /// </summary>
    public virtual void UpdateDataToChooseLevel(PlayerWeaponModel weaponproper, int newlevel)
    {
        playerWeaponModel = weaponproper;
        if (playerWeaponModel == null)
        {
            return;
        }
        WeaponPropInitVal = WeaponTypePropInitValBll.Instance.GetWeaponPropInitValDic(playerWeaponModel.WeaponId);
        long playerWeaponId = playerWeaponModel.PlayerWeaponId;
        // Same level leaves nothing to preview, so the three labels are hidden and no lookups run.
        if (newlevel == playerWeaponModel.Level)
        {
            //等级
            if (uiWeaponBasicInfoItem.Text_Level)
            {
                uiWeaponBasicInfoItem.Text_Level.gameObject.SetActive(false);
            }
            //攻击力
            if (uiWeaponBasicInfoItem.Text_Damage)
            {
                uiWeaponBasicInfoItem.Text_Damage.gameObject.SetActive(false);

            }
            //火力值
            if (uiWeaponBasicInfoItem.Text_Power)
            {
                uiWeaponBasicInfoItem.Text_Power.gameObject.SetActive(false);
            }
            return;
        }

        //当前等级最新属性信息
        WeaponLevelInfo = PlayerWeaponBll.GetWeaonUpgradeLevelAfterWeaponProp(
            playerWeaponId, newlevel);
        //获取对应武器属性的值
        double weaponAckAfterLevelUpgrade = GetDictionaryValueByKey(WeaponLevelInfo, "atk");

        //获取对应武器属性的值
        double weaponFireAfterLevelUpgrade = PlayerWeaponBll.GetPlayerWeaponUpgradeLevelAfterFirePower(playerWeaponId, newlevel);
        //升级
        if (newlevel > playerWeaponModel.Level)
        {
            //等级UI表现
            if (uiWeaponBasicInfoItem.Text_Level)
            {
                uiWeaponBasicInfoItem.Text_Level.gameObject.SetActive(true);
                uiWeaponBasicInfoItem.Text_Level.text = newlevel.ToString();
            }
            //攻击力UI表现
            if (weaponAckAfterLevelUpgrade != playerWeaponModel.WeaponAttack)
            {
                if (uiWeaponBasicInfoItem.Text_Damage)
                {
                    uiWeaponBasicInfoItem.Text_Damage.gameObject.SetActive(true);
                    uiWeaponBasicInfoItem.Text_Damage.text = UICommonPageData.Instance.GetPropPercent(WeaponLevelInfo, WeaponPropertyNameConst.kAtk, WeaponPropInitVal);
                    Transform damageCurrent = uiWeaponBasicInfoItem.Text_Damage.transform.FindChild("CurrentValue");
                    // Here a missing child is skipped. The lowering branch calls gameObject on the
                    // FindChild result directly, so the child must exist for that branch.
                    if (damageCurrent) damageCurrent.gameObject.SetActive(true);
                }

            }
            //火力值UI表现
            if (weaponFireAfterLevelUpgrade != playerWeaponModel.WeaponFirePower)
            {
                if (uiWeaponBasicInfoItem.Text_Power)
                {
                    uiWeaponBasicInfoItem.Text_Power.gameObject.SetActive(true);
                    uiWeaponBasicInfoItem.Text_Power.text = weaponFireAfterLevelUpgrade.ToString();
                    Transform powerCurrent = uiWeaponBasicInfoItem.Text_Power.transform.FindChild("CurrentValue");
                    if (powerCurrent) powerCurrent.gameObject.SetActive(true);
                }

            }
        }
        else
        {
            //等级UI表现
            if (uiWeaponBasicInfoItem.Text_Level)
            {
                uiWeaponBasicInfoItem.Text_Level.gameObject.SetActive(true);
                uiWeaponBasicInfoItem.Text_Level.text = newlevel.ToString();
            }
            //攻击力UI表现
            if (weaponAckAfterLevelUpgrade != playerWeaponModel.WeaponAttack)
            {
                if (uiWeaponBasicInfoItem.Text_Damage)
                {
                    uiWeaponBasicInfoItem.Text_Damage.gameObject.SetActive(true);
                    uiWeaponBasicInfoItem.Text_Damage.text = UICommonPageData.Instance.GetPropPercent(WeaponLevelInfo, WeaponPropertyNameConst.kAtk, WeaponPropInitVal);
                    uiWeaponBasicInfoItem.Text_Damage.transform.FindChild("CurrentValue").gameObject.SetActive(false);
                }
            }
            //火力值UI表现
            if (weaponFireAfterLevelUpgrade != playerWeaponModel.WeaponFirePower)
            {
                if (uiWeaponBasicInfoItem.Text_Power)
                {
                    uiWeaponBasicInfoItem.Text_Power.gameObject.SetActive(true);
                    uiWeaponBasicInfoItem.Text_Power.text = weaponFireAfterLevelUpgrade.ToString();
                    uiWeaponBasicInfoItem.Text_Power.transform.FindChild("CurrentValue").gameObject.SetActive(false);
                }
            }
        }

    }
    /// <summary>
    /// Previews the weapon at colour level colorlevel, compared against the current Quality. On a
    /// match it hides the current star label, damage and fire power and returns. Otherwise it names
    /// the new colour level and shows each value only when it is nonzero and differs from the
    /// current one.
    /// </summary>
    public virtual void UpdateDataToChooseStarLevel(PlayerWeaponModel weaponproper, int colorlevel)
    {
        playerWeaponModel = weaponproper;
        if (playerWeaponModel == null)
        {
            return;
        }
        WeaponPropInitVal = WeaponTypePropInitValBll.Instance.
            GetWeaponPropInitValDic(playerWeaponModel.WeaponId);
        long playerWeaponId = playerWeaponModel.PlayerWeaponId;
        if (colorlevel == (int)playerWeaponModel.Quality)
        {
            if (uiWeaponBasicInfoItem.Slider_StarRate_Now)
            {
                uiWeaponBasicInfoItem.Slider_StarRate_Now.gameObject.SetActive(false);
            }
            if (uiWeaponBasicInfoItem.Text_Damage)
            {
                uiWeaponBasicInfoItem.Text_Damage.gameObject.SetActive(false);
                
            }
            if (uiWeaponBasicInfoItem.Text_Power)
            {
                uiWeaponBasicInfoItem.Text_Power.gameObject.SetActive(false);
                
            }
            return;
        }

        //当前等级
        Dictionary<string, double> starLevelInfo = PlayerWeaponBll.GetWeaonUpgradeColorLevelAfterWeaponProp(playerWeaponId, colorlevel);
        //获取对应武器属性的值
        double weaponAckAfterLevelUpgrade = GetDictionaryValueByKey(starLevelInfo, WeaponPropertyNameConst.kAtk);
        //获取对应武器属性的值
        double weaponFireAfterLevelUpgrade = PlayerWeaponBll.GetPlayerWeaponUpgradeColorLevelAfterFirePower(playerWeaponId, colorlevel);

        if (uiWeaponBasicInfoItem.Slider_StarRate_Now)
        {
            uiWeaponBasicInfoItem.Slider_StarRate_Now.gameObject.SetActive(true);
            uiWeaponBasicInfoItem.Slider_StarRate_Now.text = UICommonUtils.GetColorLevelName(playerWeaponModel, colorlevel);
        }

        // Zero counts as no data: a missing attack key gives 0 and hides the label, just like an
        // unchanged value. Unlike UpdateDataToChooseLevel, every path here sets the label's
        // visibility.
        if (weaponAckAfterLevelUpgrade != playerWeaponModel.WeaponAttack && weaponAckAfterLevelUpgrade != 0)
        {
            if (uiWeaponBasicInfoItem.Text_Damage)
            {
                uiWeaponBasicInfoItem.Text_Damage.gameObject.SetActive(true);
                uiWeaponBasicInfoItem.Text_Damage.text = UICommonPageData.Instance.GetPropPercent(
                    starLevelInfo, WeaponPropertyNameConst.kAtk, WeaponPropInitVal);
            }
        }
        else if (uiWeaponBasicInfoItem.Text_Damage)
        {
            uiWeaponBasicInfoItem.Text_Damage.gameObject.SetActive(false);
        }

        if (weaponFireAfterLevelUpgrade != playerWeaponModel.WeaponFirePower && weaponFireAfterLevelUpgrade != 0)
        {
            if (uiWeaponBasicInfoItem.Text_Power)
            {
                uiWeaponBasicInfoItem.Text_Power.gameObject.SetActive(true);
                uiWeaponBasicInfoItem.Text_Power.text = weaponFireAfterLevelUpgrade.ToString();
            }

        }
        else if (uiWeaponBasicInfoItem.Text_Power)
        {
            uiWeaponBasicInfoItem.Text_Power.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Previews comType's component one level above its current one: at level 3, properties and
    /// fire power are fetched for level 4. comType must have an entry in WeaponComponentDic, whose
    /// Level is read twice.
    /// </summary>
    public virtual void UpdateDataToChooseComponentLevel(PlayerWeaponModel weaponproper, WeaponComponentTypeEnum comType)
    {
        playerWeaponModel = weaponproper;
        if (playerWeaponModel == null)
        {
            return;
        }
        WeaponPropInitVal = WeaponTypePropInitValBll.Instance.
            GetWeaponPropInitValDic(playerWeaponModel.WeaponId);
        
        long playerWeaponId = playerWeaponModel.PlayerWeaponId;

        WeaponPropByCompLevl = PlayerWeaponBll.GetWeaonComponentUpgradeLevelAfterWeaponProp(playerWeaponId, comType, playerWeaponModel.WeaponComponentDic[comType].Level + 1);
        //获取对应武器属性的值
        double weaponAckAfterLevelUpgrade = double.Parse(UICommonPageData.Instance.GetPropPercent(WeaponPropByCompLevl, "atk", WeaponPropInitVal));
        //获取对应武器属性的值
        double weaponFireAfterLevelUpgrade = PlayerWeaponBll.GetPlayerWeaponComponentUpgradeLevelAfterFirePower(playerWeaponId, comType, playerWeaponModel.WeaponComponentDic[comType].Level + 1);
        // Each label shows the new value when it differs from the current one and is hidden when
        // equal, so every call sets both labels' visibility.
        if (uiWeaponBasicInfoItem.Text_Damage)
        {
            if (weaponAckAfterLevelUpgrade == playerWeaponModel.WeaponAttack)
            {
                uiWeaponBasicInfoItem.Text_Damage.gameObject.SetActive(false);

            }
            else
            {
                uiWeaponBasicInfoItem.Text_Damage.gameObject.SetActive(true);
                uiWeaponBasicInfoItem.Text_Damage.text = weaponAckAfterLevelUpgrade.ToString();

            }
        }

        if (uiWeaponBasicInfoItem.Text_Power)
        {

            if (weaponFireAfterLevelUpgrade == playerWeaponModel.WeaponFirePower)
            {
                uiWeaponBasicInfoItem.Text_Power.gameObject.SetActive(false);
            }
            else
            {
                uiWeaponBasicInfoItem.Text_Power.gameObject.SetActive(true);
                uiWeaponBasicInfoItem.Text_Power.text = weaponFireAfterLevelUpgrade.ToString();
            }
        }
    }
    /// <summary>
    /// Blanks the text labels, hides the icon and tints the quality image with the colour for
    /// quality 0. Text_Grade, Text_Type and Image_Type are left as they were, and labels hidden by
    /// preview methods stay hidden.
    /// </summary>
    public virtual void EmptyData()
    {
        if (uiWeaponBasicInfoItem.Text_Name)
        {
            uiWeaponBasicInfoItem.Text_Name.text = string.Empty;
        }
        if (uiWeaponBasicInfoItem.Text_Power)
        {
            uiWeaponBasicInfoItem.Text_Power.text = string.Empty;
        }
        if (uiWeaponBasicInfoItem.Text_Damage)
        {
            uiWeaponBasicInfoItem.Text_Damage.text = string.Empty;
        }

        if (uiWeaponBasicInfoItem.Text_Level)
        {
            uiWeaponBasicInfoItem.Text_Level.text = string.Empty;
        }
        if (uiWeaponBasicInfoItem.Text_ExpRate)
        {
            uiWeaponBasicInfoItem.Text_ExpRate.text = string.Empty;
        }
        if (uiWeaponBasicInfoItem.Text_Description)
        {
            uiWeaponBasicInfoItem.Text_Description.text = string.Empty;
        }
        if (uiWeaponBasicInfoItem.Image_Icon)
        {
            uiWeaponBasicInfoItem.Image_Icon.enabled = false;
        }
        if (uiWeaponBasicInfoItem.Slider_StarRate_Now)
        {
            uiWeaponBasicInfoItem.Slider_StarRate_Now.text = string.Empty;
        }
        if (uiWeaponBasicInfoItem.Slider_StarRate_Top)
        {
            uiWeaponBasicInfoItem.Slider_StarRate_Top.text = string.Empty;
        }
        if (uiWeaponBasicInfoItem.Quality)
        {
            uiWeaponBasicInfoItem.Quality.color = UICommonUtils.GetColorByQuality(0);
        }
    }
    /// <summary>
    /// 通过字典的关键字 查找值
    /// </summary>
    public double GetDictionaryValueByKey(Dictionary<string, double> dictionary, string keyConstant)
    {
        // Returns 0 when the key is absent, so callers cannot tell a missing entry from a stored
        // 0. The dictionary itself must not be null, since calling ContainsKey on a null reference
        // throws NullReferenceException.
        double value = 0;
        if (dictionary.ContainsKey(keyConstant))
        {
            value = dictionary[keyConstant];
        }
        return value;
    }

    /// <summary>
    /// Hides fire power and damage. Any preview method that finds a changed value makes them
    /// visible again.
    /// </summary>
    public void DontShowNature()
    {
        if (uiWeaponBasicInfoItem.Text_Power) uiWeaponBasicInfoItem.Text_Power.gameObject.SetActive(false);
        if (uiWeaponBasicInfoItem.Text_Damage) uiWeaponBasicInfoItem.Text_Damage.gameObject.SetActive(false);
    }
    /// <summary>
    /// Moves the star slider 25 units right for each star below five and keeps its y: a value of 3
    /// gives x = 25 × (5 − 3) = 50, and a value of 5 gives 0.
    /// </summary>
    public void MoveInCenter()
    {
        //25f,武器等级显示位置偏移距离。
        uiWeaponBasicInfoItem.Text_Grade.GetComponent<RectTransform>().
            anchoredPosition =new Vector2( 25f * (5f - uiWeaponBasicInfoItem.Text_Grade.value), uiWeaponBasicInfoItem.Text_Grade.GetComponent<RectTransform>().anchoredPosition.y);
    }
}
