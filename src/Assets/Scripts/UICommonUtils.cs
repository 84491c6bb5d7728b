/*
 * Static helpers that turn game data into things the Unity UI can show: quality tiers, colour
 * levels, star levels, weapon and mercenary types, currency types and server status become Color
 * values, rich-text colour tags, Chinese labels or sprites. Most sprite lookups go through
 * LoadSprite, which loads a prefab under Resources/Sprite and takes the sprite from its
 * SpriteRenderer, or returns null if the prefab is absent. The quality and colour-level mappings
 * share one grouping: levels 4–6 form one tier and levels 7–9 form another. The time helpers
 * measure a DateTime against DateTime.Now. ShowReward and Onclick_DropGoodsInfo first write state
 * into the UICommonPageData singleton and then open a page through CommonToolPageManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System;
using MelvaLio.Bll;
using UnityEngine.UI;
using MelvaLio.Model;
using System.Collections.Generic;
using MelvaLio.InGame.Data;
using MelvaLio.Commom;


public static class UICommonUtils {
    /// <summary>
    /// Five is the same split point that the star-level methods below hard-code: a star level above
    /// 5 moves to the second icon set.
    /// </summary>
    public const int StarLevelStep = 5;
    /// <summary>
    /// Six ascending thresholds are paired with the seven names in JunxianName, so the name array
    /// holds one entry more than there are thresholds.
    /// </summary>
    static int[] JunxianRang = new int[] { 501, 5001, 15001, 35001, 60001, 90001 };
    static string[] JunxianName = new string[] { "新兵", "士兵", "士官", "尉官", "校官", "将军", "元帅" };

    /// <summary>
    /// Four ascending thresholds are paired with the five names in DuanweiName, so again there is
    /// one more name than there are thresholds.
    /// </summary>
    static int[] DuanweiRang = new int[] { 1001, 3501, 7001, 10001 };
    static string[] DuanweiName = new string[] { "青铜", "白银", "黄金", "白金", "钻石" };



    public static Color GetColorByQuality(int quality)
    {
        // The result starts as opaque white, so quality 0, negative values and values above 10 all
        // fall through to white.
        var result = new Color(1, 1, 1, 1);
        // Qualities 4–6 share purple and 7–9 share orange; for example, quality 8 returns (1,
        // 0.27, 0, 1).
        switch (quality)
        {
            case 1:
                result = new Color(1, 1, 1, 1);//白
                break;
            case 2:
                result = new Color(0.16f, 1, 0, 1);//绿
                break;
            case 3:
                result = new Color(0, 0.38f, 1, 1);//蓝
                break;
            case 4:
            case 5:
            case 6:
                result = new Color(0.9f, 0, 1, 1);//紫
                break;
            case 7:
            case 8:
            case 9:
                result = new Color(1, 0.27f, 0, 1);//澄
                break;
            case 10:
                result = new Color(1, 0, 0, 1);//红
                break;
        }

        return result;
    }

    public static string GetNameByType(MaterialsTypeEnum type)
    {
        // Any MaterialsTypeEnum value that is not listed here leaves the switch and gets the
        // generic "未知物品" label.
        switch (type)
        {
            case MaterialsTypeEnum.Weapon:
                return "武器";

            case MaterialsTypeEnum.DefendComponen:
                return "防具部件";
            case MaterialsTypeEnum.Employee:
                return "佣兵";
            case MaterialsTypeEnum.Consumption:
                return "消耗品";
            case MaterialsTypeEnum.WeaponComponent:
                return "武器组件";
            case MaterialsTypeEnum.WeaponFragment:
                return "武器碎片";
            case MaterialsTypeEnum.Experience:
                return "经验值";
            case MaterialsTypeEnum.Battery:
                return "体力";
            case MaterialsTypeEnum.Currency:
                return "货币";
            case MaterialsTypeEnum.Buffer:
                return "正面状态";
            default:
                break;
        }

        return "未知物品";
    }

    public static Color GetColorByStarNum(int starNum)
    {
        // Star counts outside 1–10 keep Color.white. Counts 3–5 share one blue and 6–10 share one
        // purple.
        var result = Color.white;
        switch (starNum)
        {
            case 1:
                result = new Color(0.627f, 0.627f, 0.627f, 1);
                break;
            case 2:
                result = new Color(0.53f, 0.78f, 0.54f, 1);
                break;
            case 3:
            case 4:
            case 5:
                result = new Color(0.44f, 0.7f, 0.84f, 1);
                break;
            case 6:
            case 7:
            case 8:
            case 9:
            case 10:
                result = new Color(0.9f, 0, 1, 1);
                break;
        }

        return result;
    }

    public static string GetColorLevelName(PlayerWeaponModel weapon, int colorlevel)
    {

        // Levels 1–10 wrap the weapon's base name and its PlayerWeaponBll level name in a
        // rich-text colour tag, e.g. level 5 gives "<color=#ce01d6>Name(x)</color>". Any other
        // level appends nothing and returns an empty string. The weapon and its WeaonBaseInfo are
        // only dereferenced for levels 1–10.
        StringBuilder sb = new StringBuilder();
        switch (colorlevel)
        {
            case 1:
                sb.AppendFormat(@"<color=#ffffff>{0}({1})</color>", weapon.WeaonBaseInfo.Name, PlayerWeaponBll.GetWeaponColorLevelName(colorlevel));//白
                break;
            case 2:
                sb.AppendFormat(@"<color=#30e300>{0}({1})</color>", weapon.WeaonBaseInfo.Name, PlayerWeaponBll.GetWeaponColorLevelName(colorlevel));//绿
                break;
            case 3:
                sb.AppendFormat(@"<color=#87d3f8>{0}({1})</color>", weapon.WeaonBaseInfo.Name, PlayerWeaponBll.GetWeaponColorLevelName(colorlevel));//蓝
                break;
            case 4:
            case 5:
            case 6:
                sb.AppendFormat(@"<color=#ce01d6>{0}({1})</color>", weapon.WeaonBaseInfo.Name, PlayerWeaponBll.GetWeaponColorLevelName(colorlevel));//紫
                break;
            case 7:
            case 8:
            case 9:
                sb.AppendFormat(@"<color=#fe5400>{0}({1})</color>", weapon.WeaonBaseInfo.Name, PlayerWeaponBll.GetWeaponColorLevelName(colorlevel));//澄
                break;
            case 10:
                sb.AppendFormat(@"<color=#e00000>{0}({1})</color>", weapon.WeaonBaseInfo.Name, PlayerWeaponBll.GetWeaponColorLevelName(colorlevel));//红
                break;
        }

        return sb.ToString();
    }

    //返回（ ）
    public static string GetLevelName(string weaponBaseName, int colorlevel)
    {
        // Level 1 joins the name and the level name with no separator. Every other value,
        // including out-of-range ones, puts the level name in parentheses, as in "Name(x)".
        switch (colorlevel)
        {
            case 1:
                return string.Format("{0}{1}", weaponBaseName, PlayerWeaponBll.GetWeaponColorLevelName(colorlevel));
            default:
                return string.Format("{0}({1})", weaponBaseName, PlayerWeaponBll.GetWeaponColorLevelName(colorlevel));
        }
    }

    public static void SetTogglePageActive(GameObject obj, int OpenToggle)
    {
        // The UITogglePage on obj is fetched again on every access, and obj must carry one or the
        // call throws. Only the entry at index OpenToggle gets its page object activated; all
        // other pages are deactivated. An index outside the list deactivates every page.
        for (int i = 0; i < obj.GetComponent<UITogglePage>().TogglePageList.Count; i++)
        {
            if (i == OpenToggle)
            {
                obj.GetComponent<UITogglePage>().TogglePageList[OpenToggle].IsOn = true;
                obj.GetComponent<UITogglePage>().TogglePageList[OpenToggle].TogglePageObj.SetActive(true);
            }
            else
            {
                obj.GetComponent<UITogglePage>().TogglePageList[i].IsOn = true;
                obj.GetComponent<UITogglePage>().TogglePageList[i].TogglePageObj.SetActive(false);
            }
        }
    }

    public static string GetColorByColorLevel(int colorlevel)
    {
        // Returns English colour names with the same 4–6 and 7–9 grouping. Any level outside 1–10
        // returns null, so callers must handle null.
        switch (colorlevel)
        {
            case 1:
                return "White";//白
            case 2:
                return "Green";//绿
            case 3:
                return "Blue";//蓝
            case 4:
                return "Purple";//紫
            case 5:
                return "Purple";//紫
            case 6:
                return "Purple";//紫
            case 7:
                return "Orange";//澄
            case 8:
                return "Orange";//澄
            case 9:
                return "Orange";//澄
            case 10:
                return "Red";//红
        }

        return null;
    }

    public static string GetNameByQuality(int quality)
    {
        // Defaults to the white label, so unmatched qualities read as "白色" rather than an empty
        // string.
        string result = "白色";
        switch (quality)
        {
            case 1:
                result = ("白色");
                break;
            case 2:
                result = ("绿色");
                break;
            case 3:
                result = ("蓝色");
                break;
            case 4:
            case 5:
            case 6:
                result = ("紫色");
                break;
            case 7:
            case 8:
            case 9:
                result = ("橙色");
                break;
            case 10:
                result = ("红色");
                break;
        }

        return result;
    }




    public static string GetPlayerPhoto(int skinId)
    {
        // Only skin ids 1 and 2 map to a portrait sprite name; any other id returns null.
        if (skinId == 1)
        {
            return "Hero1_S";
        }
        else if (skinId == 2)
        {
            return "Hero2_S";
        }
        return null;
    }

    public static string GetPlayerModle(int skinId)
    {
        // Returns Resources paths for skins 1 and 2 only; any other id returns null.
        if (skinId == 1)
        {
            return "Player/Hero_1";
        }
        else if (skinId == 2)
        {
            return "Player/Hero_2";
        }
        return null;
    }

    public static void GetStarModeByStarLevel(int starlevel, out int mode, out int level)
    {
        // The level is split at 5. For example, 8 gives mode 1 and level 3, while 5 or less gives
        // mode 0 with the level unchanged, so 0 and negative values pass straight through.
        if (starlevel > 5)
        {
            mode = 1;
            level = starlevel - 5;
        }
        else
        {
            mode = 0;
            level = starlevel;
        }
    }

    public static void GetStarModeByStarLevel(int starlevel, out string stariconnameb, out string stariconnamef, out int level)
    {
        int mode;
        // Uses the same split as the overload above, and the mode then picks the icon pair; for
        // example, 7 gives "Icon_GoodStar_1_B", "Icon_GoodStar_1_F" and level 2.
        if (starlevel > 5)
        {
            mode = 1;
            level = starlevel - 5;
        }
        else
        {
            mode = 0;
            level = starlevel;
        }

        stariconnameb = string.Format("Icon_GoodStar_{0}_B", mode);
        stariconnamef = string.Format("Icon_GoodStar_{0}_F", mode);
    }

    public static void UpdateStarSliderDataByLevel(Slider slider, int starlevel)
    {
        int mode;
        int level;
        // Repeats the same split inline, so changing the threshold here means also changing it in
        // both GetStarModeByStarLevel overloads.
        if (starlevel > 5)
        {
            mode = 1;
            level = starlevel - 5;
        }
        else
        {
            mode = 0;
            level = starlevel;
        }

        string starIconNameB = string.Format("Icon_GoodStar_{0}_B", mode);
        string starIconNameF = string.Format("Icon_GoodStar_{0}_F", mode);

        // Unity clamps Slider.value to the slider's own min and max, so the reduced level is only
        // shown within that range.
        slider.value = level;
        // Each child is looked up by its path; a missing child is skipped silently. LoadSprite can
        // return null, which clears that Image's sprite.
        if (slider.transform.FindChild("Background"))
        {
            slider.transform.FindChild("Background").GetComponent<Image>().sprite = LoadSprite(starIconNameB);
        }

        if (slider.transform.FindChild("Fill Area/Fill"))
        {
            slider.transform.FindChild("Fill Area/Fill").GetComponent<Image>().sprite = LoadSprite(starIconNameF);
        }
    }

    public static string GetWeaponTypeNameByType(int weapontype)
    {
        StringBuilder sb = new StringBuilder(5);
        // The integer is cast straight to WeaponTypeEnum; values that match no case leave the
        // builder empty and return an empty string.
        switch ((MelvaLio.Model.WeaponTypeEnum)weapontype)
        {
            case WeaponTypeEnum.Rifle:
                sb.Append("突击步枪");
                break;
            case WeaponTypeEnum.SniperRifle:
                sb.Append("狙击枪");
                break;
            case WeaponTypeEnum.ShotGun:
                sb.Append("霰弹枪");
                break;
            case WeaponTypeEnum.MachineGun:
                sb.Append("机关枪");
                break;
        }

        return sb.ToString();
    }

    public static Sprite GetWeaponTypeIcon(int weapontype)
    {
        // The asset number does not follow the type number; for example, type 1 loads WeaponType2
        // and type 4 loads WeaponType1. Types outside 1–4 return null.
        switch (weapontype)
        {
            case 1:
                return LoadSprite("WeaponType2");
            case 2:
                return LoadSprite("WeaponType4");
            case 3:
                return LoadSprite("WeaponType3");
            case 4:
                return LoadSprite("WeaponType1");
        }

        return null;
    }

    public static string GetMercenaryTypNameByType(int mercenarytypd)
    {
        StringBuilder sb = new StringBuilder(5);
        // Types outside 1–4 append nothing and return an empty string.
        switch (mercenarytypd)
        {
            case 1:
                sb.Append("突击兵");
                break;
            case 2:
                sb.Append("狙击兵");
                break;
            case 3:
                sb.Append("机枪兵");
                break;
            case 4:
                sb.Append("霰弹兵");
                break;
        }

        return sb.ToString();
    }

    public static StringBuilder GetPlusOrDecreaseIconNameBuValue(float value)
    {
        StringBuilder sb = new StringBuilder(25);
        // Strictly positive values get the plus icon name; zero and negative values get the
        // decrease icon name. Each call returns a new builder.
        if (value > 0)
        {
            sb = new StringBuilder("Icon_Value_Plus");
            return sb;
        }
        else
        {
            sb = new StringBuilder("Icon_Value_Decrease");
            return sb;
        }

    }

    /// <summary>
    /// 获取防具部件图标
    /// </summary>
    public static Sprite LoadDefendSprite(int type)
    {
        // The sprite name is the part type offset by 17; for example, type 2 loads "Material_19".
        string spriteName = string.Format("Material_{0}", 17 + type);
        return LoadSprite(spriteName);
    }

    /// <summary>
    /// 获取武器部件图标
    /// </summary>
    public static Sprite LoadWeaponPartSprite(WeaponTypeEnum weaponType, WeaponComponentTypeEnum partType)
    {
        // Built from the enums' integer values; for example, weapon type 1 with part type 3 gives
        // "WeaponComponent1_3".
        string spriteName = string.Format("WeaponComponent{0}_{1}", (int)weaponType, (int)partType);
        return LoadSprite(spriteName);
    }

    public static Sprite LoadSprite(string spriteName)
    {
        // Sprites are stored as prefabs under Resources/Sprite, and each is loaded twice: once to
        // test it exists and once to read it. A prefab without a SpriteRenderer would throw on the
        // sprite access.
        if (Resources.Load<GameObject>(@"Sprite/" + spriteName))
        {
            return Resources.Load<GameObject>(@"Sprite/" + spriteName).GetComponent<SpriteRenderer>().sprite;
        }
        return null;
    }

    public static Sprite LoadPlayerMissionSprite(string spriteName)
    {
        // Works the same way as LoadSprite, but reads from the Sprite/PlayerMission subfolder.
        if (Resources.Load<GameObject>(@"Sprite/PlayerMission/" + spriteName))
        {
            return Resources.Load<GameObject>(@"Sprite/PlayerMission/" + spriteName).GetComponent<SpriteRenderer>().sprite;
        }
        return null;
    }
    /// <summary>
    /// 抽奖界面
    /// </summary>
    public static Sprite LoadSpriteCubeWeapon(string spriteName)
    {
        // Works the same way as LoadSprite, but reads from the Sprite/ShopWeapon subfolder.
        if (Resources.Load<GameObject>(@"Sprite/ShopWeapon/" + spriteName))
        {
            return Resources.Load<GameObject>(@"Sprite/ShopWeapon/" + spriteName).GetComponent<SpriteRenderer>().sprite;
        }
        return null;
    }
    public static Sprite LoadSprite(System.Text.StringBuilder spriteName)
    {
        // This overload lets GetCostType pass its builder directly.
        return LoadSprite(spriteName.ToString());
    }

    //通过秒获得字符时间字；
    public static string GetTimerBySecond(int seconds)
    {
        // Formats as minutes:seconds, each padded to two digits. Minutes are not capped at 59, so
        // 3725 seconds gives "62:05".
        string result = string.Format("{0}:{1}", (seconds / 60).ToString("#00"),
         (seconds % 60).ToString("#00"));
        return result;
    }

    public static Sprite GetCostType(int type)
    {
        // The type is checked against four ResourceTypeEnum values; an unmatched type leaves the
        // name builder empty.
        StringBuilder spritename = new StringBuilder(20);
        if (type == (int)ResourceTypeEnum.HardMoney)
        {
            spritename.Append("Icon_Gem");
        }
        if (type == (int)ResourceTypeEnum.SoftMoney)
        {
            spritename.Append("Icon_GoldCoin");
        }
        if (type == (int)ResourceTypeEnum.PK_Money)
        {
            spritename.Append("Icon_PKCoin");
        }
        if (type == (int)ResourceTypeEnum.ChallengeMoney)
        {
            spritename.Append("Icon_ChallengeCoin");
        }

        return LoadSprite(spritename);
    }

    public static void SetLimitTime(Text text, PlayerWeaponModel prop)
    {
        //限定时间
        if (text)
        {
            // Only a prop with UseOverTime set shows the label, and prop itself must not be null.
            // Remaining time is truncated to whole hours and then split into days and hours, e.g.
            // 50.7 hours gives "剩余2天2小时".
            if (prop.UseOverTime != null)
            {
                text.transform.gameObject.SetActive(true);
                DateTime time = prop.UseOverTime.Value;
                TimeSpan diff = time - DateTime.Now;
                text.text = string.Format("剩余{0}天{1}小时", (int)diff.TotalHours / 24, (int)diff.TotalHours % 24);
            }
            else
            {
                text.transform.gameObject.SetActive(false);
            }
        }
    }

    //通过时间计算剩余小时
    public static string GetLeftTimerByDateTime(DateTime datatime)
    {
        // Formats the remaining time as hours:minutes:seconds. Hours are not capped at 23, so
        // 90061 seconds left gives "25:01:01".
        string result = "00:00:00";
        TimeSpan diff = datatime - DateTime.Now;
        int leftsecond = (int)diff.TotalSeconds;
        result = string.Format("{0}:{1}:{2}", (leftsecond / 3600).ToString("#00"),
         ((leftsecond % 3600) / 60).ToString("#00"), ((leftsecond % 3600) % 60).ToString("#00"));
        return result;
    }

    public static string GetTimerByDateTime(DateTime datatime, out bool IslessZero)
    {
        IslessZero = false;
        // The largest nonzero unit is chosen in order: days, then hours, then minutes. For
        // example, 2 days 3 hours gives "2天", and 30 seconds left gives "1分钟".
        TimeSpan diff = datatime - DateTime.Now;
        int d = diff.Days;
        string result = d + "天";
        if (d == 0)
        {
            d = diff.Hours;
            result = d + "小时";
            if (d == 0)
            {
                d = diff.Minutes;
                if (d <= 0)
                    //if d<0 就说明 已经计时结束了，那边判断是0 则处于最后一分钟
                    d = 1;
                result = d + "分钟";
            }
        }

        // d is forced to at least 1 in the minutes branch, so only a negative day or hour
        // component sets IslessZero. A time 40 seconds in the past therefore yields "1分钟" with
        // IslessZero false, while 2 hours past yields "-2小时" with IslessZero true.
        if (d < 0)
        {
            IslessZero = true;
        }

        return result;
    }

    //通过时间判断过期没
    public static bool IsTimeout(DateTime datatime)
    {
        // Returns true when datatime is now or earlier; any positive remainder, even a fraction of
        // a second, returns false.
        TimeSpan diff = datatime - DateTime.Now;
        if (diff.TotalSeconds <= 0)
        {
            return true;
        }

        return false;
    }

    
    public static GameObject Load3DPerfaber(string pathName)
    {
        GameObject result = null;
        // Returns the loaded prefab asset itself, not an instance, or null when nothing exists
        // under Prefabs/3DShow; the caller must instantiate it.
        if (Resources.Load<GameObject>("Prefabs/3DShow/" + pathName))
        {
            result = Resources.Load<GameObject>("Prefabs/3DShow/" + pathName);
        }
        return result;
    }

    public static Sprite GetGoodsRang(int Quality)
    {
        // Quality 0 is treated as 1. Tiers 4–6, 7–9 and 10 load icons 4, 5 and 6. Any other value
        // falls through with its raw number, so 11 loads "Icon_Quality_11".
        if (Quality == 0)
            Quality = 1;

        switch (Quality)
        {
            case 1:
                return LoadSprite(string.Format("Icon_Quality_{0}", Quality));
            case 2:
                return LoadSprite(string.Format("Icon_Quality_{0}", Quality));
            case 3:
                return LoadSprite(string.Format("Icon_Quality_{0}", Quality));
            case 4:
            case 5:
            case 6:
                return LoadSprite(string.Format("Icon_Quality_{0}", 4));
            case 7:
            case 8:
            case 9:
                return LoadSprite(string.Format("Icon_Quality_{0}", 5));
            case 10:
                return LoadSprite(string.Format("Icon_Quality_{0}", 6));
        }

        return LoadSprite(string.Format("Icon_Quality_{0}", Quality));
    }

    public static Sprite GetWeaponRang(int Quality)
    {
        // Each tier is reduced to one representative quality before calling GetGoodsRang, which
        // gives the same icons as GetGoodsRang for 1–10. Values outside 1–10 get the quality 1
        // icon rather than a raw-numbered one.
        switch (Quality)
        {
            case 1:
                return GetGoodsRang(Quality);
            case 2:
                return GetGoodsRang(Quality);
            case 3:
                return GetGoodsRang(Quality);
            case 4:
            case 5:
            case 6:
                return GetGoodsRang(4);
            case 7:
            case 8:
            case 9:
                return GetGoodsRang(7);
            case 10:
                return GetGoodsRang(10);
        }

        return GetGoodsRang(1);
    }

    public static Sprite GetGoodsRang(QualityEnum Quality)
    {
        // Casts the enum to its integer value and reuses the integer version.
        return GetGoodsRang((int)Quality);
    }

    public static void UpdateServerStatus(Text thistext, Image thisimage, ServerStatusEnum type)
    {
        // Nothing changes unless a Text is given; the Image is optional and only tinted when
        // present. Statuses that are not listed leave both unchanged.
        if (thistext)
        {
            switch (type)
            {

                case ServerStatusEnum.Stoppage:
                    thistext.text = "<color=#ff2e2e>拥挤</color>";
                    if (thisimage)
                    {
                        thisimage.color = new Color(0.792f, 0.176f, 0.203f);
                    }
                    break;
                case ServerStatusEnum.Fiery:
                    thistext.text = "<color=#fff82e>火爆</color>";
                    if (thisimage)
                    {
                        thisimage.color = new Color(0.859f, 0.835f, 0.172f);
                    }
                    break;

                case ServerStatusEnum.NewServer:
                    thistext.text = "<color=#62ff4e>流畅</color>";
                    if (thisimage)
                    {
                        thisimage.color = new Color(0.349f, 0.874f, 0.286f);
                    }
                    break;

                case ServerStatusEnum.Maintain:
                    thistext.text = "<color=#bcbcbc>维护</color>";
                    if (thisimage)
                    {
                        thisimage.color = new Color(0.69f, 0.698f, 0.7f);
                    }
                    break;
                default:
                    break;
            }
        }
    }

    public static string GetTime(DateTime time, int saveDays)
    {
        // Duration makes the difference absolute, so a time in the past and one in the future give
        // the same text. With saveDays 7 and a gap of 3 days 5 hours, the result is "还有4天". Under
        // a day, it shows hours or minutes ago, and anything under a minute shows "1分钟前".
        TimeSpan timer = new TimeSpan(time.Ticks);
        TimeSpan now = new TimeSpan(DateTime.Now.Ticks);
        TimeSpan t = now.Subtract(timer).Duration();
        //如果大于一天 就是显示第几天
        if (t.Days > 0)
        {
            return string.Format("还有{0}天", saveDays - t.Days);
        }
        else if (t.Hours > 0)
        {
            return t.Hours + "小时前";

        }
        else if (t.Minutes > 0)
        {
            return t.Minutes + "分钟前";
        }
        else
        {
            return "1分钟前";
        }

    }

    //显示物品
    public static List<CommonItemModel> getShowItemList(List<CommonItemModel> list)
    {

        // Returns a new list in the input order and leaves the input unchanged. It keeps items of
        // ItemType 1 with ItemQuality 4 or higher, and items of ItemType 7 whose ItemID is 1.
        List<CommonItemModel> temp = new List<CommonItemModel>();
        for (int i = 0; i < list.Count; i++)
        {
            if ((list[i].ItemType == 1 && list[i].ItemQuality >= 4) || (list[i].ItemType == 7 && list[i].ItemID == 1))
            {
                temp.Add(list[i]);
            }
        }

        return temp;
    }

    public static string GetColorName(string name, int quality)
    {
        StringBuilder sb = new StringBuilder();
        // Uses the same hex colours as GetColorLevelName. For a quality outside 1–10 nothing is
        // appended, so even the name is lost and an empty string comes back.
        switch (quality)
        {
            case 1:
                sb.AppendFormat(@"<color=#ffffff>{0}</color>", name);//白
                break;
            case 2:
                sb.AppendFormat(@"<color=#30e300>{0}</color>", name);//绿
                break;
            case 3:
                sb.AppendFormat(@"<color=#87d3f8>{0}</color>", name);//蓝
                break;
            case 4:
            case 5:
            case 6:
                sb.AppendFormat(@"<color=#ce01d6>{0}</color>", name);//紫
                break;
            case 7:
            case 8:
            case 9:
                sb.AppendFormat(@"<color=#fe5400>{0}</color>", name);//澄
                break;
            case 10:
                sb.AppendFormat(@"<color=#e00000>{0}</color>", name);//红
                break;
        }

        return sb.ToString();
    }

    public static string GetMissionTitle(PlayerMissionModel missionModel)
    {
        // The title depends on the current game mode held by InGameDataSingleton, not on the
        // mission. missionModel is only read in the three listed modes; any other mode returns an
        // empty string.
        MainGameMode state = MelvaLio.Commom.MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.CurrentGameMode;

        string title = string.Empty;
        switch (state)
        {
            case MainGameMode.PVC:
                title = string.Format(@"每日挑战({0}/3)", missionModel.MissionInfo.MissionLoop);//可能会变
                break;
            case MainGameMode.PVP:
                title = string.Format(@"PK竞技({0}/3)", missionModel.MissionInfo.MissionLoop);//可能会变
                break;
            case MainGameMode.GVE:
                title = string.Format(@"每日合作({0}/3)", missionModel.MissionInfo.MissionLoop);//可能会变
                break;
            default:
                break;
        }

        return title;
    }

    public static IEnumerator ShowReward(List<CommonItemModel> list)
    {
        // Only items that pass getShowItemList are shown, one page per item in list order. This is
        // an iterator, so it does nothing unless run as a coroutine.
        list = getShowItemList(list);
        foreach (var data in list)
        {
            UICommonPageData.Instance.commonModel = data;
            UICommonPageData.Instance.IsShowWeap = true;
            CommonToolPageManager.Instance.OpenToolPageWithName("Mail_RewardPage", true);
            // Waits one frame at a time until something else clears IsShowWeap; if the flag is
            // never cleared, the remaining items never appear.
            while (UICommonPageData.Instance.IsShowWeap)
                yield return null;
        }

    }

    public static void Onclick_DropGoodsInfo(int id, int type,Vector3 pt,int q)
    {
        // The page is placed at pt offset by (-15, 12, 0), and the focus fields are written before
        // OpenToolPageWithName, so they are already set when the page opens.
        CommonToolPageManager.Instance.GetControl("DropGoodsInfoPage").PageObj.transform.position = pt + new Vector3(-15, 12, 0);
        UICommonPageData.Instance.OnfocusMaterial_Qu = q;
        UICommonPageData.Instance.OnfocusMaterial_Id = id;
        UICommonPageData.Instance.OnfocusMaterial_Type = type;
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        CommonToolPageManager.Instance.OpenToolPageWithName("DropGoodsInfoPage", true);
    }
}
