/*
 * Runs a PVP lobby page whose three mode buttons sit in a rotating carousel, and sends a chosen
 * mode either to matchmaking or to room creation. Start records each slot's position. ScollRect
 * rotates PVPButtonList and tweens each button to its new slot, while IsMoving and Button_Mask
 * block further input until SetMove runs 0.8 s later. OnGUI turns horizontal mouse drags into
 * rotations. SetPageActive registers the room-created callback, may start a match from a
 * per-player preference, and binds the side buttons. SetPageDeactive removes the callback.
 */
using MelvaLio.Bll;
using MelvaLio.Commom;
using MelvaLio.InGame.Data;
using MelvaLio.Base.Utils;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PVPGamePageControl : BasicPageControl
{
    /// <summary>
    /// Found among the children in Awake; OnClick_PlayGame sets its PVPGameMode and shows it when
    /// matchmaking starts.
    /// </summary>
    private PVPGameCheckEnemyPageControl CheckEnemyPage;

    public GameObject PKInfo;

    public GameObject ShowImage;

    public GameObject HideImage;

    public BasicPageControl battlePrepareControl;

    /// <summary>
    /// List1 to List3 are overwritten on every ScollRect call with the animation components of the
    /// buttons then in slots 0, 1 and 2.
    /// </summary>
    public UICommonAnimation[] List1;

    public UICommonAnimation[] List2;

    public UICommonAnimation[] List3;

    public UICommonAnimation PVPButtonParent;

    /// <summary>
    /// Needs at least three buttons: index 1 is the centre slot (white and scaled to 1.2), and
    /// indices 0 and 2 are the sides. ScollRect reorders the list so each index always matches the
    /// slot its button occupies.
    /// </summary>
    public List<Button> PVPButtonList = new List<Button>();

    public Button Left;

    public Button Right;

    private int nowMode = 1;

    /// <summary>
    /// Local positions captured in Start, so posList[i] is the position of slot i and every tween
    /// moves a button between these fixed points.
    /// </summary>
    private List<Vector3> posList = new List<Vector3>();

    private int GameMode;

    public GameObject Button_1V1;

    public GameObject Button_2V2;

    public GameObject MainPage;

    public PlayerPKInfo playerPKInfo;

    public Button Button_Mask;

    /// <summary>
    /// FristPos and SecondPos hold the mouse position on press and on release in OnGUI; comparing
    /// their x values picks the rotation direction.
    /// </summary>
    private Vector3 FristPos = Vector3.zero;

    private Vector3 SecondPos = Vector3.zero;

    /// <summary>
    /// Stores the mode given to OnClick_GotoBattlePreparePage so that HandlerChange can read it,
    /// even when HandlerChange runs later through Invoke.
    /// </summary>
    private int PVPMode;

    /// <summary>
    /// True from the start of ScollRect until SetMove runs; while it is set, swipes are ignored and
    /// the switch to the prepare page is delayed.
    /// </summary>
    private bool IsMoving;

    private void Awake()
    {
        this.CheckEnemyPage = base.transform.GetComponentInChildren<PVPGameCheckEnemyPageControl>();
        // The PK info panel starts hidden with ShowImage visible; OnClick_ShowPKInfo toggles these
        // three objects together.
        this.PKInfo.SetActive(false);
        this.ShowImage.SetActive(true);
        this.HideImage.SetActive(false);
    }

    private void Start()
    {
        // Reads positions in the list's initial order, before any rotation reorders it, so each
        // recorded position belongs to the right slot.
        for (int i = 0; i < this.PVPButtonList.Count; i++)
        {
            this.posList.Add(this.PVPButtonList[i].transform.localPosition);
        }
    }

    /// <summary>
    /// Returns to the main page and tints the side slots grey (0.43) and the centre white.
    /// ScollRect calls it right after reordering, so the new centre button gets the highlight.
    /// </summary>
    public void Light()
    {
        this.MainPage.SetActive(true);
        this.battlePrepareControl.SetPageDeactive();
        this.PVPButtonList[0].GetComponent<Image>().color = new Color(0.43f, 0.43f, 0.43f, 1f);
        this.PVPButtonList[1].GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
        this.PVPButtonList[2].GetComponent<Image>().color = new Color(0.43f, 0.43f, 0.43f, 1f);
    }

    public void OnClick_GotoBattlePreparePage(int mode)
    {
        this.PVPMode = mode;
        // Switches at once only when the centre button's name contains the mode digit and no
        // rotation is running. Otherwise it waits 1 s, longer than the 0.8 s tween, so the
        // carousel can settle first.
        if (this.PVPButtonList[1].transform.name.Contains(mode.ToString()) && !this.IsMoving)
        {
            this.HandlerChange();
        }
        else
        {
            base.Invoke("HandlerChange", 1f);
        }
    }

    public void HandlerChange()
    {
        // Mode 0 shows only the 1V1 button and mode 2 shows only the 2V2 button. Mode 1 and any
        // other value leave both as they are, yet the prepare page still opens.
        switch(this.PVPMode)
        {
            case 0:
                {                   
                        this.Button_1V1.gameObject.SetActive(true);
                        this.Button_2V2.gameObject.SetActive(false);                           
                        break;
                }
            case 1:
                break;
            case 2:
                {               
                        this.Button_1V1.gameObject.SetActive(false);
                        this.Button_2V2.gameObject.SetActive(true);                                   
                        break;
                }
            default:
                break;
        }
        this.battlePrepareControl.SetPageActive();
        this.MainPage.gameObject.SetActive(false);
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
    }

    public void OnClick_GoToPVPRulePage()
    {
        CommonToolPageManager.Instance.OpenToolPageWithName("PVPRulePage", true);
    }

    public void OnClick_Return()
    {
        AllPageManager.Instance.ChangePageWhitReturnButton();
    }

    public void OnClick_GoToPVPShop()
    {
        UICommonPageData.Instance.OnfocusMode = UICommonPageData.Mode.PKCommonShop;
        AllPageManager.Instance.ChangePageWithButtonClick("ShopInPVP_Page", false);
    }

    public void OnClick_PlayGame(int mode)
    {
        // When resources are not ready, it starts the download and returns without changing any
        // match state.
        bool flag = MonoSingleton<GameResourcesSystem>.Instance.CheckGameResourcesIsReady();
        if (!flag)
        {
            MonoSingleton<GameResourcesSystem>.Instance.DownloadGameResources();
            return;
        }
        // Set before the weapon check, so it stays true even when the method returns at that
        // check.
        PVPGameCheckEnemyPageControl.Instance.MatchingPVP=true;
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        if (PlayerWeaponBll.GetLeaderPrimaryWeapon() == null)
        {
            CommonToolPageManager.Instance.Current_Tips = "你想赤手空拳打子弹么？请佩戴主手武器！！";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
            return;
        }
        // Maps each mode to PVPGameMode and a count for SetGameData. Mode 0 gives 1 and 2, mode 2
        // gives 2 and 4 (matchmaking). Mode 1 gives 1 and 3, mode 3 gives 2 and 5 (room creation).
        // Any other mode sets a count of 0.
        int countNum = 0;
        if (mode == 0 || mode == 2)
        {

            if (mode == 0)
            {
                this.CheckEnemyPage.PVPGameMode = 1;
                countNum = 2;
            }
            else if (mode == 2)
            {
                this.CheckEnemyPage.PVPGameMode = 2;
                countNum = 4;
            }
            // Matchmaking modes open the enemy-check page and hide the task bar, which is looked
            // up by object name.
            this.CheckEnemyPage.SetPageActive();
            GameObject.Find("TaskBar_Control").GetComponent<TaskBarPageControl>().SetPageDeactive();
        }
        else if (mode == 1 || mode == 3)
        {
            // Invite modes only request a room here. The page change happens in HandleCreateRoom
            // once the RoomManager callback registered in SetPageActive fires.
            UICommonPageData.Instance.CurrentPVPInviteNum = mode;
            if (mode == 1)
            {
                this.CheckEnemyPage.PVPGameMode = 1;
                Singleton<RoomManager>.Instance.RequestCreateRoom(RoomEnumType.Room1v1_NoFriend, 0);
                countNum = 3;
            }
            if (mode == 3)
            {
                this.CheckEnemyPage.PVPGameMode = 2;
                Singleton<RoomManager>.Instance.RequestCreateRoom(RoomEnumType.Room2v2_NoFriend, 0);
                countNum = 5;
            }
        }  
        MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.SetGameData(MainGameMode.PVP, MainGameDifficulty.EASY, countNum);
    }

    public void OnClick_Test()
    {
        // Requests a 4v4 friend room directly, skipping the resource and weapon checks used by
        // OnClick_PlayGame.
        this.CheckEnemyPage.PVPGameMode = 2;
        Singleton<RoomManager>.Instance.RequestCreateRoom(RoomEnumType.Room4v4_HasFriend, 0);
    }

    public void OnClick_ShowPKInfo()
    {
        // Shows the panel when it is hidden and hides it when it is shown; HideImage follows the
        // panel and ShowImage does the opposite.
        bool flag = this.PKInfo.activeSelf;
        this.PKInfo.SetActive(!flag);
        this.ShowImage.SetActive(flag);
        this.HideImage.SetActive(!flag);
    }

    public void HandleCreateRoom(object data)
    {
        // Ignores the callback data: it sets the room timer value and moves to the invite page.
        UICommonPageData.Instance.InPVPRoomTime = 1800.0;
        AllPageManager.Instance.ChangePageWithButtonClick("InviteFriendPVPPage", false);
    }

    public override void SetPageActive()
    {
        base.SetPageActive();
        // Resets the game data to PVP with a count of 0 each time the page opens.
        MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.SetGameData(MainGameMode.PVP, MainGameDifficulty.EASY, 0); 

        // Paired with the unregister call in SetPageDeactive. This works because delegates built
        // from the same target and method compare as equal.
        Singleton<RoomManager>.Instance.RegisterHandler("CreatePVPRoom", new CallbackHandlerDelegate(this.HandleCreateRoom));
        this.playerPKInfo.InitData();
        int num = MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.CurrentPVPMode;        
        // The preference key includes the player id, so each player on the device has a separate
        // auto-start flag.
        int autopvp = PlayerPrefs.GetInt(string.Format("AutoPVP{0}", Singleton<PlayerData>.Instance.BaseData.PlayerId));      
        if (autopvp == 1)
        {
            // Turns a stored count back into a matchmaking mode: 2 gives OnClick_PlayGame(0),
            // which sets the count to 2 again, and 4 gives mode 2. The flag is then cleared so the
            // auto-start happens once.
            if (num == 2 || num == 4)
            {
                this.CheckEnemyPage.UseSpeedTest = false;
                this.OnClick_PlayGame(num - 2);
                PlayerPrefs.SetInt(string.Format("AutoPVP{0}", Singleton<PlayerData>.Instance.BaseData.PlayerId), 0);
            }
        }
        // Listeners are removed before being added, so opening the page again does not stack
        // duplicate handlers. Right and slot 0 rotate one way, while Left and slot 2 rotate the
        // other.
        this.Right.onClick.RemoveAllListeners();      
        this.Right.onClick.AddListener(delegate
        {
            this.ScollRect(false);
        });
        this.Left.onClick.RemoveAllListeners();       
        this.Left.onClick.AddListener(delegate
        {
            this.ScollRect(true);
        });
        this.PVPButtonList[0].onClick.RemoveAllListeners();       
        this.PVPButtonList[0].onClick.AddListener(delegate
        {
            this.ScollRect(false);
        });
        this.PVPButtonList[2].onClick.RemoveAllListeners();
        this.PVPButtonList[2].onClick.AddListener(delegate
        {
            this.ScollRect(true);
        });
    }

    public override void SetPageDeactive()
    {
        Singleton<RoomManager>.Instance.UnregisterHandler("CreatePVPRoom", new CallbackHandlerDelegate(this.HandleCreateRoom));
        base.SetPageDeactive();
    }

    private void OnGUI()
    {
        // A press records the start position. A release checks the guards (guide running, tool
        // page open, main page hidden, back button selected) before comparing x values.
        if (Event.current != null)
        {
            if (Event.current.type == EventType.MouseDown)
            {
                this.FristPos = Event.current.mousePosition;
            }
            if (Event.current.type == EventType.MouseUp)
            {
                if (FreshmanGuidePageControl.Instance.Guiding)
                {
                    return;
                }
                if (CommonToolPageManager.Instance.OpenPageName.Count > 0)
                {
                    return;
                }
                if (!this.MainPage.activeInHierarchy)
                {
                    return;
                }
                this.SecondPos = Event.current.mousePosition;
                if (EventSystem.current && EventSystem.current.currentSelectedGameObject && EventSystem.current.currentSelectedGameObject.name == "Button_Back")
                {
                    return;
                }
                // A release left of the press rotates with isleft true and one to the right
                // rotates with false. Equal x values do nothing, and nothing happens during a
                // rotation.
                if (this.SecondPos.x < this.FristPos.x)
                {
                    if (!this.IsMoving)
                    {
                        this.ScollRect(true);
                    }
                }
                else
                {
                    if (this.SecondPos.x > this.FristPos.x)
                    {
                        if (!this.IsMoving)
                        {
                            this.ScollRect(false);
                        }
                    }
                }
            }
        }
    }

    public void ScollRect(bool isleft)
    {      
        this.IsMoving = true;
        this.Button_Mask.gameObject.SetActive(true);
        // Components are read before the list is reordered, so List1 to List3 belong to the
        // buttons in slots 0, 1 and 2 at the time of the call.
        this.List1 = this.PVPButtonList[0].GetComponents<UICommonAnimation>();
        this.List2 = this.PVPButtonList[1].GetComponents<UICommonAnimation>();
        this.List3 = this.PVPButtonList[2].GetComponents<UICommonAnimation>();
        // Stripping all click listeners stops a second rotation from starting during the tween;
        // the side listeners are bound again at the end.
        this.PVPButtonList[0].onClick.RemoveAllListeners();
        this.PVPButtonList[1].onClick.RemoveAllListeners();
        this.PVPButtonList[2].onClick.RemoveAllListeners();
        if (isleft)
        {        
            // The old slot 2 button gets the highest sibling index, so it draws on top while it
            // moves to the centre.
            this.PVPButtonList[0].transform.SetSiblingIndex(0);
            this.PVPButtonList[1].transform.SetSiblingIndex(1);
            this.PVPButtonList[2].transform.SetSiblingIndex(2);
            for (int i = 0; i < this.List1.Length; i++)
            {
                if (this.List1[i].Mode == UICommonAnimation.AnimationMode.TweenPosition)
                {
                    this.List1[i].Form = this.posList[0];
                    this.List1[i].To = this.posList[2];
                    this.List1[i].Duration = 0.8f;
                    this.List1[i].PlayForward();
                }
                else if (this.List1[i].Mode == UICommonAnimation.AnimationMode.TweenScale)
                {
                    this.List1[i].Form = new Vector3(1f, 1f, 1f);
                    this.List1[i].To = new Vector3(1f, 1f, 1f);
                    this.List1[i].Duration = 0.8f;
                    this.List1[i].PlayForward();
                }
            }
            for (int j = 0; j < this.List2.Length; j++)
            {
                if (this.List2[j].Mode == UICommonAnimation.AnimationMode.TweenPosition)
                {
                    this.List2[j].Form = this.posList[1];
                    this.List2[j].To = this.posList[0];
                    this.List2[j].Duration = 0.8f;
                    this.List2[j].PlayForward();
                }
                else if (this.List2[j].Mode == UICommonAnimation.AnimationMode.TweenScale)
                {
                    this.List2[j].Form = new Vector3(1.2f, 1.2f, 1.2f);
                    this.List2[j].To = new Vector3(1f, 1f, 1f);
                    this.List2[j].Duration = 0.8f;
                    this.List2[j].PlayForward();
                }
            }
            for (int k = 0; k < this.List3.Length; k++)
            {
                if (this.List3[k].Mode == UICommonAnimation.AnimationMode.TweenPosition)
                {
                    this.List3[k].Form = this.posList[2];
                    this.List3[k].To = this.posList[1];
                    this.List3[k].Duration = 0.8f;
                    this.List3[k].PlayForward();
                }
                else if (this.List3[k].Mode == UICommonAnimation.AnimationMode.TweenScale)
                {
                    this.List3[k].Form = new Vector3(1f, 1f, 1f);
                    this.List3[k].To = new Vector3(1.2f, 1.2f, 1.2f);
                    this.List3[k].Duration = 0.8f;
                    this.List3[k].PlayForward();
                }
            }
            // Rotates the list to match the tweens: slot 0 went to position 2, slot 1 to 0 and
            // slot 2 to 1. For example, A,B,C becomes B,C,A.
            Button item = this.PVPButtonList[2];
            Button item2 = this.PVPButtonList[1];
            this.PVPButtonList[2] = this.PVPButtonList[0];
            this.PVPButtonList[1] = item;
            this.PVPButtonList[0] = item2;
        } 
        else
        {
            // Reversed order: the old slot 0 button draws on top while it moves to the centre,
            // slot 1 moves to position 2 and slot 2 moves to position 0.
            this.PVPButtonList[0].transform.SetSiblingIndex(2);
            this.PVPButtonList[1].transform.SetSiblingIndex(1);
            this.PVPButtonList[2].transform.SetSiblingIndex(0);
            for (int i = 0; i < this.List1.Length; i++)
            {
                if (this.List1[i].Mode == UICommonAnimation.AnimationMode.TweenPosition)
                {
                    this.List1[i].Form = this.posList[0];
                    this.List1[i].To = this.posList[1];
                    this.List1[i].Duration = 0.8f;
                    this.List1[i].PlayForward();
                }
                else if (this.List1[i].Mode == UICommonAnimation.AnimationMode.TweenScale)
                {
                    this.List1[i].Form = new Vector3(1f, 1f, 1f);
                    this.List1[i].To = new Vector3(1.2f, 1.2f, 1.2f);
                    this.List1[i].Duration = 0.8f;
                    this.List1[i].PlayForward();
                }
            }
            for (int j = 0; j < this.List2.Length; j++)
            {
                if (this.List2[j].Mode == UICommonAnimation.AnimationMode.TweenPosition)
                {
                    this.List2[j].Form = this.posList[1];
                    this.List2[j].To = this.posList[2];
                    this.List2[j].Duration = 0.8f;
                    this.List2[j].PlayForward();
                }
                else if (this.List2[j].Mode == UICommonAnimation.AnimationMode.TweenScale)
                {
                    this.List2[j].Form = new Vector3(1.2f, 1.2f, 1.2f);
                    this.List2[j].To = new Vector3(1f, 1f, 1f);
                    this.List2[j].Duration = 0.8f;
                    this.List2[j].PlayForward();
                }
            }
            for (int k = 0; k < this.List3.Length; k++)
            {
                if (this.List3[k].Mode == UICommonAnimation.AnimationMode.TweenPosition)
                {
                    this.List3[k].Form = this.posList[2];
                    this.List3[k].To = this.posList[0];
                    this.List3[k].Duration = 0.8f;
                    this.List3[k].PlayForward();
                }
                else if (this.List3[k].Mode == UICommonAnimation.AnimationMode.TweenScale)
                {
                    this.List3[k].Form = new Vector3(1f, 1f, 1f);
                    this.List3[k].To = new Vector3(1f, 1f, 1f);
                    this.List3[k].Duration = 0.8f;
                    this.List3[k].PlayForward();
                }
            }
            // Matches that movement: A,B,C becomes C,A,B, so index 1 again holds the centre
            // button.
            Button item = this.PVPButtonList[2];
            Button item2 = this.PVPButtonList[1];
            this.PVPButtonList[2] = item2;
            this.PVPButtonList[1] = this.PVPButtonList[0];
            this.PVPButtonList[0] = item;
        }
        // Scheduled to match the 0.8 s duration of every tween above, so input unlocks when the
        // animation ends.
        base.Invoke("SetMove", 0.8f);
         // Runs on the reordered list, so the colours change at once while the buttons are still
         // moving.
         this.Light();
        // Rebinds the click handlers to the new side occupants with the same directions that
        // SetPageActive uses.
        this.PVPButtonList[0].onClick.RemoveAllListeners();        
        this.PVPButtonList[0].onClick.AddListener(delegate
        {
            this.ScollRect(false);
        });
        this.PVPButtonList[2].onClick.RemoveAllListeners();        
        this.PVPButtonList[2].onClick.AddListener(delegate
        {
            this.ScollRect(true);
        });
    }

    public void SetMove()
    {
        // Clears the lock and hides the mask, so swipes and button clicks work again.
        this.IsMoving = false;
        this.Button_Mask.gameObject.SetActive(false);
    }
}
