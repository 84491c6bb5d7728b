/*
 * Decides, when asked, whether to start the first-play tutorial. Awake caches the
 * FirstTeachManager on the same GameObject and publishes the static Instance. UpdateWaitTeach sets
 * the tutorial to Init only in the MainGameUI scene and only for a player whose nickname is set.
 */
using UnityEngine;
using MelvaLio.Bll;

//是否弹出新手教程
public class WaitTeach : MonoBehaviour {
    private static WaitTeach instance;

    private bool isStartTeach;

    private FirstTeachManager teachManager;

    public static WaitTeach Instance
    {
        get
        {
            return instance;
        }
    }

    public bool IsStartTeach
    {
        set
        {
            isStartTeach = value;
        }
    }

    void Awake()
    {
        teachManager = GetComponent<FirstTeachManager>();

        instance = this;
    }
    
    public void UpdateWaitTeach()
    {
        // Any value set through IsStartTeach is overwritten here on every call.
        if (Application.loadedLevelName == "MainGameUI" && 
            PlayerGameDataInfoBll.GetPlayerInfo().NickName != string.Empty)
        {
            isStartTeach = true;
        }
        else
        {
            isStartTeach = false;
        }

        if (isStartTeach)
        {
            teachManager.SetTeachState(FirstTeachManager.FirstTeachState.Init);
        }
    }
    
}
