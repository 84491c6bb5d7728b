/*
 * Lists the PVC stage rewards. Each activation fetches all small-section rewards from PVCManager,
 * destroys the old rows, and spawns one MoreRewardItem per key with its stage number and
 * materials. Closing the page turns ParticleObj back on.
 */
using Assets.Scripts.Model;
using MelvaLio.Base.Utils;
using MelvaLio.Game.PVC;
using System.Collections.Generic;
using UnityEngine;

public class PVCDropGoodControl : BasicPageControl
{
    public UICreateChildren uiCreateLevelInfo;
    public GameObject ParticleObj;
    private Dictionary<int, List<MelvaLio.Model.MaterialsItem>> allList = new Dictionary<int, List<MelvaLio.Model.MaterialsItem>>();
    public List<GameObject> list = new List<GameObject>();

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
    /// The stage number is the two digits at positions 3 and 4 of the key, so keys need at least
    /// five digits. "10" is kept whole, any other pair containing 0 loses its zeros, and a pair
    /// without 0 is used as is. For example, key 20103 gives "03", then 3.
    /// </summary>
    public void Init()
    {
        allList = PVCManager.Instance.GetAllLittleReward();
        DeleteGameObject();
        foreach (int key in allList.Keys)
        {
            var num = key.ToString();
            var section = num.Substring(3, 2);
            string level = string.Empty;

            if (section == "10")
            {
                level = "10";
            }
            else if (section.Contains("0"))
            {
                level = section.Replace("0", string.Empty);
            }
            else
            {
                level = section;
            }

            GameObject item = uiCreateLevelInfo.CreateOneItem();
            // Each material becomes a Parameters entry with id, count and type for the row.
            List<Parameters> list = new List<Parameters>();
            for (int i = 0; i < allList[key].Count; i++)
            {
                var param = new Parameters();
                int id = allList[key][i].MaterialsId;
                var cou = allList[key][i].MaterialsNum;
                int type = (int)allList[key][i].MaterialsType;
                param.PutInt("matId", id);
                param.PutInt("matCount", cou);
                param.PutInt("matType", type);

                list.Add(param);
            }
            item.GetComponent<MoreRewardItem>().Init(list, int.Parse(level));
            this.list.Add(item);
        }
        // Sizes the grid to the total number of rows.
        uiCreateLevelInfo.UpdateParentGrid(this.list.Count);
    }

    public void DeleteGameObject()
    {
        for (int i = 0; i < list.Count; i++)
        {
            Destroy(list[i]);
        }
        list.Clear();
    }

    public override void SetPageDeactive()
    {
        // Turns the particle object back on when this page closes.
        ParticleObj.SetActive(true);
        base.SetPageDeactive();
    }

}
