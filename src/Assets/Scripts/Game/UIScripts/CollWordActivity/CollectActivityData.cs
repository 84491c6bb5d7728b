/*
 * Builds and refreshes the collect-word activity panel. Awake publishes the component as the
 * static Instance and registers ResultInit with the activity Bll under "InitCollWordActivity".
 * When that handler reports true, InitWordGroupModelItem fetches the group list, spawns one
 * WordGroupItem prefab per group under the grid, appends the activity text as the last grid child,
 * and refreshes every group; the handler is then unregistered. UpdataData re-centres the panel,
 * then either requests data from the server when no list is loaded yet or refreshes the existing
 * items in place.
 */
using UnityEngine;
using System.Collections.Generic;
using MelvaLio.Model;
using MelvaLio.Bll;
using UnityEngine.UI;
using MelvaLio.Base.Utils;
using MelvaLio.Scripts.NetScript.Connection;
public class CollectActivityData : MonoBehaviour 
{
    public static CollectActivityData Instance;

    public List<CollWordModel> collwordItemList;//当前拥有简单物品/步骤物品
    public List<WordGroupModel> wordGroupModelList;//可组合组数
    public Transform WordGroupModelItem;//组合物品父类
    /// <summary>
    /// Spawned group items in list order, so index i matches wordGroupModelList[i]; after the build
    /// the activity text is appended as the final entry.
    /// </summary>
    public List<GameObject> WordGroupModelItemList;
    public GameObject Simple_Wrod_Item_Prefab;
    public GameObject Simple_Wrod_Prefab;
    public GameObject Activity_Text;
    public Text TextActivity;

    public void Awake()
    {
        Instance = this;
        Singleton<CollWordActivityBll>.Instance.RegisterHandler("InitCollWordActivity", this.ResultInit);

    }

    public void InitWordGroupModelItem()
    {
        wordGroupModelList = Singleton<CollWordActivityBll>.Instance.GetWordGroupModelList();
        if (wordGroupModelList == null)
        {
            return;
        }
        // The grid constraint is the group count plus one slot for the activity text, e.g. 3
        // groups give a constraintCount of 4.
        WordGroupModelItem.GetComponent<GridLayoutGroup>().constraintCount = wordGroupModelList.Count + 1;
        for (int i = 0; i < wordGroupModelList.Count; i++)
        {
            GameObject temp = Instantiate(Simple_Wrod_Item_Prefab) as GameObject;
            WordGroupModelItemList.Add(temp);
            WordGroupModelItemList[i].GetComponent<WordGroupItem>().InitData(wordGroupModelList[i]);
            WordGroupModelItemList[i].name = "Simple_WrodGroup_Item_" + i;
            WordGroupModelItemList[i].transform.SetParent(WordGroupModelItem);
            RectTransform tempRectTransform = WordGroupModelItemList[i].GetComponent<RectTransform>();
            tempRectTransform.localScale = Vector3.one;
            tempRectTransform.anchoredPosition3D = Vector3.zero;

        }
        WordGroupModelItemList.Add(Activity_Text);
        Activity_Text.transform.SetParent(WordGroupModelItem);
        RectTransform activityText = Activity_Text.GetComponent<RectTransform>();
        activityText.localScale = Vector3.one;
        activityText.anchoredPosition3D = Vector3.zero;
        // InitData on each item sets counts but not colours; this pass runs CheckIsExchange
        // through UpdateData so each word turns green or red once everything is parented.
        for (int i = 0; i < wordGroupModelList.Count; i++)
        {
            WordGroupModelItemList[i].GetComponent<WordGroupItem>().UpdateData(wordGroupModelList[i]);
        }
    }

    public void UpdataData()
    {
        NorlaroActivityManager.Instance.CollectActivity.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
        // A null list means InitWordGroupModelItem has not stored one yet, so data is requested
        // from the server instead of refreshing items that do not exist.
        if (wordGroupModelList == null)
        {
            NetMessageHandle.Instance.GetCollWordActivityData();
            return;
        }
        for (int i = 0; i < wordGroupModelList.Count; i++)
        {
            WordGroupModelItemList[i].GetComponent<WordGroupItem>().UpdateData(wordGroupModelList[i]);
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.D))
        {
            InitWordGroupModelItem();
        }
    }

    private void ResultInit(object result)
    {
        // The result is cast straight to bool; only true builds the items, and on false the
        // handler stays registered for a later result.
        bool isInitialized = (bool)result;
        if (isInitialized)
        {
            this.InitWordGroupModelItem();
            Singleton<CollWordActivityBll>.Instance.UnregisterHandler("InitCollWordActivity", this.ResultInit);
        }
    }

}
