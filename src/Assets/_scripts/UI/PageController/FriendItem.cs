/*
 * Fills a friend list row from the friend system's record for the given list type and id. It then
 * shows either the present label or a countdown until a battery present to that friend is allowed
 * again. The countdown is driven by InvokeRepeating: RunTime fires every 60 seconds, lowers
 * TimeTop by one minute and shows it as hours and minutes. When it reaches 0 it restores the label
 * and stops itself. isRun marks that the timer has started, so a later InitFriendData call only
 * redraws TimeTop instead of starting a second timer.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using MelvaLio.Base.Utils;
using MelvaLio.Model;
using MelvaLio.Bll;

//好友列表中好友栏目的控制
public class FriendItem : MonoBehaviour
{
    /// <summary>
    /// Minutes left before the next present is allowed, counting down once per RunTime call.
    /// </summary>
    private int TimeTop;
    public bool isRun;
    //好友Item管理类
    public UIFriendItem uiFriendItem;

    [Serializable]
    public class UIFriendItem
    {
        public Text Text_Id;//好友ID
        public Text Text_Name;//好友昵称
        public Text Text_Level;//好友等级
        public Text Text_Grade;//好友战力
        public Text Text_Fighting;//好友火力
        public Image Image_Icon;//好友头像
        public Text Text_Time;//赠送时间

        public GameObject ButtonDelect;
        public GameObject ButtonSendFriend;

    }

    public void InitFriendData( int FriendType, int friendid)
    {
        RectTransform rectTransform = transform.GetComponent<RectTransform>();

        // Row is named after the friend id, e.g. Friend_42, so rows can be found by name.
        rectTransform.name = string.Format("Friend_{0}", friendid);
        //赋值
        if (uiFriendItem.Text_Id)
        {
            uiFriendItem.Text_Id.text = Singleton<FriendSystem>.Instance.SetIDGetFriend(FriendType,friendid).FriendBaseInfo.FriendPlayerId.ToString();
        }
        if (uiFriendItem.Text_Name)
        {
            uiFriendItem.Text_Name.text = Singleton<FriendSystem>.Instance.SetIDGetFriend(FriendType, friendid).FriendBaseInfo.FriendNickName;
        }
        if (uiFriendItem.Text_Level)
        {
            uiFriendItem.Text_Level.text = Singleton<FriendSystem>.Instance.SetIDGetFriend(FriendType, friendid).FriendBaseInfo.FriendLevel.ToString();
        }
        if (uiFriendItem.Text_Grade)
        {
            uiFriendItem.Text_Grade.text = Singleton<FriendSystem>.Instance.SetIDGetFriend(FriendType, friendid).FriendFightPower.ToString();
        }
        if (uiFriendItem.Text_Fighting)
        {
            uiFriendItem.Text_Fighting.text = Singleton<FriendSystem>.Instance.SetIDGetFriend(FriendType, friendid).FriendFirePower.ToString();
        }

        //头像加载
        if (uiFriendItem.Image_Icon)
        {
            uiFriendItem.Image_Icon.sprite = UICommonUtils.LoadSprite(
                UICommonUtils.GetPlayerPhoto(Singleton<FriendSystem>.Instance.SetIDGetFriend(FriendType, friendid).FriendBaseInfo.SkinId));
        }

        //时间加载
        PresentFriendBatteryRecordModel presentFriendBatteryRecordModel = PresentFriendBatteryRecordBll.GetPlayerPresentBatteryToFriendRecord(friendid);
        if (presentFriendBatteryRecordModel != null && DateTime.Now< presentFriendBatteryRecordModel.NextCanPresentTime)
        {
            if (isRun)
            {
                if (TimeTop % 60 < 10)
                {
                    uiFriendItem.Text_Time.text = "0" + TimeTop / 60 + ":" + "0" + TimeTop % 60 + "";
                }
                else 
                {
                    uiFriendItem.Text_Time.text = "0" + TimeTop / 60 + ":" + TimeTop % 60 + "";
                }
                
            }
            else 
            {
                // Rounds the remaining time down to whole minutes and adds one. With 74.5 minutes
                // left, TotalMinutes is cast to 74 and TimeTop becomes 75. Because InvokeRepeating
                // starts with no delay, RunTime runs at once and shows 01:14.
                TimeTop = 1+(int)(presentFriendBatteryRecordModel.NextCanPresentTime - DateTime.Now).TotalMinutes;
                this.InvokeRepeating("RunTime", 0, 60);
            }
        }
        else
        {
            if (uiFriendItem.Text_Time)
            {
                uiFriendItem.Text_Time.text = "赠送";
            }
        }

        
    }

    public void InitData(int friendid)
    {
        RectTransform rectTransform = transform.GetComponent<RectTransform>();
        rectTransform.name = string.Format("Friend_{0}", friendid);
        //for connec scroll
        rectTransform.localScale = Vector3.one;
        rectTransform.localPosition = Vector3.zero;
    }
    //********        倒计时提示      ***********//
    private void RunTime() { 
        isRun = true;
        TimeTop--;
        // Minutes below 10 get a leading zero: TimeTop 65 shows 01:05, TimeTop 75 shows 01:15.
        if (TimeTop % 60 < 10)
        {
            uiFriendItem.Text_Time.text = "0" + TimeTop / 60 + ":" + "0" + TimeTop % 60 + "";
        }
        else
        {
            uiFriendItem.Text_Time.text = "0" + TimeTop / 60 + ":" + TimeTop % 60 + "";
        }
        // Checked after formatting, so at 0 the text is first set to 00:00 and then replaced by
        // the present label in the same call.
        if (TimeTop <= 0)
        {
            uiFriendItem.Text_Time.text = "赠送";
            this.CancelInvoke("RunTime");
        }
    }

}
