/*
 * Persistent singleton that runs the first-play tutorial. Each frame it forwards to the WaitTeach,
 * Init or Teach component on the same object, chosen by teachState. Update first honours a
 * snipe-guide request. Otherwise it skips the tutorial when isNeedTeach is 1 or guide 1000 is
 * already toggled. It also skips when the player has any experience or is above level 1, and in
 * that case guide 1000 is saved and set to 1. The components move the flow forward by calling
 * SetTeachState.
 */
using UnityEngine;
using MelvaLio.Base.Utils;
using MelvaLio.Bll;
using MelvaLio.InGame.Data;
using MelvaLio.Commom;
using MelvaLio.Game.DataAnalytics;


public class FirstTeachManager : MonoBehaviour
{
    public enum FirstTeachState
    {
        WaitTeach, //启动界面
        Init, //初始化界面
        Teach  //教学系统
    };  

    static FirstTeachManager instance;
    int isNeedTeach;

    WaitTeach waitTeach;
    Init init;
    Teach teach;

    bool isFirst = true;

    FirstTeachState teachState;
    bool triggerSnipeGuide;
    bool triggerPVPGuide;

    bool initSnipeTeach = true;

    public static FirstTeachManager Instance
    {
        get { return instance; }
    }

    public int IsNeedTeach
    {
        set { isNeedTeach = value; }
    }

    public bool TriggerSnipeGuide
    {
        get { return triggerSnipeGuide; }
        set { triggerSnipeGuide = value; }
    }

    public bool TriggerPVPGuide
    {
        get { return triggerPVPGuide; }
        set { triggerPVPGuide = value; }
    }

    void Awake()
    {
        teachState = FirstTeachState.WaitTeach;
        waitTeach = this.GetComponent<WaitTeach>();
        init = this.GetComponent<Init>();
        teach = this.GetComponent<Teach>();
        // The object is kept across scene loads, so it survives the InGame load that Init starts;
        // instance points to the most recent Awake.
        DontDestroyOnLoad(this.gameObject);
        instance = this;
    }

    void Update()
    {
        // A snipe-guide request takes priority over every skip check below.
        if (triggerSnipeGuide)
        {
            InitSnipeTeach();
            return;
        }

        if (isNeedTeach == 1)
        {
            return;
        }

        if (Singleton<TechDataConfigBll>.Instance.GuideIsToggle(1000))
        {
            return;
        }

        if (Singleton<PlayerData>.Instance.BaseData != null && (Singleton<PlayerData>.Instance.BaseData.UserExperience > 0 || Singleton<PlayerData>.Instance.BaseData.UserLevel > 1))
        {
            Singleton<TechDataConfigBll>.Instance.SaveTeachGuid(1000);
            Singleton<TechDataConfigBll>.Instance.SetGuide(1000, 1);
            return;
        }

        UpdateFirstTeach();
    }

    void UpdateFirstTeach()
    {
        switch (teachState)
        {
            case FirstTeachState.WaitTeach:
                waitTeach.UpdateWaitTeach();
                break;
            case FirstTeachState.Init:
                init.UpdateInit();
                break;
            case FirstTeachState.Teach:
                teach.UpdateTeach();
                break;
        }
    }

    public void SetTeachState( FirstTeachState state)
    {
        teachState = state;
    }

    void InitSnipeTeach()
    {
        if (initSnipeTeach)
        {
            // Runs once: it flags Teach for the snipe path, stores 10003 under the player's
            // TeacherLevel key and restarts the flow at Init. This needs BaseData and
            // Init.Instance to exist. Later frames only tick the state machine.
            initSnipeTeach = false;
            teach.IsStartSnipe = true;

			string key = Singleton<PlayerData>.Instance.BaseData.PlayerId + "TeacherLevel";
			PlayerPrefs.SetString(key, "10003");

            teachState = FirstTeachState.Init;
            Init.Instance.IsSnipeTeach = true;

            UpdateFirstTeach();
        }
        else
        {
            UpdateFirstTeach();
        }
    }
}
