/*
 * Shows one player slot of a PVP room. Init copies a MemberModel into whichever text and image
 * fields are assigned and swaps the locked object for the unlocked one. EmptyData blanks the name,
 * power, fire and position texts, clears the weapon sprite and swaps back. InViteFriendPVPControl
 * empties every slot before calling Init on the occupied ones, and sets the second slot's state
 * label through ChangeState.
 */
using MelvaLio.Model;
using MelvaLio.Base.Utils;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 组队的每一个Item
/// </summary>
public class PVPItem : MonoBehaviour
{

    /*********************** Public属性Begin ***********************/
    public Image Image_head;//头像 
    public Text Text_Name;  // 名字
    public Text Text_Power;  // 战力
    public Text Text_Fire;   // 火力
    public Image Image_Weapon; // 武器
    public Text Text_TeamPos; // 队伍存在的位置
    public Text Text_State; // 当前状态  属性或权威占领UI那边共用了Text
    public GameObject LockObj; // 未使用时的对象
    public GameObject UnLockObj; //  已经使用时的对象
    public Text Text_Ready;  // 显示准备的文本框
    /*********************** Public属性End ***********************/

    /********************** API/Event Start ***********************/
    void Start()
    {

    }

    void Update()
    {

    }
    /// <summary>
    /// 初始化item上面的数据
    /// </summary>
    /// <param name="mode"></param>
    public void Init(MemberModel mode)
    {
        // The ready label appears only while the member's IsReady is true; otherwise the field is
        // blanked.
        if (Text_Ready)
        {
            if (mode.IsReady)
            {
                Text_Ready.text = string.Format("{0}", "准备");
            }
            else
            {
                Text_Ready.text = string.Format("{0}", string.Empty);
            }
        }
        if (Text_Name)
        {
            Text_Name.text = string.Format("{0}", mode.Name);
        }
        if(Text_Power)
        {
            Text_Power.text = string.Format("{0}", mode.FightPower);
        }
        if(Text_Fire)
        {
            Text_Fire.text = string.Format("{0}", mode.FirePower);
        }
        if(Text_TeamPos)
        {
            Text_TeamPos.text = string.Format("{0}", "队长");
        }
        if (Image_Weapon)
        {
            Image_Weapon.sprite = UICommonUtils.LoadSprite(mode.Icon_Weapon);
        }
        if (Image_head)
        {
            // The head sprite comes from the member's SkinID through UICommonUtils.GetPlayerPhoto.
            Image_head.sprite = UICommonUtils.LoadSprite(UICommonUtils.GetPlayerPhoto(mode.SkinID)); 
        }
        if (LockObj)
        {
            LockObj.gameObject.SetActive(false);
        }
        if (UnLockObj)
        {
            UnLockObj.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Text_State is written without a null test, so it must be assigned on any item this is called
    /// on. True sets the ready label and false clears it.
    /// </summary>
    public void ChangeState(bool isStart)
    {
        if (isStart)
        {
            Text_State.text = string.Format("{0}", "准备");
        }
        else
        {
            Text_State.text = string.Format("{0}", string.Empty);
        }
    }

    /// <summary>
    /// 请空所有数据
    /// </summary>
    public void EmptyData()
    {
        // Text_Ready, Text_State and Image_head are left untouched, so they keep the last member's
        // values until the next Init.
        if (Text_Name)
        {
            Text_Name.text = string.Format("{0}", string.Empty);
        }
        if(Text_Power)
        {
            Text_Power.text = string.Format("{0}", string.Empty);
        }
        if(Text_Fire)
        {
            Text_Fire.text = string.Format("{0}", string.Empty);
        }
        if(Text_TeamPos)
        {
            Text_TeamPos.text = string.Format("{0}", string.Empty);
        }
        if (Image_Weapon)
        {
            Image_Weapon.sprite = null;
        }
        if (LockObj)
        {
            LockObj.gameObject.SetActive(true);
        }
        if (UnLockObj)
        {
            UnLockObj.gameObject.SetActive(false);
        }
    }
    /********************** API/Event End ***********************/
}
