/*
 * Serializable data for an activity notice entry and for a title/content pair; TextArea gives
 * Content a multi-line inspector box.
 */
using MelvaLio.Model;
using UnityEngine;

[System.Serializable]
public class NorlaroActivity
{
    public int Id;
    public ActivityNoticeTypeEnum TabType;
    public NorlaroActivityTipsType TipsType;
    public ActivityContentType ContentType;
    public string ActivityItemName;
    public string TitleName;
    [TextArea(3, 10)]
    public string Content;
    public string ImageName;
    public string PageName;
}

[System.Serializable]
public class NorlaroContent
{
    public string TitleName;
    [TextArea(3, 10)]
    public string Content;
}
