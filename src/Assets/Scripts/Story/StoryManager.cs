/*
 * Plays story groups, which are ordered lists of steps loaded from configuration. In PVE mode, one
 * of the three Check methods reads the player's saved progress and loads the next group. It then
 * matches that group's first trigger against the current level and records in state which moment
 * matched. TriggerStory walks the list one step per call, plays any audio and hands the step to
 * the display page chosen by TriggerType. Each page receives TriggerStory as its TriggerBackItem,
 * so finishing one step starts the next. After the last step, progress is saved and the callback
 * runs. The Show methods create the Story UI through initStory when it is missing.
 */
using UnityEngine;
using System.Collections.Generic;
using MelvaLio.InGame.Data;
using MelvaLio.Commom;
using MelvaLio.Bll;
using MelvaLio.Base.Utils;

public class StoryManager {
    #region 类容器

    #region 剧情监听类容器
    /// <summary>
    /// The moment of a level that a story group is bound to, set by whichever Check method matched.
    /// </summary>
    public enum TriggerState
    {
        Start = 1,
        Enter = 2,
        Over = 3
    }

    /// <summary>
    /// One step of a group, built from one configuration row.
    /// </summary>
    public class TriggerModel
    {
        public int SmallId;//序号
        public int StoryId;//剧情组ID
        /// <summary>
        /// Comma-separated type,hardLevel,chapter,section; only the step with SmallId 1 is checked.
        /// </summary>
        public string Trigger;//触发器
        //1.关闭屏幕，输入文字，遮罩，点击继续
        //2.黑屏，输出旁白
        //3.全图显示剧情图片，点击继续
        //4.半图显示剧情图片和剧情文字，点击继续
        //5.左右相对显示图片和文字旁白,点击继续
        //6.英雄章节募集成功条
        //7.新剧情提示
        public int TriggerType;//类型
        /// <summary>
        /// Its layout depends on TriggerType: StoryAndImage parses it for type 5, and type 6 reads
        /// it as an employee id.
        /// </summary>
        public string StoryContext;
        /// <summary>
        /// The literal string null means the step has no audio.
        /// </summary>
        public string audio;
        /// <summary>
        /// 0 means the clip has _M and _F variants chosen by the player's skin.
        /// </summary>
        public string sex;
        /// <summary>
        /// 剧情触发器
        /// </summary>
        public TriggerModel(int storyid,int smallid,string trigger, int triggerType, string storyContext,string audio,string sex)
        {
            this.SmallId = smallid;
            this.StoryId = storyid;
            this.Trigger = trigger;
            this.TriggerType = triggerType;
            this.StoryContext=  storyContext;
            this.audio=  audio;
            this.sex=sex;
        }
    }
    #endregion

    #endregion
    #region 剧情脚本
    Story storyScript;//输入文字和立绘的脚本文件
    ImageControl imageScript;//专门显示图片的脚本
    Black blackScript;//专门黑屏的脚本
    ImageAndContext imageAndContextScript;//专门显示图片和文字的脚本
    StoryAndImage storyAndImageScript;//专门显示图片和文字左右两半的脚本
    StoryPassControl storyPass;//专门显示<新剧情>UI的脚本
    #endregion
    #region 剧情对象
    GameObject FoucsContext;
    /// <summary>
    /// Loads the caret prefab on first use and returns its transform; StoryAndImage instantiates a
    /// copy of it.
    /// </summary>
    public Transform FoucsImage
    {
        get
        {
            if (FoucsContext == null)
            {
                FoucsContext = Resources.Load("Prefabs/FoucsContext") as GameObject;
            }
            return FoucsContext.transform;
        }
    }
    GameObject storyGameObject;//父容器所在的对象
    #endregion

    #region 私有变量
    static StoryManager m_Instance;
    /// <summary>
    /// CallBack runs when a whole group ends; a page calls TriggerBackItem when its step ends and
    /// passes the CallBack along.
    /// </summary>
    public delegate void CallBack();
    public delegate void TriggerBackItem(CallBack b);
    private StoryManager() { }

    int NowStoryId = 1;//从0开始的序号,存储PlayerPref使用

    /// <summary>
    /// Created on first access; the private constructor leaves this as the only way to get an
    /// instance.
    /// </summary>
    public static StoryManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new StoryManager();
            }
            return m_Instance;
        }
    }
    #endregion
    /// <summary>
    /// Id of the group being played, one past the saved progress; TriggerStory stores it as the new
    /// progress.
    /// </summary>
    int m_id;//剧情组ID
    /// <summary>
    /// 剧情配置数据，用于保存当前剧情组所有剧情
    /// </summary>
    private List<Parameters> storyList;
    /// <summary>
    /// 剧情链表，用于保存当前剧情组所有剧情
    /// </summary>
    List<TriggerModel> list = new List<TriggerModel> ();
    /// <summary>
    /// 状态
    /// </summary>
    public TriggerState state;
    /// <summary>
    /// 剧情组中的剧情下标
    /// </summary>
    int triggerindex = 0;//剧情触发器下标

    /// <summary>
    /// 显示剧情和图片,自己设计
    /// </summary>
    public void ShowStoryContext(TriggerModel model,CallBack b, TriggerBackItem bb)
    {
        // The Story object only exists after initStory has created and renamed it. When it is
        // missing, initStory runs and the call repeats with the page scripts now bound.
        if (GameObject.Find("Canvas/Story") != null)
        {
            // The chosen page is shown and the others are hidden, so one step is visible at a
            // time.
            storyScript.TriggerShowStory(model,b,bb);
            //将未使用过的类容器关闭
            imageScript.SetPageDeactive();
            blackScript.SetPageDeactive();
            imageAndContextScript.SetPageDeactive();
            storyAndImageScript.SetPageDeactive();
            storyPass.SetPageDeactive();
        }
        else
        {
            initStory();
            ShowStoryContext(model,b,bb);
        }
    }
    /// <summary>
    /// 显示剧情和图片,自己设计;
    /// </summary>
    public void ShowStoryAndImage(TriggerModel model, CallBack b, TriggerBackItem bb)
    {
        if (GameObject.Find("Canvas/Story") != null)
        {
            storyAndImageScript.ShowStoryAndImage(model,b,bb);
            //将未使用过的类容器关闭
            storyScript.SetPageDeactive();
            imageScript.SetPageDeactive();
            blackScript.SetPageDeactive();
            imageAndContextScript.SetPageDeactive();
            storyPass.SetPageDeactive();
        }
        else
        {
            initStory();
            ShowStoryAndImage(model,b,bb);
        }
    }
    /// <summary>
    /// 显示图片和剧情，展示一张图让玩家选择是否点击继续；
    /// </summary>
    public void ShowImageAndContext(TriggerModel model, CallBack b, TriggerBackItem bb)
    {
        if (GameObject.Find("Canvas/Story") != null)
        {
            imageAndContextScript.ShowImageAndContext(model,b,bb);
            //将未使用过的类容器关闭
            storyScript.SetPageDeactive();
            imageScript.SetPageDeactive();
            blackScript.SetPageDeactive();
            storyAndImageScript.SetPageDeactive();
            storyPass.SetPageDeactive();
        }
        else
        {
            initStory();
            ShowImageAndContext(model,b,bb);
        }
    }
    /// <summary>
    /// 新剧情提示
    /// </summary>
    public void ShowNewStory(TriggerModel model, CallBack b, TriggerBackItem bb)
    {
        if (GameObject.Find("Canvas/Story") != null)
        {
            storyPass.ShowStory(model, b, bb);
            //将未使用过的类容器关闭
            storyScript.SetPageDeactive();
            imageScript.SetPageDeactive();
            blackScript.SetPageDeactive();
            storyAndImageScript.SetPageDeactive();
        }
        else
        {
            initStory();
            ShowNewStory(model,b,bb);
        }
    }

    /// <summary>
    /// 黑屏显示剧情
    /// </summary>
    public void ShowBlack(TriggerModel model, CallBack b, TriggerBackItem bb)
    {
        if (GameObject.Find("Canvas/Story") != null)
        {
            // Black-screen steps always use a 3-second duration here.
            blackScript.ShowBlack(model, 3.0f, b, bb);
            //将未使用过的类容器关闭
            storyScript.SetPageDeactive();
            imageScript.SetPageDeactive();
            imageAndContextScript.SetPageDeactive();
            storyAndImageScript.SetPageDeactive();
            storyPass.SetPageDeactive();
        }
        else
        {
            initStory();
            ShowBlack(model, b, bb);
        }
    }
    /// <summary>
    /// 显示图片
    /// </summary>
    public void ShowImage(TriggerModel model, CallBack b, TriggerBackItem bb)
    {
        if (GameObject.Find("Canvas/Story") != null)
        {
            imageScript.ShowRollImage(model, b, bb, 1f);
            //将未使用过的类容器关闭
            storyScript.SetPageDeactive();
            blackScript.SetPageDeactive();
            imageAndContextScript.SetPageDeactive();
            storyAndImageScript.SetPageDeactive();
            storyPass.SetPageDeactive();
        }
        else
        {
            initStory();
            ShowImage(model, b, bb);
        }
    }
    /// <summary>
    /// 实例化Strory预设体相关组件，初始化
    /// </summary>
    void initStory()
    {
        //添加脚本对象
        if (storyGameObject == null)
        {
            // The prefab is cached, but TriggerStory clears the cache after each group, so the
            // next group loads it again.
            storyGameObject = Resources.Load("Prefabs/Story") as GameObject;
            FoucsContext = Resources.Load("Prefabs/FoucsContext") as GameObject;
        }
        // Cleared so the lookups below bind only to the new copy.
        storyScript = null;
        blackScript = null;
        imageScript = null;
        imageAndContextScript = null;
        storyAndImageScript = null;
        storyPass = null;
        #region 加载脚本
        if (storyGameObject == null)
        {
            storyGameObject = Resources.Load("Prefabs/Story") as GameObject;
        }
        GameObject story = GameObject.Instantiate(storyGameObject) as GameObject;
        story.transform.SetParent(GameObject.Find("Canvas").transform);
        story.GetComponent<RectTransform>().anchoredPosition3D = story.transform.position;
        story.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
        story.transform.localScale = Vector3.one;
        // Renaming drops the (Clone) suffix so GameObject.Find("Canvas/Story") matches; without it
        // every Show call would run initStory again.
        story.name = storyGameObject.name;


        // Each page script is taken from the children of the new copy.
        imageAndContextScript = story.GetComponentInChildren<ImageAndContext>();
        storyScript = story.GetComponentInChildren<Story>();
        blackScript = story.GetComponentInChildren<Black>();
        imageScript = story.GetComponentInChildren<ImageControl>();
        storyAndImageScript = story.GetComponentInChildren<StoryAndImage>();
        storyPass = story.GetComponentInChildren<StoryPassControl>();
        #endregion
    }
    /// <summary>
    /// 检查剧情起点是否触发
    /// </summary>
    public bool CheckStoryStartIsTrigger()
    {
        // Stories run only in PVE mode.
        if (MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.CurrentGameMode != MainGameMode.PVE)
        {
            return false;
        }
        //剧情门没有PlayerPref值默认为0
        NowStoryId = PlayerPrefs.GetInt(PlayerGameDataInfoBll.GetPlayerInfo().PlayerId+"StoryId", 0);

        //下一个剧情的ID为PlayerPref值+1
        m_id = NowStoryId + 1;
        // Saved progress 4 gives m_id 5, so group 5 is loaded; null means there is no further
        // group.
        storyList = MelvaLio.Base.Utils.Singleton<SimpleDataConfigBll>.Instance.GetStoryConfigDataByStoryId(m_id);
        // The list is rebuilt on every check, so TriggerStory plays the group that was checked
        // last.
        list.Clear();
        if (storyList == null)
        {
            return false;
        }
        foreach (Parameters item in storyList)
        {
            list.Add(new TriggerModel(item.GetInt("storyId"), item.GetInt("smallId"), item.GetUtfString("trigger"), item.GetInt("triggerType"), item.GetUtfString("storyContext"), item.GetUtfString("audio"), item.GetUtfString("sex")));
        }
        // Only the step with SmallId 1 carries the group's trigger; if it is missing, an error is
        // logged and nothing triggers.
        TriggerModel model = list.Find(delegate (TriggerModel m)
        {
            return m.SmallId == 1;
        });
        if (model == null)
        {
            Debug.LogError("有问题");
            return false;
        }
        string triger = model.Trigger;
        string[] tri = triger.Split(new char[] { ',' });
        PVELevelBasicData battle = MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.CurrentPVELevelData;
        // Type 1 is the level start: "1,2,3,4" matches HardLevel 2, chapter 3, section 4 and sets
        // state to Start.
        if (tri[0].Equals("1") && (int.Parse(tri[1]) == battle.HardLevel) && (int.Parse(tri[2]) == battle.Chapter) && (int.Parse(tri[3]) == battle.Section))
        {
            state = TriggerState.Start;
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// 检查场景刚刷新时剧情是否触发
    /// </summary>
    public bool CheckStorySceneIsTrigger()
    {
        if (MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.CurrentGameMode != MainGameMode.PVE)
        {
            return false;
        }
        //剧情门没有PlayerPref值默认为0
        NowStoryId = PlayerPrefs.GetInt(PlayerGameDataInfoBll.GetPlayerInfo().PlayerId + "StoryId", 0);

        //下一个剧情的ID为PlayerPref值+1
        m_id = NowStoryId + 1;
        storyList = MelvaLio.Base.Utils.Singleton<SimpleDataConfigBll>.Instance.GetStoryConfigDataByStoryId(m_id);
        list.Clear();
        if (storyList == null)
        {
            return false;
        }
        foreach (Parameters item in storyList)
        {
            list.Add(new TriggerModel(item.GetInt("storyId"), item.GetInt("smallId"), item.GetUtfString("trigger"), item.GetInt("triggerType"), item.GetUtfString("storyContext"), item.GetUtfString("audio"), item.GetUtfString("sex")));
        }
        TriggerModel model = list.Find(delegate (TriggerModel m)
        {
            return m.SmallId == 1;
        });
        if (model == null)
        {
            Debug.LogError("有问题");
            return false;
        }
        string triger = model.Trigger;
        string[] tri = triger.Split(new char[] { ',' });
        PVELevelBasicData battle = MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.CurrentPVELevelData;
        // Same test for type 2, the moment the scene is refreshed, which sets state to Enter.
        if (tri[0].Equals("2") && (int.Parse(tri[1]) == battle.HardLevel) && (int.Parse(tri[2]) == battle.Chapter) && (int.Parse(tri[3]) == battle.Section))
        {
            state = TriggerState.Enter;
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// 检查剧情结束是否触发
    /// </summary>
    public bool CheckStoryOverIsTrigger()
    {
        if (MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.CurrentGameMode != MainGameMode.PVE)
        {
            return false;
        }
        //剧情门没有PlayerPref值默认为0
        NowStoryId = PlayerPrefs.GetInt(PlayerGameDataInfoBll.GetPlayerInfo().PlayerId + "StoryId", 0);

        //下一个剧情的ID为PlayerPref值+1
        m_id = NowStoryId + 1;
        storyList = MelvaLio.Base.Utils.Singleton<SimpleDataConfigBll>.Instance.GetStoryConfigDataByStoryId(m_id);
        // Here the null check comes before Clear, so with no next group the previous list is left
        // as it was.
        if (storyList == null)
        {
            return false;
        }
        list.Clear();
        foreach (Parameters item in storyList)
        {
            list.Add(new TriggerModel(item.GetInt("storyId"), item.GetInt("smallId"), item.GetUtfString("trigger"), item.GetInt("triggerType"), item.GetUtfString("storyContext"), item.GetUtfString("audio"), item.GetUtfString("sex")));
        }
        TriggerModel model = list.Find(delegate (TriggerModel m)
        {
            return m.SmallId == 1;
        });
        if (model == null)
        {
            Debug.LogError("有问题!");
            return false;
        }
        string triger = model.Trigger;
        string[] tri = triger.Split(new char[] { ',' });
        PVELevelBasicData battle = MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.CurrentPVELevelData;
        // Type 3 is the level end, which sets state to Over.
        if (tri[0].Equals("3") && (int.Parse(tri[1]) == battle.HardLevel) && (int.Parse(tri[2]) == battle.Chapter) && (int.Parse(tri[3]) == battle.Section))
        {
            state = TriggerState.Over;
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// 剧情触发函数
    /// </summary>
    public void TriggerStory(CallBack b)
    {
        // triggerindex is the 1-based number of the current step, in list order rather than
        // SmallId order. With three steps, the first three calls show steps 0 to 2 and the fourth
        // finishes the group.
        triggerindex++;
        //触发器已完成
        if (triggerindex > list.Count)
        {
            //记录当前剧情完成进度
            PlayerPrefs.SetInt(PlayerGameDataInfoBll.GetPlayerInfo().PlayerId + "StoryId", m_id);
            // Reset so the next group starts at its first step.
            triggerindex = 0;
            //回调
            if (b != null)
            {
                // Dropping the cached prefabs and destroying the UI makes the next Show call build
                // a fresh Story object.
                storyGameObject = null;
                FoucsContext = null;
                if (storyScript)
                {
                    GameObject.Destroy(storyScript.transform.parent.gameObject);
                }
                b();
            }
            //一个Story完成
            return;
        }
        else
        {
            // For sex 0, skin 1 plays the _M clip, skin 2 plays the _F clip, and other skins play
            // nothing.
            if (!list[triggerindex - 1].audio.Equals("null"))
            {
                if (list[triggerindex - 1].sex.Equals("0"))
                {
                    if (PlayerGameDataInfoBll.GetPlayerInfo().SkinId == 1)
                    {
                        MusicManager.Instance.PlayTeachAudio(list[triggerindex - 1].audio + "_M");
                    }
                    else if (PlayerGameDataInfoBll.GetPlayerInfo().SkinId == 2)
                    {
                        MusicManager.Instance.PlayTeachAudio(list[triggerindex - 1].audio + "_F");
                    }
                }
                else
                {
                    MusicManager.Instance.PlayTeachAudio(list[triggerindex - 1].audio);
                }
            }
        }

        //1.关闭屏幕，输入文字，遮罩，点击继续
        //2.黑屏，输出旁白
        //3.全图显示剧情图片，点击继续
        //4.半图显示剧情图片和剧情文字，点击继续
        //5.左右相对显示图片和文字旁白, 
        //6.英雄章节募集成功条
        //7.新剧情提示
        switch (list[triggerindex - 1].TriggerType)
        {
            // Each case passes TriggerStory as the page's TriggerBackItem, which is how the group
            // advances; an unknown type shows nothing and hands out no callback.
            case 1:
                ShowStoryContext(list[triggerindex - 1], b, TriggerStory);
                break;
            case 2:
                ShowBlack(list[triggerindex - 1],b, TriggerStory);
                break;
            case 3:
                ShowImage(list[triggerindex - 1], b, TriggerStory);
                break;
            case 4:
                ShowImageAndContext(list[triggerindex - 1], b, TriggerStory);
                break;
            case 5:
                ShowStoryAndImage(list[triggerindex - 1], b, TriggerStory);
                break;
            case 6:
                // The reward step receives only the StoryContext string.
                ShowReward(list[triggerindex - 1].StoryContext, b, TriggerStory);
                break;
            case 7:
                ShowNewStory(list[triggerindex - 1], b, TriggerStory);
                break;
            default:
                break;
        }

    }
    /// <summary>
    /// Hides every story page, then opens AdvanceSuccessPage for the employee named by str. Closing
    /// that page calls bb(b), which continues the group.
    /// </summary>
    void ShowReward(string str, CallBack b, TriggerBackItem bb)
    {
        if (GameObject.Find("Canvas/Story") != null)
        {
            //将未使用过的类容器关闭
            storyScript.SetPageDeactive();
            imageScript.SetPageDeactive();
            blackScript.SetPageDeactive();
            imageAndContextScript.SetPageDeactive();
            storyAndImageScript.SetPageDeactive();
            storyPass.SetPageDeactive();
        }
        CommonToolPageManager.Instance.ThisUpgradeSuccessType = CommonToolPageManager.UpgradeSuccessType.MercenaryGetNew;
        // str must parse as an int and the lookup must return at least one record; the first
        // record's playerEmployeeId is used.
        UICommonPageData.NewMercenaryId = PlayerEmployeeBll.GetPlayerEmployeeByEmpId(int.Parse(str))[0].playerEmployeeId;
        
        CommonToolPageManager.Instance.OpenToolPageWithName("AdvanceSuccessPage", true);
        BasicPageControl nextPage = CommonToolPageManager.Instance.GetControl("AdvanceSuccessPage");
        nextPage.onBack = delegate ()
        {
            bb(b);
        };
    }
}
