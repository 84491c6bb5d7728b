/*
 * Shows one sweep result entry: its ordinal, money and experience, plus one child item per reward
 * material created through UICreateChildren. Items created by a fill are tracked in MaterialsList
 * and destroyed on the next fill.
 */
using MelvaLio.Base.Utils;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MelvaLio.Model;

public class SwipOutResultItem : MonoBehaviour
{
    public Text MoneyText;

    public Text ExpText;

    public Text SwipOutCountText;

    public List<GameObject> MaterialsList;

    private UICreateChildren MaterialsItemCreateControl;

    void Awake()
    {
        MaterialsItemCreateControl = gameObject.GetComponent<UICreateChildren>();
    }
    public void InitFMEValue(int SwipOutCount,int MoneyCount,int ExpCount)
    {
        MoneyText.text = MoneyCount.ToString();

        ExpText.text = ExpCount.ToString();

        // For example, a count of 3 shows 第3次.
        SwipOutCountText.text = "第" + SwipOutCount.ToString() + "次";
    }

    public void InitMaterialsData(List<Parameters> FixedResultMaterials)
    {
        // Clears the earlier children first so repeated calls do not stack rows.
        RemoveList();
        for (int i = 0; i < FixedResultMaterials.Count; ++i)
        {
            GameObject MaterialGameObject = MaterialsItemCreateControl.CreateOneItem();
           
            GoodsInfoOnResul GoodsInfoOnResul = MaterialGameObject.GetComponent<GoodsInfoOnResul>();

            Parameters parameters = Singleton<PrimaryData>.Instance.GetMaterialsInfo((MaterialsTypeEnum)FixedResultMaterials[i].GetInt("matType"), FixedResultMaterials[i].GetInt("matId"));
            // An item whose material info is missing is still created and tracked, but left
            // uninitialized.
            if (parameters != null)
            {
                GoodsInfoOnResul.InitDate(FixedResultMaterials[i], parameters.GetUtfString("iconName"), parameters.GetInt("quality"));
            }
            MaterialsList.Add(MaterialGameObject);
        }
        // The grid layout is refreshed once, after all children exist.
        MaterialsItemCreateControl.UpdateParentGrid();
    }

    public void RemoveList()
    {
        for (int i = 0; i < MaterialsList.Count; ++i)
        {
            Destroy(MaterialsList[i]);
        }
        MaterialsList.Clear();
    }
}
