/*
 * Shows the result of a weapon combine. When activated, it loads the focused weapon from
 * UICommonPageData into the WeaponBasicInfoItem on this object, centres it, and records the weapon
 * with DataMonitorManager. OnLoad must cache the item first.
 */
using MelvaLio.Bll;
using MelvaLio.Model;
using MelvaLio.Base.Utils;
using MelvaLio.Game.DataAnalytics;
using UnityEngine;
using UnityEngine.UI;

public class CombineSuccessPageControl : BasicPageControl
{

    private WeaponBasicInfoItem weaponBasicInfoItem;

    public override void OnLoad()
    {
        weaponBasicInfoItem = transform.GetComponent<WeaponBasicInfoItem>();

        base.OnLoad();
    }
    void Start()
    {
        if (!Loaded)
        {
            OnLoad();
        }
    }
    public override void SetPageActive()
    {
        InitData();
        base.SetPageActive();
    }

    /// <summary>
    /// 初始化界面
    /// </summary>
    private void InitData()
    {
        long playerWeaponId = UICommonPageData.Instance.OnfocusWeapon_Id;
        weaponBasicInfoItem.UpdateData(playerWeaponId);
        weaponBasicInfoItem.MoveInCenter();
        PlayerWeaponModel playerWeaponInfo = weaponBasicInfoItem.playerWeaponModel;

        // The recorded name is the base name plus the quality number; for example, Quality 4 gives
        // "Name(4品)".
        var name = playerWeaponInfo.WeaonBaseInfo.Name + "(" + ((int)playerWeaponInfo.Quality) + "品)";
        Singleton<DataMonitorManager>.Instance.RecordWeaponAdd(name);
    }
    public void OnClick_CloseItself()
    {
        CommonToolPageManager.Instance.CloseCurrentPage("CombineSuccessPage");
    }
}
