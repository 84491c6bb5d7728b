/*
 * Sends the player to the storage choose page in mercenary mode, first clearing the compared
 * employee id so that no earlier comparison carries over.
 */
using MelvaLio.Model;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 小队配置
/// </summary>
public class TeamMercenaryEmptyControl : BasicPageControl
{
    public void OnClick_GoToMercenaryChoosePage()
    {
        UICommonPageData.Instance.CurrentCompare_EmployeeId = 0;
        UICommonPageData.Instance.OnfocusStorageChoose_Type = UICommonPageData.StorageChooseType.Mercenary;
        AllPageManager.Instance.ChangePageWithButtonClick("StorageChoose_Page", false);
    }
}
