/*
 * Shows one boss stage row on the PVC map page: the stage label, a head image and the reward icons
 * for that stage. Pressing an icon opens the drop info page beside it, and releasing closes it.
 */
using Assets.Scripts.Model;
using MelvaLio.Base.Utils;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PVCBossItem : MonoBehaviour
{
    public Text Text_Level;
    public Image ImageHead;
    public UICreateChildren uiCreateReward;
    public List<GameObject> itemList = new List<GameObject>();

    void Start()
    {
    }

    void Update()
    {
    }

    /// <summary>
    /// A null reward model leaves the row untouched. The picture name combines section and stage,
    /// so modeid 2 and level 3 load "Tex_PVCLevel_2_3".
    /// </summary>
    public void Init(int level, MelvaLio.Model.PVCRewardItemModel mode, int modeid)
    {
        if (mode == null)
        {
            return;
        }

        if (Text_Level)
        {
            Text_Level.text = string.Format("第{0}关", level);
        }

        if (ImageHead)
        {
            ImageHead.sprite = UICommonUtils.LoadSprite(string.Format("Tex_PVCLevel_{0}_{1}", modeid, level));
        }

        if (uiCreateReward)
        {
            // Clears earlier icons before adding one per award item.
            DeleteGameObject();

            for (int i = 0; i < mode.award_item.Count; i++)
            {
                var tempClone = uiCreateReward.CreateOneItem();

                Parameters param = new Parameters();
                // These values are copied into locals on each iteration so every icon's press
                // handler keeps its own material.
                var id = mode.award_item[i].MaterialsId;
                var type =(int) mode.award_item[i].MaterialsType;
                var q = mode.award_item[i].Quality;
                param.PutInt("matType",(int)mode.award_item[i].MaterialsType);
                param.PutInt("matId", mode.award_item[i].MaterialsId);

                tempClone.GetComponent<SampleResultRewardItem>().Init(param);

                itemList.Add(tempClone);
                tempClone.GetComponent<SignInGoodsEvent>().OnDown = () => { Onclick_DropGoodsInfo(id, type, tempClone.transform.position, q); };
                tempClone.GetComponent<SignInGoodsEvent>().OnUp = () => { CommonToolPageManager.Instance.CloseCurrentPage("DropGoodsInfoPage"); };
            }
        }
    }

    /// <summary>
    /// Destroys every icon tracked in itemList.
    /// </summary>
    public void DeleteGameObject()
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            Destroy(itemList[i]);
        }
    }

    /// <summary>
    /// Publishes the material's quality, id and type through UICommonPageData, then places the info
    /// page at the icon's position shifted by (-15, 12, 0) before opening it.
    /// </summary>
    public void Onclick_DropGoodsInfo(int id, int type,Vector3 pt,int q)
    {
        UICommonPageData.Instance.OnfocusMaterial_Qu = q;
        UICommonPageData.Instance.OnfocusMaterial_Id = id;
        UICommonPageData.Instance.OnfocusMaterial_Type = type;
        CommonToolPageManager.Instance.GetControl("DropGoodsInfoPage").PageObj.transform.position =pt+ (new Vector3(-15f, 12f, 0));
        CommonToolPageManager.Instance.OpenToolPageWithName("DropGoodsInfoPage", true);
    }
}
