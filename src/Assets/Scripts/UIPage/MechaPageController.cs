using UnityEngine;
using UnityEngine.UI;

//机甲页面总控：当前机甲数据、子页面索引、特效与品质颜色
public class MechaPageController : BasicPageControl
{
    public enum MechaPageIndex { MechaMainPage = 0, MechaUnitPage, MechaCannonPage, MechaUpStarPage }

    private static MechaPageController instance;
    public static MechaPageController Instance
    {
        get { return instance; }
    }

    public MechaPageIndex mechaPageIndex;

    public MechaPageModel MechaPageModel
    {
        get { return MechaPageModel.Instance; }
    }

    void Awake()
    {
        instance = this;
    }

    public void ParticleControl(GameObject particle, bool isActive)
    {
        if (particle)
        {
            particle.SetActive(isActive);
        }
    }

    public void UpdataMechaPageData()
    {
        MechaPageModel.UpdataMechaPageData();
    }

    public void UpdataMechaMain()
    {
        if (MechaMainPageController.Instance)
        {
            MechaMainPageController.Instance.UpdataMechaMainPage();
        }
    }

    //机甲名称、升星特效按星级着色
    public void UIMechaNameColor(int starLevel, Graphic graphic)
    {
        graphic.color = UICommonUtils.GetColorByStarNum(starLevel);
    }

    //被动技能底图按技能等级着色
    public void UIMechaSkillColor(int skillLevel, Image image)
    {
        image.color = UICommonUtils.GetColorByQuality(skillLevel);
    }

    //炮台图标底图按阶数着色
    public void UIConnonIconColor(int stageLevel, Image image)
    {
        image.color = UICommonUtils.GetColorByQuality(stageLevel);
    }
}
