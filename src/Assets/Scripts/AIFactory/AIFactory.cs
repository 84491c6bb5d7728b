/*
 * Spawns, tracks and retires the enemy AIs of a level, and decides when their deaths end the game.
 * Play reads the level's wave list, counts the AIs that must die and spawns the unconditional
 * ones. Further spawns come from the death count (UpdateDeadCount) or the countdown
 * (IsBornAITime), and CreateAIByIC handles called AIs. Each spawn goes through CreateOneAI, which
 * instantiates a cached, component-equipped prefab and registers it in AllAliveAIDic. Deaths
 * arrive through the static AIFunction_Data.AIDead2 event or, in GVE mode, through network HP
 * updates routed into SetAIHp; both reach AIDead, which updates the counters and calls
 * CheckGameOver.
 */
using MelvaLio.Bll;
using MelvaLio.Commom;
using MelvaLio.InGame.Data;
using MelvaLio.Model;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Unity component reached through the static Instance, which Awake sets, so the last instance to
/// wake is the one returned.
/// </summary>
public class AIFactory : MonoBehaviour
{
    private static AIFactory instance;

    /// <summary>
    /// Wave entries for the current level, replaced in Play; every lookup by IC scans this list
    /// with Find.
    /// </summary>
    public List<AIWaveData> AIWaveDataList;

    //所有播出的AI
    public Dictionary<int, AIFunction_Data> AllAliveAIDic;
    //所有AIPrefab
    public Dictionary<int, GameObject> AllAIPrefabDic;
    //已经播出,但是死亡的
    public List<AIFunction_Data> TempAllLiveAIList;
    //判断哪一方先进的视野
    public Dictionary<int, int> GveTargetDic;

    /// <summary>
    /// Pending GVE resync data for AIs that were not spawned when it arrived; CreateOneAI consumes
    /// entries and sets the field back to null once it is empty.
    /// </summary>
    private Dictionary<int, AIFunction_Data.SynchronizeInfo> list_Info;

    /// <summary>
    /// Builds all collections up front so that lookups made before Play or InitAIPrefabData find
    /// empty collections instead of null ones.
    /// </summary>
    public AIFactory()
    {
        lastDamageDataDic = new Dictionary<int, DamageData>();
        AIWaveDataList = new List<AIWaveData>();
        AllAliveAIDic = new Dictionary<int, AIFunction_Data>();
        AllAIPrefabDic = new Dictionary<int, GameObject>();
        TempAllLiveAIList = new List<AIFunction_Data>();
        GveTargetDic = new Dictionary<int, int> { };

        //对所有AI的死亡吹力
        force = 0.5f;
        //所有需要召唤的AI
        AllNeedCallAI = new List<int>();

        isLastShoot = true;  //默认第一次可以击杀任务
    }


    public static AIFactory Instance
    {
        get { return instance; }
    }


    private GameObject mercenaryTarget;
    public GameObject MercenaryTarget
    {
        get { return GetMercenaryTarget(); }
        set { mercenaryTarget = value; }
    }
    /// <summary>
    /// Returns the cached target while it is active; otherwise it falls back to the first
    /// enumerated entry of AllAliveAIDic, but only when that AI is active and is not one of the
    /// four hostage types. The fallback is not cached, so every read repeats the check.
    /// </summary>
    private GameObject GetMercenaryTarget()
    {
        if (mercenaryTarget != null && mercenaryTarget.active)
        {
            return mercenaryTarget;
        }

        if (AllAliveAIDic.Count != 0) {
            if (AllAliveAIDic.First().Value != null) {
                if (AllAliveAIDic.First().Value.gameObject.active)
                {
                    if (AllAliveAIDic.First().Value.GetFunction.AIControl.TypeAI != AIControl.AIType.HostageFemale
                        && AllAliveAIDic.First().Value.GetFunction.AIControl.TypeAI != AIControl.AIType.HostageMale
                        && AllAliveAIDic.First().Value.GetFunction.AIControl.TypeAI != AIControl.AIType.ID49_HostageMale
                        && AllAliveAIDic.First().Value.GetFunction.AIControl.TypeAI != AIControl.AIType.ID50_HostageFemale)
                    {
                        return AllAliveAIDic.First().Value.gameObject;//ai 雇佣兵 第一个
                    }
                }
            } 
        }

        return null;
    }

  
    /// <summary>
    /// True when exactly one counted AI is left, e.g. AITotalCount 9 and AIDeadCount 8.
    /// </summary>
    public bool IsLastEnemy
    {
        get { return (AITotalCount - AIDeadCount) == 1 ? true : false; }
    }

    //是否是最后一击 并杀死最后敌人
    private bool isLastShoot;
    /// <summary>
    /// Reports at most once per factory: the first time a hit on the last remaining enemy deals
    /// damage of at least its current HP, the flag is cleared and true is returned. Later calls
    /// always return false.
    /// </summary>
    public bool IsLastShoot(int aiid, int damage)
    {
        if (isLastShoot)
        {
            if (IsLastEnemy)
            {
                if (AllAliveAIDic.ContainsKey(aiid))
                {
                    if (AllAliveAIDic[aiid].NowHP <= damage)
                    {
                        isLastShoot = false;
                        return true;
                    }
                }
            }
        }

        return false;
    }


    private GameObject lastAI;

    public GameObject LastAI
    {
        get { return lastAI; }
    }

    /// <summary>
    /// Raised with the spawn position each time CreateOneAI places a new AI.
    /// </summary>
    public delegate void AIEnterDis(Vector3 v);//一个newAI 出现时需要对场景中的so发送消息
    public AIEnterDis aiEnterDis;

    /// <summary>
    /// Number of wave entries that must die. Play computes it with hostage types 9, 10, 49 and 50
    /// left out.
    /// </summary>
    public int AITotalCount;

    //死亡总数
    public int AIDeadCount;

    #region 吹飞用
    //死亡吹力
    private float force;
    #endregion




    #region 如果在GVE 中第一个ai出现了所以先不死亡 只是删除名称 并 等待天启bomb来了之后死亡


    /// <summary>
    /// ICs of AIs with born type CALLED that have not been spawned yet. CheckGameOver subtracts
    /// them from the total, so AIs that are never called do not block success.
    /// </summary>
    public List<int> AllNeedCallAI;//所有需要呼叫的ai
    #endregion



    /// <summary>
    /// While set, UpdateDeadCount stops spawning AIs from the death count.
    /// </summary>
    public bool IsBomb;

    /// <summary>
    /// Latest network damage report per AI IC, written by OnAIBloodCommandHandler and read by
    /// SetAIHp to credit a kill.
    /// </summary>
    private Dictionary<int, DamageData> lastDamageDataDic;

    private void Awake()
    {
        instance = this;
    }

    // ---------------------------------------------------------------------
    void OnEnable()
    {
        // Subscribes to a static event, so the matching unsubscribe in OnDisable is needed to stop
        // a disabled factory from still receiving deaths.
        AIFunction_Data.AIDead2 += AIDead;
        // Network command handlers are registered only in GVE mode.
        if (InGameDataSingleton.Instance.GameDataMan.CurrentGameMode == MelvaLio.InGame.Data.MainGameMode.GVE)
        {
            InitializeData();
        }
    }

    // ---------------------------------------------------------------------
    void OnDisable()
    {
        AIFunction_Data.AIDead2 -= AIDead;
        // Removes the handlers before ClearData destroys the prefabs.
        if ((InGameDataSingleton.Instance.GameDataMan.CurrentGameMode == MainGameMode.GVE))
        {
            UnregisterPvpHandler();
        }
        ClearData();
    }


    /// <summary>
    /// 初始化关卡AI资源
    /// </summary>
    public void InitAIPrefabData(string levelID)
    {
        // Preloads prefabs for every AI type the level's resource list names. int.Parse throws on
        // a non-numeric entry.
        int id = int.Parse(levelID);
        LevelResourcesModel model = LevelResourcesBll.Instance.GetResourcesModelByLevelId(id);
        // Starts from an empty cache, so only this level's types are held. Duplicate types in the
        // list are loaded once.
        AllAIPrefabDic = new Dictionary<int, GameObject>();
        if (model != null)
        {
            for (int i = 0; i < model.AIList.Count; i++)
            {
                if (model.AIList[i] != null && model.AIList[i] != string.Empty)
                {
                    int aiid = int.Parse(model.AIList[i]);
                    if (!AllAIPrefabDic.ContainsKey(aiid))
                    {
                        GetAIPrefab(aiid);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void ClearData()
    {
        // Copies the keys first so the loop does not enumerate the dictionary it reads from.
        // DestroyImmediate with true also permits destroying asset objects.
        List<int> list = new List<int>(AllAIPrefabDic.Keys);
        foreach (int id in list)
        {
            DestroyImmediate(AllAIPrefabDic[id], true);
        }
        AllAliveAIDic.Clear();
        AllAIPrefabDic.Clear();
        TempAllLiveAIList.Clear();
        AIWaveDataList.Clear();
    }


    /// <summary>
    /// 创建ai 
    /// </summary>
    /// <param name="aiic">aiIC</param>
    private AIGetFunction CreateOneAI(int aiic)
    {
        // Three checks make this return null without spawning anything: the IC is not in the wave
        // list, an AI with that IC is already alive, or the path or path actions are empty. Each
        // failure writes a message to the debug text.
        AIWaveData data = AIWaveDataList.Find(d => d.IC == aiic);
        if (data == null)
        {
            MainGameTest.Instance.DebugText = string.Format("不存在IC={0}的AI数据", aiic);
            return null;
        }
        if (AllAliveAIDic.ContainsKey(aiic))
        {
            MainGameTest.Instance.DebugText = string.Format("重复创建AI IC={0}", aiic);
            return null;
        }
        if (data.PathPositionList.Count <= 0 || data.PathActionList.Count <= 0)
        {
            MainGameTest.Instance.DebugText = string.Format("AI的路径或者路径行为缺失 或者相互不匹配 IC={0}", aiic);
            return null;
        }

        // The prefab cache key is the AI type, not the IC, so all AIs of one type share one
        // prefab.
        GameObject aiPerfab = GetAIPrefab(data.Property.Type);
        GameObject newAi = Instantiate(aiPerfab) as GameObject;
        // The AI starts at the first point of its path.
        newAi.transform.position = data.PathPositionList[0];
        if (aiEnterDis != null)
        {
            aiEnterDis(newAi.transform.position);

        }
        // The GameObject is named with its IC.
        newAi.name = aiic.ToString();
        newAi.SetActive(true);
        AIControl aiControl = newAi.GetComponent<AIControl>();
        AIFunction_Data aiData = newAi.GetComponent<AIFunction_Data>();
        AIFunction_Attack aiAttack = newAi.GetComponent<AIFunction_Attack>();

        #region AI效果
        Animator Animator_Sample = newAi.GetComponentInChildren<Animator>();
        AIAnimationEven AIAnima_Sample = newAi.GetComponentInChildren<Animator>().gameObject.AddComponent<AIAnimationEven>();
        if (AIAnima_Sample == null)
        {
            AIAnima_Sample = newAi.GetComponentInChildren<Animator>().gameObject.AddComponent<AIAnimationEven>();
        }
        Animator_Sample.enabled = true;

        #endregion

        // These fill the weapon, hand, particle, gun and head references that the type's script
        // configuration names. They must run before aiControl.Init.
        InitAIAnimatorEvent(data.Property.Type, AIAnima_Sample);
        InitAI_Attack(data.Property.Type, aiAttack);
        InitAI_Data(data.Property.Type, aiData);

        aiControl.Init(data);

        // Registered only after all initialisation, so other code that reads AllAliveAIDic sees a
        // fully set up AI.
        AllAliveAIDic.Add(data.IC, aiData);

        if (AIAppearControl.Instance != null) AIAppearControl.Instance.CreateAIAction(aiData);

        //如果这个AI 属于需要召唤的 则在list中去掉
        if (AllNeedCallAI.Contains(aiic))
        {
            AllNeedCallAI.Remove(aiic);
        }

        // Only the first spawned AI becomes the cached mercenary target; later spawns leave it
        // unchanged.
        if (mercenaryTarget == null)
        {
            mercenaryTarget = newAi;
        }

        if (Teach.Instance)
        {
            Teach.Instance.BornAIID = data.IC;
        }


        // In GVE mode, a resync that arrived before this AI existed is applied now. The entry is
        // then removed, so it is applied only once.
        if ((InGameDataSingleton.Instance.GameDataMan.CurrentGameMode == MelvaLio.InGame.Data.MainGameMode.GVE) && (list_Info != null) && (list_Info.ContainsKey(data.IC)))
        {
            aiData.SynchronizeBehavior(list_Info[data.IC]);
            list_Info.Remove(data.IC);
            if (list_Info.Count == 0)
            {
                list_Info = null;
            }
        }

        return aiData.GetFunction;
    }



    /// <summary>
    /// AI死亡 1
    /// </summary>
    /// <param name="data">DamageData</param>
    /// <param name="id">AIIC</param>
    private void AIDead(DamageData data, int id)
    {
        // Ignores deaths whose IC is not in the current wave list.
        AIWaveData awd = AIWaveDataList.Find(d => d.IC == id);
        
        if (awd == null)
        {
            return;
        }

        if (PowerForMecha.Instance != null)  PowerForMecha.Instance.PowerKillAdd();

        if (Teach.Instance) Teach.Instance.DeadAIID = awd.IC;

        // Counts the death first; this may spawn AIs whose BornValue equals the new count.
        UpdateDeadCount();
        int aitype = awd.Property.Type;
      
        AIMonsterType monsterType = awd.Property.MonsterType;

        // AI死亡 2
        CheckGameOver(id, aitype, monsterType);
        // CheckGameOver runs before this removal so that SetLastAI can still find the dying AI. It
        // runs again afterwards because ClearAliveAI may count pending summons as dead and so
        // newly meet the success condition. The GameIsOver checks keep success or defeat from
        // being applied twice.
        ClearAliveAI(id);

        // AI死亡 3
        CheckGameOver(id, aitype, monsterType);
    }
    /// <summary>
    /// Spawns every wave entry whose BornValue equals the new death count. Example: after the third
    /// death, an entry with BornValue 3 is created. If that entry also has a non-zero BornTime, the
    /// time trigger is disabled by setting it to int.MaxValue.
    /// </summary>
    private void UpdateDeadCount()
    {
        AIDeadCount++;
        for (int i = 0; i < AIWaveDataList.Count; i++)
        {
            if (AIWaveDataList[i].BornValue == AIDeadCount && !IsBomb)
            {
                if (AIWaveDataList[i].BornTime != 0)
                {
                    AIWaveDataList[i].BornTime = int.MaxValue;
                }
                CreateOneAI(AIWaveDataList[i].IC);
            }
        }
    }
    /// <summary>
    /// Play界面的时间倒计时
    /// </summary>
    public void IsBornAITime(int time)
    {
        // Timer counterpart of UpdateDeadCount for CHOOSEAIDIE entries. A matching entry sets
        // BornValue to int.MaxValue so the death-count trigger cannot spawn it again. If BornValue
        // is already int.MaxValue, the method returns at once and the remaining entries are not
        // scanned in this call.
        for (int i = 0; i < AIWaveDataList.Count; i++)
        {
            if (AIWaveDataList[i].BornType == AIBornType.CHOOSEAIDIE && AIWaveDataList[i].BornTime == time)
            {
                if (AIWaveDataList[i].BornValue == int.MaxValue)
                {
                    return;
                }
                else
                {
                    AIWaveDataList[i].BornValue = int.MaxValue;
                }
                CreateOneAI(AIWaveDataList[i].IC);
            }
        }
    }

    /// <summary>
    /// Called AIs that this dying AI would summon (action result type 7) and that are still pending
    /// are dropped from AllNeedCallAI and counted as dead. Example: a boss that would call two AIs
    /// dies first, so the death count rises by two more.
    /// </summary>
    private void ClearAliveAI(int id)
    {
        AIWaveData aiData = AIWaveDataList.Find(d => d.IC == id);

        #region 修正天启召唤之后 杀死需要的AI 就不指定了
        if (aiData != null)
        {
            foreach (AIActionData ad in aiData.ActionDataList)
            {

                foreach (AIActionResult result in ad.ActionResultList)
                {
                    if (result.Type == 7 && AllNeedCallAI.Contains(result.ID))
                    {
                        AllNeedCallAI.Remove(result.ID);
                        UpdateDeadCount();
                    }
                }
            }
        }
        #endregion
        // Removing the AI here means AllAliveAIDic no longer holds it for anything that runs after
        // AIDead.
        if (AllAliveAIDic.ContainsKey(id)) AllAliveAIDic.Remove(id);
    }


    /// <summary>
    /// 检测天启来了 分bosst
    /// </summary>
    /// <param name="id">AIIC</param>
    /// <param name="aitype">AITYPE</param>
    /// <param name="monstertype">MonsterType</param>
    private void CheckGameOver(int id, int aitype, AIMonsterType monstertype)
    {


        ///杀掉人质 游戏结束
        if (aitype == 10 || aitype == 49 || aitype == 50) 
        {
            // Killing a hostage (type 10, 49 or 50) records it as the last AI and loses the game.
            SetLastAI(id);
            OnDefeat();
        }

        //杀死了boss
        if (monstertype == AIMonsterType.BOSS)
        {
            // A boss kill removes the boss HP bar and wins the game, unless the game is already
            // over.
            DeleteBossBlood();

            SetLastAI(id);    //天启来了AI不应该在这里死亡   他死亡的时候只能    在AppearAI中
            if (MainGameControl.Instance.GameIsOver == false)
            {
                OnSuccess();
            }
        }

        //可能同时杀了最后一个AI和boss 则avaiable 对象不会调用onsuccess 所以还执行
        //执行2次成功就会出现 在1赢得时候  自动装置星星数量不对
        if (AIDeadCount == AITotalCount - AllNeedCallAI.Count)
        {
            // Success when every counted AI is dead, not counting pending summons. Example: total
            // 9 with 2 pending summons needs 7 deaths.
            SetLastAI(id);    //天启来了AI不应该在这里死亡   他死亡的时候只能    在AppearAI中
            if (MainGameControl.Instance.GameIsOver == false)
            {
                OnSuccess();
            }
        }
    }

    private void DeleteBossBlood()
    {
        // Finds the boss HP bar by its full hierarchy path; if no such object exists, nothing
        // happens.
        GameObject BossBlood = GameObject.Find("2_InGame/Page_InGame/AIBossHPBox(Clone)");
        if (BossBlood == null)
        {
            return;
        }
        Destroy(BossBlood);
    }

    /// <summary>
    /// Stops the AI's scheduled DestorySelf so its GameObject stays as LastAI. This has effect only
    /// if the AI is still registered.
    /// </summary>
    private void SetLastAI(int id)
    {
        if (AllAliveAIDic.ContainsKey(id))
        {
            AllAliveAIDic[id].CancelInvoke("DestorySelf");
            lastAI = AllAliveAIDic[id].gameObject;
        }
    }

    private void OnSuccess()
    {
        if (Teach.Instance)
        {
            Teach.Instance.IsAllAIDead = true;
        }
        MainGameControl.Instance.SetGameOver_ByAIDead();
    }
    /// <summary>
    /// Only the first game-over applies; the defeat reason is recorded before SetGameOver(false).
    /// </summary>
    private void OnDefeat()
    {
        if (MainGameControl.Instance.GameIsOver)
        {
            return;
        }
        InGameDataSingleton.Instance.GameStatisticsManager.CommonStatisticsData.GameDefeatReason = DefeatReason.HOSTAGE_DEAD;
        MainGameControl.Instance.SetGameOver(false);
    }

    /// <summary>
    /// 执行
    /// </summary>
    public void Play()
    {
        // Clears the pending summons from any earlier run before the wave list is replaced.
        AllNeedCallAI.Clear();
        AIWaveDataList = InGameDataSingleton.Instance.GameDataMan.ThisGameAIData.ThisAIWaveDataList;
        AITotalCount = AIWaveDataList.Count;
        // 修复未选择人质导致的任务长时间不结束bug
        for (int i = 0; i < AIWaveDataList.Count; i++)
        {
            if (AIWaveDataList[i].Property.Type == 10 || AIWaveDataList[i].Property.Type == 9 || AIWaveDataList[i].Property.Type == 49 || AIWaveDataList[i].Property.Type == 50)
            {
                AITotalCount--;
            }
        }

        AIDeadCount = 0;

        // Unconditional AIs are created first. CALLED ICs are added afterwards, so none of them is
        // removed by CreateOneAI during this pass.
        AllAliveAIDic.Clear();
        //根据出发类型创建无条件AI
        for (int i = 0; i < AIWaveDataList.Count; i++)
        {
            if (AIWaveDataList[i].BornType == AIBornType.UNCONDITIONAL)
            {
                CreateOneAI(AIWaveDataList[i].IC);
            }
        }


        foreach (AIWaveData d in AIWaveDataList)
        {
            if (d.BornType == AIBornType.CALLED)
            {
                AllNeedCallAI.Add(d.IC);
            }
        }
    }

    /// <summary>
    /// Hides AIs rather than destroying them, both the live ones and those in TempAllLiveAIList;
    /// the implicit bool checks skip destroyed entries.
    /// </summary>
    public void Stop()
    {
        foreach (KeyValuePair<int, AIFunction_Data> pair in AllAliveAIDic)
        {
            pair.Value.gameObject.SetActive(false);
        }
        for (int i = 0; i < TempAllLiveAIList.Count; i++)
        {
            if (TempAllLiveAIList[i] && TempAllLiveAIList[i].gameObject)
            {
                TempAllLiveAIList[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Same start as Play, but it keeps the existing wave list, does not leave out hostages from
    /// the total and registers no called AIs.
    /// </summary>
    public void PlayTest()
    {
        AITotalCount = AIWaveDataList.Count;
        AIDeadCount = 0;

        AllAliveAIDic.Clear();
        foreach (AIWaveData d in AIWaveDataList)
        {
            if (d.BornType == AIBornType.UNCONDITIONAL)
            {
                CreateOneAI(d.IC);
            }
        }
    }


    /// <summary>
    /// 创建AI
    /// </summary>
    /// <param name="aiic" >AIIC</param>
    /// <returns>AIFunction_data</returns>
    public AIGetFunction CreateAIByIC(int aiic)
    {
        return CreateOneAI(aiic);
    }

    /// <summary>
    /// Returns 0 for an unknown IC.
    /// </summary>
    public int GetTypeByIC(int aiic)
    {

        AIWaveData data = AIWaveDataList.Find(d => d.IC == aiic);
        if (data == null)
        {
            return 0;
        }
        else
        {
            return data.Property.Type;
        }
    }
    /// <summary>
    /// Returns COMMON for an unknown IC.
    /// </summary>
    public AIMonsterType GetMonsterTypeByIC(int aiic)
    {

        AIWaveData data = AIWaveDataList.Find(d => d.IC == aiic);
        if (data == null)
        {
            return AIMonsterType.COMMON;
        }
        else
        {
            return data.Property.MonsterType;
        }
    }

    /// <summary>
    /// IC of the AI whose message box is shown; 0 means none.
    /// </summary>
    private int lastshowai;
    /// <summary>
    /// Shows the box of one AI at a time: hides the previous one if it is still alive, then shows
    /// the new one and remembers its IC even if that AI is not alive.
    /// </summary>
    public void SetAIMessageShowByIC(int aiic)
    {
        if (lastshowai != aiic)
        {
            if (AllAliveAIDic.ContainsKey(lastshowai))
            {
                AllAliveAIDic[lastshowai].GetComponent<AIGetFunction>().AI_Message.IsShowBox(false);
            }
            if (AllAliveAIDic.ContainsKey(aiic))
            {
                if (AllAliveAIDic[aiic] && AllAliveAIDic[aiic].GetComponent<AIGetFunction>())
                {
                    AllAliveAIDic[aiic].GetComponent<AIGetFunction>().AI_Message.IsShowBox(true);
                }
            }
            lastshowai = aiic;
        }
    }
    /// <summary>
    /// Applies a network HP value. HP only ever goes down: from 100 to 60, NowHP becomes 60 and a
    /// 40-point loss is shown on the AI and on the boss bar; a higher value changes nothing.
    /// </summary>
    public void SetAIHp(int id, int Hp)
    {
        if (AllAliveAIDic.ContainsKey(id))
        {
            AIFunction_Data aifunction = AllAliveAIDic[id];
            int temphp = aifunction.NowHP;
            if (temphp > Hp)
            {
                aifunction.NowHP = Hp;
                aifunction.getFunction.AI_Message.SetBoold(temphp - Hp);
                if (aifunction.aiboss)
                {
                    aifunction.aiboss.SetSliderHp(Hp);
                }
            }

            // Zero or negative HP kills the AI here, without a local hit.
            if (Hp <= 0)
            {
                // Credits the kill in statistics only when the last damage report came from the
                // local player. The report is given a screen position 1.7 units above the AI.
                if (lastDamageDataDic.ContainsKey(id))
                {
                    DamageData d = lastDamageDataDic[id];
                    if (GamePlayerManager.Instance.IsLocalPlayer(d.DamageFrom))
                    {
                        //没有伤害信息 因为那个表现错误 -
                        d.DamageScreenPosition = Camera.main.WorldToScreenPoint(AllAliveAIDic[id].transform.position + Vector3.up * 1.7f);
                        InGameDataSingleton.Instance.GameStatisticsManager.SetAIDead_InGVE(d, id);
                    }
                }
                // Runs the shared death path (counters, spawns, game over, removal from
                // AllAliveAIDic). The local aifunction reference is still used below.
                AIDead(new DamageData(), id);
                aifunction.getFunction.AIControl.IsDead = true;
                AIControl.AIType aitype = aifunction.getFunction.AIControl.TypeAI;

                // These types play a death animation instead of going ragdoll.
                if (aitype == AIControl.AIType.Ornithopter || aitype == AIControl.AIType.ForeignBoss ||
                    aitype == AIControl.AIType.FrontierGuard || aitype == AIControl.AIType.BigShield ||
                    aitype == AIControl.AIType.Ruinman ||
                    aitype == AIControl.AIType.CorpseDog ||
                    aitype == AIControl.AIType.ZBI || aitype == AIControl.AIType.Car ||
                    aitype == AIControl.AIType.ArmouredCar ||
                    aitype == AIControl.AIType.CorpseFat ||
                    aitype == AIControl.AIType.Target1 || aitype == AIControl.AIType.Target2 ||
                    aitype == AIControl.AIType.DoctorLaw ||
                    aitype == AIControl.AIType.BiochemicalHulk || aitype == AIControl.AIType.SnakeEye ||
                    aitype == AIControl.AIType.FrenzySnakeEye ||
                    aitype == AIControl.AIType.DancerKing || aitype == AIControl.AIType.Surname ||
                    aitype == AIControl.AIType.CrazySurname ||
                    aitype == AIControl.AIType.BlackGuner || aitype == AIControl.AIType.BuLeike ||
                    aitype == AIControl.AIType.HunterI ||
                    aitype == AIControl.AIType.HUcast ||
                    aitype == AIControl.AIType.Commander ||
                    aitype == AIControl.AIType.Helicopter)
                {
                    if (aifunction.getFunction.AIControl.GetAI == null || aifunction.getFunction.AIControl.GetAI.GetState() == null) return;//这里空指针

                    string astate = aifunction.getFunction.AIControl.GetAI.GetState().ToString();

                    // An AI that is already down, blown up, or playing "Telecontrol1" uses the
                    // down-death clip.
                    if (astate.Contains("Down") || astate.Equals("AIStateBlowUp") || aifunction.getFunction.AI_Animator.IsPlayState("Telecontrol1"))
                    {
                        aifunction.getFunction.AI_Animator.Play("DownDeath", 2);
                    }
                    else
                    {
                        aifunction.getFunction.AI_Animator.Play("Death", 2);
                    }
                }
                else
                {
                    // Other types become ragdolls: the animator is disabled, every rigidbody
                    // becomes non-kinematic, and a random push scaled by 25 × force (12.5 with the
                    // default 0.5) is applied.
                    DamageData ddata = new DamageData();
                    ddata.IsUse = true;
                    ddata.DamagePosition = new Vector3((float)(0.5 * UnityEngine.Random.Range(-1, 1)), (float)(1 * UnityEngine.Random.Range(0.5f, 1.75f)), (float)(0.5 * UnityEngine.Random.Range(-1, 1)));
                    ddata.DamageDistance = new Vector3((float)(0.3 * UnityEngine.Random.Range(-1, 1)), (float)(0.5f * UnityEngine.Random.Range(0.3f, 0.75f)), (float)(0.3 * UnityEngine.Random.Range(0.3f, 1)));

                    aifunction.getFunction.GetComponentInChildren<Animator>().enabled = false;
                    Rigidbody[] rigidBodies = aifunction.getFunction.GetComponentsInChildren<Rigidbody>();
                    foreach (Rigidbody rigidBody in rigidBodies)
                    {
                        rigidBody.isKinematic = false;
                    }
                    if (ddata.DamageTransform != null)
                    {
                        Rigidbody rigidb = ddata.DamageTransform.GetComponent<Rigidbody>();
                        if (rigidb != null)
                        {
                            rigidb.AddForce(ddata.DamageDistance * 25 * force, ForceMode.Impulse);
                        }
                    }
                    else
                    {
                        foreach (Rigidbody rigidBody in rigidBodies)
                        {
                            // Only the first rigidbody tagged "AI" receives the push.
                            if (rigidBody.CompareTag("AI"))
                            {
                                rigidBody.AddForce(ddata.DamageDistance * 25 * force, ForceMode.VelocityChange);
                                break;
                            }
                        }
                    }
                }
                // The AI destroys itself two seconds later, which leaves time for the death
                // animation or ragdoll fall.
                aifunction.getFunction.AI_Data.Invoke("DestorySelf", 2);
            }
        }
    }

    /// <summary>
    /// Records the target even for AIs that are not alive, then applies it at once to a live AI
    /// with that IC.
    /// </summary>
    public void SetAIAttackTarget(int aiid, int playerstance)
    {

        if (GveTargetDic.ContainsKey(aiid))
        {
            GveTargetDic[aiid] = playerstance;
        }
        else
        {
            GveTargetDic.Add(aiid, playerstance);
        }

        if (AllAliveAIDic.ContainsKey(aiid))
        {
            AIFunction_Data aifunction = AllAliveAIDic[aiid];
            aifunction.SetTarget(playerstance);
        }
    }

    /// <summary>
    /// Applies resync data to live AIs and pauses them until StopAllAiSynchronize resumes them.
    /// Entries for AIs that are neither alive nor in TempAllLiveAIList mark AIs not spawned yet; if
    /// there is any, the whole dictionary is kept for CreateOneAI to use.
    /// </summary>
    public void SynchronizeAllAIBehavior(Dictionary<int, AIFunction_Data.SynchronizeInfo> list_Info)
    {
        int possible_count = 0;
        foreach (int aiIC in list_Info.Keys)
        {
            if (AllAliveAIDic.ContainsKey(aiIC))
            {
                AIFunction_Data data = AllAliveAIDic[aiIC];
                AIFunction_Data.SynchronizeInfo info = list_Info[aiIC];
                data.SynchronizeBehavior(info);

                //在还原流程完成之前暂停ai逻辑
                data.GetFunction.AIControl.IsStopStaus = true;
            }
            else
            {
                //不存在的ai
                if (TempAllLiveAIList.Find(data => data.waveData.IC == aiIC) == null)
                {
                    possible_count++;
                }
            }
        }
        if (possible_count > 0)
        {
            this.list_Info = list_Info;
        }


    }

    /// <summary>
    /// Collects the current behaviour of every live AI, leaving out AIs that return null, keyed by
    /// IC.
    /// </summary>
    public Dictionary<int, AIFunction_Data.SynchronizeInfo> SendAllAiSynchronizeInfo()
    {
        Dictionary<int, AIFunction_Data.SynchronizeInfo> list_Info = new Dictionary<int, AIFunction_Data.SynchronizeInfo>();
        foreach (int aiIC in AllAliveAIDic.Keys)
        {
            if (AllAliveAIDic.ContainsKey(aiIC))
            {
                AIFunction_Data data = AllAliveAIDic[aiIC];
                AIFunction_Data.SynchronizeInfo info = data.SendSynchronizeBehavior();
                if (info != null)
                {
                    list_Info.Add(aiIC, info);
                }
            }
        }
        return list_Info;
    }

    /// <summary>
    /// Hides the remembered box and clears lastshowai only when that AI is still alive.
    /// </summary>
    public void SetAIMessageShowDeactive()
    {
        if (lastshowai != 0)
        {
            if (AllAliveAIDic.ContainsKey(lastshowai))
            {
                AllAliveAIDic[lastshowai].GetComponent<AIGetFunction>().AI_Message.IsShowBox(false);

                lastshowai = 0;
            }
        }
    }

    /// <summary>
    /// Ends the pause set by SynchronizeAllAIBehavior and returns each live AI to the "IdleStand"
    /// animation.
    /// </summary>
    public void StopAllAiSynchronize()
    {
        foreach (int aiIC in AllAliveAIDic.Keys)
        {
            if (AllAliveAIDic.ContainsKey(aiIC))
            {
                AIFunction_Data data = AllAliveAIDic[aiIC];
                data.GetFunction.AI_Animator.Play("IdleStand");
                data.GetFunction.AIControl.IsStopStaus = false;
            }
        }
    }

    #region Animation 播放效果Event 初始化
    /// <summary>
    /// Looks up the type's script configuration and finds each configured child path under the
    /// parent of the Animator's object. Paths that are not configured or not found leave the field
    /// unchanged; an unknown type changes nothing.
    /// </summary>
    public static void InitAIAnimatorEvent(int type, AIAnimationEven even)
    {
        AIScriptConfigModel model = MelvaLio.Base.Utils.Singleton<AIScriptConfigBll>.Instance.GetPathConfigByID(type);
        if (model == null)
        {
            return;
        }
        if (model.FirstWeapon != null)
        {
            Transform FirstWeapon_Sample = even.transform.parent.Find(model.FirstWeapon);
            if (FirstWeapon_Sample)
            {
                even.FirstWeapon = FirstWeapon_Sample.gameObject;
            }
        }
        if (model.SecondWeapon != null)
        {
            Transform SecondWeapon_Sample = even.transform.parent.Find(model.SecondWeapon);
            if (SecondWeapon_Sample)
            {
                even.SecondWeapon = SecondWeapon_Sample.gameObject;
            }
        }
        if (model.LHand != null)
        {
            Transform LHand_Sample = even.transform.parent.Find(model.LHand);
            if (LHand_Sample)
            {
                even.LeftHand = LHand_Sample.gameObject;
            }
        }
        if (model.RHand != null)
        {
            Transform RHand_Sample = even.transform.parent.Find(model.RHand);
            if (RHand_Sample)
            {
                even.RightHand = RHand_Sample.gameObject;
            }
        }
        if (model.Particle != null)
        {
            Transform Partic_Sample = even.transform.parent.Find(model.Particle);
            if (Partic_Sample)
            {
                even.Partic = Partic_Sample.gameObject;
            }
        }
    }
    #endregion

    #region AIFunction_Attack 初始化
    public static void InitAI_Attack(int type, AIFunction_Attack aiFunctionAttack)
    {
        AIScriptConfigModel model = MelvaLio.Base.Utils.Singleton<AIScriptConfigBll>.Instance.GetPathConfigByID(type);
        if (model.GunPos != null)
        {
            Transform gun = aiFunctionAttack.transform.Find(model.GunPos);
            if (gun)
            {
                aiFunctionAttack.GunPos = gun.gameObject;
            }
        }

        if (model.Sample_ParSpark != null)
        {
            GameObject sparklingEffects = Resources.Load(model.Sample_ParSpark) as GameObject;
            if (sparklingEffects)
            {
                aiFunctionAttack.Sample_ParSpark = sparklingEffects;
            }
        }

        // Shooting hits physics layers 10 through 14 (mask value 31744).
        aiFunctionAttack.ShootLay = 1 << 10 | 1 << 11 | 1 << 12 | 1 << 13 | 1 << 14;
    }
    #endregion


    #region AIFunction_Data 初始化
    /// <summary>
    /// Finds the configured head child by path and stores it, if found.
    /// </summary>
    public static void InitAI_Data(int type,AIFunction_Data aiFunctionData)
    {
        AIScriptConfigModel model = MelvaLio.Base.Utils.Singleton<AIScriptConfigBll>.Instance.GetPathConfigByID(type);
        if (model.ObjHead != null)
        {
            Transform head = aiFunctionData.transform.Find(model.ObjHead);
            if (head)
            {
                aiFunctionData.ObjHead = head.gameObject;
            }
        }
    }
    #endregion

    /// <summary>
    /// 获取AI预制类
    /// </summary>
    /// <param name="id">Type</param>
    /// <returns>AI预制</returns>
    private GameObject GetAIPrefab(int id)
    {
        // Loads the resource named "ID" plus the type (type 12 gives "ID12") and adds the AI
        // components to the loaded object. Instances therefore copy them, and the result is cached
        // for later spawns.
        if (!AllAIPrefabDic.ContainsKey(id))
        {
            string name = string.Format("ID{0}", id);
            AllAIPrefabDic.Add(id, new GameObject());
            AllAIPrefabDic[id] = GameResourcesSystem.Instance.CreateResourcesByName(name);
            // If loading fails, null is returned and the null stays cached under this type.
            if (AllAIPrefabDic[id] == null) return null;
            //controller分两个
            AllAIPrefabDic[id].AddComponent<AIControl>();
            //aialldata
            AllAIPrefabDic[id].AddComponent<AIFunction_Data>();
            //会使用Action
            AllAIPrefabDic[id].AddComponent<AIFunction_Aninator>();
            AllAIPrefabDic[id].AddComponent<AIFunction_Attack>();

            AllAIPrefabDic[id].AddComponent<AIFunction_Buff>();

            AllAIPrefabDic[id].AddComponent<AIFunction_Message>();

            AllAIPrefabDic[id].AddComponent<AIFunction_Move>();
            AllAIPrefabDic[id].AddComponent<AIFunction_SpecialMessage>();
            //getFunction
            AllAIPrefabDic[id].AddComponent<AIGetFunction>();
        }
        return AllAIPrefabDic[id];
    }

    #region GVE联机部分函数
    public void InitializeData()
    {
        // Removes the handlers first so that enabling the factory again does not register them
        // twice.
        UnregisterPvpHandler();
        GVEMatchManager.Instance.AddCommandHandler(GVEConst.AI_BLOOD_ACTION, OnAIBloodCommandHandler);
        GVEMatchManager.Instance.AddCommandHandler(GVEConst.UPDATE_COMMAND, OnUpdateCommandHandlerGve);
        GVEMatchManager.Instance.AddCommandHandler(GVEConst.GVE_SYNC_AI_DATA_ACTION, OnUpdateSynchronizeGve);

    }

    private void UnregisterPvpHandler()
    {
        // Calls the manager's Instance only when GVEMatchManager.Exists reports that it exists.
        if (GVEMatchManager.Exists)
        {
            GVEMatchManager.Instance.RemoveCommandHandler(GVEConst.AI_BLOOD_ACTION, OnAIBloodCommandHandler);
            GVEMatchManager.Instance.RemoveCommandHandler(GVEConst.UPDATE_COMMAND, OnUpdateCommandHandlerGve);
            GVEMatchManager.Instance.RemoveCommandHandler(GVEConst.GVE_SYNC_AI_DATA_ACTION, OnUpdateSynchronizeGve);

        }
    }
    /// <summary>
    /// Stores the newest damage report for a live AI, overwriting any earlier one. The attacker ID
    /// is stored in DamageFrom and later checked by SetAIHp.
    /// </summary>
    private void OnAIBloodCommandHandler(ISFSObject parameter)
    {
        int damage = parameter.GetInt(GVEConst.BLOOD_DAMAGE);//伤害  
        int damagealname = parameter.GetInt(GVEConst.BLOOD_DAMAGE_NAME);//伤害角色的名字
        int killalname = parameter.GetInt(GVEConst.BLOOD_KILL_NAME);
        DamageType type = (DamageType)parameter.GetInt(GVEConst.BLOOD_DAMAGE_TYPE);//伤害类型

        if (AllAliveAIDic.ContainsKey(damagealname))
        {
            DamageData d = new DamageData();
            d.Damage = damage;
            d.DamageFrom = killalname;
            d.DamageName = damagealname.ToString();
            d.Type = type;
            if (lastDamageDataDic.ContainsKey(damagealname))
            {
                lastDamageDataDic[damagealname] = d;
            }
            else
            {
                lastDamageDataDic.Add(damagealname, d);
            }
        }
    }  //AI受到伤害时 同步数据 用AI先进行扣血操作！

    /// <summary>
    /// Handles a batch of enemy updates. For each entry with an ID, a health value goes to SetAIHp
    /// and a target ID goes to SetAIAttackTarget.
    /// </summary>
    private void OnUpdateCommandHandlerGve(ISFSObject parameter)
    {
        //敌人

        if (parameter.ContainsKey(GVEConst.GVE_UPDATE_ENEMYDATA))
        {
            ISFSArray ai_array = parameter.GetSFSArray(GVEConst.GVE_UPDATE_ENEMYDATA);
            for (int i = 0; i < ai_array.Count; i++)
            {
                ISFSObject A = ai_array.GetSFSObject(i);
                if (A.ContainsKey(GVEConst.UPDATE_ID))
                {
                    int id = A.GetInt(GVEConst.UPDATE_ID);
                    bool isDead = false;
                    int hp = 0;
                    int type = 0;
                    int playerid = 0;
                    if (A.ContainsKey(GVEConst.UPDATE_HEALTH))
                    {
                        hp = A.GetInt(GVEConst.UPDATE_HEALTH);
                        isDead = (hp == 0) ? true : false;
                        Instance.SetAIHp(id, hp);
                    }

                    if (A.ContainsKey(GVEConst.UPDATE_ATTACKTARGET_TYPE))
                    {
                        type = A.GetInt(GVEConst.UPDATE_ATTACKTARGET_TYPE);
                    }

                    if (A.ContainsKey(GVEConst.UPDATE_ATTACKTARGET_ID))
                    {
                        playerid = A.GetInt(GVEConst.UPDATE_ATTACKTARGET_ID);
                        Instance.SetAIAttackTarget(id, playerid);
                    }

                    // An entry that carries only its ID is treated as a death and drives HP to 0.
                    if ((A.Size() == 1) && (A.ContainsKey(GVEConst.UPDATE_ID)))
                    {
                        Debug.Log("+++++++");
                        Instance.SetAIHp(id, 0);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Rebuilds the resync data of a reconnecting client, keyed by AIIC, and passes it to
    /// SynchronizeAllAIBehavior.
    /// </summary>
    private void OnUpdateSynchronizeGve(ISFSObject parameter)
    {
        int user = parameter.GetInt(GVEConst.GVE_USER);
        long fightID = parameter.GetLong(GVEConst.CLIENT_FIGHT_ID);
        long gve_time_now = parameter.GetLong(GVEConst.GVE_TIME_NOW);
        int gve_Owner_ID = parameter.GetInt(GVEConst.GVE_OWNER_ID);

        Debug.Log("掉线用户重连同步逻辑,同步逻辑来自玩家:" + gve_Owner_ID);

        ISFSArray gve_AI_datas = parameter.GetSFSArray(GVEConst.GVE_AI_DATA);

        try
        {
            Dictionary<int, AIFunction_Data.SynchronizeInfo> list_Info = new Dictionary<int, AIFunction_Data.SynchronizeInfo>();
            for (int i = 0; i < gve_AI_datas.Size(); i++)
            {
                var rundata = gve_AI_datas.GetSFSObject(i);
                AIFunction_Data.SynchronizeInfo info = new AIFunction_Data.SynchronizeInfo(rundata.GetInt("AIIC"), rundata.GetInt("nowPoint"), rundata.GetInt("nowPointActionNum"), rundata.GetInt("actionNum"), rundata.GetInt("state"), new Vector3(rundata.GetFloat("x"), rundata.GetFloat("y"), rundata.GetFloat("z")), rundata.GetInt("bulletNowNum"), rundata.GetInt("aiActionTypeNow"), rundata.GetInt("maxPointActionNum"), rundata.GetFloat("dtime"));
                // Dictionary.Add throws on a repeated AIIC; the catch below logs the message and
                // rethrows the exception.
                list_Info.Add(info.AIIC, info);
            }
            instance.SynchronizeAllAIBehavior(list_Info);
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
            throw;
        }
    }
    #endregion
}
