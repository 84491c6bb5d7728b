/*
 * Connects the sibling statistics views to GameStatisticsManager. OnEnable fetches the combo,
 * damage-type and score components from this GameObject and subscribes their four handlers, and
 * OnDisable removes the same four. All three components must be on this GameObject, because each
 * handler is taken from a component returned by GetComponent.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIStatisticsInformation : MonoBehaviour 
{
    private UIStatisticsCombo uiStatisticsCombo;
    private UIStatisticsDamageType uiStatisticsDamageType;
    private UIStatisticsScore uiStatisticsScore;
    void OnEnable()
    {
        uiStatisticsCombo = transform.GetComponent<UIStatisticsCombo>();
        InGameDataSingleton.Instance.GameStatisticsManager.OnCommonNumberChangeAction += uiStatisticsCombo.OnCommonNumberChange;
        InGameDataSingleton.Instance.GameStatisticsManager.OnCommonTimerChangeAction += uiStatisticsCombo.OnCommonTimerChange;

        uiStatisticsDamageType = transform.GetComponent<UIStatisticsDamageType>();
        InGameDataSingleton.Instance.GameStatisticsManager.OnDamageTypeChangeAction += uiStatisticsDamageType.OnDamageTypeChange;

        uiStatisticsScore = transform.GetComponent<UIStatisticsScore>();
        InGameDataSingleton.Instance.GameStatisticsManager.OnScoreChangeAction += uiStatisticsScore.OnScoreChange;
    }
    void OnDisable()
    {
        // Unsubscribes only while the singleton still exists, using the component references
        // cached in OnEnable so the same delegates are removed.
        if (InGameDataSingleton.Exists)
        {
            InGameDataSingleton.Instance.GameStatisticsManager.OnCommonNumberChangeAction -= uiStatisticsCombo.OnCommonNumberChange;
            InGameDataSingleton.Instance.GameStatisticsManager.OnCommonTimerChangeAction -= uiStatisticsCombo.OnCommonTimerChange;
            InGameDataSingleton.Instance.GameStatisticsManager.OnDamageTypeChangeAction -= uiStatisticsDamageType.OnDamageTypeChange;
            InGameDataSingleton.Instance.GameStatisticsManager.OnScoreChangeAction -= uiStatisticsScore.OnScoreChange;
        }
    }
}
