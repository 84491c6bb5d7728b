/*
 * Represents one big PVC section on the challenge map. InitData fills its labels from the section
 * config and wires the lock button, UpdateLevelItem shows or hides the lock according to
 * PVCManager, and OnClick_Item selects the section. The GameObject's name has to be the section
 * index as a number, because OnClick_Item parses it with int.Parse.
 */
using Assets.Scripts.Model;
using MelvaLio.Bll;
using MelvaLio.Model;
using MelvaLio.Base.Utils;
using MelvaLio.Game.PVC;
using UnityEngine;
using UnityEngine.UI;

public class CTLevelItem : MonoBehaviour
{
    [System.Serializable]
    public class UICTLevelItem
    {
        public Text Text_LevelID;
        public Text Text_LevelName;
        public Text Text_Lv;

        public Text Check_Text_LevelName;
        public Text Check_Text_Lv;

        public Image Image_Map;
        public GameObject BaseInfoObj;
        public GameObject AwardObj;
        public Text Text_AwardValue;
        /// <summary>
        /// Highlight marker that CTGamePageControl collects and toggles.
        /// </summary>
        public GameObject CheckIn;
        public Button Lock;
    }

    public UICTLevelItem uiCTLevelItemInfo;

    private MelvaLio.Model.PlayerGameDataInfoModel message;
    private PVCConfigModel ctLevel;

    /// <summary>
    /// The player record and config are cached here for OnClick_Tip and OnClick_Item. Lock
    /// handling, including the first UpdateLevelItem call, runs only when a Lock button is
    /// assigned.
    /// </summary>
    public void InitData(PVCConfigModel ctlevel, int level)
    {
        message = PlayerGameDataInfoBll.GetPlayerInfo();
        ctLevel = ctlevel;

        if (uiCTLevelItemInfo.Text_LevelName)
        {
            uiCTLevelItemInfo.Text_LevelName.text = string.Format("{0}", ctlevel.name);
        }

        if (uiCTLevelItemInfo.Text_Lv)
        {
            // Shows the unlock level; for example, open_lv 30 gives "LV.30".
            uiCTLevelItemInfo.Text_Lv.text = string.Format("LV.{0}", ctlevel.open_lv);
        }

        if (uiCTLevelItemInfo.Check_Text_LevelName)
        {
            uiCTLevelItemInfo.Check_Text_LevelName.text = string.Format("{0}", ctlevel.name);
        }

        if (uiCTLevelItemInfo.Check_Text_Lv)
        {
            uiCTLevelItemInfo.Check_Text_Lv.text = string.Format("LV.{0}", ctlevel.open_lv);
        }

        if (uiCTLevelItemInfo.Lock)
        {
            uiCTLevelItemInfo.Lock.onClick.AddListener(() => { OnClick_Tip(); });
            UpdateLevelItem(level);
        }
    }

    public void UpdateLevelItem(int section)
    {
        if (uiCTLevelItemInfo.Lock)
        {
            // A true result from CheckLevelLock means the section is open, so the lock overlay is
            // hidden.
            if (PVCManager.Instance.CheckLevelLock(section))
            {
                uiCTLevelItemInfo.Lock.gameObject.SetActive(false);
            }
            else
            {
                uiCTLevelItemInfo.Lock.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Chooses the tip by cause: below the section's open_lv it shows the level message, otherwise
    /// the message about clearing the previous difficulty.
    /// </summary>
    public void OnClick_Tip()
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");

        var dada = PlayerGameDataInfoBll.GetPlayerInfo();
        if (dada.UserLevel < ctLevel.open_lv)
        {
            CommonToolPageManager.Instance.Current_Tips = "等级达到25级解锁";
        }
        else
        {
            CommonToolPageManager.Instance.Current_Tips = "需通关上一难度解锁";
        }
        CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
    }

    /// <summary>
    /// Ignored until InitData has run, and for sections that CheckLevelLock reports as closed.
    /// Otherwise it stores the index parsed from the object name as CTSectionId and prepares that
    /// section.
    /// </summary>
    public void OnClick_Item()
    {
        if (ctLevel == null || message == null)
        {
            return;
        }

        if (!PVCManager.Instance.CheckLevelLock(int.Parse(this.name)))
        {
            return;
        }

        UICommonPageData.Instance.CTSectionId = int.Parse(this.name);

        PVCManager.Instance.RedeyPlayPVC(UICommonPageData.Instance.CTSectionId);
    }
}
