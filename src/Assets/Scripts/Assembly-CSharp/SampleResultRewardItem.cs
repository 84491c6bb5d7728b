/*
 * Displays one reward entry. It looks up material info by matType and matId, then sets the icon,
 * count, name, quality frame and fragment marker from that info and the reward data.
 */
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using MelvaLio.Base.Utils;
using MelvaLio.Model;

/// <summary>
/// Sample result reward item.
/// </summary>
public class SampleResultRewardItem : MonoBehaviour
{
    /// <summary>
    /// The image icon.
    /// </summary>
    public Image Image_Icon;
    /// <summary>
    /// The text number.
    /// </summary>
    public Text Text_Num;
    /// <summary>
    /// The text name.
    /// </summary>
    public Text Text_Name;
    /// <summary>
    /// The image quality.
    /// </summary>
    public Image Image_Quality;
    /// <summary>
    /// 碎片标识
    /// </summary>
    public Image Image_WeaponFragmentIcon;



    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
     
    }

    public void Init(Parameters data)
    {
        // The material info lookup is keyed by matType cast to MaterialsTypeEnum plus matId. The
        // icon, name and quality below all come from it.
        Parameters parameter = Singleton<PrimaryData>.Instance.GetMaterialsInfo((MaterialsTypeEnum)data.GetInt("matType"), data.GetInt("matId"));
        if (Image_Icon)
        {
            // matType 1 and 3 load icons from the ShopWeapon folder; other types load by bare icon
            // name.
            if (data.GetInt("matType") == 1 || data.GetInt("matType") == 3)
            {
                Image_Icon.sprite = UICommonUtils.LoadSprite("ShopWeapon/" + parameter.GetUtfString("iconName"));
            }
            else
            {
                Image_Icon.sprite = UICommonUtils.LoadSprite(parameter.GetUtfString("iconName"));
            }
        }
        if (Text_Num)
        {
            // Count shows as, for example, "x5". Without matCount, name or quality keys, those
            // fields keep their previous content.
            if (data.ContainsKey("matCount"))
            {
                Text_Num.text = string.Format("x{0}", data.GetInt("matCount"));
            }
        }
        if (Text_Name)
        {
            if (parameter.ContainsKey("name"))
            {
                Text_Name.text = parameter.GetUtfString("name").ToString();
            }
        }
        if (Image_Quality)
        {
            if (parameter.ContainsKey("quality"))
            {
                Image_Quality.sprite = UICommonUtils.GetGoodsRang(parameter.GetInt("quality"));
            }
        }

        if (Image_WeaponFragmentIcon)
        {
            // The marker is hidden first so a reused item does not keep it. It is shown only for
            // matType 3, which also takes its icon from ShopWeapon.
            Image_WeaponFragmentIcon.gameObject.SetActive(false);
            if (data.GetInt("matType") == 3)
            {
                Image_WeaponFragmentIcon.gameObject.SetActive(true);
            }
        }
    }
}
