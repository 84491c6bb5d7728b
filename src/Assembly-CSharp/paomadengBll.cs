/*
 * Turns server marquee broadcasts into formatted notice strings and queues them for the marquee
 * page. Each allnoticepmd message is parsed with defaults for missing fields. A material name or a
 * grade or rank name is looked up, and a sentence is chosen by the way field. The page pulls
 * notices one at a time in arrival order.
 */
using UnityEngine;
using MelvaLio.Base.Utils;
using System.Collections.Generic;
using MelvaLio.Scripts.NetScript;
using Sfs2X.Entities.Data;
using MelvaLio.Model;
using MelvaLio.Bll;

/// <summary>
/// 负责跑马灯通知背后业务的处理类
/// </summary>
public class PaoMaDengBll : Singleton<PaoMaDengBll>
{
    /// <summary>
    /// 这个列表用来存放来到达通知
    /// </summary>
    private List<string> allnotice = new List<string>();
    private void Start()
    {

    }
    protected override void Initialize()
    {
        NetSupplement.RegisterHandler("allnoticepmd", GetNewNotice);
    }

    /// <summary>
    /// 当UI有需求时获取一条服务器通知
    /// </summary>
    /// <returns></returns>
    public string GetNotice()
    {
        // First in, first out: the oldest notice is removed and returned, and null means nothing
        // is queued.
        if (allnotice.Count == 0)
            return null;
        string resultstr = allnotice[0];
        allnotice.RemoveAt(0);
        return resultstr;
    }

    public void GetNewNotice(object response)
    {
        ISFSObject sfsObj = (ISFSObject)response;
        string n = string.Empty;
        // Every field is optional. A missing key leaves an empty name or 0, and way 0 matches no
        // case, so that message is dropped.
        if (sfsObj.ContainsKey("nn"))
        {
            n = sfsObj.GetUtfString("nn");
        }
        int t = 0;
        if(sfsObj.ContainsKey("type"))
        {
            t = sfsObj.GetInt("type");
        }
        int i = 0;
        if(sfsObj.ContainsKey("mId"))
        {
            i = sfsObj.GetInt("mId");
        }
        int q = 0;
        if (sfsObj.ContainsKey("quality"))
        {
            q = sfsObj.GetInt("quality");
        }
        int w = 0;
        if (sfsObj.ContainsKey("way"))
        {
            w = sfsObj.GetInt("way");
        }
        Parameters pInfo = null;
        // Material lookup happens only for type values 1 to 11. Other types leave pInfo null,
        // which drops ways 1 to 6.
        if(t>0&&t<12)
        {
            pInfo = Singleton<PrimaryData>.Instance.GetMaterialsInfo((MaterialsTypeEnum)t, i);
        }
        int gl = 0;
        if (sfsObj.ContainsKey("gl"))
        {
            gl = sfsObj.GetInt("gl");
        }
        string constr = string.Empty;
        // Example: way 1 with name n, a found material and quality 4 gives {n}通过商城抽奖获得{item}, with
        // the name colored using argument 3 and the item name using 4.
        switch (w)
        {

            case 1:
                if (pInfo != null)
                {
                    constr = string.Format("{0}通过商城抽奖获得{1}", UICommonUtils.GetColorName(n, 3), UICommonUtils.GetColorName(pInfo.GetUtfString("name"), q));
                }
                break;
            case 2:
                if (pInfo != null)
                {
                    constr = string.Format("{0}通关挑战模式获得{1}", UICommonUtils.GetColorName(n, 3), UICommonUtils.GetColorName(pInfo.GetUtfString("name"), q));
                }
                break;
            case 3:
                if (pInfo != null)
                {
                    constr = string.Format("{0}通关合作模式获得{1}", UICommonUtils.GetColorName(n, 3), UICommonUtils.GetColorName(pInfo.GetUtfString("name"), q));
                }
                break;
            case 4:
                if (pInfo != null)
                {
                    // Way 4 shows the quality's own name, colored by that same quality, as the new
                    // level.
                    constr = string.Format("{0}成功把{1}进阶到{2}", UICommonUtils.GetColorName(n, 3), UICommonUtils.GetColorName(pInfo.GetUtfString("name"),q),UICommonUtils.GetColorName(UICommonUtils.GetNameByQuality(q), q));
                }
                break;
            case 5:
                if (pInfo != null)
                {
                    // Way 5 colors the item with a fixed argument of 4 and prints the quality as a
                    // plain number before 阶.
                    constr = string.Format("{0}成功把{1}进阶到{2}阶", UICommonUtils.GetColorName(n, 3), UICommonUtils.GetColorName(pInfo.GetUtfString("name"), 4), q);
                }
                break;
            case 6:
                if (pInfo != null)
                {
                    constr = string.Format("{0}通过商城购买获得{1}", UICommonUtils.GetColorName(n, 3), UICommonUtils.GetColorName(pInfo.GetUtfString("name"), q));
                }
                break;
            case 7:
                // Ways 7 and 8 need no material. Here gl selects the grade or rank row whose name
                // is shown.
                constr = string.Format("{0}历经千辛万苦，段位成功进阶至{1}", UICommonUtils.GetColorName(n, 3), Singleton<PvpDataBll>.Instance.GetGradeData(gl).GetUtfString("name"));
                break;
            case 8:
                constr = string.Format("{0}历经千辛万苦，军衔成功进阶至{1}", UICommonUtils.GetColorName(n, 3), Singleton<PvpDataBll>.Instance.GetRankData(gl).GetUtfString("name"));
                break;
        }
        // An unmatched way, or ways 1 to 6 without material info, leaves constr empty, so nothing
        // is queued.
        if (constr == string.Empty)
            return;
        allnotice.Add(constr);
    }
}
