/*
 * Shows one blocked player's ID and sends the request to unblock them. The answer handler is
 * registered before the request and removed again if the request fails at once. Otherwise the
 * first answer removes it and raises the static BlackItem so the list can redraw.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using MelvaLio.Base.Utils;
using MelvaLio.Model;
using MelvaLio.Bll;

//黑名单中玩家栏目的控制
public class BlackFriendItem : MonoBehaviour
{
    //黑名单变化后刷新列表
    public static Action BlackItem;

    public Text Text_Id;//玩家ID
    private int blackId;

    public void Init(BlackPlayerModel model)
    {
        blackId = model.BlackId;
        if (Text_Id)
        {
            Text_Id.text = blackId.ToString();
        }
    }

    //移出黑名单
    public void OnClick_Remove()
    {
        Singleton<BlackListBll>.Instance.RegisterHandler(BlackListBll.removeresult, ActionRemove);
        ResultActionModel result = Singleton<BlackListBll>.Instance.RemovePlayerInBlackList(blackId);
        if (!result.IsSuccess)
        {
            Singleton<BlackListBll>.Instance.UnregisterHandler(BlackListBll.removeresult, ActionRemove);
        }
    }

    private void ActionRemove(object data)
    {
        Singleton<BlackListBll>.Instance.UnregisterHandler(BlackListBll.removeresult, ActionRemove);
        if (BlackItem != null)
        {
            BlackItem();
        }
    }
}
