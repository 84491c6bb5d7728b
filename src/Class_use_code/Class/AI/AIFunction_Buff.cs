/*
 * Keeps the list of active buffs on one AI. CreateNewBuff builds a buff by type and adds it to the
 * list, and UpdateBuff ticks each buff and drops it once it reports IsOver. IsUpdate is raised
 * when a buff is created and cleared when the list empties, so a caller can tell whether ticking
 * is still needed. Update turns a raised IsBurning flag into a burning buff credited to the local
 * player, then lowers the flag so it fires once.
 */
using UnityEngine;
using System.Collections.Generic;
using MelvaLio.Model;
using MelvaLio.Commom;
using MelvaLio.InGame.Data;
using MelvaLio.Bll;

//AI控制的方法
public class AIFunction_Buff : MonoBehaviour
{

    
    private AIGetFunction function;
    private AIGetFunction getFunction {
        get {
            // The AIGetFunction component is looked up on first use and cached.
            if (function == null) {
                function = gameObject.GetComponent<AIGetFunction>();
            }
            return function;
        }
    }



    public bool IsStun = false;

    public bool IsInvincible = false;

    public bool IsBurning = false;

    public bool IsUpdate = false;

    BuffBase buff;


    public enum BuffType {
        None,
        Invincible,//无敌buff
        ChangeMoveSpeed,//减速buff
        Burning,
        Stun,


    }

    List<BuffBase> buffList = new List<BuffBase>();


    void Update ()
    {

        if (IsBurning) {
            // The burning buff is created with time 10 and value 2, and the local player's id is
            // passed as the source.
            CreateNewBuff(BuffType.Burning, 10,2, MelvaLio.Base.Utils.Singleton<PlayerData>.Instance.BaseData.PlayerId);
            IsBurning = false;
        }

    }


    public void UpdateBuff() {

        //监听buffList中的buff
        for (int i = 0; i < buffList.Count; i++) {

            buffList[i].UpdateListening();
            //当buff计时结束时就把他从buffList中清除
            if (buffList[i].IsOver) {
                // Removing an entry shifts the later ones down by one, so i is stepped back to
                // check the entry that moved into this slot.
                buffList.Remove(buffList[i]);
                i--;
            }

        }

        if (buffList.Count == 0) {
            IsUpdate = false;
        }


    }







    public BuffState CreateNewBuff(BuffType type, float time,float value = 0,int playerId = 0) {
        AIWaveData datafunction = getFunction.AI_Data.waveData;
        IsUpdate = true;
        // buff is cleared first, so a type with no case (such as None) adds nothing and returns
        // null. The null is also what each constructor gets as its buff argument.
        buff = null;
        switch (type) {
            default:
                break;
            case BuffType.Invincible:
                buff = new InvincibleBuff(time, value, buff, getFunction, datafunction);
                break;
            case BuffType.ChangeMoveSpeed:
                buff = new ChangeMoveSpeedBuff(time, value, buff, getFunction, datafunction);
                break;
            case BuffType.Burning:
                buff = new BurningBuff(time,value,playerId, buff, getFunction, datafunction);
                break;
            case BuffType.Stun:
                buff = new StunBuff(time, value, buff, getFunction, datafunction);
                break;
        }

        if (buff != null) {
            buffList.Add(buff);
            return buff;
        }
        return null;

       
    }
}
