/*
 * Character slot in the friend screen that keeps a locked flag in step with its Lock overlay and
 * sets its background from a quality value.
 */
using MelvaLio.Model;
using UnityEngine;
using UnityEngine.UI;
using MelvaLio.Base.Utils;
using MelvaLio.Bll;
//好友界面下角色对象
public class FriendEmployeeItem : MonoBehaviour {
    public GameObject Lock;
    //锁定角色
    private bool IsLockState;
    public Image backGround;

    public bool IsLock()
    {
        return IsLockState;
    }
    public void DontLock()
    {
        Lock.SetActive(false);
        IsLockState = false;
    }
    public void Locking()
    {
        Lock.SetActive(true);
        IsLockState = true;
    }
    public void InitBG(int quality)
    {
        backGround.sprite = UICommonUtils.GetGoodsRang(quality);
    }
}
