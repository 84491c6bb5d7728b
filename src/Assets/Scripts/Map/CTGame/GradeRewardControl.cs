/*
 * Fills the PVC grade reward page for the selected section. On each activation it destroys the
 * previous reward icons and spawns new ones from PVCManager's grade table, placing them in one
 * container per grade from SSS down to D.
 */
using Assets.Scripts.Model;
using MelvaLio.Model;
using MelvaLio.Base.Utils;
using MelvaLio.Game.PVC;
using System.Collections.Generic;
using UnityEngine;

public class GradeRewardControl : BasicPageControl
{
    public List<UICreateChildren> gradeList = new List<UICreateChildren>();
    public List<GameObject> GameObjectList = new List<GameObject>();

    void Start()
    {
    }

    void Update()
    {
    }

    public override void SetPageActive()
    {
        Init();
        base.SetPageActive();
    }

    /// <summary>
    /// If the page is already hidden, this returns before CloseCurrentPage is called.
    /// </summary>
    public override void SetPageDeactive()
    {
        if (!PageObj.gameObject.activeSelf)
        {
            return;
        }
        base.SetPageDeactive();

        CommonToolPageManager.Instance.CloseCurrentPage("PVCGradeRewardPage");
    }

    /// <summary>
    /// Grades map to containers by position, SSS to gradeList[0] through D to gradeList[6].
    /// gradeList therefore needs seven entries and the table needs all seven keys, or the indexers
    /// throw.
    /// </summary>
    public void Init()
    {
        DeleteItem();
        var dic = PVCManager.Instance.GetNowGradeReward(UICommonPageData.Instance.CTSectionId);
        CreateItem(dic, "SSS", 0);
        CreateItem(dic, "SS", 1);
        CreateItem(dic, "S", 2);
        CreateItem(dic, "A", 3);
        CreateItem(dic, "B", 4);
        CreateItem(dic, "C", 5);
        CreateItem(dic, "D", 6);
    }

    public void CreateItem(Dictionary<string, List<MaterialsItem>> dic, string key, int num)
    {
        // Each material becomes one icon; for example, three SS materials give three clones in
        // gradeList[1], whose grid is then sized to 3.
        for (int i = 0; i < dic[key].Count; i++)
        {
            GameObject clone = gradeList[num].CreateOneItem();
            clone.GetComponent<RewardMaterialItem>().Init((int)dic[key][i].MaterialsType, dic[key][i].MaterialsId, new Vector3(5.0f, 10.0f, 0.0f), dic[key][i].MaterialsNum, true);

            GameObjectList.Add(clone);
        }
        gradeList[num].UpdateParentGrid(dic[key].Count);
    }

    public void DeleteItem()
    {
        for (int i = 0; i < GameObjectList.Count; i++)
        {
            Destroy(GameObjectList[i]);
        }

        GameObjectList.Clear();
    }
}
