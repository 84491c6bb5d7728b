/*
 * Builds the mercenary handbook grid. Init destroys the previous items, loads all employee models
 * into AllEmployeeDic once, creates one EmployeeHandBookItem per entry and sizes the grid.
 * OnClick_Tab has each item show or hide itself for a type, then resizes the grid to the number
 * still visible.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MelvaLio.Bll;
using MelvaLio.Model;
using MelvaLio.Base.Utils;


public class EmployeePageControl : BasicPageControl
{
    public UICreateChildren uiCreateWeapon;
    int NowWeaponNum = 0;
    
    public Dictionary<int, EmployeePropModel> AllEmployeeDic = new Dictionary<int, EmployeePropModel>();
    public List<GameObject> AllEmployeeList = new List<GameObject>();
    public void Init()
    {
        Clear();
        // The dictionary is loaded only while it is empty, so later Init calls reuse the same
        // models.
        if (AllEmployeeDic.Count == 0)
        {
            AllEmployeeDic = EmployeePropBll.Instance.GetAllEmployee();
        }
        foreach (int id in AllEmployeeDic.Keys)
        {
            GameObject go = uiCreateWeapon.CreateOneItem();
            go.GetComponent<EmployeeHandBookItem>().Init(AllEmployeeDic[id].EmployeeId);
            AllEmployeeList.Add(go);
            NowWeaponNum++;
        }
        // The grid size uses integer division plus one: 5 items give 5/2+1 = 3, and 4 items also
        // give 3.
        uiCreateWeapon.UpdateParentGrid(NowWeaponNum / 2 + 1);
    }

    public void Clear()
    { 
        for (int i = 0; i < AllEmployeeList.Count; i++) 
        { 
            Destroy(AllEmployeeList[i].gameObject); 
        }
        // Resets the counter so that Init's count starts again from zero.
        NowWeaponNum = 0;
        AllEmployeeList.Clear();
    }

    public void OnClick_Tab(int type)
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        // The counter is rebuilt from the items that report themselves visible for this tab.
        NowWeaponNum = 0;
        for (int i = 0; i < AllEmployeeList.Count; i++)
        {
            bool success = AllEmployeeList[i].GetComponent<EmployeeHandBookItem>().SetEmployeeActive(type);
            if (success)
            {
                NowWeaponNum++;
            }
        }
        uiCreateWeapon.UpdateParentGrid(NowWeaponNum / 2 + 1);
    }

    public override void SetPageActive()
    {
        base.SetPageActive();
    }

    public override void SetPageDeactive()
    {
        base.SetPageDeactive();
    }
}
