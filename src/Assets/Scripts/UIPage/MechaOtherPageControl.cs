/*
 * Reached through a static Instance set in Awake, where the last one awakened wins. It only turns
 * the UnitShade object on and off.
 */
using UnityEngine;

//机甲其他页面：零件培养时的遮罩
public class MechaOtherPageControl : BasicPageControl
{
    private static MechaOtherPageControl instance;
    public static MechaOtherPageControl Instance
    {
        get { return instance; }
    }

    public GameObject UnitShade;        //零件遮罩

    void Awake()
    {
        instance = this;
    }

    public void SetUnitShadeActive()
    {
        UnitShade.SetActive(true);
    }

    public void SetUnitShadeDeactive()
    {
        UnitShade.SetActive(false);
    }
}
