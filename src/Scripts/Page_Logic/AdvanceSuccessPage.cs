/*
 * Fills a result page after a weapon or mercenary event, choosing which sub-panels to show from
 * CommonToolPageManager.Instance.ThisUpgradeSuccessType. SetPageActive plays a sound and calls
 * InitData. InitData first hides every result panel, then picks a branch; each branch reads the
 * target id from UICommonPageData, loads it into one of the basic-info items and switches its own
 * panels on. Only the weapon-advance branch calls ShowData, which loads stat dictionaries for the
 * current and next quality and writes them into the uiAdvanceSuccessItem texts. OnLoad must run
 * before InitData, because InitData uses the info items that OnLoad caches.
 */
using MelvaLio.Bll;
using MelvaLio.Model;
using MelvaLio.Game.DataAnalytics;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AdvanceSuccessPageControl : BasicPageControl
{
    /// <summary>
    /// Stat text fields written only by ShowData; since the nested class is Serializable, they are
    /// wired up in the Unity inspector.
    /// </summary>
    public uiAdvanceSuccessItem uiAdvanceSuccessitem;
    [Serializable]
    public class uiAdvanceSuccessItem
    {
        /// <summary>
        /// Current-value texts, filled from the Advance dictionary; the Add* fields below are
        /// filled from AddAdvance.
        /// </summary>
        public Text Damage;
        public Text ReloadTime;
        public Text Crit;
        public Text AtkSpeed;

        public Text Clip;
        public Text Hit;
        public Text Per;
        public Text Str;

        //提示信息
        public Text AddDamage;
        public Text AddReloadTime;
        public Text AddCrit;
        public Text AddAtkSpeed;

        public Text AddClip;
        public Text AddHit;
        public Text AddPer;
        public Text AddStr;
    }
    /// <summary>
    /// Panel objects and particle list that InitData switches per result type; every use is
    /// null-checked, so any of them may be left unassigned.
    /// </summary>
    public UIAdvanceSuccessPageControl uiAdvanceSuccessPageControl;
    [Serializable]
    public class UIAdvanceSuccessPageControl
    {
        //标题
        public Text Text_PageName;

        //第一行文字
        public Text Text_MainTips;

        //第二行文字
        public GameObject Obj_CommonTips;

        //武器基础信息
        public GameObject Obj_Weapon;

        //佣兵基础信息
        public GameObject Obj_Mercenary;

        //商店武器展示
        public GameObject Obj_ShopWeapon;

        //单独显示武器界面
        public GameObject Obj_ShowWeaponPage;

        //单独显示佣兵界面
        public GameObject Obj_ShowMercenaryPage;

        //佣兵升级提示界面
        public GameObject Obj_MercenaryUpgrade;

        //武器升级提示界面
        public GameObject Obj_WeaponUpgrade;

        //合成武器界面
        public GameObject Obj_ComBine;

        //获得新佣兵界面
        public GameObject Obj_GetNewMercenary;

        //获得新武器界面
        public GameObject Obj_GetNewWeapon;

        /// <summary>
        /// Particle effects indexed by weapon quality: Green uses index 0, BULE 1, PURPLE 2, ORANGE
        /// 3, RED 4; a shorter list just skips the missing ones.
        /// </summary>
        public List<GameObject> AdvanceParticleList = new List<GameObject>();
    }
    //展示武器基础信息的Item
    public WeaponBasicInfoItem GetWeaponBasicInfo;

    /// <summary>
    /// Cached in OnLoad from this GameObject; used by the weapon-advance branch.
    /// </summary>
    private WeaponBasicInfoItem weaponBasicInfoItem;
    /// <summary>
    /// Cached in OnLoad from this GameObject; used by both mercenary branches.
    /// </summary>
    private MercenaryBasicInfoItem mercenaryBasicInfoItem;
    /// <summary>
    /// GetComponentInChildren checks this GameObject before its children, so if this object has its
    /// own WeaponBasicInfoItem, this is the same component as weaponBasicInfoItem.
    /// </summary>
    private WeaponBasicInfoItem CombinBasicInfoItem;
    /// <summary>
    /// Switched on at the start of every InitData; only the weapon-advance branch switches it off
    /// again.
    /// </summary>
    public GameObject Effect;
    /// <summary>
    /// Set by ShowData from the focused weapon id; read only inside ShowData.
    /// </summary>
    private PlayerWeaponModel playerwWeaponMode;
    //当前装备和升级到的装备
    Dictionary<string, double> Advance = new Dictionary<string, double>();
    /// <summary>
    /// Stats at the next quality, or the same dictionary object as Advance when the weapon is at
    /// its quality cap.
    /// </summary>
    Dictionary<string, double> AddAdvance = new Dictionary<string, double>();

    /// <summary>
    /// Caches the info items before the base load; InitData uses these references without null
    /// checks.
    /// </summary>
    public override void OnLoad()
    {
        weaponBasicInfoItem = transform.GetComponent<WeaponBasicInfoItem>();
        mercenaryBasicInfoItem = transform.GetComponent<MercenaryBasicInfoItem>();
        CombinBasicInfoItem = transform.GetComponentInChildren<WeaponBasicInfoItem>();
        base.OnLoad();
    }
    /// <summary>
    /// Covers the case where Start runs before the page has been loaded, so the cached items exist
    /// before use.
    /// </summary>
    void Start()
    {
        if (!Loaded)
        {
            OnLoad();
        }
    }
    /// <summary>
    /// The data is filled before base activation, so the page shows the new values when it appears.
    /// </summary>
    public override void SetPageActive()
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Gun");
        InitData();
        base.SetPageActive();
    }
    /// <summary>
    /// Hides the two standalone show pages on close, so the next InitData branch starts from a
    /// hidden state.
    /// </summary>
    public override void SetPageDeactive()
    {
        if (uiAdvanceSuccessPageControl.Obj_ShowWeaponPage)
        {
            uiAdvanceSuccessPageControl.Obj_ShowWeaponPage.SetActive(false);
        }
        if (uiAdvanceSuccessPageControl.Obj_ShowMercenaryPage)
        {
            uiAdvanceSuccessPageControl.Obj_ShowMercenaryPage.SetActive(false);
        }
        base.SetPageDeactive();
    }
    /// <summary>
    /// 初始化界面
    /// </summary>
    private void InitData()
    {
        // Reset step: clears the title and hides every result panel, so whatever the previous
        // opening of the page showed does not carry over.
        if (uiAdvanceSuccessPageControl.Text_PageName)
        {
            uiAdvanceSuccessPageControl.Text_PageName.text = string.Empty;
        }
        if (uiAdvanceSuccessPageControl.Obj_ComBine)
        {
            uiAdvanceSuccessPageControl.Obj_ComBine.SetActive(false);
        }
        if (uiAdvanceSuccessPageControl.Obj_WeaponUpgrade)
        {
            uiAdvanceSuccessPageControl.Obj_WeaponUpgrade.SetActive(false);
        }
        if (uiAdvanceSuccessPageControl.Obj_MercenaryUpgrade)
        {
            uiAdvanceSuccessPageControl.Obj_MercenaryUpgrade.SetActive(false);
        }
        if (uiAdvanceSuccessPageControl.Obj_GetNewMercenary)
        {
            uiAdvanceSuccessPageControl.Obj_GetNewMercenary.SetActive(false);
        }
        if (uiAdvanceSuccessPageControl.Obj_GetNewWeapon)
        {
            uiAdvanceSuccessPageControl.Obj_GetNewWeapon.SetActive(false);
        }
        if (Effect)
        {
            Effect.SetActive(true);
        }
        // A type with no case here leaves the page in the reset state, with only Effect visible.
        switch (CommonToolPageManager.Instance.ThisUpgradeSuccessType)
        {
            case CommonToolPageManager.UpgradeSuccessType.WeaponGetNew:
                // Uses the static NewWeaponnewId and the inspector-assigned GetWeaponBasicInfo
                // item, not the focused weapon id or the cached items.
                long WeaponGetNewId = UICommonPageData.NewWeaponnewId;
                GetWeaponBasicInfo.UpdateData(WeaponGetNewId);
                if (uiAdvanceSuccessPageControl.Obj_GetNewWeapon)
                {
                    uiAdvanceSuccessPageControl.Obj_GetNewWeapon.SetActive(true);
                }
                if (uiAdvanceSuccessPageControl.Obj_CommonTips)
                {
                    uiAdvanceSuccessPageControl.Obj_CommonTips.SetActive(false);
                }
                if (uiAdvanceSuccessPageControl.Obj_Weapon)
                {
                    uiAdvanceSuccessPageControl.Obj_Weapon.SetActive(false);
                }
                if (uiAdvanceSuccessPageControl.Obj_ShopWeapon)
                {
                    uiAdvanceSuccessPageControl.Obj_ShopWeapon.SetActive(true);
                }
                if (uiAdvanceSuccessPageControl.Obj_ShowWeaponPage)
                {
                    uiAdvanceSuccessPageControl.Obj_ShowWeaponPage.SetActive(true);
                }
                if (uiAdvanceSuccessPageControl.Obj_ShowMercenaryPage)
                {
                    uiAdvanceSuccessPageControl.Obj_ShowMercenaryPage.SetActive(false);
                }
                if (uiAdvanceSuccessPageControl.Obj_Mercenary)
                {
                    uiAdvanceSuccessPageControl.Obj_Mercenary.SetActive(false);
                }
                break;
            case CommonToolPageManager.UpgradeSuccessType.WeaponAdvance:
                // Same focused id that ShowData reads later in this branch.
                long advanceWeaponID = UICommonPageData.Instance.OnfocusWeapon_Id;
                weaponBasicInfoItem.UpdateData(advanceWeaponID);
                weaponBasicInfoItem.MoveInCenter();

                PlayerWeaponModel MODEL = PlayerWeaponBll.GetPlayerWeaponInfo(advanceWeaponID);
                // With no player weapon found, the method returns early: the particles and Effect
                // keep the state set above, and no weapon panel is shown.
                if (MODEL == null)
                    return;

                // Level cap for the weapon's star level and current quality, shown in the main tip
                // below.
                int weaponLevelLimit = PlayerWeaponBll.GetWeaponColorLevelMapLevelLimit(MODEL.WeaonBaseInfo.StarLevel, (int)MODEL.Quality);
                // Clears the level text that UpdateData just filled on the centred item.
                weaponBasicInfoItem.uiWeaponBasicInfoItem.Text_Level.text = string.Empty;


                //颜色特效，先隐藏所有，再显示指定颜色，因为下一个等级可能达不到
                for (int i = 0; i < uiAdvanceSuccessPageControl.AdvanceParticleList.Count; i++)
                {
                    uiAdvanceSuccessPageControl.AdvanceParticleList[i].SetActive(false);
                }
                // Every particle was hidden above, so at most one is now visible; Unknow and White
                // show none.
                switch (MODEL.Quality)
                {
                    case QualityEnum.Unknow:
                        break;
                    case QualityEnum.White:
                        break;
                    case QualityEnum.Green:
                        if (uiAdvanceSuccessPageControl.AdvanceParticleList.Count > 0)
                        {
                            uiAdvanceSuccessPageControl.AdvanceParticleList[0].SetActive(true);
                        }
                        break;
                    case QualityEnum.BULE:
                        if (uiAdvanceSuccessPageControl.AdvanceParticleList.Count > 1)
                        {
                            uiAdvanceSuccessPageControl.AdvanceParticleList[1].SetActive(true);
                        }
                        break;
                    case QualityEnum.PURPLE:
                        if (uiAdvanceSuccessPageControl.AdvanceParticleList.Count > 2)
                        {
                            uiAdvanceSuccessPageControl.AdvanceParticleList[2].SetActive(true);
                        }

                        break;
                    case QualityEnum.ORANGE:
                        if (uiAdvanceSuccessPageControl.AdvanceParticleList.Count > 3)
                        {
                            uiAdvanceSuccessPageControl.AdvanceParticleList[3].SetActive(true);
                        }
                        break;
                    case QualityEnum.RED:
                        if (uiAdvanceSuccessPageControl.AdvanceParticleList.Count > 4)
                        {
                            uiAdvanceSuccessPageControl.AdvanceParticleList[4].SetActive(true);
                        }
                        break;
                    default:
                        break;
                }

                if (uiAdvanceSuccessPageControl.Text_PageName)
                {
                    uiAdvanceSuccessPageControl.Text_PageName.text = string.Empty;
                }
                if (uiAdvanceSuccessPageControl.Obj_WeaponUpgrade)
                {
                    uiAdvanceSuccessPageControl.Obj_WeaponUpgrade.SetActive(true);
                }
                if (uiAdvanceSuccessPageControl.Text_MainTips)
                {
                    // For example, a limit of 40 produces "新开启:武器等级上限升至40级".
                    uiAdvanceSuccessPageControl.Text_MainTips.text = string.Format("新开启:武器等级上限升至{0}级", weaponLevelLimit);
                }
                if (uiAdvanceSuccessPageControl.Obj_CommonTips)
                {
                    uiAdvanceSuccessPageControl.Obj_CommonTips.SetActive(true);
                }
                // Fills the stat texts before the remaining panels are switched.
                ShowData();
                if (uiAdvanceSuccessPageControl.Obj_ShopWeapon)
                {
                    uiAdvanceSuccessPageControl.Obj_ShopWeapon.SetActive(false);
                }
                if (uiAdvanceSuccessPageControl.Obj_ShowWeaponPage)
                {
                    uiAdvanceSuccessPageControl.Obj_ShowWeaponPage.SetActive(false);
                }
                if (uiAdvanceSuccessPageControl.Obj_ShowMercenaryPage)
                {
                    uiAdvanceSuccessPageControl.Obj_ShowMercenaryPage.SetActive(false);
                }
                if (uiAdvanceSuccessPageControl.Obj_Weapon)
                {
                    uiAdvanceSuccessPageControl.Obj_Weapon.SetActive(true);
                }
                if (uiAdvanceSuccessPageControl.Obj_Mercenary)
                {
                    uiAdvanceSuccessPageControl.Obj_Mercenary.SetActive(false);
                }
                // The only branch that hides Effect after InitData switched it on.
                if (Effect)
                {
                    Effect.SetActive(false);
                }
                break;
            case CommonToolPageManager.UpgradeSuccessType.WeaponCombining:
                // Uses the focused weapon id and the child item, then shows the combine and shop
                // panels.
                long createWeaponid = UICommonPageData.Instance.OnfocusWeapon_Id;
                CombinBasicInfoItem.UpdateData(createWeaponid);
                CombinBasicInfoItem.MoveInCenter();
                if (uiAdvanceSuccessPageControl.Text_PageName)
                {
                    uiAdvanceSuccessPageControl.Text_PageName.text = string.Empty;
                }
                if (uiAdvanceSuccessPageControl.Obj_ComBine)
                {
                    uiAdvanceSuccessPageControl.Obj_ComBine.SetActive(true);
                }
                if (uiAdvanceSuccessPageControl.Obj_CommonTips)
                {
                    uiAdvanceSuccessPageControl.Obj_CommonTips.SetActive(false);
                }
                if (uiAdvanceSuccessPageControl.Obj_Weapon)
                {
                    uiAdvanceSuccessPageControl.Obj_Weapon.SetActive(false);
                }
                if (uiAdvanceSuccessPageControl.Obj_ShopWeapon)
                {
                    uiAdvanceSuccessPageControl.Obj_ShopWeapon.SetActive(true);
                }
                if (uiAdvanceSuccessPageControl.Obj_ShowWeaponPage)
                {
                    uiAdvanceSuccessPageControl.Obj_ShowWeaponPage.SetActive(true);
                }
                if (uiAdvanceSuccessPageControl.Obj_ShowMercenaryPage)
                {
                    uiAdvanceSuccessPageControl.Obj_ShowMercenaryPage.SetActive(false);
                }
                if (uiAdvanceSuccessPageControl.Obj_Mercenary)
                {
                    uiAdvanceSuccessPageControl.Obj_Mercenary.SetActive(false);
                }
                break;
            case CommonToolPageManager.UpgradeSuccessType.MercenaryGetNew:
                // Reads the static NewMercenaryId, not the compare id that the advance branch
                // uses.
                long MercenaryNewId = UICommonPageData.NewMercenaryId;


                mercenaryBasicInfoItem.UpdateData(MercenaryNewId);

                mercenaryBasicInfoItem.MoveInCenter();

                if (uiAdvanceSuccessPageControl.Obj_GetNewMercenary)
                {
                    uiAdvanceSuccessPageControl.Obj_GetNewMercenary.SetActive(true);
                }
                if (uiAdvanceSuccessPageControl.Obj_CommonTips)
                {
                    uiAdvanceSuccessPageControl.Obj_CommonTips.SetActive(false);
                }
                if (uiAdvanceSuccessPageControl.Obj_ShopWeapon)
                {
                    uiAdvanceSuccessPageControl.Obj_ShopWeapon.SetActive(false);
                }
                if (uiAdvanceSuccessPageControl.Obj_Weapon)
                {
                    uiAdvanceSuccessPageControl.Obj_Weapon.SetActive(false);
                }
                if (uiAdvanceSuccessPageControl.Obj_ShowWeaponPage)
                {
                    uiAdvanceSuccessPageControl.Obj_ShowWeaponPage.SetActive(false);
                }
                if (uiAdvanceSuccessPageControl.Obj_ShowMercenaryPage)
                {
                    uiAdvanceSuccessPageControl.Obj_ShowMercenaryPage.SetActive(true);
                }
                if (uiAdvanceSuccessPageControl.Obj_Mercenary)
                {
                    uiAdvanceSuccessPageControl.Obj_Mercenary.SetActive(true);
                }
                break;
            case CommonToolPageManager.UpgradeSuccessType.MercenaryAdvance:
                long currentCompare_EmployeeId = UICommonPageData.Instance.CurrentCompare_EmployeeId;
                // Result is used two steps later without a null check.
                PlayerEmployeeModel playerEmployeeModel = PlayerEmployeeBll.GetPlayerEmployeeInfo(currentCompare_EmployeeId);

                mercenaryBasicInfoItem.UpdateData(currentCompare_EmployeeId);
                mercenaryBasicInfoItem.MoveInCenter();
                mercenaryBasicInfoItem.uiMercenaryBasicInfoItem.Text_Level.text = string.Empty;

                // Looks up the level entry for the mercenary's current star level.
                EmployeeLevelMapStarModel employeeLevelMapStarModel = EmployeeLevelMapStarBll.Instance.GetEmployeeLevelMapStarModel(playerEmployeeModel.CurrentStarLevel);
                // The shown cap is that entry's Level plus one; for example, Level 30 gives 31.
                int nextLevelLimit = (int)employeeLevelMapStarModel.Level + 1;


                if (uiAdvanceSuccessPageControl.Text_PageName)
                {
                    uiAdvanceSuccessPageControl.Text_PageName.text = string.Empty;
                }
                if (uiAdvanceSuccessPageControl.Obj_MercenaryUpgrade)
                {
                    uiAdvanceSuccessPageControl.Obj_MercenaryUpgrade.SetActive(true);
                }
                if (uiAdvanceSuccessPageControl.Text_MainTips)
                {
                    // For example, a cap of 31 produces "新开启：佣兵等级上限升至 31 级".
                    uiAdvanceSuccessPageControl.Text_MainTips.text = "新开启：佣兵等级上限升至 " + nextLevelLimit + " 级";
                }
                if (uiAdvanceSuccessPageControl.Obj_CommonTips)
                {
                    uiAdvanceSuccessPageControl.Obj_CommonTips.SetActive(true);
                }
                if (uiAdvanceSuccessPageControl.Obj_ShopWeapon)
                {
                    uiAdvanceSuccessPageControl.Obj_ShopWeapon.SetActive(false);
                }
                if (uiAdvanceSuccessPageControl.Obj_Weapon)
                {
                    uiAdvanceSuccessPageControl.Obj_Weapon.SetActive(false);
                }
                if (uiAdvanceSuccessPageControl.Obj_ShowWeaponPage)
                {
                    uiAdvanceSuccessPageControl.Obj_ShowWeaponPage.SetActive(false);
                }
                if (uiAdvanceSuccessPageControl.Obj_ShowMercenaryPage)
                {
                    uiAdvanceSuccessPageControl.Obj_ShowMercenaryPage.SetActive(true);
                }
                if (uiAdvanceSuccessPageControl.Obj_Mercenary)
                {
                    uiAdvanceSuccessPageControl.Obj_Mercenary.SetActive(true);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Button handler; closes the page by its page name through the shared page manager.
    /// </summary>
    public void OnClick_CloseItself()
    {
        CommonToolPageManager.Instance.CloseCurrentPage("AdvanceSuccessPage");
    }

    /// <summary>
    /// Fills current and next stat texts for the focused weapon. theDic holds base values, passed
    /// to GetPropPercent for most stats; crit and per are read without it and get a "%" suffix.
    /// Advance uses index Quality - 1, so a weapon at Quality 3 reads index 2.
    /// </summary>
    public void ShowData()
    {
        long weaponiId = UICommonPageData.Instance.OnfocusWeapon_Id;

        // No null check here; InitData only calls this after its own lookup of the same id
        // succeeded.
        playerwWeaponMode = PlayerWeaponBll.GetPlayerWeaponInfo(weaponiId);
        //当前属性
        Dictionary<string, double> theDic = WeaponTypePropInitValBll.Instance.GetWeaponPropInitValDic(playerwWeaponMode.WeaponId);
        //增加之后的属性
        Advance = PlayerWeaponBll.GetWeaonUpgradeColorLevelAfterWeaponProp(weaponiId, (int)playerwWeaponMode.Quality - 1);

        //下一个属性
        if ((int)playerwWeaponMode.Quality < playerwWeaponMode.WeaonBaseInfo.ColorLevelLimit)
        {
            // Below the cap, the next stats use index Quality. For example, Quality 3 with
            // ColorLevelLimit 5 reads index 3, while Advance reads index 2.
            AddAdvance = PlayerWeaponBll.GetWeaonUpgradeColorLevelAfterWeaponProp(weaponiId, (int)playerwWeaponMode.Quality);
        }
        else
        {
            // At the cap, both names point to the same dictionary, so every comparison below is
            // equal and all the Add* texts are hidden.
            AddAdvance = Advance;
        }

        if (uiAdvanceSuccessitem.Damage)
        {
            // Each current text shows the GetPropPercent string as returned, with no extra
            // formatting.
            uiAdvanceSuccessitem.Damage.text = string.Format("{0}", UICommonPageData.Instance.GetPropPercent(Advance, "atk", theDic));

        }

        if (uiAdvanceSuccessitem.ReloadTime)
        {
            uiAdvanceSuccessitem.ReloadTime.text = string.Format("{0}", UICommonPageData.Instance.GetPropPercent(Advance, "res", theDic));
        }


        if (uiAdvanceSuccessitem.Crit)
        {
            uiAdvanceSuccessitem.Crit.text = string.Format("{0}%", UICommonPageData.Instance.GetPropPercent(Advance, "crit"));
        }

        if (uiAdvanceSuccessitem.AtkSpeed)
        {
            uiAdvanceSuccessitem.AtkSpeed.text = string.Format("{0}", UICommonPageData.Instance.GetPropPercent(Advance, "speed", theDic));
        }

        if (uiAdvanceSuccessitem.Clip)
        {
            uiAdvanceSuccessitem.Clip.text = string.Format("{0}", UICommonPageData.Instance.GetPropPercent(Advance, "clip", theDic));
        }
        if (uiAdvanceSuccessitem.Hit)
        {
            uiAdvanceSuccessitem.Hit.text = string.Format("{0}", UICommonPageData.Instance.GetPropPercent(Advance, "hit", theDic));
        }
        if (uiAdvanceSuccessitem.Per)
        {
            uiAdvanceSuccessitem.Per.text = string.Format("{0}%", UICommonPageData.Instance.GetPropPercent(Advance, "per"));

        }
        if (uiAdvanceSuccessitem.Str)
        {
            uiAdvanceSuccessitem.Str.text = string.Format("{0}", UICommonPageData.Instance.GetPropPercent(Advance, "str", theDic));
        }
        if (uiAdvanceSuccessitem.AddDamage)
        {
            uiAdvanceSuccessitem.AddDamage.text = string.Format("{0}", UICommonPageData.Instance.GetPropPercent(AddAdvance, "atk", theDic));
            // Both strings are parsed back to numbers for comparison. The Add text is shown only
            // when the next value differs; double.Parse throws if the string is not a number in
            // the current culture.
            uiAdvanceSuccessitem.AddDamage.gameObject.SetActive(ComparePropValue(double.Parse(UICommonPageData.Instance.GetPropPercent(Advance, "atk", theDic)), double.Parse(UICommonPageData.Instance.GetPropPercent(AddAdvance, "atk", theDic))));
        }

        if (uiAdvanceSuccessitem.AddReloadTime)
        {
            uiAdvanceSuccessitem.AddReloadTime.text = string.Format("{0}", UICommonPageData.Instance.GetPropPercent(AddAdvance, "res", theDic));
            // The reload-time Add text gets its value but is always hidden, whatever the
            // comparison gives.
            uiAdvanceSuccessitem.AddReloadTime.gameObject.SetActive(false);

        }


        if (uiAdvanceSuccessitem.AddCrit)
        {
            uiAdvanceSuccessitem.AddCrit.text = string.Format("{0}%", UICommonPageData.Instance.GetPropPercent(AddAdvance, "crit"));
            // Crit and per are read without theDic both when shown and when compared, matching
            // their current-value texts.
            uiAdvanceSuccessitem.AddCrit.gameObject.SetActive(ComparePropValue(double.Parse(UICommonPageData.Instance.GetPropPercent(Advance, "crit")), double.Parse(UICommonPageData.Instance.GetPropPercent(AddAdvance, "crit"))));
        }

        if (uiAdvanceSuccessitem.AddAtkSpeed)
        {
            uiAdvanceSuccessitem.AddAtkSpeed.text = string.Format("{0}", UICommonPageData.Instance.GetPropPercent(AddAdvance, "speed", theDic));
            uiAdvanceSuccessitem.AddAtkSpeed.gameObject.SetActive(ComparePropValue(double.Parse(UICommonPageData.Instance.GetPropPercent(Advance, "speed", theDic)), double.Parse(UICommonPageData.Instance.GetPropPercent(AddAdvance, "speed", theDic))));

        }

        if (uiAdvanceSuccessitem.AddClip)
        {
            uiAdvanceSuccessitem.AddClip.text = string.Format("{0}", UICommonPageData.Instance.GetPropPercent(AddAdvance, "clip", theDic));
            uiAdvanceSuccessitem.AddClip.gameObject.SetActive(ComparePropValue(double.Parse(UICommonPageData.Instance.GetPropPercent(Advance, "clip", theDic)), double.Parse(UICommonPageData.Instance.GetPropPercent(AddAdvance, "clip", theDic))));
        }

        if (uiAdvanceSuccessitem.AddHit)
        {
            uiAdvanceSuccessitem.AddHit.text = string.Format("{0}", UICommonPageData.Instance.GetPropPercent(AddAdvance, "hit", theDic));
            uiAdvanceSuccessitem.AddHit.gameObject.SetActive(ComparePropValue(double.Parse(UICommonPageData.Instance.GetPropPercent(Advance, "hit", theDic)), double.Parse(UICommonPageData.Instance.GetPropPercent(AddAdvance, "hit", theDic))));
        }

        if (uiAdvanceSuccessitem.AddPer)
        {
            uiAdvanceSuccessitem.AddPer.text = string.Format("{0}%", UICommonPageData.Instance.GetPropPercent(AddAdvance, "per"));
            uiAdvanceSuccessitem.AddPer.gameObject.SetActive(ComparePropValue(double.Parse(UICommonPageData.Instance.GetPropPercent(Advance, "per")), double.Parse(UICommonPageData.Instance.GetPropPercent(AddAdvance, "per"))));

        }

        if (uiAdvanceSuccessitem.AddStr)
        {
            uiAdvanceSuccessitem.AddStr.text = string.Format("{0}", UICommonPageData.Instance.GetPropPercent(AddAdvance, "str", theDic));
            uiAdvanceSuccessitem.AddStr.gameObject.SetActive(ComparePropValue(double.Parse(UICommonPageData.Instance.GetPropPercent(Advance, "str", theDic)), double.Parse(UICommonPageData.Instance.GetPropPercent(AddAdvance, "str", theDic))));
        }
    }
    /// <summary>
    /// Exact double equality: returns true only when the two parsed values differ, which controls
    /// whether an Add text is shown.
    /// </summary>
    private bool ComparePropValue(double CurrentProp, double AddProp)
    {
        if (CurrentProp == AddProp)
        {
            return false;
        }
        return true;
    }
}
