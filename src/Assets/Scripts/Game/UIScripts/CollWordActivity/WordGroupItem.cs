/*
 * Represents one exchangeable word group. InitData spawns a CollectWordItem per required material,
 * writes a reward description and wires the exchange button to the group's serial. UpdateData
 * re-reads owned counts and recolours each word, relying on wordlist and itemlist keeping the same
 * order from InitData. A click checks locally whether the reward can be taken; if so it registers
 * IsTakeCollWord for "TakeCollWordReward" and sends the request, and the handler unregisters
 * itself, refreshes the whole panel through CollectActivityData.Instance and shows a success or
 * error tip.
 */
using UnityEngine;
using MelvaLio.Model;
using System.Collections.Generic;
using UnityEngine.UI;
using MelvaLio.Base.Utils;
using MelvaLio.Bll;
using MelvaLio.Scripts.NetScript.Connection;

public class WordGroupItem : MonoBehaviour 
{
    public GameObject Lock;
    public Text Text_description;
    /// <summary>
    /// 兑奖组合列表
    /// </summary>
    public List<MaterialsItem> itemlist;
    /// <summary>
    /// 兑奖奖励列表
    /// </summary>
    public List<MaterialsItem> rewardlist;

    public List<GameObject> wordlist;
    public GameObject wordPrefab;
    public Transform parent;
    public GameObject cantakButton;

    public void InitData(WordGroupModel model)
    {
        itemlist = model.WordGroup;
        rewardlist = model.RewardList;
        Lock.SetActive(false);
        for (int i = 0; i < itemlist.Count; i++)
        {
            CreateWord(parent, i);
        }
        string tempText = "兑换该组合可获得:";
        for (int i = 0; i < rewardlist.Count; i++)
        {
            Parameters temp = Singleton<PlayerData>.Instance.GetField(rewardlist[i].MaterialsType, rewardlist[i].MaterialsId);
            // Each reward appends its amount and then its name to the prefix with no separator,
            // e.g. amount 5 and name "gold" add "5gold".
            tempText = string.Format("{0}{1}", tempText, rewardlist[i].MaterialsNum);
            tempText = string.Format("{0}{1}", tempText, temp.GetUtfString("name"));
        }
        cantakButton.GetComponent<Button>().onClick.AddListener(() => {
            // The lambda captures model, so the click sends this group's Serials.
            OnClcik_Button_Exchange(model.Serials);
        });
        Text_description.text = tempText;
    }

    void CreateWord(Transform parent,int index)
    {
        GameObject temp = (GameObject)Instantiate(wordPrefab);
        wordlist.Add(temp);
        temp.transform.SetParent(parent);
        temp.GetComponent<CollectWordItem>().InitRewardWord(itemlist[index].MaterialsId, itemlist[index].MaterialsNum);
    }

    public void UpdateData(WordGroupModel model)
    {
        // The model argument is not read; itemlist from InitData is indexed alongside wordlist.
        for (int i = 0; i < wordlist.Count; i++)
        {
            wordlist[i].GetComponent<CollectWordItem>().InitRewardWord(itemlist[i].MaterialsId, itemlist[i].MaterialsNum);
            wordlist[i].GetComponent<CollectWordItem>().CheckIsExchange();
        }
    }

    /// <summary>
    /// 兑奖按钮
    /// </summary>
    public void OnClcik_Button_Exchange(int id)
    {
        if (!Singleton<CollWordActivityBll>.Instance.RewardCanTake(id))
        {
            CommonToolPageManager.Instance.Current_Tips = "兑换失败，所需数量不足";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
        }
        else
        {
            // Registered just before the request so the result reaches this item; IsTakeCollWord
            // removes it again.
            Singleton<CollWordActivityBll>.Instance.RegisterHandler("TakeCollWordReward", this.IsTakeCollWord);
            Singleton<CollWordActivityBll>.Instance.TakeCollWordReward(id);
        }
    }

    private void IsTakeCollWord(object result)
    {
        Singleton<CollWordActivityBll>.Instance.UnregisterHandler("TakeCollWordReward", this.IsTakeCollWord);
        // The panel refresh runs before the success check, so counts are reloaded whether the
        // exchange succeeded or failed.
        CollectActivityData.Instance.UpdataData();
        ResultActionModel temp = (ResultActionModel)result;
        if (temp.IsSuccess)
        {
            CommonToolPageManager.Instance.Current_Tips = "兑换成功";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
        }
        else
        {
            CommonToolPageManager.Instance.Current_Tips = temp.ErrorMsg;
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
        }
    }
}
