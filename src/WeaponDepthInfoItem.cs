/*
 * Extends WeaponBasicInfoItem to show seven weapon stats besides damage (reload, crit, fire rate,
 * clip, precision, penetration, recoil), plus damage itself, as texts and sliders. Data enters
 * through UpdateData, which stores playerWeaponModel and then either clears the view through
 * EmptyData or runs UpdateCommonData and UpdateDataToNow. Each slider is a stat divided by the
 * same key from GetTopWeaponProp; MaxPropSilder does this with full-level stats and stores them in
 * MaxLevelPropDic, which UpdateDataToTop later reads. The preview methods for component level, new
 * level, logged upgrade and next quality each call a base method first, then compare values built
 * by UICommonPageData.Instance.GetPropPercent. Those strings are often parsed back with
 * double.Parse, so they must be numeric.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MelvaLio.Bll;
using System;
using MelvaLio.Model;
public class WeaponDepthInfoItem : WeaponBasicInfoItem
{
    /// <summary>
    /// Serializable so Unity can store this nested class and its Text and Slider pairs can be
    /// assigned in the Inspector through uiWeaponDepthInfoItem.
    /// </summary>
    [Serializable]
    public class UIWeaponDepthInfoItem
    {
        public Text Text_Damage;
        public Slider Slider_Damage;
        public Text Text_ReloadTime;
        public Slider Slider_ReloadTime;
        public Text Text_CriticalProbably;
        public Slider Slider_CriticalProbably;
        public Text Text_RateOfFire;
        public Slider Slider_RateOfFire;
        public Text Text_ClipSize;
        public Slider Slider_ClipSize;
        public Text Text_Precision;
        public Slider Slider_Precision;
        public Text Text_Penetrate;
        public Slider Slider_Penetrate;
        public Text Text_Recoil;
        public Slider Slider_Recoil;
    }
    /// <summary>
    /// Every widget inside is tested with Unity's implicit bool before use, so any pair may be left
    /// unassigned and is then skipped.
    /// </summary>
    public UIWeaponDepthInfoItem uiWeaponDepthInfoItem;
    /// <summary>
    /// Row lists for UpdateNewUI. Row i shows a stat name, the current value (ChangePropValueList)
    /// and the previewed value (AddPropValueList). Only ChangePropNameList.Count bounds the rows,
    /// so the other two lists need at least as many entries.
    /// </summary>
    public List<Text> ChangePropNameList;
    public List<Text> ChangePropValueList;
    public List<Text> AddPropValueList;

    /// <summary>
    /// Set from the model's WeaponPropDic in UpdateDataToNow; the initial empty dictionary only
    /// matters before that first assignment.
    /// </summary>
    private Dictionary<string, double> weaponPropDic = new Dictionary<string, double>();
    void Start()
    {
    }

    void OnDisable()
    {
    }

    #region 调用方法
    /// <summary>
    /// Looks the weapon up by id and hands it to the model overload, where a null result clears the
    /// view.
    /// </summary>
    public override void UpdateData(long weaponid)
    {
        PlayerWeaponModel weaponInfo = PlayerWeaponBll.GetPlayerWeaponInfo(weaponid);
        UpdateData(weaponInfo);
    }

    public override void UpdateData(PlayerWeaponModel prop)
    {
        // Stored before the null test, so a null argument also leaves playerWeaponModel null for
        // later calls such as UpdateDataToTop, which then return early.
        playerWeaponModel = prop;
        if (playerWeaponModel == null)
        {
            EmptyData();
            return;
        }
        // Common data is drawn before the stat texts and sliders.
        UpdateCommonData();
        UpdateDataToNow();
    }

    //更新属性通用的东西
    public override void UpdateCommonData() {
        base.UpdateCommonData();
    }

    /// <summary>
    /// Draws current stats. Texts come from GetPropPercent on the weapon's dictionary, and sliders
    /// from weapon value divided by top value. A slider is left untouched when the top dictionary
    /// is null or either side lacks the key.
    /// </summary>
    public override void UpdateDataToNow()
    {
        if (playerWeaponModel == null)
        {
            return;
        }
        //更新通用的信息
        base.UpdateDataToNow();
        // 判空处理
        weaponPropDic = playerWeaponModel.WeaponPropDic;
        // These defend lookups run before the empty-dictionary check below. The indexer throws
        // KeyNotFoundException if the leader has no bulletproof-clothes entry, and the level of
        // that entry picks the defend stats.
        Dictionary<DefendTypeEnum, PlayerDefendModel> playerDefendModelDic = PlayerDefendBll.GetLeaderAllDefendDic();
        PlayerDefendModel tempPlayerDefendModel = playerDefendModelDic[DefendTypeEnum.DefendBulletproofClothes];
        Dictionary<string, double> defendPropDic = PlayerDefendBll.GetLeaderDefendLevelProp(DefendTypeEnum.DefendBulletproofClothes, tempPlayerDefendModel.Level);
        // A null or empty stat dictionary stops here after base.UpdateDataToNow has already run,
        // so the eight stat texts keep their previous content.
        if (weaponPropDic == null || weaponPropDic.Count == 0)
        {
            return;
        }
        // Reference maximum per stat for this weapon; the long id is cast to int for this call.
        Dictionary<string, double> topWeaponProDic = PlayerWeaponBll.GetTopWeaponProp((int)playerWeaponModel.PlayerWeaponId);

        //伤害
        if (uiWeaponDepthInfoItem.Text_Damage)
        {
            // Stats other than crit and per are formatted with the inherited WeaponPropInitVal;
            // crit and per use the two-argument overload and get a percent sign appended.
            uiWeaponDepthInfoItem.Text_Damage.text = UICommonPageData.Instance.GetPropPercent(weaponPropDic, "atk", WeaponPropInitVal);
        }
        if (uiWeaponDepthInfoItem.Slider_Damage)
        {
            // All three conditions are needed: a null top dictionary or a missing key on either
            // side would otherwise throw on the indexer.
            if (topWeaponProDic != null && topWeaponProDic.ContainsKey("atk") && weaponPropDic.ContainsKey("atk"))
            {
                // E.g. atk 150 against a top atk of 300 gives 0.5. Unity's Slider clamps value to
                // its min and max, so a ratio above the max shows as full.
                double atk = (double)weaponPropDic["atk"] / (double)topWeaponProDic["atk"];
                uiWeaponDepthInfoItem.Slider_Damage.value = (float)atk;
            }
        }
        if (uiWeaponDepthInfoItem.Text_ReloadTime)
        {
            uiWeaponDepthInfoItem.Text_ReloadTime.text = UICommonPageData.Instance.GetPropPercent(weaponPropDic, "res", WeaponPropInitVal);
        }
        if (uiWeaponDepthInfoItem.Slider_ReloadTime)
        {
            // The numerator here is the leader's defend "res" value, not the weapon's, so this
            // slider moves with the armour level rather than with the weapon.
            if (topWeaponProDic != null && topWeaponProDic.ContainsKey("res") && defendPropDic.ContainsKey("res"))
            {
                double res = (double)defendPropDic["res"] / (double)topWeaponProDic["res"];
                uiWeaponDepthInfoItem.Slider_ReloadTime.value = (float)res;
            }
        }
        //暴击
        if (uiWeaponDepthInfoItem.Text_CriticalProbably)
        {
            // Crit text is the plain percent string with a percent sign added, e.g. "12" becomes
            // "12%".
            uiWeaponDepthInfoItem.Text_CriticalProbably.text = UICommonPageData.Instance.GetPropPercent(weaponPropDic, "crit") + "%";
        }
        if (uiWeaponDepthInfoItem.Slider_CriticalProbably)
        {
            if (topWeaponProDic != null && topWeaponProDic.ContainsKey("crit") && weaponPropDic.ContainsKey("crit"))
            {
                double crit = (double)weaponPropDic["crit"] / (double)topWeaponProDic["crit"];
                uiWeaponDepthInfoItem.Slider_CriticalProbably.value = (float)crit;
            }
        }
        //射速	
        if (uiWeaponDepthInfoItem.Text_RateOfFire)
        {
            uiWeaponDepthInfoItem.Text_RateOfFire.text = UICommonPageData.Instance.GetPropPercent(weaponPropDic, "speed", WeaponPropInitVal);
        }
        if (uiWeaponDepthInfoItem.Slider_RateOfFire)
        {
            // Same ratio rule for fire rate: weapon "speed" over top "speed".
            if (topWeaponProDic != null && topWeaponProDic.ContainsKey("speed") && weaponPropDic.ContainsKey("speed"))
            {
                double speed = (double)weaponPropDic["speed"] / (double)topWeaponProDic["speed"];
                uiWeaponDepthInfoItem.Slider_RateOfFire.value = (float)speed;
            }
        }
        //弹夹
        if (uiWeaponDepthInfoItem.Text_ClipSize)
        {
            uiWeaponDepthInfoItem.Text_ClipSize.text = UICommonPageData.Instance.GetPropPercent(weaponPropDic, "clip", WeaponPropInitVal).ToString();
        }
        if (uiWeaponDepthInfoItem.Slider_ClipSize)
        {
            if (topWeaponProDic != null && topWeaponProDic.ContainsKey("clip") && weaponPropDic.ContainsKey("clip"))
            {
                double clip = (double)weaponPropDic["clip"] / (double)topWeaponProDic["clip"];
                uiWeaponDepthInfoItem.Slider_ClipSize.value = (float)clip;
            }
        }
        //精准
        if (uiWeaponDepthInfoItem.Text_Precision)
        {
            uiWeaponDepthInfoItem.Text_Precision.text = UICommonPageData.Instance.GetPropPercent(weaponPropDic, "hit", WeaponPropInitVal);
        }
        if (uiWeaponDepthInfoItem.Slider_Precision)
        {
            if (topWeaponProDic != null && topWeaponProDic.ContainsKey("hit") && weaponPropDic.ContainsKey("hit"))
            {
                double hit = (double)weaponPropDic["hit"] / (double)topWeaponProDic["hit"];
                uiWeaponDepthInfoItem.Slider_Precision.value = (float)hit;
            }
        }
        //穿透	
        if (uiWeaponDepthInfoItem.Text_Penetrate)
        {
            // Penetration is formatted like crit, without init values and with a percent suffix.
            uiWeaponDepthInfoItem.Text_Penetrate.text = UICommonPageData.Instance.GetPropPercent(weaponPropDic, "per") + "%";
        }
        if (uiWeaponDepthInfoItem.Slider_Penetrate)
        {
            if (topWeaponProDic != null && topWeaponProDic.ContainsKey("per") && weaponPropDic.ContainsKey("per"))
            {
                double per = (double)weaponPropDic["per"] / (double)topWeaponProDic["per"];
                uiWeaponDepthInfoItem.Slider_Penetrate.value = (float)per;
            }
        }
        //后坐力
        if (uiWeaponDepthInfoItem.Text_Recoil)
        {
            // The recoil row reads the "str" key.
            uiWeaponDepthInfoItem.Text_Recoil.text = UICommonPageData.Instance.GetPropPercent(weaponPropDic, "str", WeaponPropInitVal);
        }
        if (uiWeaponDepthInfoItem.Slider_Recoil)
        {
            if (topWeaponProDic != null && topWeaponProDic.ContainsKey("str") && weaponPropDic.ContainsKey("str"))
            {
                double str = (double)weaponPropDic["str"] / (double)topWeaponProDic["str"];
                uiWeaponDepthInfoItem.Slider_Recoil.value = (float)str;
            }
        }

    }
    /// <summary>
    /// 当前武器数据拓展到满级的最高情况
    /// </summary>
    /// <param name="prop"></param>
    public void MaxPropSilder(PlayerWeaponModel prop)
    {
        // Null returns before MaxLevelPropDic is touched, so it keeps whatever a previous call
        // stored.
        if (prop == null)
        {
            return;
        }
        //满级的武器属性
        MaxLevelPropDic = PlayerWeaponBll.GetWeaponFullLevelProp(prop.PlayerWeaponId);
        Dictionary<string, double> topWeaponProDic = PlayerWeaponBll.GetTopWeaponProp((int)prop.PlayerWeaponId);
        //伤害
        if (uiWeaponDepthInfoItem.Slider_Damage)
        {
            // Only sliders change here; the texts keep showing current values until
            // UpdateDataToTop rewrites them.
            if (topWeaponProDic != null && topWeaponProDic.ContainsKey("atk") && MaxLevelPropDic.ContainsKey("atk"))
            {
                double atk = (double)MaxLevelPropDic["atk"] / (double)topWeaponProDic["atk"];
                uiWeaponDepthInfoItem.Slider_Damage.value = (float)atk;
            }
        }
        if (uiWeaponDepthInfoItem.Slider_ReloadTime)
        {
            // Unlike UpdateDataToNow, reload here uses the weapon's own full-level "res" rather
            // than the defend value.
            if (topWeaponProDic != null && topWeaponProDic.ContainsKey("res") && MaxLevelPropDic.ContainsKey("res"))
            {
                double res = (double)MaxLevelPropDic["res"] / (double)topWeaponProDic["res"];
                uiWeaponDepthInfoItem.Slider_ReloadTime.value = (float)res;
            }
        }
        if (uiWeaponDepthInfoItem.Slider_CriticalProbably)
        {
            if (topWeaponProDic != null && topWeaponProDic.ContainsKey("crit") && MaxLevelPropDic.ContainsKey("crit"))
            {
                double crit = (double)MaxLevelPropDic["crit"] / (double)topWeaponProDic["crit"];
                uiWeaponDepthInfoItem.Slider_CriticalProbably.value = (float)crit;
            }
        }
        if (uiWeaponDepthInfoItem.Slider_RateOfFire)
        {
            if (topWeaponProDic != null && topWeaponProDic.ContainsKey("speed") && MaxLevelPropDic.ContainsKey("speed"))
            {
                double speed = (double)MaxLevelPropDic["speed"] / (double)topWeaponProDic["speed"];
                uiWeaponDepthInfoItem.Slider_RateOfFire.value = (float)speed;
            }
        }
        if (uiWeaponDepthInfoItem.Slider_ClipSize)
        {
            if (topWeaponProDic != null && topWeaponProDic.ContainsKey("clip") && MaxLevelPropDic.ContainsKey("clip"))
            {
                double clip = (double)MaxLevelPropDic["clip"] / (double)topWeaponProDic["clip"];
                uiWeaponDepthInfoItem.Slider_ClipSize.value = (float)clip;
            }
        }
        if (uiWeaponDepthInfoItem.Slider_Precision)
        {
            if (topWeaponProDic != null && topWeaponProDic.ContainsKey("hit") && MaxLevelPropDic.ContainsKey("hit"))
            {
                double hit = (double)MaxLevelPropDic["hit"] / (double)topWeaponProDic["hit"];
                uiWeaponDepthInfoItem.Slider_Precision.value = (float)hit;
            }
        }
        if (uiWeaponDepthInfoItem.Slider_Penetrate)
        {
            if (topWeaponProDic != null && topWeaponProDic.ContainsKey("per") && MaxLevelPropDic.ContainsKey("per"))
            {
                double per = (double)MaxLevelPropDic["per"] / (double)topWeaponProDic["per"];
                uiWeaponDepthInfoItem.Slider_Penetrate.value = (float)per;
            }
        }
        if (uiWeaponDepthInfoItem.Slider_Recoil)
        {
            if (topWeaponProDic != null && topWeaponProDic.ContainsKey("str") && MaxLevelPropDic.ContainsKey("str"))
            {
                double str = (double)MaxLevelPropDic["str"] / (double)topWeaponProDic["str"];
                uiWeaponDepthInfoItem.Slider_Recoil.value = (float)str;
            }
        }
    }
    /// <summary>
    /// 查看最后进化结果
    /// </summary>
    public override void UpdateDataToTop()
    {
        // Rewrites the eight stat texts from MaxLevelPropDic and leaves the sliders as last set.
        // It returns early when no model is stored, even if MaxLevelPropDic is filled.
        if (playerWeaponModel == null)
        {
            return;
        }
        // The base part runs before the stat texts so the common labels change first.
        base.UpdateDataToTop();
        //伤害
        if (uiWeaponDepthInfoItem.Text_Damage)
        {
            // MaxLevelPropDic must be non-null here; it is not checked in this method.
            uiWeaponDepthInfoItem.Text_Damage.text = UICommonPageData.Instance.GetPropPercent(MaxLevelPropDic, "atk", WeaponPropInitVal).ToString();
        }
        if (uiWeaponDepthInfoItem.Text_ReloadTime)
        {
            uiWeaponDepthInfoItem.Text_ReloadTime.text = UICommonPageData.Instance.GetPropPercent(MaxLevelPropDic, "res", WeaponPropInitVal);
        }
        //暴击
        if (uiWeaponDepthInfoItem.Text_CriticalProbably)
        {
            uiWeaponDepthInfoItem.Text_CriticalProbably.text = UICommonPageData.Instance.GetPropPercent(MaxLevelPropDic, "crit") + "%";
        }
        if (uiWeaponDepthInfoItem.Text_RateOfFire)
        {
            uiWeaponDepthInfoItem.Text_RateOfFire.text = UICommonPageData.Instance.GetPropPercent(MaxLevelPropDic, "speed", WeaponPropInitVal);
        }
        //弹夹
        if (uiWeaponDepthInfoItem.Text_ClipSize)
        {
            uiWeaponDepthInfoItem.Text_ClipSize.text = UICommonPageData.Instance.GetPropPercent(MaxLevelPropDic, "clip", WeaponPropInitVal);
        }
        //精准
        if (uiWeaponDepthInfoItem.Text_Precision)
        {
            uiWeaponDepthInfoItem.Text_Precision.text = UICommonPageData.Instance.GetPropPercent(MaxLevelPropDic, "hit", WeaponPropInitVal);
        }
        //穿透	
        if (uiWeaponDepthInfoItem.Text_Penetrate)
        {
            uiWeaponDepthInfoItem.Text_Penetrate.text = UICommonPageData.Instance.GetPropPercent(MaxLevelPropDic, "per") + "%";
        }
        //后坐力
        if (uiWeaponDepthInfoItem.Text_Recoil)
        {
            uiWeaponDepthInfoItem.Text_Recoil.text = UICommonPageData.Instance.GetPropPercent(MaxLevelPropDic, "str", WeaponPropInitVal);
        }
    }

    /// <summary>
    /// 通过武器的key 获取value值
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    private string GetDictionaryValueByKey(string key)
    {
        // Returns the full-level value as text, or an empty string when the key is absent.
        if (MaxLevelPropDic.ContainsKey(key))
        {
            return MaxLevelPropDic[key].ToString();
        }

        return string.Empty;
    }
    /// <summary>
    /// 更新武器零件属性 新样式
    /// </summary>
    /// <param name="weaponproper"></param>
    public override void UpdateDataToChooseComponentLevel(PlayerWeaponModel weaponproper, WeaponComponentTypeEnum comType)
    {
        // Component-level preview. Each stat label is shown with the component-level value only
        // when it differs from the current value, and hidden when equal. The model is stored
        // before the null test.
        playerWeaponModel = weaponproper;
        if (playerWeaponModel == null)
        {
            return;
        }
        //计算属性 零件属性影响
        base.UpdateDataToChooseComponentLevel(weaponproper, comType);
        // UpdateNewUI runs when either list has entries, though it sizes its loop only by
        // ChangePropNameList and indexes the other two lists with the same index.
        if (ChangePropNameList.Count != 0 || ChangePropValueList.Count != 0)
        {
            //暂停靠UI面板支持Update, 直接调用方法，不改UI
            UpdateNewUI(weaponproper, comType);
        }
        //暴击
        double crit = (double)this.WeaponPropByCompLevl["crit"];
        // crit, per and clip are indexed without ContainsKey, so both WeaponPropByCompLevl and the
        // model's WeaponPropDic must hold those keys. hit, speed and str are compared only when
        // the preview has them.
        if (uiWeaponDepthInfoItem.Text_CriticalProbably)
        {
            // Exact double comparison; e.g. 0.05 against 0.05 hides the label, while 0.06 against
            // 0.05 shows "6%"-style text from GetPropPercent.
            if (crit != (double)playerWeaponModel.WeaponPropDic["crit"])
            {
                uiWeaponDepthInfoItem.Text_CriticalProbably.gameObject.SetActive(true);
                uiWeaponDepthInfoItem.Text_CriticalProbably.text = UICommonPageData.Instance.GetPropPercent(WeaponPropByCompLevl, "crit") + "%";
            }
            else
            {
                uiWeaponDepthInfoItem.Text_CriticalProbably.gameObject.SetActive(false);
            }
        }
        //精准	
        if (WeaponPropByCompLevl.ContainsKey("hit"))
        {
            double hit = (double)this.WeaponPropByCompLevl["hit"];
            if (uiWeaponDepthInfoItem.Text_Precision)
            {
                // The model's dictionary must contain "hit" whenever the preview does.
                if (hit != (double)playerWeaponModel.WeaponPropDic["hit"])
                {
                    uiWeaponDepthInfoItem.Text_Precision.gameObject.SetActive(true);
                    uiWeaponDepthInfoItem.Text_Precision.text = UICommonPageData.Instance.GetPropPercent(WeaponPropByCompLevl, "hit", WeaponPropInitVal);
                }
                else
                {
                    uiWeaponDepthInfoItem.Text_Precision.gameObject.SetActive(false);
                }
            }
        }
        //穿透	
        double per = (double)this.WeaponPropByCompLevl["per"];
        if (uiWeaponDepthInfoItem.Text_Penetrate)
        {
            // Penetration follows the crit pattern: percent text, shown only on a change.
            if (per != (double)playerWeaponModel.WeaponPropDic["per"])
            {
                uiWeaponDepthInfoItem.Text_Penetrate.gameObject.SetActive(true);
                uiWeaponDepthInfoItem.Text_Penetrate.text = UICommonPageData.Instance.GetPropPercent(WeaponPropByCompLevl, "per") + "%";
            }
            else
            {
                uiWeaponDepthInfoItem.Text_Penetrate.gameObject.SetActive(false);
            }
        }
        //弹夹
        double clip = (double)this.WeaponPropByCompLevl["clip"];
        if (uiWeaponDepthInfoItem.Text_ClipSize)
        {
            // Clip is formatted with init values and no percent sign.
            if (clip != (double)playerWeaponModel.WeaponPropDic["clip"])
            {
                uiWeaponDepthInfoItem.Text_ClipSize.gameObject.SetActive(true);
                uiWeaponDepthInfoItem.Text_ClipSize.text = UICommonPageData.Instance.GetPropPercent(WeaponPropByCompLevl, "clip", WeaponPropInitVal);
            }
            else
            {
                uiWeaponDepthInfoItem.Text_ClipSize.gameObject.SetActive(false);
            }
        }
        //射速	
        if (WeaponPropByCompLevl.ContainsKey("speed"))
        {
            // Fire rate is skipped entirely when the preview lacks "speed".
            double speed = (double)this.WeaponPropByCompLevl["speed"];
            if (uiWeaponDepthInfoItem.Text_RateOfFire)
            {
                if (speed != (double)playerWeaponModel.WeaponPropDic["speed"])
                {
                    uiWeaponDepthInfoItem.Text_RateOfFire.gameObject.SetActive(true);
                    uiWeaponDepthInfoItem.Text_RateOfFire.text = UICommonPageData.Instance.GetPropPercent(WeaponPropByCompLevl, "speed", WeaponPropInitVal);
                }
                else
                {
                    uiWeaponDepthInfoItem.Text_RateOfFire.gameObject.SetActive(false);
                }
            }
        }
        //惯性
        if (WeaponPropByCompLevl.ContainsKey("str"))
        {
            // Recoil is skipped entirely when the preview lacks "str".
            double str = (double)this.WeaponPropByCompLevl["str"];
            if (uiWeaponDepthInfoItem.Text_Recoil)
            {
                if (str != (double)playerWeaponModel.WeaponPropDic["str"])
                {
                    uiWeaponDepthInfoItem.Text_Recoil.gameObject.SetActive(true);
                    uiWeaponDepthInfoItem.Text_Recoil.text = UICommonPageData.Instance.GetPropPercent(WeaponPropByCompLevl, "str", WeaponPropInitVal);
                }
                else
                {
                    uiWeaponDepthInfoItem.Text_Recoil.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// 暂时吧老代码的调用方式保留，准备在这套老代码的基础上，加上新的UI显示方法
    /// </summary>
    /// <param name="weaponproper"></param>
    public void UpdateNewUI(PlayerWeaponModel weaponproper, WeaponComponentTypeEnum comType)
    {
        // Builds a compact change list: only stats whose component-level value differs from the
        // current one take a row, filled from row 0 upward in the order damage, crit, precision,
        // penetration, clip, fire rate, recoil.
        playerWeaponModel = weaponproper;
        //策划节省UI的显示方式

        //零件属性，跟玩家原有的属性比对，大于才显示
        int index = 0;
        //初始化属性
        for (int i = 0; i < ChangePropNameList.Count; i++)
        {
            ChangePropNameList[i].gameObject.SetActive(false);
        }
        for (int j = 0; j < AddPropValueList.Count; j++)
        {
            AddPropValueList[j].gameObject.SetActive(false);
        }

        //策划要求的属性顺序，伤害，暴击，穿透，弹夹，精准，射速，惯性
        //伤害
        float atkNum = (float)WeaponPropByCompLevl["atk"];
        // Values are compared as floats, so doubles that round to the same float count as
        // unchanged. The Count > index guard drops changes once every row is used.
        if (atkNum != (float)playerWeaponModel.WeaponPropDic["atk"] && ChangePropNameList.Count > index)
        {
            ChangePropNameList[index].gameObject.SetActive(true);
            ChangePropNameList[index].text = "伤害:";
            AddPropValueList[index].gameObject.SetActive(true);
            // The added-value column shows the component-level value, and the current column shows
            // the model's own value.
            AddPropValueList[index].text = UICommonPageData.Instance.GetPropPercent(WeaponPropByCompLevl, "atk", WeaponPropInitVal);
            ChangePropValueList[index].text = UICommonPageData.Instance.GetPropPercent(playerWeaponModel.WeaponPropDic, "atk", WeaponPropInitVal);
            index++;
        }
        //暴击
        float critNum = (float)WeaponPropByCompLevl["crit"];
        // Crit rows use the two-argument GetPropPercent and a percent suffix on both columns.
        if (critNum != (float)playerWeaponModel.WeaponPropDic["crit"] && ChangePropNameList.Count > index)
        {
            ChangePropNameList[index].gameObject.SetActive(true);
            ChangePropNameList[index].text = "暴击:";
            AddPropValueList[index].gameObject.SetActive(true);
            AddPropValueList[index].text = UICommonPageData.Instance.GetPropPercent(WeaponPropByCompLevl, "crit") + "%";
            ChangePropValueList[index].text = UICommonPageData.Instance.GetPropPercent(playerWeaponModel.WeaponPropDic, "crit") + "%";
            index++;
        }
        //精准	
        if (WeaponPropByCompLevl.ContainsKey("hit"))
        {
            float hitNum = (float)WeaponPropByCompLevl["hit"];
            // Precision takes a row only when the preview has "hit" and the value differs.
            if (hitNum != (float)playerWeaponModel.WeaponPropDic["hit"] && ChangePropNameList.Count > index)
            {
                ChangePropNameList[index].gameObject.SetActive(true);
                ChangePropNameList[index].text = "精准:";
                AddPropValueList[index].gameObject.SetActive(true);
                AddPropValueList[index].text = UICommonPageData.Instance.GetPropPercent(WeaponPropByCompLevl, "hit", WeaponPropInitVal);
                ChangePropValueList[index].text = UICommonPageData.Instance.GetPropPercent(playerWeaponModel.WeaponPropDic, "hit", WeaponPropInitVal);
                index++;
            }
        }
        //穿透	
        float perNum = (float)WeaponPropByCompLevl["per"];
        // Penetration is read without a key check, so "per" must exist in both dictionaries.
        if (perNum != (float)playerWeaponModel.WeaponPropDic["per"] && ChangePropNameList.Count > index)
        {
            ChangePropNameList[index].gameObject.SetActive(true);
            ChangePropNameList[index].text = "穿透:";
            AddPropValueList[index].gameObject.SetActive(true);
            AddPropValueList[index].text = UICommonPageData.Instance.GetPropPercent(WeaponPropByCompLevl, "per") + "%";
            ChangePropValueList[index].text = UICommonPageData.Instance.GetPropPercent(playerWeaponModel.WeaponPropDic, "per") + "%";
            index++;
        }
        //弹夹
        float clipNum = (float)WeaponPropByCompLevl["clip"];
        if (clipNum != (float)playerWeaponModel.WeaponPropDic["clip"] && ChangePropNameList.Count > index)
        {
            ChangePropNameList[index].gameObject.SetActive(true);
            ChangePropNameList[index].text = "弹夹:";
            AddPropValueList[index].gameObject.SetActive(true);
            AddPropValueList[index].text = UICommonPageData.Instance.GetPropPercent(WeaponPropByCompLevl, "clip", WeaponPropInitVal);
            ChangePropValueList[index].text = UICommonPageData.Instance.GetPropPercent(playerWeaponModel.WeaponPropDic, "clip", WeaponPropInitVal);
            index++;
        }
        //射速	
        if (WeaponPropByCompLevl.ContainsKey("speed"))
        {
            float speedNum = (float)WeaponPropByCompLevl["speed"];
            // Fire rate takes a row only when the preview has "speed".
            if (speedNum != (float)playerWeaponModel.WeaponPropDic["speed"] && ChangePropNameList.Count > index)
            {
                ChangePropNameList[index].gameObject.SetActive(true);
                ChangePropNameList[index].text = "射速:";
                AddPropValueList[index].gameObject.SetActive(true);
                AddPropValueList[index].text = UICommonPageData.Instance.GetPropPercent(WeaponPropByCompLevl, "speed", WeaponPropInitVal);
                ChangePropValueList[index].text = UICommonPageData.Instance.GetPropPercent(playerWeaponModel.WeaponPropDic, "speed", WeaponPropInitVal);
                index++;
            }
        }
        //惯性
        if (WeaponPropByCompLevl.ContainsKey("str"))
        {
            float strNum = (float)WeaponPropByCompLevl["str"];
            // Recoil is the last candidate and may find every row already used.
            if (strNum != (float)playerWeaponModel.WeaponPropDic["str"] && ChangePropNameList.Count > index)
            {
                ChangePropNameList[index].gameObject.SetActive(true);
                ChangePropNameList[index].text = "后座力:";
                AddPropValueList[index].gameObject.SetActive(true);
                AddPropValueList[index].text = UICommonPageData.Instance.GetPropPercent(WeaponPropByCompLevl, "str", WeaponPropInitVal);
                ChangePropValueList[index].text = UICommonPageData.Instance.GetPropPercent(playerWeaponModel.WeaponPropDic, "str", WeaponPropInitVal);
                index++;
            }
        }
    }

    #region 升级属性预览
    /// <summary>
    /// 预览从当前属性到升级后属性加成
    /// </summary>
    /// <param name="weaponproper"></param>
    public override void UpdateDataToChooseLevel(PlayerWeaponModel weaponproper, int newlevel)
    {
        // Level-up preview. After the base call, the same level hides seven labels. A higher level
        // writes values for the new level, and a lower level writes only the stats that change and
        // hides their CurrentValue child. The model is stored before the null test.
        playerWeaponModel = weaponproper;
        if (playerWeaponModel == null)
        {
            return;
        }
        base.UpdateDataToChooseLevel(weaponproper, newlevel);
        //等级不变的情况 隐藏加成
        if (newlevel == playerWeaponModel.Level)
        {
            // newlevel equals the current level: nothing to preview, so all labels except damage
            // are hidden and the method stops.
            if (uiWeaponDepthInfoItem.Text_ReloadTime)
            {
                uiWeaponDepthInfoItem.Text_ReloadTime.gameObject.SetActive(false);
            }
            if (uiWeaponDepthInfoItem.Text_CriticalProbably)
            {
                uiWeaponDepthInfoItem.Text_CriticalProbably.gameObject.SetActive(false);
            }
            if (uiWeaponDepthInfoItem.Text_RateOfFire)
            {
                uiWeaponDepthInfoItem.Text_RateOfFire.gameObject.SetActive(false);
            }
            if (uiWeaponDepthInfoItem.Text_ClipSize)
            {
                uiWeaponDepthInfoItem.Text_ClipSize.gameObject.SetActive(false);
            }
            if (uiWeaponDepthInfoItem.Text_Precision)
            {
                uiWeaponDepthInfoItem.Text_Precision.gameObject.SetActive(false);
            }
            if (uiWeaponDepthInfoItem.Text_Penetrate)
            {
                uiWeaponDepthInfoItem.Text_Penetrate.gameObject.SetActive(false);
            }
            if (uiWeaponDepthInfoItem.Text_Recoil)
            {
                uiWeaponDepthInfoItem.Text_Recoil.gameObject.SetActive(false);
            }
            return;
        }

        // Each GetPropPercent string is parsed back to a double so it can be compared with numbers
        // below. double.Parse uses the current culture and throws FormatException on a non-numeric
        // string. WeaponLevelInfo is read after the base call.
        double reloadTim = double.Parse(UICommonPageData.Instance.GetPropPercent(WeaponLevelInfo, "res", WeaponPropInitVal));

        // Crit and penetration are parsed from the two-argument form; the percent sign is added
        // only when displayed.
        double critNum = double.Parse(UICommonPageData.Instance.GetPropPercent(WeaponLevelInfo, "crit"));

        double speedNum = double.Parse(UICommonPageData.Instance.GetPropPercent(WeaponLevelInfo, "speed", WeaponPropInitVal));

        double clipNum = double.Parse(UICommonPageData.Instance.GetPropPercent(WeaponLevelInfo, "clip", WeaponPropInitVal));


        double hitNum = double.Parse(UICommonPageData.Instance.GetPropPercent(WeaponLevelInfo, "hit", WeaponPropInitVal));


        double perNum = double.Parse(UICommonPageData.Instance.GetPropPercent(WeaponLevelInfo, "per"));

        double strNum = double.Parse(UICommonPageData.Instance.GetPropPercent(WeaponLevelInfo, "str", WeaponPropInitVal));


        // Higher level: only the reload label is made visible. The six others get their new text
        // but are hidden, so it is already in place if they are shown later.
        if (newlevel > playerWeaponModel.Level)
        {
            if (uiWeaponDepthInfoItem.Text_ReloadTime)
            {
                uiWeaponDepthInfoItem.Text_ReloadTime.gameObject.SetActive(true);
                uiWeaponDepthInfoItem.Text_ReloadTime.text = reloadTim.ToString();
            }
            if (uiWeaponDepthInfoItem.Text_CriticalProbably)
            {
                uiWeaponDepthInfoItem.Text_CriticalProbably.gameObject.SetActive(false);
                uiWeaponDepthInfoItem.Text_CriticalProbably.text = critNum.ToString() + "%";
            }
            if (uiWeaponDepthInfoItem.Text_RateOfFire)
            {
                uiWeaponDepthInfoItem.Text_RateOfFire.gameObject.SetActive(false);
                uiWeaponDepthInfoItem.Text_RateOfFire.text = speedNum.ToString();
            }
            if (uiWeaponDepthInfoItem.Text_ClipSize)
            {
                uiWeaponDepthInfoItem.Text_ClipSize.gameObject.SetActive(false);
                uiWeaponDepthInfoItem.Text_ClipSize.text = clipNum.ToString();
            }
            if (uiWeaponDepthInfoItem.Text_Precision)
            {
                uiWeaponDepthInfoItem.Text_Precision.gameObject.SetActive(false);
                uiWeaponDepthInfoItem.Text_Precision.text = hitNum.ToString();
            }
            if (uiWeaponDepthInfoItem.Text_Penetrate)
            {
                uiWeaponDepthInfoItem.Text_Penetrate.gameObject.SetActive(false);
                uiWeaponDepthInfoItem.Text_Penetrate.text = perNum.ToString() + "%";
            }
            if (uiWeaponDepthInfoItem.Text_Recoil)
            {
                uiWeaponDepthInfoItem.Text_Recoil.gameObject.SetActive(false);
                uiWeaponDepthInfoItem.Text_Recoil.text = strNum.ToString();
            }
            return;
        }


        // Reached only when newlevel is below the current level. Each stat whose level value
        // differs from the current one gets new text, and its child named CurrentValue is hidden,
        // so every label needs such a child on this path.
        if (reloadTim != double.Parse(UICommonPageData.Instance.GetPropPercent(playerWeaponModel.WeaponPropDic, "res", WeaponPropInitVal)))
        {
            if (uiWeaponDepthInfoItem.Text_ReloadTime)
            {
                uiWeaponDepthInfoItem.Text_ReloadTime.text = reloadTim.ToString();
                uiWeaponDepthInfoItem.Text_ReloadTime.transform.FindChild("CurrentValue").gameObject.SetActive(false);
            }
        }
        if (critNum != double.Parse(UICommonPageData.Instance.GetPropPercent(playerWeaponModel.WeaponPropDic, "crit")))
        {
            if (uiWeaponDepthInfoItem.Text_CriticalProbably)
            {
                uiWeaponDepthInfoItem.Text_CriticalProbably.text = critNum + "%";
                uiWeaponDepthInfoItem.Text_CriticalProbably.transform.FindChild("CurrentValue").gameObject.SetActive(false);
            }
        }
        if (speedNum != double.Parse(UICommonPageData.Instance.GetPropPercent(playerWeaponModel.WeaponPropDic, "speed", WeaponPropInitVal)))
        {
            if (uiWeaponDepthInfoItem.Text_RateOfFire)
            {
                // On this path fire rate and precision get a percent suffix, unlike in the
                // higher-level branch.
                uiWeaponDepthInfoItem.Text_RateOfFire.text = speedNum + "%";
                uiWeaponDepthInfoItem.Text_RateOfFire.transform.FindChild("CurrentValue").gameObject.SetActive(false);
            }
        }
        if (clipNum != double.Parse(UICommonPageData.Instance.GetPropPercent(playerWeaponModel.WeaponPropDic, "clip", WeaponPropInitVal)))
        {
            if (uiWeaponDepthInfoItem.Text_ClipSize)
            {
                uiWeaponDepthInfoItem.Text_ClipSize.text = clipNum.ToString();
                uiWeaponDepthInfoItem.Text_ClipSize.transform.FindChild("CurrentValue").gameObject.SetActive(false);
            }
        }
        if (hitNum != double.Parse(UICommonPageData.Instance.GetPropPercent(playerWeaponModel.WeaponPropDic, "hit", WeaponPropInitVal)))
        {
            if (uiWeaponDepthInfoItem.Text_Precision)
            {
                uiWeaponDepthInfoItem.Text_Precision.text = hitNum + "%";
                uiWeaponDepthInfoItem.Text_Precision.transform.FindChild("CurrentValue").gameObject.SetActive(false);
            }
        }
        if (perNum != double.Parse(UICommonPageData.Instance.GetPropPercent(playerWeaponModel.WeaponPropDic, "per")))
        {
            if (uiWeaponDepthInfoItem.Text_Penetrate)
            {
                uiWeaponDepthInfoItem.Text_Penetrate.text = perNum + "%";
                uiWeaponDepthInfoItem.Text_Penetrate.transform.FindChild("CurrentValue").gameObject.SetActive(false);
            }
        }
        // Equal values leave both the old text and the CurrentValue child unchanged.
        if (strNum != double.Parse(UICommonPageData.Instance.GetPropPercent(playerWeaponModel.WeaponPropDic, "str", WeaponPropInitVal)))
        {
            if (uiWeaponDepthInfoItem.Text_Recoil)
            {
                uiWeaponDepthInfoItem.Text_Recoil.text = strNum.ToString();
                uiWeaponDepthInfoItem.Text_Recoil.transform.FindChild("CurrentValue").gameObject.SetActive(false);
            }
        }
    }
    #endregion
    #region 日志升级预览
    /// <summary>
    /// Shows a logged upgrade. Damage, level and power go into the base labels, the seven stats are
    /// parsed from tempWeaponPropDic using the supplied WeaponInitProp, and each is compared with
    /// the weapon's present stats.
    /// </summary>
    public void ShowUpgraOldWeaponinfo(long weaponId, Dictionary<string, double> tempWeaponPropDic, double weaponLevel, double weaponFire, double weaponDamage, Dictionary<string, double> WeaponInitProp)
    {
        //显示伤害
        if (uiWeaponBasicInfoItem.Text_Damage)
        {
            // "f0" rounds to whole numbers, e.g. 123.6 shows as 124.
            uiWeaponBasicInfoItem.Text_Damage.text = weaponDamage.ToString("f0");
        }
        //显示等级
        if (uiWeaponBasicInfoItem.Text_Level)
        {
            uiWeaponBasicInfoItem.Text_Level.text = weaponLevel.ToString();
        }
        //显示战力
        if (uiWeaponBasicInfoItem.Text_Power)
        {
            uiWeaponBasicInfoItem.Text_Power.text = weaponFire.ToString();
        }

        // Parsed before the weapon lookup, so a non-numeric string throws even when the weapon no
        // longer exists.
        double reloadTim = double.Parse(UICommonPageData.Instance.GetPropPercent(tempWeaponPropDic, "res", WeaponInitProp));

        double critNum = double.Parse(UICommonPageData.Instance.GetPropPercent(tempWeaponPropDic, "crit"));

        double speedNum = double.Parse(UICommonPageData.Instance.GetPropPercent(tempWeaponPropDic, "speed", WeaponInitProp));

        double clipNum = double.Parse(UICommonPageData.Instance.GetPropPercent(tempWeaponPropDic, "clip", WeaponInitProp));


        double hitNum = double.Parse(UICommonPageData.Instance.GetPropPercent(tempWeaponPropDic, "hit", WeaponInitProp));


        double perNum = double.Parse(UICommonPageData.Instance.GetPropPercent(tempWeaponPropDic, "per"));

        double strNum = double.Parse(UICommonPageData.Instance.GetPropPercent(tempWeaponPropDic, "str", WeaponInitProp));


        // A missing weapon returns here with the base labels already written and the seven stat
        // labels untouched.
        PlayerWeaponModel weaponInfo = PlayerWeaponBll.GetPlayerWeaponInfo(weaponId);
        if (weaponInfo == null)
        {
            return;
        }
        Dictionary<string, double> tempWeaponPropDic2 = weaponInfo.WeaponPropDic;

        // The label shows the logged value. CompareWeaponProp hides CurrentValue only when the
        // logged and present values are equal, and never re-shows it.
        if (uiWeaponDepthInfoItem.Text_ReloadTime)
        {
            uiWeaponDepthInfoItem.Text_ReloadTime.text = reloadTim.ToString();
            CompareWeaponProp(reloadTim, double.Parse(UICommonPageData.Instance.GetPropPercent(tempWeaponPropDic2, "res", WeaponInitProp)), uiWeaponDepthInfoItem.Text_ReloadTime.transform);
        }
        if (uiWeaponDepthInfoItem.Text_CriticalProbably)
        {
            uiWeaponDepthInfoItem.Text_CriticalProbably.text = critNum + "%";
            CompareWeaponProp(critNum, double.Parse(UICommonPageData.Instance.GetPropPercent(tempWeaponPropDic2, "crit")), uiWeaponDepthInfoItem.Text_CriticalProbably.transform);
        }
        if (uiWeaponDepthInfoItem.Text_RateOfFire)
        {
            // Concatenating with an empty string yields the plain number text with no percent
            // sign.
            uiWeaponDepthInfoItem.Text_RateOfFire.text = speedNum + "";
            CompareWeaponProp(speedNum, double.Parse(UICommonPageData.Instance.GetPropPercent(tempWeaponPropDic2, "speed", WeaponInitProp)), uiWeaponDepthInfoItem.Text_RateOfFire.transform);
        }
        if (uiWeaponDepthInfoItem.Text_ClipSize)
        {
            uiWeaponDepthInfoItem.Text_ClipSize.text = clipNum.ToString();
            CompareWeaponProp(clipNum, double.Parse(UICommonPageData.Instance.GetPropPercent(tempWeaponPropDic2, "clip", WeaponInitProp)), uiWeaponDepthInfoItem.Text_ClipSize.transform);
        }
        if (uiWeaponDepthInfoItem.Text_Precision)
        {
            uiWeaponDepthInfoItem.Text_Precision.text = hitNum.ToString();
            CompareWeaponProp(hitNum, double.Parse(UICommonPageData.Instance.GetPropPercent(tempWeaponPropDic2, "hit", WeaponInitProp)), uiWeaponDepthInfoItem.Text_Precision.transform);
        }
        if (uiWeaponDepthInfoItem.Text_Penetrate)
        {
            uiWeaponDepthInfoItem.Text_Penetrate.text = perNum + "%";
            CompareWeaponProp(perNum, double.Parse(UICommonPageData.Instance.GetPropPercent(tempWeaponPropDic2, "per")), uiWeaponDepthInfoItem.Text_Penetrate.transform);
        }
        if (uiWeaponDepthInfoItem.Text_Recoil)
        {
            uiWeaponDepthInfoItem.Text_Recoil.text = strNum.ToString();
            CompareWeaponProp(strNum, double.Parse(UICommonPageData.Instance.GetPropPercent(tempWeaponPropDic2, "str", WeaponInitProp)), uiWeaponDepthInfoItem.Text_Recoil.transform);
        }
    }
    #endregion

    #region 空显示
    public override void EmptyData()
    {
        // Base labels are cleared first; after that only the eight stat texts are emptied, and
        // sliders and visibility stay as they were.
        base.EmptyData();
        if (uiWeaponDepthInfoItem.Text_Damage)
        {
            uiWeaponDepthInfoItem.Text_Damage.text = string.Empty;
        }
        if (uiWeaponDepthInfoItem.Text_ReloadTime)
        {
            uiWeaponDepthInfoItem.Text_ReloadTime.text = string.Empty;
        }
        if (uiWeaponDepthInfoItem.Text_CriticalProbably)
        {
            uiWeaponDepthInfoItem.Text_CriticalProbably.text = string.Empty;
        }
        if (uiWeaponDepthInfoItem.Text_RateOfFire)
        {
            uiWeaponDepthInfoItem.Text_RateOfFire.text = string.Empty;
        }
        if (uiWeaponDepthInfoItem.Text_ClipSize)
        {
            uiWeaponDepthInfoItem.Text_ClipSize.text = string.Empty;
        }
        if (uiWeaponDepthInfoItem.Text_Precision)
        {
            uiWeaponDepthInfoItem.Text_Precision.text = string.Empty;
        }
        if (uiWeaponDepthInfoItem.Text_Penetrate)
        {
            uiWeaponDepthInfoItem.Text_Penetrate.text = string.Empty;
        }
        if (uiWeaponDepthInfoItem.Text_Recoil)
        {
            uiWeaponDepthInfoItem.Text_Recoil.text = string.Empty;
        }
    }
    /// <summary>
    /// 根据网络Key值 取本地对应的属性值
    /// </summary>
    /// <param name="tempWeaponPropDic"></param>
    /// <param name="keyConstant"></param>
    /// <returns></returns>
    private double GetWeaponPropDicByKey(Dictionary<string, double> tempWeaponPropDic, string keyConstant)
    {
        // Missing keys yield 0. The dictionary itself must not be null, since ContainsKey is
        // called on it.
        double value = 0;
        if (tempWeaponPropDic.ContainsKey(keyConstant))
        {
            value = tempWeaponPropDic[keyConstant];
        }

        return value;
    }

    private void CompareWeaponProp(double oldComTypeProp, double currentComTypeProp, Transform showAddPropObj)
    {
        // Exact double equality. This method only hides and never shows, so a CurrentValue hidden
        // by an earlier call stays hidden until something else enables it.
        if (oldComTypeProp == currentComTypeProp)
        {
            if (showAddPropObj.FindChild("CurrentValue").gameObject)
            {
                showAddPropObj.FindChild("CurrentValue").gameObject.SetActive(false);
            }
        }
    }


    private void TestDebug()
    {
    }

    public void DontShowDate()
    {
        // Hides six stat labels but leaves damage and reload, then hides every added-value row and
        // calls the inherited DontShowNature.
        if (uiWeaponDepthInfoItem.Text_CriticalProbably)
        {
            uiWeaponDepthInfoItem.Text_CriticalProbably.gameObject.SetActive(false);
        }
        if (uiWeaponDepthInfoItem.Text_RateOfFire)
        {
            uiWeaponDepthInfoItem.Text_RateOfFire.gameObject.SetActive(false);
        }
        if (uiWeaponDepthInfoItem.Text_ClipSize)
        {
            uiWeaponDepthInfoItem.Text_ClipSize.gameObject.SetActive(false);
        }
        if (uiWeaponDepthInfoItem.Text_Precision)
        {
            uiWeaponDepthInfoItem.Text_Precision.gameObject.SetActive(false);
        }
        if (uiWeaponDepthInfoItem.Text_Penetrate)
        {
            uiWeaponDepthInfoItem.Text_Penetrate.gameObject.SetActive(false);
        }
        if (uiWeaponDepthInfoItem.Text_Recoil)
        {
            uiWeaponDepthInfoItem.Text_Recoil.gameObject.SetActive(false);
        }
        for (int i = 0; i < AddPropValueList.Count; i++)
        {
            AddPropValueList[i].gameObject.SetActive(false);
        }
        DontShowNature();
    }
    #endregion
    /// <summary>
    /// 配合级战力变化
    /// </summary>
    /// <param name="weaponproper"></param>
    public void UpdataToUpStar(PlayerWeaponModel weaponproper)
    {
        // Next-quality preview: the model is stored, the base runs for Quality + 1, and the stats
        // for that quality are shown on all labels except damage.
        this.playerWeaponModel = weaponproper;
        if (playerWeaponModel == null)
        {
            return;
        }

        //计算属性 质量升星影响上一级
        base.UpdateDataToChooseStarLevel(weaponproper, (int)weaponproper.Quality + 1);
        // The quality is cast to int and incremented, e.g. quality 2 previews quality 3, and the
        // same value goes to the base call and to this lookup.
        Dictionary<string, double> weaponProDic = PlayerWeaponBll.GetWeaonUpgradeColorLevelAfterWeaponProp(weaponproper.PlayerWeaponId, (int)weaponproper.Quality + 1);
        // Same parse rule as the other previews: GetPropPercent must return numeric text or
        // double.Parse throws.
        double reloadTim = double.Parse(UICommonPageData.Instance.GetPropPercent(weaponProDic, "res", WeaponPropInitVal));

        double critNum = double.Parse(UICommonPageData.Instance.GetPropPercent(weaponProDic, "crit"));

        double speedNum = double.Parse(UICommonPageData.Instance.GetPropPercent(weaponProDic, "speed", WeaponPropInitVal));

        double clipNum = double.Parse(UICommonPageData.Instance.GetPropPercent(weaponProDic, "clip", WeaponPropInitVal));

        
        double hitNum = double.Parse(UICommonPageData.Instance.GetPropPercent(weaponProDic, "hit", WeaponPropInitVal));

        
        double perNum = double.Parse(UICommonPageData.Instance.GetPropPercent(weaponProDic, "per"));

        double strNum = double.Parse(UICommonPageData.Instance.GetPropPercent(weaponProDic, "str", WeaponPropInitVal));

        // Reload, crit, precision, penetration and recoil are always made visible here, unlike the
        // level preview, which hides most of them.
        if (uiWeaponDepthInfoItem.Text_ReloadTime)
        {
            uiWeaponDepthInfoItem.Text_ReloadTime.gameObject.SetActive(true);
            uiWeaponDepthInfoItem.Text_ReloadTime.text = reloadTim.ToString();

        }
        if (uiWeaponDepthInfoItem.Text_CriticalProbably)
        {
            uiWeaponDepthInfoItem.Text_CriticalProbably.gameObject.SetActive(true);
            uiWeaponDepthInfoItem.Text_CriticalProbably.text = critNum.ToString() + "%";
        }
        //隐藏射速 隐藏弹匣 只是隐藏了界面显示 并不代表不影响战力计算
        if (WeaponPropInitVal.ContainsKey("bulletbasenum"))
        {
            // A "bulletbasenum" of exactly 1 hides fire rate and clip, though their text is still
            // written. Any other value shows them, and when the key is absent neither label's text
            // nor visibility changes.
            if (WeaponPropInitVal["bulletbasenum"] == 1)
            {
                if (uiWeaponDepthInfoItem.Text_RateOfFire)
                {
                    uiWeaponDepthInfoItem.Text_RateOfFire.gameObject.SetActive(false);
                    uiWeaponDepthInfoItem.Text_RateOfFire.text = speedNum.ToString();
                }
                if (uiWeaponDepthInfoItem.Text_ClipSize)
                {
                    uiWeaponDepthInfoItem.Text_ClipSize.gameObject.SetActive(false);
                    uiWeaponDepthInfoItem.Text_ClipSize.text = clipNum.ToString();
                }
            }
            else
            {
                if (uiWeaponDepthInfoItem.Text_RateOfFire)
                {
                    uiWeaponDepthInfoItem.Text_RateOfFire.gameObject.SetActive(true);
                    uiWeaponDepthInfoItem.Text_RateOfFire.text = speedNum.ToString();
                }
                if (uiWeaponDepthInfoItem.Text_ClipSize)
                {
                    uiWeaponDepthInfoItem.Text_ClipSize.gameObject.SetActive(true);
                    uiWeaponDepthInfoItem.Text_ClipSize.text = clipNum.ToString();
                }
            }
        }
        if (uiWeaponDepthInfoItem.Text_Precision)
        {
            uiWeaponDepthInfoItem.Text_Precision.gameObject.SetActive(true);
            uiWeaponDepthInfoItem.Text_Precision.text = hitNum.ToString();
        }
        if (uiWeaponDepthInfoItem.Text_Penetrate)
        {
            uiWeaponDepthInfoItem.Text_Penetrate.gameObject.SetActive(true);
            uiWeaponDepthInfoItem.Text_Penetrate.text = perNum.ToString() + "%";
        }
        if (uiWeaponDepthInfoItem.Text_Recoil)
        {
            uiWeaponDepthInfoItem.Text_Recoil.gameObject.SetActive(true);
            uiWeaponDepthInfoItem.Text_Recoil.text = strNum.ToString();
        }
    }
    #endregion
}
