using UnityEngine;
using MelvaLio.Bll;
using MelvaLio.Base.Utils;
using UnityEngine.UI;
using MelvaLio.Commom;
using MelvaLio.Base.Utils;

/// <summary>
/// Gve result page control.
/// </summary>
public class GVEResultPageControl : BasicPageControl
{
    /// <summary>
    /// Sub-pages whose visibility follows the game result.
    /// </summary>
    public BasicPageControl Win;
    public BasicPageControl Defeat;
    public BasicPageControl PassLevel;
    public BasicPageControl DropInformation;
    public BasicPageControl BoxControl;

    void Start()
    {
    }

    /// <summary>
    /// Set Page Active.
    /// </summary>
    public override void SetPageActive()
    {
        this.Init();
        base.SetPageActive();
    }

    /// <summary>
    /// Set Page Deactive
    /// </summary>
    public override void SetPageDeactive()
    {
        base.SetPageDeactive();
    }

    /// <summary>
    /// Inits this instance.
    /// </summary>
    public void Init()
    {
        // GameWin decides between the win and defeat panels. PassLevel is hidden in both cases.
        bool tmepBool = MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.CommonStatisticsData.GameWin ;
        
        if (tmepBool)
        {
            PassLevel.SetPageDeactive();
            Win.SetPageActive();
            Defeat.SetPageDeactive();
            // The box panel is opened only on a win with a box reward; this method never closes
            // it.
            if(Singleton<GVEManagerBll>.Instance.GetLsBoxReward()!=null)
            {
                BoxControl.SetPageActive();
            }
        }
        else
        {
            PassLevel.SetPageDeactive();
            Win.SetPageDeactive();
            Defeat.SetPageActive();

        }
    }

    /// <summary>
    /// Pass the samll level.
    /// </summary>
    public void PassSamllLevel()
    {
        // Unlike SetPageActive, this skips Init, so only the PassLevel panel is shown.
        base.SetPageActive();
        PassLevel.SetPageActive();
        Win.SetPageDeactive();
        Defeat.SetPageDeactive();
    }

    /// <summary>
    /// Pass the samll level_ set deactive.
    /// </summary>
    public void PassSamllLevel_SetDeactive()
    {
        base.SetPageDeactive();
        PassLevel.SetPageDeactive();
    }
    /// <summary>
    /// Raises the click again event.
    /// </summary>
    public void OnClick_Again()
    {
        // "Again" stores the GVE page under "BackPage" before returning; OnClick_Sure returns
        // without setting it.
        PlayerPrefs.SetString("BackPage", "GVEGame_Page");
        MainGameControl.Instance.ReturnToMainUI();
    }
    /// <summary>
    /// Raises the click sure event.
    /// </summary>
    public void OnClick_Sure()
    {
        MainGameControl.Instance.ReturnToMainUI();
    }
    /// <summary>
    /// Raises the click more event.
    /// </summary>
    public void OnClick_More()
    {
        DropInformation.SetPageActive();
    }
}
