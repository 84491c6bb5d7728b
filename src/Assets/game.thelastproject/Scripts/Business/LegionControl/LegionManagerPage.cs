/*
 * Builds the legion management page. Each activation resets the shared manager selection to 0,
 * then fills one grid with ten LegionManagerItem rows with IDs 0 to 9. A second grid gets one
 * LegionJionItem per entry in LegionSystemManager.ApplyForJoinLegionList. Manager rows report
 * clicks through CancelLastFocus, which hides the marker of the row matching LastChooseManagerId
 * before the new row takes focus. On later activations ClearGrid empties the list and destroys
 * both grids' existing children before rebuilding.
 */
using UnityEngine;
using System.Collections.Generic;
using MelvaLio.Bll;
using MelvaLio.Model;
using MelvaLio.Base.Utils;

public class LegionManagerPage : BasicPageControl {
    public UICreateChildren UIcreateChildrenPerson;
    public UICreateChildren UICreateChildrenJion;

    private List<LegionManagerItem> ManagerItemlist;

    public override void SetPageActive()
    {
        base.SetPageActive();
        // With the selection reset to 0, a first click on row 4 calls CancelLastFocus, which finds
        // row 0 and hides its marker; row 4 then stores 4.
        LegionData.Instance.LastChooseManagerId = 0;
        InitData();
    }

    private void InitData()
    {
        if (ManagerItemlist == null)
        {
            ManagerItemlist = new List<LegionManagerItem>();
        }
        else
        {
            ClearGrid();
        }

        for (int i = 0; i < 10; i++)
        {
            GameObject go = UIcreateChildrenPerson.CreateOneItem();
            LegionManagerItem temp = go.GetComponent<LegionManagerItem>();
            //进行条目初始化
            temp.Init(i);
            ManagerItemlist.Add(temp);
            //设置返回函数
            temp.SetChooseBack(CancelLastFocus);
        }
        UIcreateChildrenPerson.UpdateParentGrid();

        List<ApplyForJoinLegionModel> list = Singleton<LegionSystemManager>.Instance.ApplyForJoinLegionList;
        for (int i = 0; i < list.Count; i++)
        {
            GameObject go = UICreateChildrenJion.CreateOneItem();
            LegionJionItem temp = go.GetComponent<LegionJionItem>();
            temp.Init(list[i]);
            //设置同意 返回函数
            temp.SetJionBack(new LegionJionItem.JionBack(JionFun));
            //设置拒绝 返回函数
            temp.SetOutBack(new LegionJionItem.OutBack(OutFun));
        }
        UICreateChildrenJion.UpdateParentGrid();
    }

    /// <summary>
    /// 战队长转让按钮
    /// </summary>
    public void OnClick_Boss_Button()
    {
    
    }

    /// <summary>
    /// 任命副官按钮
    /// </summary>
    public void OnClick_GiveSmallBoss_Button()
    {

    }

    /// <summary>
    /// 撤销副官按钮
    /// </summary>
    public void OnClick_OutSmallBoss_Button()
    {

    }
    /// <summary>
    /// 解散战队按钮
    /// </summary>
    public void OnClick_DieLegion_Button()
    {

    }


    private void CancelLastFocus()
    {
        // The selection only ever holds 0 or an ID of a row in this list, so a match is found
        // while the list holds the current rows.
        LegionManagerItem last =ManagerItemlist.Find(temp=>temp.ID==LegionData.Instance.LastChooseManagerId);
        last.CancelFocus();
    }

    private void JionFun(int id)
    {

    }

    private void OutFun(int id)
    {

    }

    
    #region 网格管理
    private void ClearGrid()
    {
        ManagerItemlist.Clear();

        // The child count is read once; Destroy takes effect later in the frame, so GetChild(j)
        // still reaches every child during the loop.
        int i = UIcreateChildrenPerson.Parent_List.transform.childCount;
        for (int j = 0; j < i; j++)
        {
            Destroy( UIcreateChildrenPerson.Parent_List.transform.GetChild(j).gameObject);
            
        }

        for (int j = 0; j < UICreateChildrenJion.Parent_List.transform.childCount; j++)
        {
            Destroy(UICreateChildrenJion.Parent_List.transform.GetChild(j).gameObject);

        }
    }
    #endregion
}
