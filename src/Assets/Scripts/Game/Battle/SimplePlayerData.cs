/*
 * Value-type bundle of one player's display and combat info. IsLocal also reads true for AI
 * entries because its getter ORs in isAI, while its setter changes only the local flag.
 */
using MelvaLio.Base.Utils;
using MelvaLio.InGame.Data;
using MelvaLio.Commom;
using UnityEngine;

/// <summary>
/// 玩家中的简易信息
/// </summary>
public struct SimplePlayerData
{
    private bool isLocal;   // 是否主角
    private bool isAI;
    public bool IsAI
    {
        get { return isAI; }
        set { isAI = value; }
    }
    public bool IsLocal
    {
        get { return isLocal || isAI; }
        set { isLocal = value; }
    }
    public int PlayerID;
    public int Stance;
    public string NickName;
    public int SkinId;
    public int GradeNumber;
    public int Level;
    public int Blood;
    public int Defend;
    public float Skill;
    public GameObject Object;
}
