/*
 * Builds and refreshes the mercenary cells on the storage page. InitData creates one cell per
 * employee. UpdateData then grows or shrinks that cell pool to fit the employees to show, refills
 * the cells, and rebuilds the id-to-cell map and the per-type counts. Which employees appear
 * depends on the previous page: from the main UI or mission page, employees placed in fight cells
 * are listed first in cell order; from any other page, only employees outside the fight cells are
 * listed. OnValueChange_SmallPage filters the filled cells by type.
 */
using MelvaLio.Bll;
using MelvaLio.Model;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 仓库页计数器
/// </summary>
public class StoragePageMercenaryControl : MonoBehaviour
{
    public UICreateChildren UICreateMercenary;
    public GameObject chooseEmployee;
    public Text count;
    public Text count2;
    /// <summary>
    /// Cell pool in creation order. UpdateData fills it by position, so it must hold at least one
    /// cell per listed employee.
    /// </summary>
    List<GoodPlayerItem> AllMercenaryObjList = new List<GoodPlayerItem>();
    /// <summary>
    /// Maps an employee id to the cell showing it. ResumeData clears it before each refill, so Add
    /// never meets a leftover key.
    /// </summary>
    public Dictionary<long, GoodPlayerItem> AllMercenaryDic = new Dictionary<long, GoodPlayerItem>();
    /// <summary>
    /// Slot 0 (the None type) counts every listed employee. The other slots count by
    /// EmployeeBaseProp.EmployeeId, which must fall in 0..4 to stay inside the array.
    /// </summary>
    int[] MercenaryTypeNumber = new int[5];
    int currentType = 0;

    public void InitData()
    {
        for (int i = 0; i < PlayerEmployeeBll.GetAllPlayerEmployee().Count; i++)
        {
            // Only creates the cells. Filling them with data waits for UpdateData.
            CreateOneMercenaryItem();
        }
        if (count)
        {
            count.text = "全部 (" + PlayerEmployeeBll.GetAllPlayerEmployee().Count + "/100)";
            count2.text = "全部 (" + PlayerEmployeeBll.GetAllPlayerEmployee().Count + "/100)";
        }
    }

    public void UpdateData()
    {
        List<PlayerEmployeeModel> newPlayerEmployeeInfo = new List<PlayerEmployeeModel>();
        // Three empty placeholders, one per fight cell, so that each placed employee can be
        // written into the slot matching its FightCell number.
        List<PlayerEmployeeModel> playerEmployeeInfo = new List<PlayerEmployeeModel>();
        int playerInfo = 0;
        for (int i = 0; i < 3; i++)
        {
            playerEmployeeInfo.Add(new PlayerEmployeeModel());
        }
        // From any other page, only idle employees are listed. An id that
        // GetAllInfightCellemployee reports is also left out, even when its FightCell is 0.
        if (AllPageManager.Instance.lastPageName != "MainUI_Page" && AllPageManager.Instance.lastPageName != "Mission_Page")
        {
            List<PlayerEmployeeModel> employeeList = PlayerEmployeeBll.GetAllPlayerEmployee();
            List<PlayerEmployeeModel> fightCellList = PlayerEmployeeBll.GetAllInfightCellemployee();
            List<int> fightCellIdList = new List<int>();
            if (fightCellList != null)
            {
                for (int i = 0; i < fightCellList.Count; i++)
                {
                    fightCellIdList.Add(fightCellList[i].EmployId);
                }
            }

            foreach (PlayerEmployeeModel oneEmployeeModel in employeeList)
            {
                if (oneEmployeeModel.FightCell == 0)
                {
                    if (fightCellIdList.Count > 0)
                    {
                        if (!fightCellIdList.Contains(oneEmployeeModel.EmployId))
                        {
                            newPlayerEmployeeInfo.Add(oneEmployeeModel);
                        }
                    }
                    else
                    {
                        newPlayerEmployeeInfo.Add(oneEmployeeModel);
                    }
                }
            }
        }
        else
        {
            List<PlayerEmployeeModel> employeeList = PlayerEmployeeBll.GetAllPlayerEmployee();
            foreach (PlayerEmployeeModel oneEmployeeModel in employeeList)
            {

                if (oneEmployeeModel.FightCell == 0)
                {
                    newPlayerEmployeeInfo.Add(oneEmployeeModel);
                }
                else
                {
                    // The insert and remove together replace one placeholder. For example,
                    // FightCell 2 inserts at index 1, which pushes the placeholder to index 2, and
                    // that placeholder is then removed, so there are still three slots. FightCell
                    // must be 1 to 3.
                    playerEmployeeInfo.Insert(oneEmployeeModel.FightCell - 1, oneEmployeeModel);
                    playerEmployeeInfo.RemoveAt(oneEmployeeModel.FightCell);
                    playerInfo++;

                }
            }
        }
        int oldCount = AllMercenaryObjList.Count;
        // Cells needed equals idle employees plus placed employees. For example, 5 idle, 2 placed
        // and 4 existing cells means 3 new cells are created.
        if (oldCount < newPlayerEmployeeInfo.Count + playerInfo)
        {
            //数据变多了 增加CELL
            for (int i = 0; i < newPlayerEmployeeInfo.Count + playerInfo - oldCount; i++)
            {
                CreateOneMercenaryItem();
            }
        }
        else
        {
            //数据变少了 销毁CELL
            for (int i = newPlayerEmployeeInfo.Count + playerInfo; i < oldCount; i++)
            {
                // Surplus cells are always taken from the front, and each removal shifts the
                // remaining cells down by one.
                GameObject goItemObject = AllMercenaryObjList[0].gameObject;
                Destroy(goItemObject);
                AllMercenaryObjList.RemoveAt(0);
            }
        }
        // Counts and map are reset here, after the pool is resized and before the refill.
        ResumeData();
        // Idle employees start right after the placed ones. With 2 placed, the first idle employee
        // goes into cell 2.
        int indexitem = playerInfo;
        for (int i = 0; i < newPlayerEmployeeInfo.Count; i++)
        {
            PlayerEmployeeModel employee_i = PlayerEmployeeBll.GetPlayerEmployeeInfo(newPlayerEmployeeInfo[i].playerEmployeeId);
            GoodPlayerItem item_i = AllMercenaryObjList[indexitem];
            if (item_i != null)
            {
                item_i.UpdateData(employee_i);
            }
            AllMercenaryDic.Add(employee_i.playerEmployeeId, item_i);
            MercenaryTypeNumber[(int)PlayerEmployeeModel.EmployeeTypeEnum.None]++;
            MercenaryTypeNumber[employee_i.EmployeeBaseProp.EmployeeId]++;
            indexitem++;
        }
        int index = 0;
        int indexitems = 0;
        // Placed employees fill cells 0, 1, … in fight-cell order, and empty placeholders (id 0)
        // are skipped.
        for (; index < playerEmployeeInfo.Count; index++)
        {
            if (playerEmployeeInfo[index].playerEmployeeId != 0)
            {
                PlayerEmployeeModel employee_i = PlayerEmployeeBll.GetPlayerEmployeeInfo(playerEmployeeInfo[index].playerEmployeeId);
                GoodPlayerItem item_i = AllMercenaryObjList[indexitems];
                if (item_i != null)
                {
                    item_i.UpdateData(employee_i);
                }
                AllMercenaryDic.Add(employee_i.playerEmployeeId, item_i);
                MercenaryTypeNumber[(int)PlayerEmployeeModel.EmployeeTypeEnum.None]++;
                MercenaryTypeNumber[employee_i.EmployeeBaseProp.EmployeeId]++;
                indexitems++;
            }
        }
        // The counter shows only the idle employees, and it is updated only while the
        // chooseEmployee panel is active.
        if (chooseEmployee.gameObject.activeSelf && count)
        {
            count.text = "全部 (" + newPlayerEmployeeInfo.Count + "/100)";
            count2.text = "全部 (" + newPlayerEmployeeInfo.Count + "/100)";
        }
        // The grid is sized to the count of the currently selected type, not the total.
        UICreateMercenary.UpdateParentGrid(MercenaryTypeNumber[currentType]);
    }

    void CreateOneMercenaryItem()
    {
        GameObject item = UICreateMercenary.CreateOneItem();
        GoodPlayerItem one_goodItem = item.GetComponent<GoodPlayerItem>();
        one_goodItem.InitData();
        AllMercenaryObjList.Add(one_goodItem);
    }

    void ResumeData()
    {
        for (int i = 0; i < MercenaryTypeNumber.Length; i++)
        {
            MercenaryTypeNumber[i] = 0;
        }
        AllMercenaryDic.Clear();
    }

    /// <summary>
    /// 切换佣兵类型小页
    /// </summary>
    public void OnValueChange_SmallPage(int type)
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        this.currentType = type;
        // Each mapped cell decides its own visibility from the type. The grid size reuses the
        // counts from the last UpdateData.
        foreach (KeyValuePair<long, GoodPlayerItem> item in AllMercenaryDic)
        {
            item.Value.SetActiveByType(type);
        }
        UICreateMercenary.UpdateParentGrid(MercenaryTypeNumber[type]);
    }

    public void SetChangeOnFocus(long mercenaryid)
    {
        // Ids without a cell in the current listing are ignored.
        if (AllMercenaryDic.ContainsKey(mercenaryid))
        {
            AllMercenaryDic[mercenaryid].SetChangeOnFocus();
        }
    }
}
