/*
 * Fills the GVE part of the in-game info: the game timer, the revive coin cost, the level and
 * timed AI hints. The first SetActive(true) runs InitData, which shows the current cost and level
 * and hooks the cost-change handler, the GvePassLevelControl refresh event and the AI hint
 * callback; later calls only toggle the panel.
 */
using UnityEngine;
using MelvaLio.Base.Utils;

/// <summary>
/// 游戏中UI信息类 GVE模式信息部分
/// </summary>
public class UIGameInfoInGVE : MonoBehaviour
{
    //GVE模式UI显示部分
    public GameObject Obj_GameInfoGVE;
    public UnityEngine.UI.Text Text_GameTimer;
    public UnityEngine.Animation Ani_GameTimer;
    public UnityEngine.UI.Text Text_ReviveCoin;
    public UnityEngine.UI.Text Text_Level;

    /// <summary> AI信息 </summary>
    public UnityEngine.UI.Text AiInfoText;

    //是否需要初始化
    private bool initOnce = true;

    /// <summary> 设置激活状态 </summary>
    public void SetActive(bool active)
    {
        if (initOnce && active)
        {
            InitData();
            initOnce = false;
        }
        if (Obj_GameInfoGVE)
        {
            Obj_GameInfoGVE.SetActive(active);
        }
    }

    /// <summary> 子界面信息初始化 </summary>
    private void InitData()
    {
        int spendCount = GVEManagerBll.Instance.GetPlayerRelayCostNum();
        UpdateReveceCoinData(spendCount);
        if (GVEManagerBll.Instance != null)
        {
            // Unregistering before registering keeps a single registration of the cost handler.
            GVEManagerBll.Instance.UnregisterHandler(GVEManagerBll.Instance.reviveCostChange, UpdateReveceCoinData);
            GVEManagerBll.Instance.RegisterHandler(GVEManagerBll.Instance.reviveCostChange, UpdateReveceCoinData);
        }
        UpdateLevel();
        GvePassLevelControl.reflash += UpdateLevel;

        // Assigned rather than added, so it replaces any earlier showAiInfo callback.
        GvePassLevelControl.showAiInfo = ShowWarmmingAiInfo;
    }

    //更新计时器数值
    public void UpdateTimerData(int seconds)
    {
        if (Text_GameTimer)
        {
            Text_GameTimer.text = string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60);
        }
        if (Ani_GameTimer)
        {
            Ani_GameTimer.Play();
        }
    }

    //AI 提示
    private void ShowWarmmingAiInfo(string str, float time)
    {
        if (AiInfoText)
        {
            AiInfoText.text = str;
            AiInfoText.transform.parent.gameObject.SetActive(true);
            // Invoke finds HideAiInfo by name after time seconds, so renaming that method stops
            // the hint from hiding.
            Invoke("HideAiInfo", time);
        }
    }

    private void HideAiInfo()
    {
        if (AiInfoText)
        {
            AiInfoText.transform.parent.gameObject.SetActive(false);
        }
    }

    //更新复活金币的数量
    private void UpdateReveceCoinData(object parameter)
    {
        // The parameter must be a boxed int; any other type throws on this cast.
        int count = (int)parameter;
        if (Text_ReviveCoin)
        {
            Text_ReviveCoin.text = string.Format("X{0}", count);
        }
    }

    //更新关卡
    public void UpdateLevel()
    {
        if (Text_Level)
        {
            int curLevel = GVEManagerBll.Instance.GetNowLittleSectionId();
            // Only the last digit of the section id is shown, so id 1023 displays 第3关.
            Text_Level.text = "第" + (curLevel % 10) + "关";
        }
    }
}
