/*
 * Fills a friend list with ten items when the page starts, and handles this page's go-to-game and
 * return buttons. Going to the game first plays a sound and lets a pending story run, then hands
 * the equipped prop list to the current level and the carried-prop store. After that it branches
 * on the current main game mode. In PVE it asks whether the section can be entered and shows an
 * error tip when it cannot. In CT it loads the "PVEGame" scene.
 */
using MelvaLio.Game.PVC;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MelvaLio.Base.Utils;
using MelvaLio.Bll;
using MelvaLio.Commom;
using MelvaLio.InGame.Data;
using MelvaLio.Model;

public class ChooseFriendPageControl : BasicPageControl
{
    public UICreateChildren CreateFriendItemInCommon;

	void Start () {
        InitData();
	}

    void InitData()
    {
        // The count is fixed at ten, and each item gets its loop index as its data.
        int tmpcount = 10;
        for (int i = 0; i < tmpcount; i++)
        {
            GameObject go = CreateFriendItemInCommon.CreateOneItem();
            ChooseFriendItem item = go.GetComponent<ChooseFriendItem>();
            if (item != null)
            {
                item.InitData(i);
            }
            // The parent grid is re-laid out after every single item is added, not once at the
            // end.
            CreateFriendItemInCommon.UpdateParentGrid();
        }
          
    }

    public void OnClick_GoToGame()
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_GoToGame");
        if (StoryManager.Instance.CheckStoryStartIsTrigger())
        {
            // Passing this method as the callback re-runs the whole click after the story ends.
            // The return stops the props and mode checks from running now.
            StoryManager.Instance.TriggerStory(OnClick_GoToGame);
            return;
        }
        // Needs an active scene object named "PrepareProp_Control" that has a
        // PreparePropPageControl. GameObject.Find returns null when there is none, and
        // GetComponent would then throw.
        List<int> propList = GameObject.Find("PrepareProp_Control").GetComponent<PreparePropPageControl>().GetEquipmentPropList();
        MainGameMode currentMode = InGameDataSingleton.Instance.GameDataMan.CurrentGameMode;
        PVCManager.Instance.CurrentLevel.Prop = propList;
        Singleton<GamePropBll>.Instance.SetCarriedProp(currentMode, propList);
        if (currentMode == MainGameMode.PVE)
        {
            PVELevelBasicData levelData = InGameDataSingleton.Instance.GameDataMan.CurrentPVELevelData;
            bool enable = false;
            ResultActionModel isCanResult = Singleton<MelvaLio.Game.PVE.PVEManager>.Instance.CanEnterPVESection(levelData.Chapter, levelData.Section, levelData.IsSpecial, levelData.HardLevel);
            // A null check result counts as not allowed, so the error tip is shown.
            if (isCanResult != null)
            {
                enable = isCanResult.IsSuccess;
            }
            if (enable)
            {
            }
            else
            {
                CommonToolPageManager.Instance.Current_Tips = "体力不足或挑战次数达到限制！";
                CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
            }
        }
        else if (currentMode == MainGameMode.CT)
        {
            Application.LoadLevel("PVEGame");
        }
    }

    void OnJoinPVESection()
    {
    }

    public void Onclick_Return()
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Cancle");
        AllPageManager.Instance.ChangePageWhitReturnButton();
    }
}
