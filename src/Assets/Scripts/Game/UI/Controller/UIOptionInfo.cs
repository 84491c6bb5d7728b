/*
 * Manages the in-game option buttons. At Start it publishes the instance and indexes
 * AllOptionObject by GameObject name, so buttons can be shown, hidden or located by name. It also
 * sets the joystick image from a saved preference. Each Update retries binding the UIBasicInfo
 * panels: player panels once GamePlayerManager has a main player, mecha panels once MoveForMecha
 * exists. A once-flag per group stops the retries after success.
 */
using UnityEngine;
using System.Collections.Generic;
using MelvaLio.Base.Utils;
using MelvaLio.Game.PVP;

public class UIOptionInfo : MonoBehaviour
{
    static UIOptionInfo instance;
    /// <summary>
    /// Assigned in Start rather than Awake, so callers running before this Start see null.
    /// </summary>
    public static UIOptionInfo Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// 其他UI上的信息
    /// </summary>
    public UIBasicInfo[] UIBasicInfos;
    public UIBasicInfo[] UIBasicInfosInMecha;

    public GameObject Obj_Joystick;
    public GameObject Obj_ChangeMechaTip;
    public List<GameObject> AllOptionObject;
    /// <summary>
    /// Keyed by GameObject name; two option objects with the same name make Add in InitData throw.
    /// </summary>
    Dictionary<string, GameObject> AllOptionDic = new Dictionary<string, GameObject>();


    /// <summary>
    /// Stay true until the matching panel group has been bound, so Update keeps retrying until
    /// then.
    /// </summary>
    bool AddPlayerActionOnce = true;
    bool AddMechaActionOnce = true;

    public void OpenChangeMechaTip(bool b)
    {
        Obj_ChangeMechaTip.SetActive(b);
    }

    void Start()
    {
        instance = this;
        InitData();
    }


    /// <summary>
    /// Unknown names are ignored by this method and by CloseButtonByName.
    /// </summary>
    public void ShowButtonByName(string name)
    {
        if (AllOptionDic.ContainsKey(name))
        {
            AllOptionDic[name].gameObject.SetActive(true);
        }
    }

    public void CloseButtonByName(string name)
    {
        if (AllOptionDic.ContainsKey(name))
        {
            AllOptionDic[name].gameObject.SetActive(false);
        }
    }

    public void CloseAllButton()
    {
        foreach (KeyValuePair<string, GameObject> item in AllOptionDic)
        {
            item.Value.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Returns Vector3.zero for an unknown name, which callers cannot tell apart from a button at
    /// the world origin.
    /// </summary>
    public Vector3 GetButtonPostionBuyName(string name)
    {
        if (AllOptionDic.ContainsKey(name))
        {
            return AllOptionDic[name].gameObject.transform.position;
        }
        else { return Vector3.zero; }
    }

    void InitData()
    {
        // An empty list keeps the empty dictionary from the field initializer, so every name
        // lookup misses.
        if (AllOptionObject.Count != 0)
        {
            AllOptionDic = new Dictionary<string, GameObject>();
            for (int i = 0; i < AllOptionObject.Count; i++)
            {
                AllOptionDic.Add(AllOptionObject[i].name, AllOptionObject[i]);
            }
        }

        // GetFloat yields 0 for a missing key, so with no saved slider value the joystick image
        // starts hidden.
        if (PlayerPrefs.GetFloat("Slider_Joint_value") == 0f)
        {
            if (AllOptionDic.ContainsKey("Image_Joyskit"))
            {
                AllOptionDic["Image_Joyskit"].gameObject.SetActive(false);
            }
        }
        else
        {
            if (AllOptionDic.ContainsKey("Image_Joyskit"))
            {
                AllOptionDic["Image_Joyskit"].gameObject.SetActive(true);
            }
        }
    }

    void Update()
    {
        InitPlayerData();
        InitMechaData();
    }

    void InitPlayerData()
    {
        if (!AddPlayerActionOnce)
        {
            return;
        }

        GameObject mainplayer = GamePlayerManager.Instance.MainPlayer;
        if (mainplayer != null)
        {
            for (int i = 0; i < UIBasicInfos.Length; i++)
            {
                // Each player panel receives the main player GameObject; entries are not
                // null-checked here, unlike the mecha loop.
                UIBasicInfos[i].InitData(mainplayer);
            }
            AddPlayerActionOnce = false;
        }
    }

    void InitMechaData()
    {
        if (!AddMechaActionOnce)
        {
            return;
        }
        // With no mecha panels the flag clears at once; the block below can still run this frame,
        // but its loop does nothing.
        if (UIBasicInfosInMecha.Length == 0)
        {
            AddMechaActionOnce = false;
        }

        if (MoveForMecha.Instance != null)
        {
            for (int i = 0; i < UIBasicInfosInMecha.Length; i++)
            {
                if (UIBasicInfosInMecha[i] != null)
                {
                    UIBasicInfosInMecha[i].InitData();
                }
            }
            AddMechaActionOnce = false;
        }
    }


    /// <summary>
    /// Found lazily on the first SetPageParticalActive call and cached afterwards.
    /// </summary>
    GameObject ThisPartical;


    public void SetPageParticalActive(bool active)
    {
        if (ThisPartical == null)
        {
            // The child named "20046" is searched only when Obj_ChangeMechaTip is assigned;
            // otherwise the cache stays null and the call does nothing.
            if (Obj_ChangeMechaTip)
            {
                ThisPartical = Obj_ChangeMechaTip.transform.FindChild("20046").gameObject;
            }
        }
        if (ThisPartical)
        {
            ThisPartical.SetActive(active);
        }
    }
}
