/*
 * Shows teammate panels in GVE mode. Awake reads the mode: in GVE it shows the panel and fills the
 * fixed PlayerInfoList slots, the local player first, then each GVEManagerBll entry in list order.
 * In other modes it hides the panel and its parent. Items are indexed by stance, so Start's
 * subscription to GamePlayerManager.OnGVEPlayerDataChanged can route each update to the item for
 * that stance. OnDisable removes that subscription.
 */
using UnityEngine;
using System.Collections.Generic;
using MelvaLio.InGame.Data;
using MelvaLio.Bll;
using MelvaLio.Base.Utils;

public class UIPlayerInGVEInfo : MonoBehaviour
{
    MainGameMode currentGameMode;

    public GameObject GVEInfo;
    public Transform ParentPlayerInfo;
    public GameObject SamplePlayerInfoItem;

    public UIPlayerInGVEItem[] PlayerInfoList;
    /// <summary>
    /// Keyed by stance; the first item for a stance wins, and a later item with the same stance is
    /// still initialized but never receives updates.
    /// </summary>
    public Dictionary<int, UIPlayerInGVEItem> UIPlayerInGVEItemDic = new Dictionary<int, UIPlayerInGVEItem>();

    void Awake()
    {
        currentGameMode = MelvaLio.Commom.MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.CurrentGameMode;
        if (currentGameMode == MainGameMode.GVE)
        {
            if(GVEInfo)
            {
                GVEInfo.SetActive(true);
            }
            InitData();

        }
        else
        {
            if (GVEInfo)
            {
                GVEInfo.SetActive(false);
            }
            if (ParentPlayerInfo)
            {
                ParentPlayerInfo.gameObject.SetActive(false);
            }
        }
    }

    // Use this for initialization
    void Start()
    {
        // Reread here and kept, so OnDisable unsubscribes under the same condition it subscribed.
        currentGameMode = MelvaLio.Commom.MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.CurrentGameMode;

        if (currentGameMode == MainGameMode.GVE && GamePlayerManager.Instance)
        {
            GamePlayerManager.Instance.OnGVEPlayerDataChanged += UpdateData;
        }
    }

    void OnDisable()
    {
        if (currentGameMode == MainGameMode.GVE && GamePlayerManager.Instance)
        {
            GamePlayerManager.Instance.OnGVEPlayerDataChanged -= UpdateData;
        }
    }

    void InitData()
    {
        int count = 0;
        int id = Singleton<PlayerData>.Instance.BaseData.PlayerId;
        int stance = Singleton<GVEManagerBll>.Instance.Stance;
        int iconid = PlayerGameDataInfoBll.GetPlayerInfo().SkinId;
        // The local player's health is the leader's "hp" property truncated to an int; slot 0
        // always goes to the local player.
        int blood = (int)PlayerGameDataInfoBll.GetLeaderPropDic()["hp"];
        InitDataOnePlayerInfo(count, id, stance, iconid, blood);
        Debug.LogError(id + "——" + stance);
        count++;


        Debug.LogError(Singleton<GVEManagerBll>.Instance.PlayerInfoList.Count + "!!!");
        // Remaining players take slots 1, 2 and so on; entries beyond the slot count are dropped
        // by the bounds check in InitDataOnePlayerInfo.
        foreach (var item in Singleton<GVEManagerBll>.Instance.PlayerInfoList)
        {
            int iditem = item.GetInt("playerId");
            int stanceitem = item.GetInt("stance");
            int iconitem = item.GetInt("skinId");
            int blooditem = (int)Singleton<GVEManagerBll>.Instance.GetPlayerBlood(stanceitem);
            string name = item.GetUtfString("nickName");

            InitDataOnePlayerInfo(count, iditem, stanceitem, iconitem, blooditem);
            Debug.LogError(iditem + "——" + stanceitem);

            count++;
        }
    }

    void InitDataOnePlayerInfo(int index, int id, int stance, int iconid, int blood)
    {
        // Out-of-range indexes and unassigned slots are skipped quietly, so the stance index only
        // covers slots that exist.
        if (index >= PlayerInfoList.Length || index < 0)
        {
            return;
        }
        if (PlayerInfoList[index] == null)
        {
            return;
        }

        PlayerInfoList[index].InitData(id, stance, iconid, blood);
        if (!UIPlayerInGVEItemDic.ContainsKey(stance))
        {
            UIPlayerInGVEItemDic.Add(stance, PlayerInfoList[index]);
        }
    }

    /// <summary>
    /// Builds an item by cloning SamplePlayerInfoItem under ParentPlayerInfo instead of using a
    /// fixed slot; the stance index follows the same first-wins rule.
    /// </summary>
    void CreateOnePlayerInfo(int id, int stance, int iconid, int blood)
    {
        GameObject cloneItem = GameObject.Instantiate(SamplePlayerInfoItem) as GameObject;
        cloneItem.transform.SetParent(ParentPlayerInfo);
        cloneItem.transform.localScale = Vector3.one;

        UIPlayerInGVEItem uiplayerItem = cloneItem.GetComponent<UIPlayerInGVEItem>();
        uiplayerItem.InitData(id, stance, iconid, blood);
        if (!UIPlayerInGVEItemDic.ContainsKey(stance))
        {
            UIPlayerInGVEItemDic.Add(stance, uiplayerItem);
        }
    }

    /// <summary>
    /// Updates for a stance with no registered item are ignored.
    /// </summary>
    void UpdateData(int stance, GVEPlayerData data)
    {
        if (UIPlayerInGVEItemDic.ContainsKey(stance))
        {
            UIPlayerInGVEItemDic[stance].UpdateData(data);
        }
    }
}
