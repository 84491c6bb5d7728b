/*
 * Overlays a pointer on the first available lobby button for low-level players. Update rereads the
 * player level from its label every frame. While the level is below 5 and both
 * NoticePageControl.showGuide2 and non_compulsory are true, it runs Init and shows the page;
 * otherwise Restore puts the guide back and hides the page. Init reparents the Guide object under
 * the chosen target so it moves with it.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 新手引导Page
/// </summary>
public class NewGuidePageControl2 : BasicPageControl {
    public GameObject Guide;
    public GameObject NewGuidePage;
    public GameObject guideText;
    public GameObject pve_button;
    public GameObject button_BattlePrepare;
    public GameObject button_ChooseFriend;
    public GameObject playerLevel;
    /// <summary>
    /// Set to the most recently awakened instance.
    /// </summary>
    public static NewGuidePageControl2 Instance = null;
    private int level;
    public RuntimeAnimatorController Finger;
    public RuntimeAnimatorController Circle;
    private PlayerBasicInfoItem playerBasicInfoItem;
    public static bool non_compulsory = false;//该引导选项是否可控制
    public void Awake()
    {
        Instance = this;
    }
    // Use this for initialization
    public void Start()
    {
        // The level is read from the label's text; Update reads it again every frame.
        level = int.Parse(playerLevel.GetComponent<Text>().text);
    }


    #region 视图函数
    /// <summary>
    /// 设置界面启动  重载
    /// </summary>
    public override void SetPageActive()
    {
        base.SetPageActive();
    }
    /// <summary>
    /// 设置界面关闭  重载
    /// </summary>
    public override void SetPageDeactive()
    {
        base.SetPageDeactive();
    }
    #endregion

    #region 功能函数
    /// <summary>
    /// 开启引导
    /// </summary>
    public void Init()
    {

        // Targets are tried in a fixed order: the PvE button, then the battle-prepare button, then
        // the choose-friend button unless its label reads 确定. If none qualifies, the guide is
        // hidden along with the page.
        if (pve_button.GetComponentInChildren<Button>() != null)
        {
            Guide.gameObject.SetActive(true);
            Guide.gameObject.transform.SetParent(pve_button.GetComponentInChildren<Button>().transform.parent);
            Guide.transform.position = pve_button.transform.position;
        }
        else if (button_BattlePrepare.GetComponentInChildren<Text>() != null)
        {
            Guide.gameObject.SetActive(true);
            Guide.gameObject.transform.SetParent(button_BattlePrepare.transform);
            Guide.transform.position = button_BattlePrepare.GetComponentInChildren<Text>().transform.position;
        }
        else if (button_ChooseFriend.GetComponentInChildren<Text>() != null && button_ChooseFriend.GetComponentInChildren<Text>().GetComponent<Text>().text != "确定")
        {
            Guide.gameObject.SetActive(true);
            Guide.gameObject.transform.SetParent(button_ChooseFriend.transform);
            Guide.transform.position = button_ChooseFriend.GetComponentInChildren<Text>().transform.position;
        }
        else
        {
            Guide.gameObject.SetActive(false);
            SetPageDeactive();
        }
    }
    /// <summary>
    /// 复原
    /// </summary>
    public void Restore()
    {
        // Moving the guide back under NewGuidePage undoes Init's reparenting before it is hidden.
        Guide.gameObject.transform.SetParent(NewGuidePage.transform);
        Guide.gameObject.SetActive(false);
        SetPageDeactive();
    }
    /// <summary>
    /// 等级提升
    /// </summary>
    public void Levelup()
    {
        level = int.Parse(playerLevel.GetComponent<Text>().text);
    }

    #endregion

    #region 视图生命周期
    /// <summary>
    /// 每帧调用
    /// </summary>
    public void Update()
    {
        Levelup();//等级提升

        // Checked every frame, so Init repositions the guide on each frame the condition holds and
        // Restore runs on each frame it fails.
        if (level < 5 && NoticePageControl.showGuide2 && non_compulsory)
        {
            Init();
            SetPageActive();
        }
        else
        {
            Restore();
        }
    }
    #endregion


}
