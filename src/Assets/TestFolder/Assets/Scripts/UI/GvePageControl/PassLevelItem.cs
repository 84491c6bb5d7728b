/*
 * A single player row on the stage clear page. Init fills it from a Parameters record and
 * InitMyMessage from the local player model. Both methods then read the slot's damage, score and
 * health from the in-game GVE statistics and load head sprites by skin id. Each widget is written
 * only when it is assigned. The statistics fields also need an entry for the slot, so a missing
 * entry leaves those widgets unchanged.
 */
using MelvaLio.Model;
using UnityEngine;
using UnityEngine.UI;

public class PassLevelItem : MonoBehaviour
{
    public Text LV;
    public Text Name;
    public Text Damage;
    public Text Score;
    public Slider Hp;
    public Image Image_Head, Image_SamllHead;
    public GameObject MVP;
    /// <summary>
    /// stance is the slot key into PlayerDataDic. The record must provide userLevel, nickName and
    /// skinId.
    /// </summary>
    public void Init(MelvaLio.Base.Utils.Parameters data, int stance)
    {
        if (LV)
        {
            LV.text = string.Format("LV.{0}", data.GetInt("userLevel"));
        }
        if (Name)
        {
            Name.text = string.Format("{0}", data.GetUtfString("nickName"));
        }
        if (Damage && MelvaLio.Commom.MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.StatisticsDataInGVE.PlayerDataDic.ContainsKey(stance))
        {
            Damage.text = string.Format("{0}", MelvaLio.Commom.MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.StatisticsDataInGVE.PlayerDataDic[stance].TotalDamage);
        }
        if (Score && MelvaLio.Commom.MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.StatisticsDataInGVE.PlayerDataDic.ContainsKey(stance))
        {
            Score.text = string.Format("{0}", MelvaLio.Commom.MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.StatisticsDataInGVE.PlayerDataDic[stance].TotalScore);
        }
        if (Hp && MelvaLio.Commom.MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.StatisticsDataInGVE.PlayerDataDic.ContainsKey(stance))
        {
            // Health fraction for the slider: 30 current out of 120 max gives 0.25. Casting both
            // values to float avoids integer division, which would give 0.
            Hp.value = (float)MelvaLio.Commom.MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.StatisticsDataInGVE.PlayerDataDic[stance].CurrentHealth / (float)MelvaLio.Commom.MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.StatisticsDataInGVE.PlayerDataDic[stance].MaxHealth;
        }
        if (Image_Head)
        {
            // Sprite names are built from the skin id: skin 7 loads player7_BG here and Hero7_S
            // below.
            Image_Head.sprite = UICommonUtils.LoadSprite("player" + data.GetInt("skinId") + "_BG");
        }
        if (Image_SamllHead)
        {
            Image_SamllHead.sprite = UICommonUtils.LoadSprite("Hero" + data.GetInt("skinId") + "_S");
        }
    }
    /// <summary>
    /// Shows or hides the MVP badge, and does nothing if the badge is unassigned.
    /// </summary>
    public void SetMVP(bool isMVP)
    {
        if (MVP)
        {
            MVP.SetActive(isMVP);
        }
    }
    /// <summary>
    /// Same layout as Init, except that level, name and skin come from the model's properties.
    /// </summary>
    public void InitMyMessage(PlayerGameDataInfoModel data, int stance)
    {
        if (LV)
        {
            LV.text = string.Format("LV.{0}", data.UserLevel);
        }
        if (Name)
        {
            Name.text = string.Format("{0}", data.NickName);
        }
        if (Damage && MelvaLio.Commom.MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.StatisticsDataInGVE.PlayerDataDic.ContainsKey(stance))
        {
            Damage.text = string.Format("{0}", MelvaLio.Commom.MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.StatisticsDataInGVE.PlayerDataDic[stance].TotalDamage);
        }
        if (Score && MelvaLio.Commom.MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.StatisticsDataInGVE.PlayerDataDic.ContainsKey(stance))
        {
            Score.text = string.Format("{0}", MelvaLio.Commom.MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.StatisticsDataInGVE.PlayerDataDic[stance].TotalScore);
        }
        if (Hp && MelvaLio.Commom.MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.StatisticsDataInGVE.PlayerDataDic.ContainsKey(stance))
        {
            Hp.value = (float)MelvaLio.Commom.MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.StatisticsDataInGVE.PlayerDataDic[stance].CurrentHealth / (float)MelvaLio.Commom.MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.StatisticsDataInGVE.PlayerDataDic[stance].MaxHealth;
        }
        if (Image_Head)
        {
            Image_Head.sprite = UICommonUtils.LoadSprite("player" + data.SkinId + "_BG");
        }
        if (Image_SamllHead)
        {
            Image_SamllHead.sprite = UICommonUtils.LoadSprite("Hero" + data.SkinId + "_S");
        }
    }
}
