using MelvaLio.Bll;
using MelvaLio.Commom;
using MelvaLio.Model;
using MelvaLio.Base.Utils;
using UnityEngine;
using UnityEngine.UI;

public class SevenDayItem : MonoBehaviour
{
    /// <summary>
    /// 天数
    /// </summary>
    public Text daysNumText;
    /// <summary>
    /// 材料的数量
    /// </summary>
    public Text materialsNumText;
    /// <summary>
    /// 碎片的显示
    /// </summary>
    public Image FragmentImage;
    /// <summary>
    /// 材料的小图
    /// </summary>
    public Image materialsIcon;
    /// <summary>
    /// 材料的品质图片
    /// </summary>
    public Image materialsRang;
    /// <summary>
    /// 已经领取的文本
    /// </summary>
    public GameObject TakedImage;

    /// <summary>
    /// Called once per slot by SevenDayControl.UpdateSevenDayData. IsLastGoods is true only for the
    /// final slot of its list.
    /// </summary>
    public void InitData(TotalLoginModel totalLoginModel,bool IsLastGoods)
    {
    }


}
