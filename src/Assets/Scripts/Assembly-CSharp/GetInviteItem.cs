/*
 * Shows one incoming room invitation with the inviter's name, fight power and head sprite, and
 * sends accept or refuse to the room manager. The row's index into the invite list is taken from
 * its GameObject name.
 */
using System;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using MelvaLio.Base.Utils;
using MelvaLio.Model;
using MelvaLio.Bll;

public class GetInviteItem : MonoBehaviour
{
    [Serializable]
    public class UIGetInvite
    {
        public Text Text_Name;
        public Text Text_Power;
        public Button Button_Accept;
        public Button Button_Refuse;
        public Image Image_Head;
    }
    public UIGetInvite uiGetInvite;
    void Start()
    {

    }

    void Update()
    {
    }
    public void Init(RoomInviteModel mode)
    {
        if (uiGetInvite.Text_Name)
        {
            uiGetInvite.Text_Name.text = string.Format("{0}", mode.FriendName);
        }
        if (uiGetInvite.Text_Power)
        {
            uiGetInvite.Text_Power.text = string.Format("{0}", mode.FightPower);
        }
        if (uiGetInvite.Image_Head)
        {
            uiGetInvite.Image_Head.sprite = UICommonUtils.LoadSprite(UICommonUtils.GetPlayerPhoto(mode.Icon_Hero));
        }
    }
    /// <summary>
    /// The object's name must parse as an int, or int.Parse throws. An index past the end of
    /// InvitePVPList returns silently. Otherwise the index is stored in InviteResponse before the
    /// request goes out, and result is passed through from the button unchanged.
    /// </summary>
    public void OnClick_Result(int result)
    {
        int num = int.Parse(this.transform.name);
        if (num >= Singleton<RoomManager>.Instance.InvitePVPList.Count)
        {
            return;
        }
        Singleton<RoomManager>.Instance.InviteResponse = num;
        RoomInviteModel currentData = Singleton<RoomManager>.Instance.InvitePVPList[num];
        Singleton<RoomManager>.Instance.RequestProcessFriendInvite(currentData.FriendID, currentData.RoomID, result);
    }
}
