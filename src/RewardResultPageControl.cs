/*
 * Shows the win or defeat child page according to the game's win flag, hides the other one, then
 * shows itself; missing child pages are skipped.
 */
using UnityEngine;
using MelvaLio;


public class RewardResultPageControl : BasicPageControl
{
    public BasicPageControl WinPageControl;
    public BasicPageControl DefeatPageControl;

    public override void SetPageActive()
    {

        bool gameResult = InGameDataSingleton.Instance.GameStatisticsManager.CommonStatisticsData.GameWin;
        if (gameResult)
        {
            if (WinPageControl)
            {
                WinPageControl.SetPageActive();
            }
            if (DefeatPageControl)
            {
                DefeatPageControl.SetPageDeactive();
            }
        }
        else
        {
            if (WinPageControl)
            {
                WinPageControl.SetPageDeactive();
            }
            if (DefeatPageControl)
            {
                DefeatPageControl.SetPageActive();
            }
        }
        base.SetPageActive();
    }

}
