/*
 * Keeps a table of AI statuses, each with a priority and a method name, and a set of active
 * statuses grouped by priority, which Run hands to AIStateMachine.ProcessHandler from low to high
 * priority. Init must fill statusDataDic before AddMethod or RemoveMethod is called, because both
 * index it directly and throw KeyNotFoundException for a status that was never registered.
 * UpdateStatus switches statuses on or off from the AIPlayer's loading state and its medic and
 * evade checks.
 */
using System.Collections.Generic;
using UnityEngine;
using MelvaLio.Model;

public class AIStatusUpdate : MonoBehaviour {

    AIPlayer test;

    // AI状态的数据字典
    Dictionary<AIStatusEnum, AIStatusModel> statusDataDic = new Dictionary<AIStatusEnum, AIStatusModel>();

    // AI状态的存储字典：int->优先级；string->对应状态的method方法名
    Dictionary<int, Dictionary<AIStatusEnum, string>> aiStatusRun_1 = new Dictionary<int, Dictionary<AIStatusEnum, string>>();
    Dictionary<int, Dictionary<AIStatusEnum, string>> aiStatusRun_2;

    /// <summary>
    /// Dictionary.Add throws ArgumentException on a duplicate key, so this registration can succeed
    /// only once per instance.
    /// </summary>
    private void Init() {
        // Dont Edit
        statusDataDic.Add(AIStatusEnum.None, new AIStatusModel(AIStatusEnum.None, 0, "None"));

        // Edit
        statusDataDic.Add(AIStatusEnum.Attack, new AIStatusModel(AIStatusEnum.Attack, 1, "Attack"));
        statusDataDic.Add(AIStatusEnum.WaitEvade, new AIStatusModel(AIStatusEnum.WaitEvade, 1, "WaitEvade"));
        statusDataDic.Add(AIStatusEnum.UseGrende, new AIStatusModel(AIStatusEnum.UseGrende, 3, "UseGrende"));
        if (!statusDataDic.ContainsKey(AIStatusEnum.UseGrende)) statusDataDic.Add(AIStatusEnum.UseGrende, new AIStatusModel(AIStatusEnum.UseGrende, 3, "UseRocket"));
        statusDataDic.Add(AIStatusEnum.ExEvade, new AIStatusModel(AIStatusEnum.ExEvade, 5, "ExEvade"));
        statusDataDic.Add(AIStatusEnum.UseMedic, new AIStatusModel(AIStatusEnum.UseMedic, 6, "UseMedic"));

    }

    // Update is called once per frame
    void Update() {
        
    }

    private void Run() {
        // Only priorities 0 to 8 are dispatched, so a status registered with a priority of 9 or
        // more is stored but never run. Statuses that share a priority, such as Attack and
        // WaitEvade at 1, run in dictionary enumeration order, which Dictionary does not
        // guarantee.
        for (int i = 0; i < 9; i++) {
            if (!aiStatusRun_1.ContainsKey(i) || aiStatusRun_1[i].Count == 0) {
                continue;
            }
            foreach (string method in aiStatusRun_1[i].Values) {
                AIStateMachine.ProcessHandler(method);
            }
        }
    }

    /// <summary>
    /// 初始化AI状态
    /// </summary>
    private void InitStatus() {
        AddMethod(AIStatusEnum.ExEvade);
    }

    /// <summary>
    /// 更新AI状态-外部类操作
    /// </summary>
    private void UpdateStatus() {
        // 更新攻击方式->遍历技能，得出合适的状态
        if (test.roleAttackControl.IsLoading) {
            RemoveMethod(AIStatusEnum.Attack);
        } else {
            AddMethod(AIStatusEnum.Attack);
        }
        if(test.roleAttackControl.IsLoading) {
            AddMethod(AIStatusEnum.WaitEvade);
        } else {
            RemoveMethod(AIStatusEnum.WaitEvade);
        }

        if (test.CheckUseMedic()) {
            AddMethod(AIStatusEnum.UseMedic);
        } else {
            RemoveMethod(AIStatusEnum.UseMedic);
        }

        // 逃跑状态
        if(test.CheckExEvade()) {
            AddMethod(AIStatusEnum.ExEvade);
        } else {
            RemoveMethod(AIStatusEnum.ExEvade);
        }

    }

    /// <summary>
    /// 增加某个状态的水method
    /// </summary>
    /// <param name="status"></param>
    private void AddMethod(AIStatusEnum status) {
        // For example, AddMethod(UseMedic) reads priority 6, creates bucket 6 if it is missing,
        // then sets [UseMedic] = "UseMedic". The indexer assignment makes a repeated add overwrite
        // rather than throw.
        int ch = statusDataDic[status].priority;
        if (!aiStatusRun_1.ContainsKey(ch)) {
            aiStatusRun_1.Add(ch, new Dictionary<AIStatusEnum, string>());
        }
        aiStatusRun_1[ch][status] = statusDataDic[status].methodName;
    }

    /// <summary>
    /// 去掉某个状态的水method
    /// </summary>
    /// <param name="status"></param>
    private void RemoveMethod(AIStatusEnum status) {
        // Removing a status that is not active does nothing, and the bucket itself is kept.
        int ch = statusDataDic[status].priority;
        if (aiStatusRun_1.ContainsKey(ch) && aiStatusRun_1[ch].ContainsKey(status)) {
            aiStatusRun_1[ch].Remove(status);
        }
    }

}
