/*
 * Keeps a static Instance that points at the page awakened most recently. Each time the page is
 * activated, it refreshes the MechaPageModel before the base activation runs. It passes main-page
 * refreshes on to MechaMainPageController when one exists. It also maps a quality level to one of
 * six colours for names, skills and cannon icons.
 */
using UnityEngine;
using UnityEngine.UI;

// The mecha page: holds the page model, its sub-page index and the quality colours of its names and icons.
public class MechaPageController : BasicPageControl
{
    public enum MechaPageIndex
    {
        MechaMain = 0,
        MechaUnit = 1,
        MechaCannon = 2,
        MechaUpStar = 3
    }

    private static MechaPageController instance;
    /// <summary>
    /// LevelColor indexes this array by level: 0 is white and 5 is red. Levels outside 0 to 5 are
    /// clamped, so -1 shows white and 9 shows red.
    /// </summary>
    private static readonly Color[] levelColors = { Color.white, Color.green, new Color(0f, 0.6f, 1f, 1f), new Color(0.7f, 0.3f, 1f, 1f), new Color(1f, 0.6f, 0f, 1f), Color.red };

    public MechaPageIndex mechaPageIndex;

    public static MechaPageController Instance
    {
        get
        {
            return instance;
        }
    }

    public MechaPageModel MechaPageModel { get; private set; }

    private void Awake()
    {
        // Each Awake overwrites the field, so the last page awakened wins.
        instance = this;
    }

    public override void SetPageActive()
    {
        // The data is recalculated before the base activation, so the page opens with current
        // values.
        UpdataMechaPageData();
        base.SetPageActive();
    }

    /// <summary>
    /// 重新计算机甲页面数据
    /// </summary>
    public void UpdataMechaPageData()
    {
        // The first call only takes MechaPageModel.Instance and does not ask it to recalculate;
        // later calls recalculate on the model already held.
        if (MechaPageModel == null)
        {
            MechaPageModel = MechaPageModel.Instance;
        }
        else
        {
            MechaPageModel.UpdataMechaPageData();
        }
    }

    /// <summary>
    /// 刷新机甲主页面
    /// </summary>
    public void UpdataMechaMain()
    {
        if (MechaMainPageController.Instance != null)
        {
            MechaMainPageController.Instance.UpdataMechaMainPage();
        }
    }

    /// <summary>
    /// 开关特效
    /// </summary>
    public void ParticleControl(GameObject particle, bool isPlay)
    {
        particle.SetActive(isPlay);
    }

    public void UIMechaNameColor(int level, Graphic graphic)
    {
        graphic.color = LevelColor(level);
    }

    public void UIMechaSkillColor(int level, Graphic graphic)
    {
        graphic.color = LevelColor(level);
    }

    public void UIConnonIconColor(int level, Graphic graphic)
    {
        graphic.color = LevelColor(level);
    }

    private static Color LevelColor(int level)
    {
        return levelColors[Mathf.Clamp(level, 0, levelColors.Length - 1)];
    }
}
