/*
 * Builds the weapon handbook grid. Init destroys the old items, loads the weapon dictionary once
 * and creates one WeaponHandBookItem per entry. OnClick_Tab filters the items through
 * SetWeaponActive. Unlike the mercenary grid, the grid is sized by the item count itself rather
 * than halved.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MelvaLio.Bll;
using MelvaLio.Model;
using MelvaLio.Base.Utils;
using MelvaLio.Bll.MF;
using MelvaLio.Model.MF;

public class WeaponMessagePageControl : BasicPageControl
{
    /// <summary>
    /// 武器图鉴显示
    /// </summary>
    public UICreateChildren uiCreateWeapon;

    int NowWeaponNum = 0;
    public Dictionary<int, WeaponBaseInfoModel> AllWeaponDic = new Dictionary<int, WeaponBaseInfoModel>();
    public List<GameObject> AllWeaponList = new List<GameObject>();
    public void Init()
    {
        Clear();
        // The dictionary is loaded only while it is empty, so later Init calls reuse it.
        if (AllWeaponDic.Count == 0)
        {
            AllWeaponDic  = WeaponBaseInfoBll.Instance.GetAllWeaponBaseInfoDic();
        }
        foreach (int id in AllWeaponDic.Keys)
        {
            GameObject go = uiCreateWeapon.CreateOneItem();
            // The item is initialised with the model's own Id rather than the dictionary key.
            go.GetComponent<WeaponHandBookItem>().Init(AllWeaponDic[id].Id);
            AllWeaponList.Add(go);
            NowWeaponNum++;
        }
        uiCreateWeapon.UpdateParentGrid(NowWeaponNum);
    }

    public void Clear()
    {
        for (int i = 0; i < AllWeaponList.Count; i++)
        {
            Destroy(AllWeaponList[i].gameObject);
        }
        NowWeaponNum = 0;
        AllWeaponList.Clear();
    }

    public void OnClick_Tab(int type)
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
       
        // The visible count is rebuilt from the items' answers for this tab.
        NowWeaponNum = 0;

        for (int i = 0; i < AllWeaponList.Count; i++)
        {
            bool success = AllWeaponList[i].GetComponent<WeaponHandBookItem>().SetWeaponActive(type);

            if (success)
            {
                NowWeaponNum++;
            }
        }
        uiCreateWeapon.UpdateParentGrid(NowWeaponNum);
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
