/*
 * Shows a friend request's sender name and icon; the icon sprite name is built as "Hero" +
 * SenderIconId + "_S", so id 4 loads "Hero4_S".
 */
using MelvaLio.Model;
using UnityEngine.UI;
using MelvaLio.Base.Utils;
using MelvaLio.Bll;
using UnityEngine;
public class FriendApplyItem : MonoBehaviour {

    public Text ApplyName;
    public Image Icon;
    public Button Agree;
    public Button Ignore;

    //获得申请信息模型
    public void InitApplyData(FriendApplyMsgModel friendApplyMsgModel)
    {
        ApplyName.text = friendApplyMsgModel.SenderName;
        Icon.sprite = UICommonUtils.LoadSprite("Hero" + friendApplyMsgModel.SenderIconId + "_S");
    }
}
