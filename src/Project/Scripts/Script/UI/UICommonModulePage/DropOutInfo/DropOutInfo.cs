/*
 * Side panel that shows one defend-component material for
 * UICommonPageData.Instance.OnfocusMaterial_Id: its icon, quality colour, name and the player's
 * owned count. Opening fills the fields and slides the panel from x 0 to 300. Closing plays the
 * slide back and delays the real deactivation by AnimationTimer through Invoke.
 */
using UnityEngine;
using UnityEngine.UI;
using MelvaLio.Model;
using MelvaLio.Bll;
using MelvaLio.Base.Utils;

public class DropOutInfo : BasicPageControl 
{
    [System.Serializable]
    public class UIDropOutInfo 
    {
        public Image Image_Icon;
        public Image Image_Quality;
        public Text Text_Name;
        public Text Text_Number;
    }
    public UIDropOutInfo uiDropOutInfo;

    public UICommonAnimation ThisUICommonAnimation;

    /// <summary>
    /// Used as both the tween duration and the Invoke delay, so the base deactivation happens as
    /// the 0.2 second slide ends.
    /// </summary>
    private float AnimationTimer = 0.2f;

    public override void SetPageActive()
    {
        init();
        base.SetPageActive();
        SetUIAnimationActive(true);
    }

    public void init()
    {
        // Both the static material data and the player's count are read with the same id, under
        // MaterialsTypeEnum.DefendComponen.
        Parameters material = Singleton<PrimaryData>.Instance.GetMaterialsInfo(MaterialsTypeEnum.DefendComponen, UICommonPageData.Instance.OnfocusMaterial_Id);
        uiDropOutInfo.Image_Quality.color = UICommonUtils.GetColorByQuality(material.GetInt("quality"));
        uiDropOutInfo.Image_Icon.sprite = UICommonUtils.LoadSprite(material.GetUtfString("iconName"));
        uiDropOutInfo.Text_Name.text = material.GetUtfString("name");
        uiDropOutInfo.Text_Number.text = Singleton<PlayerData>.Instance.Get(MaterialsTypeEnum.DefendComponen, UICommonPageData.Instance.OnfocusMaterial_Id).ToString();
    }

    public override void SetPageDeactive()
    {
        SetUIAnimationActive(false);
        // Invoke looks the method up by its string name, so renaming RealSetPageDeactive would
        // stop the page from deactivating.
        Invoke("RealSetPageDeactive", AnimationTimer);
    }

    public void RealSetPageDeactive()
    {
        if (ThisUICommonAnimation)
        {
            // Resets to zero, the start position of the next slide-in.
            ThisUICommonAnimation.transform.localPosition = Vector3.zero;
        }
        CommonToolPageManager.Instance.CurrentPageName = string.Empty;
        base.SetPageDeactive();
    }

    /// <summary>
    /// 设置当前界面动画。
    /// </summary>
    private void SetUIAnimationActive(bool active)
    {
        if (ThisUICommonAnimation == null) return;
        if (active)
        {
            ThisUICommonAnimation.Form = new Vector3(0, 0, 0);
            ThisUICommonAnimation.To = new Vector3(300, 0, 0);
            // Resetting before PlayForward restarts the tween from Form even if the previous slide
            // had not finished.
            ThisUICommonAnimation.ResetToBeginning();
            ThisUICommonAnimation.Duration = AnimationTimer;
            ThisUICommonAnimation.PlayForward();
        }
        else
        {
            ThisUICommonAnimation.To = new Vector3(0, 0, 0);
            ThisUICommonAnimation.Form = new Vector3(300, 0, 0);
            ThisUICommonAnimation.ResetToBeginning();
            ThisUICommonAnimation.Duration = AnimationTimer;
            ThisUICommonAnimation.PlayForward();
        }
    }
}
