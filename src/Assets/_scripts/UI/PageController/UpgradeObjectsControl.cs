/*
 * Holds the upgrade slots of a page. All slots are emptied on Start, UpdateCaseMaxNumber shows
 * only the first number slots, and UpdateDataToChoose fills slots by index from a list of chosen
 * goods.
 */
using System.Collections.Generic;
using UnityEngine;

public class UpgradeObjectsControl : MonoBehaviour
{


    public List<AddUpgradeObjItem> addUpgradeObjItemList = new List<AddUpgradeObjItem>();


    void Start ()
	{
		InitData();
	}

    private void InitData()
    {
        this.ResumeData();
    }

    public void UpdateCaseMaxNumber(int number)
    {

        for (int i = 0; i < addUpgradeObjItemList.Count; i++)
        {
            if (i < number)
            {
                addUpgradeObjItemList[i].gameObject.SetActive(true); 
            }
            else
            {
                addUpgradeObjItemList[i].gameObject.SetActive(false);
            }
        }
    }


    //此方法恢复所有道具选择索引至无//
    public void ResumeData()
    {
        if (addUpgradeObjItemList.Count == 0)
        {
            return;
        } 


        for (int i = 0; i < addUpgradeObjItemList.Count; i++)
        {
            addUpgradeObjItemList[i].SetEmpty();
        }
    }

    public void UpdateDataToChoose(List<UICommonPageData.ChooseGood> goodlist)
    {
        for (int i = 0; i < addUpgradeObjItemList.Count; i++)
        {
            // Slots past the end of goodlist are left as they were: with 4 slots and 2 goods,
            // slots 2 and 3 keep their earlier state.
            if (i < goodlist.Count)
            {
                addUpgradeObjItemList[i].UpdateData(goodlist[i]);
            }
        }
    }


}
