/*
 * Spawns pickup props at refresh positions and reports which prop lies on the player's side and
 * which on the far side through the static OnRefreshPropChangeAction. InitData must run first: it
 * reads the game mode, clears old props, registers network handlers for PVP or GVE, and arms the
 * timer state. FixedUpdate then runs a spawn timer for PVP, PVC and PVE while the controller is
 * active, the game is not paused and isNeedFresh is true. GVE spawns only from server lists.
 * Pickups enter through RefreshProp_Get, which grants the prop locally, or asks the server first
 * in GVE, and re-enables spawning.
 */
using System;
using System.Collections.Generic;
using MelvaLio.Base.Utils;
using Sfs2X.Entities.Data;
using MelvaLio.Commom;
using MelvaLio.InGame.Data;
using MelvaLio.Bll;
using MelvaLio.Game.PVP;
using UnityEngine;

/// <summary>
/// 游戏道具刷新控制
/// </summary>
public class GamePropRefreshControl : MonoBehaviour
{
    /// <summary>
    /// Takes the integer value of a PropType, so a type with value 3 loads the prefab path ending
    /// in Type3 through Resources.Load.
    /// </summary>
    private const string PROP_RESOURCES_PATH = "Prefabs/Props/RefreshProp_Type{0}";

    /// <summary>
    /// Chooses the update path in FixedUpdate, the pickup branch in RefreshProp_Get and which
    /// handlers OnDisable removes.
    /// </summary>
    private MainGameMode gameMode;
    /// <summary>
    /// FixedUpdate does nothing until InitRefreshData sets this, so the controller stays idle
    /// without InitData or when config turns refreshing off.
    /// </summary>
    private bool isActive = false;          //是否激活控制器
    /// <summary>
    /// Passed to the role data to look up position counts and spawn positions for this side.
    /// </summary>
    private int localStance = 0;            //阵营属性 1：红方，2：蓝方
    /// <summary>
    /// Clamped to the position count in UpdateRefreshData, so the spawn loop never wants more empty
    /// slots than exist.
    /// </summary>
    private int propLimitNumber = 2;        //上限限制
    private float RefreshPropTimer = 10.0f; //刷新的时间间隔
    private int propPositionCount = 0; //刷新道具数量

    /// <summary>
    /// False while a spawned prop waits to be picked up, and the timer does not advance then. A
    /// pickup sets it back to true.
    /// </summary>
    private bool isNeedFresh = true;   //是否需要刷新可以取道具
    /// <summary>
    /// One entry per refresh position, indexed by position id, with NONE marking an empty slot. GVE
    /// replaces it with the server's array.
    /// </summary>
    private List<PropType> freshPropList = new List<PropType>();  //刷新道具的数组
    /// <summary>
    /// Seconds since the last spawn. It is reset at spawn and only advances while isNeedFresh is
    /// true, so each wait after a pickup starts from zero.
    /// </summary>
    private float RefreshPropPastTimer = 0.0f;
    /// <summary>
    /// Cached on first use from the main player. Its CurrentBunkerNumber splits the slots into
    /// player side and far side.
    /// </summary>
    private RoleMovementControl focusRole;//获取主角信息
    /// <summary>
    /// Scratch list of empty slot indices, rebuilt on each timed spawn.
    /// </summary>
    private List<int> emptyPropPosList = new List<int>();

    /// <summary>
    /// Static, so every subscriber hears every instance. The arguments are the prop on the player's
    /// side and the prop on the far side. (NONE, NONE) means nothing to show.
    /// </summary>
    public static Action<PropType, PropType> OnRefreshPropChangeAction; //抛出道具刷新后的数据

    /// <summary>
    /// Set to this object's transform in InitData. Spawned props are parented here, so
    /// ClearPropList can destroy them by walking its children.
    /// </summary>
    private Transform refreshPropParent = null;//刷新道具父物体

    #region GVE游戏模式多人参数

    /// <summary>
    /// Loaded on the first server list after RegisterHandlerGve clears it. Its count bounds how
    /// many server entries are spawned.
    /// </summary>
    private List<Vector3> PropPositionGVEList = new List<Vector3>();
    /// <summary>
    /// Objects spawned from the last server list, destroyed when the next list arrives.
    /// </summary>
    private List<GameObject> RefreshPropGVEList = new List<GameObject>();

    /// <summary>
    /// Remembers the type asked for in RefreshProp_Get. The pickup reply carries only a result and
    /// a position, so this is what gets granted.
    /// </summary>
    private PropType AskPickPropTypeGVE = PropType.NONE;

    #endregion

    #region PVP游戏模式多人参数

    /// <summary>
    /// Shown with its collider disabled, so it cannot be picked up locally.
    /// </summary>
    private GameObject enemyPropObj = null;  //对方刷新的道具
    private GameObject friendPropObj = null; //队友刷新的道具

    #endregion

    /// <summary>
    /// Only PVP and GVE register handlers, so PVC and PVE need no cleanup here.
    /// </summary>
    private void OnDisable()
    {
        switch (gameMode)
        {
            case MainGameMode.PVP:
                UnregisterHandlerPvp();
                break;
            case MainGameMode.GVE:
                UnregisterHandlerGve();
                break;
        }
    }

    private void FixedUpdate()
    {
        if (!isActive ||
            MonoSingleton<InGameDataSingleton>.Instance.IsGamePause)//游戏暂停的判断
            return;
        
        if (!isNeedFresh)
            return;

        // GVE has no case because its props come only from server messages.
        switch (gameMode)
        {
            case MainGameMode.PVP:
                UpdateRefreshPropPvp();
                break;
            case MainGameMode.PVC:
            case MainGameMode.PVE:
                UpdateRefreshProp();
                break;
        }
    }

    /// <summary>
    /// 刷新道具
    /// </summary>
    private void UpdateRefreshProp()
    {
        // Called from FixedUpdate, so Time.deltaTime here is the fixed step.
        RefreshPropPastTimer += Time.deltaTime;

        if (RefreshPropPastTimer >= RefreshPropTimer)
        {
            // Fills slots up to the limit. With a limit of 2, 4 slots and 1 occupied, wantNum is
            // 1. When all wanted slots are full, wantNum is at most 0 and the loop is skipped.
            int childCount = freshPropList.FindAll((PropType t) => { return t != PropType.NONE; }).Count;
            int wantNum = propLimitNumber - childCount;

            emptyPropPosList.Clear();
            for (int i = 0; i < freshPropList.Count; i++)
            {
                if (freshPropList[i] == PropType.NONE)
                {
                    emptyPropPosList.Add(i);
                }
            }
            for (int i = 0; i < wantNum; i++)
            {
                // The chosen index is removed right after, so two props never land on the same
                // slot in one batch.
                int randomEmptyPos = UnityEngine.Random.Range(0, emptyPropPosList.Count);
                int propPositionId = emptyPropPosList[randomEmptyPos];
                emptyPropPosList.RemoveAt(randomEmptyPos);

                PropType type = (PropType)GetRandomProp();
                // The slot is marked with the type even when CreatePropOnce returns null because
                // no prefab was found.
                CreatePropOnce(type, propPositionId);
                freshPropList[propPositionId] = type;
            }

            RefreshPropPastTimer = 0;

            // Only one batch is spawned per wait. Spawning resumes after a pickup sets this back
            // to true.
            isNeedFresh = false; //关闭刷新道具数据
            UpdateRefreshPropAction();
        }
    }

    /// <summary>
    /// 从配置中获取刷新的物体概率
    /// 返回0 则是获取不到物品或意外
    /// </summary>
    public int GetRandomProp()
    {
        // Reads the spawn weights for the current mode.
        Parameters para = Singleton<SimpleDataConfigBll>.Instance.GetGameModeFreshData((int)gameMode);

        string proptype = para.GetUtfString("freshtype");
        // Parsed as pairs of id and weight. An odd trailing entry is ignored by the loop bound,
        // int.Parse throws on non-numeric text, and a repeated id throws in Dictionary.Add.
        string[] propArray = proptype.Split(new char[] { ',' });
        Dictionary<int, int> randomDic = new Dictionary<int, int>();
        List<int> probabilityList = new List<int>();

        for (int i = 0; (i < propArray.Length - 1); i+=2)
        {
            randomDic.Add(int.Parse(propArray[i]), int.Parse(propArray[i + 1]));
            probabilityList.Add(int.Parse(propArray[i + 1]));
        }

        // Rolls in [0, 10000). If the weights sum to less than 10000, a roll past the sum falls
        // through and returns 0.
        int startRandom = UnityEngine.Random.Range(0, 10000);
        int randomMax = 0;
        for (int i = 0; i < probabilityList.Count; i++)
        {
            randomMax += probabilityList[i];

            // Returns the 1-based position of the pair, not its parsed id, and only when a key
            // equal to that position exists. For pairs 1,3000 and 2,7000, a roll of 4500 misses
            // the 3000 bound, hits the 10000 bound at i = 1 and returns 2.
            if (startRandom < randomMax && randomDic.ContainsKey(i + 1))
            {
                return i + 1;
            }
        }

        return 0;
    }

    public void UpdateRefreshPropAction()
    {
        // Published as (NONE, NONE) when there is no main role or no occupied slot.
        if (focusRole == null)
        {
            focusRole = GamePlayerManager.Instance.MainPlayer.GetComponent<RoleMovementControl>();
        }

        if (focusRole == null)
        {
            if (OnRefreshPropChangeAction != null)
            {
                OnRefreshPropChangeAction(PropType.NONE, PropType.NONE);
            }
            return;
        }

        if (!freshPropList.Exists((PropType p) => { return p != PropType.NONE; }))
        {
            if (OnRefreshPropChangeAction != null)
            {
                OnRefreshPropChangeAction(PropType.NONE, PropType.NONE);
            }
            return;
        }

        // Slots below the bunker number count as the player's side, the rest as the far side, and
        // only the first occupied slot of each side is reported. For example, with 4 slots, 1 and
        // 3 occupied, and bunker number 2, the player gets slot 1 and the far side gets slot 3.
        int pos = (int)focusRole.CurrentBunkerNumber;
        PropType playerProp = PropType.NONE;
        PropType enemyProp = PropType.NONE;

        for (int i = 0; i < pos; i++)
        {
            if (freshPropList[i] != PropType.NONE)
            {
                playerProp = freshPropList[i];
                break;
            }
        }
        for (int i = pos; i < freshPropList.Count; i++)
        {
            if (freshPropList[i] != PropType.NONE)
            {
                enemyProp = freshPropList[i];
                break;
            }
        }

        if (OnRefreshPropChangeAction != null)
        {
            OnRefreshPropChangeAction(playerProp, enemyProp);
        }
    }

    /// <summary>
    /// 初始化游戏产生道具物体参数
    /// </summary>
    /// <param name="isactive">激活</param>
    /// <param name="stance">阵营</param>
    /// <param name="limitnumber">上限数量</param>
    /// <param name="refreshtimer">刷新计时</param>
    private void InitRefreshData(bool isactive, int stance, int limitnumber, int refreshtimer)
    {
        isActive = isactive;
        localStance = stance;
        propLimitNumber = limitnumber;
        // The int interval from config becomes the float timer threshold.
        RefreshPropTimer = refreshtimer;

        UpdateRefreshData();
    }

    private void UpdateRefreshData()
    {
        // Rebuilds the slot list as all NONE, sized by the position count for this stance.
        propPositionCount = MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.ThisGameRoleData.GetPropPositionCount(localStance);                             //刷新道具数量

        freshPropList.Clear();
        for (int i = 0; i < propPositionCount; i++)
        {
            freshPropList.Add(PropType.NONE);
        }

        // A limit of 3 with only 2 positions becomes 2.
        propLimitNumber = Mathf.Min(propLimitNumber, propPositionCount);     //取最小值

        RefreshPropPastTimer = 0f;
        // The first batch spawns after one full interval.
        isNeedFresh = true;
    }

    /// <summary>
    /// 通过道具类型和位置id创建道具实体物体
    /// </summary>
    /// <param name="type">道具类型</param>
    /// <param name="posid">位置id</param>
    /// <returns></returns>
    private GameObject CreatePropOnce(PropType type, int posid)
    {
        string propResourcesPath = string.Format(PROP_RESOURCES_PATH, (int)type);
        GameObject refrePropObj = Resources.Load(propResourcesPath) as GameObject;
        if (refrePropObj != null)
        {
            GameObject cPop = UnityEngine.Object.Instantiate(refrePropObj) as GameObject;
            // The instance is given its slot index along with the type.
            cPop.GetComponent<PropRefreshTrigger>().InitPropData(type, posid);

            // The world position comes from the stance and the slot index.
            Vector3 v = MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.ThisGameRoleData.GetPropRefreshPosition(localStance, posid);
            cPop.transform.position = v;
            cPop.transform.SetParent(refreshPropParent);
            return cPop;
        }
        return null;
    }

    /// <summary>
    /// 创建道具实体对象，算法不检测位置重复,用于特殊情况下的添加
    /// </summary>
    /// <param name="type">道具类型</param>
    /// <param name="pos">位置</param>
    /// <returns></returns>
    private GameObject CreatePropOnce(PropType type, Vector3 pos)
    {
        string propResourcesPath = string.Format(PROP_RESOURCES_PATH, (int)type);
        GameObject refrePropObj = Resources.Load(propResourcesPath) as GameObject;
        if (refrePropObj != null)
        {
            GameObject cPop = UnityEngine.Object.Instantiate(refrePropObj) as GameObject;
            cPop.GetComponent<PropRefreshTrigger>().InitPropData(type);
            cPop.transform.position = pos;
            cPop.transform.SetParent(refreshPropParent);
            return cPop;
        }
        return null;
    }

    /// <summary>
    /// 创建一随机道具实体对象
    /// </summary>
    /// <returns></returns>
    private GameObject CreateRandomPropOnce(out int proppos, out PropType type)
    {
        int getprop = GetRandomProp();
        // proppos is assigned here only to satisfy out rules. The role data call below picks the
        // position and overwrites it.
        proppos = 0; type = (PropType)getprop;

        Vector3 pos = MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.ThisGameRoleData.GetPropRefreshPosition(localStance, out proppos);

        string propResourcesPath = string.Format(PROP_RESOURCES_PATH, getprop);
        GameObject refrePropObj = Resources.Load(propResourcesPath) as GameObject;
        if (refrePropObj != null)
        {
            GameObject cPop = UnityEngine.Object.Instantiate(refrePropObj) as GameObject;
            cPop.GetComponent<PropRefreshTrigger>().InitPropData((PropType)getprop, proppos);
            cPop.transform.position = pos;
            cPop.transform.SetParent(refreshPropParent);
            return cPop;
        }
        return null;
    }

    private void ClearPropList()
    {
        // GetComponentsInChildren includes the parent itself, which is why the parent is skipped
        // before destroying.
        foreach (Transform child in refreshPropParent.GetComponentsInChildren<Transform>())
        {
            if (child != null && child != refreshPropParent)
            {
                UnityEngine.Object.Destroy(child.gameObject);
            }
        }

        if (OnRefreshPropChangeAction != null)
        {
            OnRefreshPropChangeAction(PropType.NONE, PropType.NONE);
        }
    }

    public void InitData()
    {
        gameMode = MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.CurrentGameMode;
        refreshPropParent = this.transform;
        // Must follow setting refreshPropParent, because ClearPropList walks its children.
        ClearPropList();

        Parameters para = Singleton<SimpleDataConfigBll>.Instance.GetGameModeFreshData((int)gameMode);
        // Without config for this mode, no handlers are registered and isActive stays false.
        if (para == null)
        {
            return;
        }
        switch(gameMode)
        {
            case MainGameMode.PVP:
                RegisterHandlerPvp();
                int stance = Singleton<PVPManager>.Instance.Stance;//判断红蓝方
                // Only stances 1 and 2 run the local spawn timer. Other values register the
                // handler but stay inactive.
                bool stanceIsActive = (stance <= 2) ? true : false;
                // PVP ignores isFresh and always uses the stance check.
                InitRefreshData(stanceIsActive, Singleton<PVPManager>.Instance.Stance, para.GetInt("Count"), para.GetInt("FreshTime"));
                break;
            case MainGameMode.GVE:
                RegisterHandlerGve();
                if (para.GetInt("isFresh") == 1)
                {
                    InitRefreshData(true, Singleton<GVEManagerBll>.Instance.Stance, para.GetInt("Count"), para.GetInt("FreshTime"));
                }
                else
                {
                    InitRefreshData(false, Singleton<GVEManagerBll>.Instance.Stance, para.GetInt("Count"), para.GetInt("FreshTime"));
                }
                break;
            // PVC and PVE always use stance 1 for positions.
            case MainGameMode.PVC:
                if (para.GetInt("isFresh") == 1)
                {
                    InitRefreshData(true, 1, para.GetInt("Count"), para.GetInt("FreshTime"));
                }
                else
                {
                    InitRefreshData(false, 1, para.GetInt("Count"), para.GetInt("FreshTime"));
                }
                break;
            case MainGameMode.PVE:
                if (para.GetInt("isFresh") == 1)
                {
                    InitRefreshData(true, 1, para.GetInt("Count"), para.GetInt("FreshTime"));
                }
                else
                {
                    InitRefreshData(false, 1, para.GetInt("Count"), para.GetInt("FreshTime"));
                }
                break;
        }
    }

    public void UpdateData()
    {
        ClearPropList();
        // Slots are rebuilt only when gameMode equals the enum's default value. Otherwise only the
        // spawned objects are removed.
        if (gameMode == default(MainGameMode))
        {
            UpdateRefreshData();
        }
    }

    /// <summary>
    /// 从道具刷新器中获取道具
    /// </summary>
    /// <param name="type"></param>
    /// <param name="pos"></param>
    public void RefreshProp_Get(PropType type, int pos)
    {
        switch (gameMode)
        {
            case MainGameMode.PVP:
                // Ignores a pickup unless a prop is outstanding, so a repeated pickup is not
                // granted twice. The (0, 0) message is what other clients' handler reads as a
                // pickup.
                if (!isNeedFresh)
                {
                    GamePropManager.Instance.AddPropOnce(type);

                    RefreshPropPastTimer = 0.0f;
                    isNeedFresh = true;

                    MonoSingleton<PVPMatchManager>.Instance.SendRefreshPropCommand(0, 0);//发送获取拿到了

                    if (OnRefreshPropChangeAction != null)
                    {
                        OnRefreshPropChangeAction(PropType.NONE, PropType.NONE);
                    }
                }
                break;
            case MainGameMode.GVE:
                // Nothing is granted yet. The grant waits for OnPropPickUpHandler to receive a
                // positive result.
                AskPickPropTypeGVE = type;
                MonoSingleton<GVEMatchManager>.Instance.SendPickUpPropCommand(pos);
                break;
            case MainGameMode.PVC:
            case MainGameMode.PVE:
                // Grants at once, frees the slot, re-enables the timer and republishes the split.
                GamePropManager.Instance.AddPropOnce(type);
                freshPropList[pos] = PropType.NONE; //这个刷新道具的播放为none
                isNeedFresh = true;
                UpdateRefreshPropAction();
                break;
        }
    }

    #region 协议处理 GVE游戏模式

    private void RegisterHandlerGve()
    {
        // Removing first keeps a repeated InitData from adding the same handler twice.
        UnregisterHandlerGve();

        MonoSingleton<GVEMatchManager>.Instance.AddCommandHandler(GVEConst.PROP_REFRESH_COMMAND, OnPropRefreshHandler);
        MonoSingleton<GVEMatchManager>.Instance.AddCommandHandler(GVEConst.PROP_PICKUP_ACTION, OnPropPickUpHandler);

        PropPositionGVEList.Clear();
    }

    private void UnregisterHandlerGve()
    {
        // The manager is touched only when it still exists.
        if (MonoSingleton<GVEMatchManager>.Exists)
        {
            MonoSingleton<GVEMatchManager>.Instance.RemoveCommandHandler(GVEConst.PROP_REFRESH_COMMAND, OnPropRefreshHandler);
            MonoSingleton<GVEMatchManager>.Instance.RemoveCommandHandler(GVEConst.PROP_PICKUP_ACTION, OnPropPickUpHandler);
        }
    }

    /// <summary>
    /// 处理刷新道具序列		
    /// </summary>
    /// <param name="parameter"></param>
    private void OnPropRefreshHandler(ISFSObject parameter)
    {
        if (parameter.ContainsKey(GVEConst.PROP_REFRESH_POSITION))
        {
            int[] ItemListInt = parameter.GetIntArray(GVEConst.PROP_REFRESH_POSITION);

            UpdateRefreshPropList(ItemListInt);
        }
    }

    /// <summary>
    /// 处理拾取道具事件
    /// </summary>
    /// <param name="parameter"></param>
    private void OnPropPickUpHandler(ISFSObject parameter)
    {
        if (parameter.ContainsKey(GVEConst.PROP_PICKUP_RESULT) &&
            parameter.ContainsKey(GVEConst.PROP_PICKUP_POSITION))
        {
            bool isPickUp = parameter.GetBool(GVEConst.PROP_PICKUP_RESULT);
            int propPosition = parameter.GetInt(GVEConst.PROP_PICKUP_POSITION);

            // A refused pickup grants nothing, and AskPickPropTypeGVE keeps its value.
            if (isPickUp)
            {
                GamePropManager.Instance.AddPropOnce(AskPickPropTypeGVE);
            }
        }
    }

    /// <summary>
    /// 更新道具序列
    /// </summary>
    /// <param name="props"></param>
    private void UpdateRefreshPropList(int[] props)
    {
        // Destroys the previous set first, and clearing also publishes, so this method publishes
        // twice: once empty and once with the new list.
        ClearRefreshPropList();

        if (PropPositionGVEList.Count == 0)
        {
            PropPositionGVEList = MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.ThisGameRoleData.RefreshPropPathDataDic[Singleton<GVEManagerBll>.Instance.Stance];
        }

        RefreshPropGVEList.Clear();
        for (int i = 0; i < PropPositionGVEList.Count; i++)
        {
            // Values above 0 are spawned at slot i. For [0, 2, 0] with 3 positions, one prop of
            // type 2 appears at slot 1. Entries past the position count are not spawned but still
            // copied below.
            if (i < props.Length && props[i] > 0)
            {
                PropType propType = (PropType)props[i];

                GameObject propRefreshObj = CreatePropOnce(propType, i);
                RefreshPropGVEList.Add(propRefreshObj);
            }
        }

        // Mirrors the server array so UpdateRefreshPropAction can split it by bunker number.
        freshPropList.Clear();
        for (int i = 0; i < props.Length; i++)
        {
            freshPropList.Add((PropType)props[i]);
        }

        UpdateRefreshPropAction();
    }

    /// <summary>
    /// 清除道具序列
    /// </summary>
    private void ClearRefreshPropList()
    {
        if (RefreshPropGVEList == null && RefreshPropGVEList.Count == 0)
        {
            return;
        }

        for (int i = 0; i < RefreshPropGVEList.Count; i++)
        {
            if (RefreshPropGVEList[i] != null)
            {
                UnityEngine.Object.Destroy(RefreshPropGVEList[i]);
            }
        }

        freshPropList.Clear();
        UpdateRefreshPropAction();
    }

    #endregion

    #region 协议处理 PVP游戏模式

    private void RegisterHandlerPvp()
    {
        UnregisterHandlerPvp();
        // Pickups and spawns from other players arrive through this single command.
        MonoSingleton<PVPMatchManager>.Instance.AddCommandHandler(PVPConst.PROP_REFRESH_ACTION, OnPropRefreshCommandHandler);
    }

    private void UnregisterHandlerPvp()
    {
        if (MonoSingleton<PVPMatchManager>.Exists)
        {
            MonoSingleton<PVPMatchManager>.Instance.RemoveCommandHandler(PVPConst.PROP_REFRESH_ACTION, OnPropRefreshCommandHandler);
        }
    }

    private void OnPropRefreshCommandHandler(ISFSObject parameter)
    {
        int ownerid = parameter.GetInt(PVPConst.PVP_OWNER_ID);
        int createdtype = parameter.GetInt(PVPConst.PROP_REFRESH_TYPE);
        bool isfriend = GamePlayerManager.Instance.CheckIsInOwnTeam(ownerid);

        // Messages from this player are skipped, since the sender already updated its own state. A
        // type of 0 means a pickup and any other value means a spawn at the given position.
        if (ownerid != Singleton<PlayerData>.Instance.BaseData.PlayerId)
        {
            if (createdtype == 0)
            {
                GetRefreshPropPvp(isfriend);
            }
            else
            {
                int propnum = parameter.GetInt(PVPConst.PROP_REFRESH_POSITION);
                CreateRefreshPropPvp(isfriend, createdtype, propnum, ownerid);
            }
        }
    }

    private void CreateRefreshPropPvp(bool friend, int type, int propnum, int createid)
    {
        // The position depends on the creator's id and prop number, not on localStance.
        Vector3 v = MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.ThisGameRoleData.GetPropRefreshPositionByPropNumber(createid, propnum);

        if (!friend)
        {
            enemyPropObj = CreatePropOnce((PropType)type, v);
            enemyPropObj.collider.enabled = false;
        }
        else
        {
            friendPropObj = CreatePropOnce((PropType)type, v);
            friendPropObj.collider.enabled = true;
            // A teammate's spawn counts as this team's outstanding prop, so the local timer stops
            // and the two sides do not both spawn.
            isNeedFresh = false;
            UpdateRefreshPropPvp(propnum, (PropType)type);
        }
    }

    /// <summary>
    /// 获取刷新道具 如果友方获取，那么屏蔽自己的道具信息
    /// </summary>
    public void GetRefreshPropPvp(bool isfriend)
    {
        if (!isfriend)
        {
            if (enemyPropObj != null)
            {
                UnityEngine.Object.Destroy(enemyPropObj);
            }
        }
        else
        {
            // A teammate's pickup restarts the local timer, but only if a prop was outstanding.
            if (!isNeedFresh)
            {
                RefreshPropPastTimer = 0.0f;
                isNeedFresh = true;

                if (OnRefreshPropChangeAction != null)
                {
                    OnRefreshPropChangeAction(PropType.NONE, PropType.NONE);
                }
            }

            if (friendPropObj != null)
            {
                UnityEngine.Object.Destroy(friendPropObj);
            }
        }
    }

    public void UpdateRefreshPropPvp(int proppos, PropType type)
    {
        if (focusRole == null)
        {
            focusRole = GamePlayerManager.Instance.MainPlayer.GetComponent<RoleMovementControl>();
        }
        int pos = (int)focusRole.CurrentBunkerNumber;
        PropType playerProp = PropType.NONE;
        PropType enemyProp = PropType.NONE;

        // Compares a single position with the bunker number. With bunker 3, position 1 is reported
        // on the player's side and position 5 on the far side.
        if (proppos < pos)
        {
            playerProp = type;
        }
        else if (proppos >= pos)
        {
            enemyProp = type;
        }

        if (OnRefreshPropChangeAction != null)
        {
            OnRefreshPropChangeAction(playerProp, enemyProp);
        }
    }

    private void UpdateRefreshPropPvp()
    {
        RefreshPropPastTimer += Time.deltaTime;

        if (RefreshPropPastTimer >= RefreshPropTimer)
        {
            //刷新道具
            RefreshPropPastTimer = 0;

            int proppos = 0;
            PropType type = PropType.NONE;
            // Spawns locally, stops the timer, then broadcasts the position and type. Receivers
            // show it pickable to teammates and unpickable to opponents.
            friendPropObj = CreateRandomPropOnce(out proppos, out type);
            isNeedFresh = false;
            MonoSingleton<PVPMatchManager>.Instance.SendRefreshPropCommand(proppos, (int)type);
            UpdateRefreshPropPvp(proppos, type);
        }
    }

    #endregion
}
