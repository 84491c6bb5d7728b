/*
 * Fills one reward cell from a material type, id and count, using PrimaryData for its icon and
 * quality frame.
 */
using UnityEngine;
using MelvaLio.Model;
using MelvaLio.Base.Utils;
using UnityEngine.UI;

public class SignInShowItem : MonoBehaviour {

    private bool IsHasItem;
    public  Image Icom;
    public  Text Num;

    public GameObject fragment;
    public Image QualityPic;

    public void InitShowItemDate(MaterialsTypeEnum materialsTypeEnum,int materialsId,int materNum)
    {
        // Set before the lookup, so HasItem reports true even when the material info is missing
        // and the cell is left unchanged.
        IsHasItem = true;

        Parameters parameters = Singleton<PrimaryData>.Instance.GetMaterialsInfo(materialsTypeEnum, materialsId);

        if (parameters == null)
        {
            return;
        }

        Icom.sprite = UICommonUtils.LoadSprite(parameters.GetUtfString("iconName"));

        Num.text = materNum.ToString();

        QualityPic.sprite = UICommonUtils.GetGoodsRang(parameters.GetInt("quality"));

        // The fragment marker shows only for weapon-component materials.
        fragment.SetActive(materialsTypeEnum== MaterialsTypeEnum.WeaponComponent);
    }
    public bool HasItem()
    {
        return IsHasItem;
    }
}
