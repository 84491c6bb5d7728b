/*
 * Shows a detail popup for the material in focus in UICommonPageData. Each activation first moves
 * the popup and clamps it inside the root canvas size recorded in Start. It then activates the
 * page and fills the icon, name, quality colour, type, description and grade frame from the
 * material table. The focus fields OnfocusMaterial_Qu and IsNeedGrade are reset while filling, so
 * they apply to one display only. Closing clears the manager's current page name before
 * deactivating.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using MelvaLio.Model;
using MelvaLio.Base.Utils;
using MelvaLio.Bll;
using MelvaLio.Model.MF;
using MelvaLio.Bll.MF;


public class DropGoodInfoPageController : BasicPageControl
{
    public DropItemUIInCommonPage DropUIInfo;

    /// <summary>
    /// Shared by every instance; width and height stay 0 until some instance's Start has run, and
    /// UpdateClimit clamps against half of each.
    /// </summary>
    private static float width = 0;
    private static float height;

    #region MonoBehaviour METHOD

    // Use this for initialization
    void Start () {
        // The root object's rect is taken as the visible area for later clamping.
        RectTransform rect = this.transform.root.GetComponent<RectTransform>();
        if (rect != null)
        {
            width = rect.rect.width;
            height = rect.rect.height;
        }
    }

    #endregion

    #region PUBLIC METHOD

    /// <summary>
    /// Order matters: placement is adjusted before the base activation shows the page, and data is
    /// filled afterwards.
    /// </summary>
    public override void SetPageActive()
    {
        UpdateClimit();

        base.SetPageActive();

        FreshData();
    }

    #endregion

    #region PRIVATE METHOD

    /// <summary>
    /// Offsets are added to the page's current position, and edges are computed treating
    /// localPosition as the rect's centre. Example: a root width of 1280 gives bounds of ±640; a
    /// 400-wide page at x=500 has rightX 700, so x becomes 640-200=440.
    /// </summary>
    private void UpdateClimit()
    {
        this.PageObj.transform.position = this.PageObj.transform.position+new Vector3(15f,-12f,0f);
        RectTransform rect = this.PageObj.GetComponent<RectTransform>();
        rect.localPosition = rect.localPosition + Vector3.up * 145;
        float leftX=0f;
        float rightX=0f;
        float topY=0f;

        leftX = rect.localPosition.x-rect.rect.width/2;
        rightX = rect.localPosition.x + rect.rect.width / 2;
        topY = rect.localPosition.y + rect.rect.height / 2;

        // All three edges are computed before any check, so the right check uses the original
        // position, not the left-clamped one.
        if (leftX < -width / 2 )
        {
            leftX = -width / 2;
            leftX += rect.rect.width / 2;
            rect.localPosition = new Vector3(leftX, rect.localPosition.y, rect.localPosition.z);
        }

        if (rightX > width/ 2)
        {
            rightX= width / 2;
            rightX -= rect.rect.width/ 2;
            rect.localPosition = new Vector3(rightX, rect.localPosition.y, rect.localPosition.z);
        }

        if (topY > height / 2)
        {
            topY = height / 2;
            topY -= rect.rect.height / 2;
            rect.localPosition = new Vector3(rect.localPosition.x, topY, rect.localPosition.z);
        }
    }
    
    public void FreshData()
    {
        int materialId = UICommonPageData.Instance.OnfocusMaterial_Id;
        int materialType = UICommonPageData.Instance.OnfocusMaterial_Type;

        // Fallback quality for colour and grade frame when the IsNeedGrade branch finds no focused
        // quality.
        int quality = 3;

        Parameters param = Singleton<PrimaryData>.Instance.GetMaterialsInfo((MaterialsTypeEnum)materialType, materialId);
        if (param != null)
        {
            // Weapons and their fragments load icons from the ShopWeapon folder; other types use
            // the icon name as given.
            if (materialType ==(int)MaterialsTypeEnum.Weapon||materialType ==(int)MaterialsTypeEnum.WeaponFragment)
            {
                DropUIInfo.Image_Icon.sprite = UICommonUtils.LoadSprite("ShopWeapon/" + param.GetUtfString("iconName"));
            }
            else
            {
                DropUIInfo.Image_Icon.sprite = UICommonUtils.LoadSprite(param.GetUtfString("iconName"));
            }

            // IsNeedGrade and OnfocusMaterial_Qu are cleared here, so a second FreshData without
            // new focus data takes the plain-name path and the table quality.
            if (UICommonPageData.Instance.IsNeedGrade)
            {
                UICommonPageData.Instance.IsNeedGrade = false;

                if (UICommonPageData.Instance.OnfocusMaterial_Qu != 0)
                {
                    quality = UICommonPageData.Instance.OnfocusMaterial_Qu;
                    UICommonPageData.Instance.OnfocusMaterial_Qu = 0;
                    DropUIInfo.Text_Name.text = UICommonUtils.GetLevelName(param.GetUtfString("name"), quality);
                }
                else
                {
                    // The name is graded at level 1, while colour and frame still use the fallback
                    // quality 3.
                    DropUIInfo.Text_Name.text = UICommonUtils.GetLevelName(param.GetUtfString("name"), 1);
                }
            }
            else
            {
                DropUIInfo.Text_Name.text = param.GetUtfString("name");

                if(UICommonPageData.Instance.OnfocusMaterial_Qu!=0)
                {
                    quality = UICommonPageData.Instance.OnfocusMaterial_Qu;
                    UICommonPageData.Instance.OnfocusMaterial_Qu = 0;
                }
                else
                {
                    // Without a focused quality, the material's own table quality decides colour
                    // and frame.
                    quality = param.GetInt("quality");
                }
            }


            // Optional widgets are null-checked; the fragment marker is hidden first and shown
            // only for weapon fragments.
            if (DropUIInfo.Image_WeaponFragmentIcon)
            {
                DropUIInfo.Image_WeaponFragmentIcon.SetActive(false);
                if (materialType == (int)MaterialsTypeEnum.WeaponFragment)
                {
                    DropUIInfo.Image_WeaponFragmentIcon.SetActive(true);
                }
            }

            if (DropUIInfo.Text_Name)
            {
                DropUIInfo.Text_Name.color = UICommonUtils.GetColorByQuality(quality);
            }

            if (DropUIInfo.Text_Type)
            {
                DropUIInfo.Text_Type.text = Singleton<PrimaryData>.Instance.GetMaterialsTypeEnumName((MaterialsTypeEnum)materialType);
            }

            if (DropUIInfo.Text_Description)
            {
                DropUIInfo.Text_Description.text = param.GetUtfString("description");
            }

            if (DropUIInfo.Image_Rang)
            {
                DropUIInfo.Image_Rang.sprite = UICommonUtils.GetGoodsRang(quality);
            }
        }
    }

    #endregion

    #region INVOKED METHOD

    public void OnClick_ClosePage()
    {
        CommonToolPageManager.Instance.CurrentPageName = string.Empty;
        this.SetPageDeactive();
    }

    #endregion


    [System.Serializable]
    public class DropItemUIInCommonPage
    {
        public Image Image_Icon;
        public GameObject Image_WeaponFragmentIcon;
        public Text Text_Name;
        public Text Text_Type;
        public Text Text_Description;
        public Image Image_Rang;
    }

    /// <summary>
    /// Wraps the name in a rich-text colour tag for the given quality; an unmatched quality returns
    /// the name unchanged.
    /// </summary>
    public string GetName(QualityEnum quality,string Name)
    {
        switch ((int)quality)
        {
            case (int)QualityEnum.White:
                Name = string.Format("<color=#ffffff>{0}</color>", Name ); 
                break;
            case (int)QualityEnum.Green:
                Name = string.Format("<color=#30e300>{0}</color>", Name);
                break;
            case (int)QualityEnum.BULE:
                Name = string.Format("<color=#87d3f8>{0}</color>", Name);
                break;
            case (int)QualityEnum.PURPLE:
                Name = string.Format("<color=#ce01d6>{0}</color>", Name);
                break;
            case (int)QualityEnum.ORANGE:
                Name = string.Format("<color=#fe5400>{0}</color>", Name);
                break;
            case (int)QualityEnum.RED:
                Name = string.Format("<color=#e00000>{0}</color>", Name);
                break;
            default:
                break;
        }
        return Name;
    }
}
