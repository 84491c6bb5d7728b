/*
 * Draws one reward entry (icon, count, name and quality frame) from material data looked up by
 * type and key. It also wires the item's SignInGoodsEvent so pressing opens the DropGoodsInfoPage
 * popup beside the item and releasing closes it. The focused id, type and quality are handed over
 * through UICommonPageData.
 */
using UnityEngine;
using UnityEngine.UI;
using MelvaLio.Base.Utils;
using MelvaLio.Bll;
using MelvaLio.Model;

public class PVEGiftItem : MonoBehaviour
{
	public Image Image_Icon;
	public Text Text_Num;
	public Text Text_Name;
	public Image Quality;

	public void Init(int type, int key, int value , int quality = (int)ResultQualityEnum.None)
	{
        Parameters para = Singleton<MelvaLio.Model.PrimaryData>.Instance.GetMaterialsInfo((MaterialsTypeEnum)type, key);

		// Equipment fragments use the ShopWeapon folder, weapons use a dedicated loader, and
		// everything else uses the plain loader. In each case the icon and count are set only when
		// the data has an iconName.
		if (type == (int)MaterialsTypeEnum.EquipFregment) {
			if (para.ContainsKey ("iconName")) {
				if (Image_Icon) {
					Image_Icon.sprite = UICommonUtils.LoadSprite("ShopWeapon/" + para.GetUtfString("iconName"));
				}

				if (Text_Num) {
					Text_Num.text = string.Format("{0}", value);
				}
			}
		}
        else if (para.ContainsKey ("iconName")) {
            if (type == (int)MaterialsTypeEnum.Weapon) {
				if (Image_Icon) {
					Image_Icon.sprite = UICommonUtils.LoadSpriteCubeWeapon(para.GetUtfString("iconName"));
				}

				if (Text_Num) {
					Text_Num.text = string.Format("{0}", value);
				}
            }else {
				if (Image_Icon) {
					Image_Icon.sprite = UICommonUtils.LoadSprite(para.GetUtfString("iconName"));
				}

				if (Text_Num) {
					Text_Num.text = string.Format("{0}", value);
				}
            }
        }


        if (para.ContainsKey("name")&& Text_Name)
        {
            Text_Name.text = para.GetUtfString("name");
        }

        // A quality of 100 or 0 means the quality stored in the material data is used, and the
        // press handlers are then attached only when that key exists. Any other value is used as
        // given.
        if (quality == 100 || quality == 0)
        {
            if (para.ContainsKey("quality"))
            {
                if (Quality)
                {
                    Quality.sprite = UICommonUtils.GetGoodsRang(para.GetInt("quality"));
                }
                int q = para.GetInt("quality");
                if (GetComponent<SignInGoodsEvent>() != null)
                {
                    // The lambdas read transform.position when pressed, not at Init, so the popup
                    // follows the item if it has moved.
                    GetComponent<SignInGoodsEvent>().OnDown = new SignInGoodsEvent.Action(() =>
                    {
                        Onclick_DropGoodsInfo(key, type, transform.position,q);
                    });
                    GetComponent<SignInGoodsEvent>().OnUp = new SignInGoodsEvent.Action(() =>
                    { 
						CommonToolPageManager.Instance.CloseCurrentPage("DropGoodsInfoPage");
                    });
                }
            }
        }else {
            if (Quality)
            {
                Quality.sprite = UICommonUtils.GetGoodsRang(quality);
            }
			if (GetComponent<SignInGoodsEvent>() != null)
			{
				GetComponent<SignInGoodsEvent>().OnDown = new SignInGoodsEvent.Action(() =>
					{
						Onclick_DropGoodsInfo(key, type, transform.position,quality);
					});
				GetComponent<SignInGoodsEvent>().OnUp = new SignInGoodsEvent.Action(() =>
					{ 
						CommonToolPageManager.Instance.CloseCurrentPage("DropGoodsInfoPage");
					});
			}
        }
    }
	
    public void Onclick_DropGoodsInfo(int id, int type, Vector3 pt,int q)
    {
		// Without a registered popup control, the press is ignored.
		if (CommonToolPageManager.Instance.GetControl("DropGoodsInfoPage") == null) {
			return;
		}
		// Places the popup 15 units left of and 12 units above the item's world position, so an
		// item at (100, 50, 0) gives (85, 62, 0).
		CommonToolPageManager.Instance.GetControl("DropGoodsInfoPage").PageObj.transform.position
            = pt + new Vector3(-15, 12, 0);
        // The popup reads these shared fields, so they are set before it is opened.
        UICommonPageData.Instance.OnfocusMaterial_Id = id;
        UICommonPageData.Instance.OnfocusMaterial_Type = type;
        UICommonPageData.Instance.OnfocusMaterial_Qu = q;

        GameAudioManager.Instance.PlayAudionOnce(GameAudioManager.UI_Button_Common);
        CommonToolPageManager.Instance.OpenToolPageWithName("DropGoodsInfoPage");
    }
}
