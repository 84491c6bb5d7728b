// One PVE level in a chapter's list: its number, lock, stars from the player's record and its toggle.
using System.Collections.Generic;
using MelvaLio.Base.Utils;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows one section's label and star rating. InitData also joins its Toggle to the given group, so
/// only one item in the group is selected at a time.
/// </summary>
public class MissionItem : MonoBehaviour
{
    [System.Serializable]
    public class UIMissionItem
    {
        public Text Text_Id;
        public Image Image_Icon;
        public GameObject Obj_LockImage;
        public GameObject Obj_OnFocus;
        public Slider Slider_StarRate;
        public int HardLevel;
        public bool IsSpecially;
    }

    [System.Serializable]
    public class UIMissionMoreInfo
    {
        public UICreateChildren CreatMission;
    }

    public UIMissionItem uiMissionItem;
    public UIMissionMoreInfo uiMissionMoreInfo;

    public Parameters ThisPVESection;
    public int CurrentSection;

    public void InitData(Parameters section, Parameters sectionRecord, List<Parameters> rewardList, ToggleGroup group)
    {
        // Needs a Toggle on the same object.
        GetComponent<Toggle>().group = group;
        UpdateData(section, rewardList, sectionRecord);
    }

    public void UpdateData(Parameters section, List<Parameters> sectionInfo, Parameters sectionRecord)
    {
        ThisPVESection = section;
        CurrentSection = section.GetInt("section");
        uiMissionItem.IsSpecially = section.GetBool("isSpecial");
        // The label is chapter-section; for example, chapter 2 section 5 shows 2-5.
        uiMissionItem.Text_Id.text = string.Format("{0}-{1}", section.GetInt("chapter"), CurrentSection);
        if (uiMissionItem.Slider_StarRate)
        {
            // A missing record means no stars. The slider is optional and skipped when unassigned.
            uiMissionItem.Slider_StarRate.value = sectionRecord == null ? 0 : sectionRecord.GetInt("starNum");
        }
    }
}
