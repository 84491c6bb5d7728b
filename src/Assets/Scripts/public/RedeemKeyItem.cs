/*
 * One cell of the redeem reward list. InitData looks up the material record for the type and id,
 * then fills the count, name, description, icon and quality frame. It also wires press and release
 * on the cell's EventTrigerListener to open and close DropGoodsInfoPage. Type 1 uses the weapon
 * sprite loader and the quality passed in. Other types use the normal loader and the record's own
 * "quality" value.
 */
using MelvaLio.Model;
using MelvaLio.Base.Utils;
using UnityEngine;
using UnityEngine.UI;

public class RedeemKeyItem : MonoBehaviour
{
    public Image Icon;
    public Image Quality;
    public Text Name;
    public Text Description;
    public Text Number;


    /// <summary>
    /// Each text or icon is written only when its key exists in the record and its component is
    /// assigned. A missing key leaves whatever the prefab showed.
    /// </summary>
    public void InitData(int type, int id, int number, int quality)
    {
        var materialsInfo = Singleton<PrimaryData>.Instance.GetMaterialsInfo((MaterialsTypeEnum)type, id);
        Number.text = number.ToString();
        //名称
        if (materialsInfo.ContainsKey("name")
            && Name != null) Name.text = materialsInfo.GetUtfString("name");
        if (materialsInfo.ContainsKey("description")
            && Description != null && Description) Description.text = materialsInfo.GetUtfString("description");
        //图标
        if (type == 1)
        {
            if (materialsInfo.ContainsKey("iconName")
            && Icon != null) Icon.sprite = UICommonUtils.LoadSpriteCubeWeapon(materialsInfo.GetUtfString("iconName"));
        }
        else
        {
            if (materialsInfo.ContainsKey("iconName")
            && Icon != null) Icon.sprite = UICommonUtils.LoadSprite(materialsInfo.GetUtfString("iconName"));
        }

        //品阶
        if (type == 1)
        {
            Quality.sprite = UICommonUtils.GetGoodsRang(quality);
        }
        else
        {
            if (Quality != null) Quality.sprite = UICommonUtils.GetGoodsRang(materialsInfo.GetInt("quality"));
        }

        // The handlers are assigned, not added, so calling InitData again on a reused cell leaves
        // one pair. Press opens the info page through UICommonUtils.Onclick_DropGoodsInfo with
        // this cell's position, and release closes it.
        GetComponent<EventTrigerListener>().OnDown = () => //控制长按效
        {
            UICommonUtils.Onclick_DropGoodsInfo(id, type, transform.position, quality);
        };
        GetComponent<EventTrigerListener>().OnUp =
            () => CommonToolPageManager.Instance.CloseCurrentPage("DropGoodsInfoPage");
    }

    /// <summary>
    /// Places the info page at pt offset by (-15, 12, 0). It stores the quality, id and type as the
    /// focused material before opening the page, so the page opens with this item set.
    /// </summary>
    public void Onclick_DropGoodsInfo(int id, int type, Vector3 pt, int q)
    {
        //always at left up corner the playerwindow
        CommonToolPageManager.Instance.GetControl("DropGoodsInfoPage").PageObj.transform.position = pt +
                                                                                                    new Vector3(-15f,
                                                                                                        12f, 0);

        UICommonPageData.Instance.OnfocusMaterial_Qu = q;
        UICommonPageData.Instance.OnfocusMaterial_Id = id;
        UICommonPageData.Instance.OnfocusMaterial_Type = type;

        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        CommonToolPageManager.Instance.OpenToolPageWithName("DropGoodsInfoPage");
    }
}
