/*
 * Opens a separate info page for the focused item. On each show click it reloads the
 * WeaponDepthInfoItem on this object with CurrentCompare_EmployeeId, and the close click hides
 * that page again.
 */
using UnityEngine;
using UnityEngine.UI;
using MelvaLio.Model;
using MelvaLio.Bll;

public class ShowRoleInfo : MonoBehaviour
{
    WeaponDepthInfoItem currentMercenaryInfo;
    public GameObject EmployeeInfoPage;
    void Start()
    {
        currentMercenaryInfo = transform.GetComponent<WeaponDepthInfoItem>();
    }

    public void OnClick_Show()
    {
        // The data is refreshed before the page becomes visible, so stale values never show.
        InitDate();
        EmployeeInfoPage.SetActive(true);
    }
    void InitDate()
    {
        long currentEmployeeId = UICommonPageData.Instance.CurrentCompare_EmployeeId;
        currentMercenaryInfo.UpdateData(currentEmployeeId);
    }
    
    public void OnClick_Close()
    {
        EmployeeInfoPage.SetActive(false);
    }

}
