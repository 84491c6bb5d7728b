/*
 * Shows one upgrade material as a name, an icon and an owned/needed count, with press-and-hold
 * opening a small info popup. The three-argument UpdateData reads a weapon component. The
 * two-argument one reads a defend component and also tints the quality frame. Both record the
 * material id and a type code (2 or 4) that the popup receives. Static data comes from the primary
 * data tables and the owned count from the player's component records. A missing table entry
 * leaves the row as it was, and a missing owned record shows 0 in red and returns before the press
 * handlers are set.
 */
using System;
using MelvaLio.Base.Utils;
using MelvaLio.Bll;
using MelvaLio.Model;
using UnityEngine;
using UnityEngine.UI;

public class UpgradeComponentItem : MonoBehaviour
{
    public UIUpgradeComponentItem uiUpgradeComponentItem;
    /// <summary>
    /// Type code passed to the info popup: 2 for weapon components, 4 for defend components.
    /// </summary>
    public int materialId;
    public int materialType;

    [Serializable]
    public class UIUpgradeComponentItem
    {
        //物品名字//
        public Text Text_Name;
        //物品图标//
        public Image Image_Icon;
        //物品品质//
        public Image Image_Quality;
        //物品持有数量//
        public Text Text_Number;

    }
    public void UpdateData(int materialid,int count,int param)
    {
        materialId= materialid;
        materialType = 2;

        //首先读取一下这个属性哟~//
        Parameters temp = Singleton<PrimaryData>.Instance.GetMaterialsInfo(MaterialsTypeEnum.WeaponComponent, materialid);

        if (temp == null)
        {
            return;
        }

        if (uiUpgradeComponentItem.Text_Name)
        {

            uiUpgradeComponentItem.Text_Name.text = temp.GetUtfString("name");
        }

        if (uiUpgradeComponentItem.Image_Icon)
        {

            uiUpgradeComponentItem.Image_Icon.sprite = UICommonUtils.LoadSprite(temp.GetUtfString("iconName"));
        }

        //还有这个材料的持有数量要从Bll的方法里面拿哈～
        PlayerWeaponComponentMatModel materialModel =
            PlayerWeaponComponentMatBll.GetPlayerWeaponComponentMatModel(materialid);

        if (materialModel == null)
        {
            if (uiUpgradeComponentItem.Text_Number)
            {

                uiUpgradeComponentItem.Text_Number.GetComponent<Text>().color = Color.red;
                // Owning none is shown as 0/count, e.g. 0/5, always in red.
                uiUpgradeComponentItem.Text_Number.text = String.Format("{0}/{1}", 0, count);
            }
            return;
        }

        int number = materialModel.Number;


        if (uiUpgradeComponentItem.Text_Number)
        {
            // Red when short and green when enough: owning 3 of 5 needed shows 3/5 in red, while
            // owning 5 or more shows green.
            if (number < count)
            {
                uiUpgradeComponentItem.Text_Number.GetComponent<Text>().color = Color.red;
                uiUpgradeComponentItem.Text_Number.text = String.Format("{0}/{1}", number, count);
            }
            else
            {
                uiUpgradeComponentItem.Text_Number.GetComponent<Text>().color = Color.green;
                uiUpgradeComponentItem.Text_Number.text = String.Format("{0}/{1}", number, count);
            }
        }

        //进行点击事件的委托哈～//
        if (GetComponent<EventTrigerListener>())
        {
            // Handlers are assigned with =, so each UpdateData call replaces the previous ones
            // instead of stacking them. The popup is placed at this item's world position and uses
            // the quality from the table row.
            GetComponent<EventTrigerListener>().OnDown= (() =>

            {

                //打开缩略面板-->根据自己某个object的位置，然后进行结合
                //首先把小牌子的显示应该放到对应位置哈//
                UICommonUtils.Onclick_DropGoodsInfo(materialid, materialType, this.transform.position, temp.GetInt("quality"));

            });

            // Releasing the press closes the popup, so it is only visible while held.
            GetComponent<EventTrigerListener>().OnUp = (() =>
            {
                CommonToolPageManager.Instance.CloseCurrentPage("DropGoodsInfoPage");
            });
        }
    }

    public void UpdateData(int materialid, int count)
    {
        materialId = materialid;
        materialType = 4;
        //首先读取一下这个属性哟~//
        Parameters temp = Singleton<PrimaryData>.Instance.GetMaterialsInfo(MaterialsTypeEnum.DefendComponen, materialid);

        if (temp == null)
        {
            return;
        }

        //拿到模型~//
        PlayerDefendComponentMatModel materialModel =
            PlayerDefendComponentMatBll.GetPlayerDefendComponentMatModel(materialid);

        if (uiUpgradeComponentItem.Text_Name)
        {

            uiUpgradeComponentItem.Text_Name.text = temp.GetUtfString("name");
        }

        if (uiUpgradeComponentItem.Image_Icon)
        {

            uiUpgradeComponentItem.Image_Icon.sprite = UICommonUtils.LoadSprite(temp.GetUtfString("iconName"));
        }

        // Only this overload tints the quality image, using the color UICommonUtils maps to the
        // table's quality value.
        if (uiUpgradeComponentItem.Image_Quality)
        {

            uiUpgradeComponentItem.Image_Quality.color = UICommonUtils.GetColorByQuality(temp.GetInt("quality"));
        }

        // Name, icon and quality are already set at this point, so they still show when the player
        // owns none of the material.
        if (materialModel == null)
        {
            if (uiUpgradeComponentItem.Text_Number)
            {

                uiUpgradeComponentItem.Text_Number.GetComponent<Text>().color = Color.red;
                uiUpgradeComponentItem.Text_Number.text = String.Format("{0}/{1}", 0, count);
            }
            return;
        }

        int number = materialModel.Number;

        if (uiUpgradeComponentItem.Text_Number)
        {
            if (number < count)
            {
                uiUpgradeComponentItem.Text_Number.GetComponent<Text>().color = Color.red;
                uiUpgradeComponentItem.Text_Number.text = String.Format("{0}/{1}", number, count);
            }
            else
            {
                uiUpgradeComponentItem.Text_Number.GetComponent<Text>().color = Color.green;
                uiUpgradeComponentItem.Text_Number.text = String.Format("{0}/{1}", number, count);
            }
        }

        //进行点击事件的委托哈～//
        if (GetComponent<EventTrigerListener>())
        {
            GetComponent<EventTrigerListener>().OnDown=(() =>

            {

                //打开缩略面板-->根据自己某个object的位置，然后进行结合
                //首先把小牌子的显示应该放到对应位置哈//
                UICommonUtils.Onclick_DropGoodsInfo(materialid, materialType, this.transform.position, temp.GetInt("quality"));

            });

            GetComponent<EventTrigerListener>().OnUp=(() =>
            {
                CommonToolPageManager.Instance.CloseCurrentPage("DropGoodsInfoPage");
            });
        }
        
    }

}
