/*
 * Stores a mercenary's health and its floating message box. Init takes the maximum HP from the
 * employee's level properties, starts at full health, and creates the box 2.2 units above the
 * model as a child.
 */
using UnityEngine;
using MelvaLio.Model;
using MelvaLio.Bll;

public class MercenaryData : MonoBehaviour {
    [System.Serializable]
    public class MercenaryProperty
    {
        public int MercenartId;
        public float HP;
        public float Defense;
        public float Criticle;
        public float Reload;
        public float Precision;
        public float Dodge;
        public float AttackRate;
    }
    /// <summary>
    /// Stays at 100 until Init replaces it.
    /// </summary>
    private int maxHp=100;
    private int nowHp;
    private PlayerEmployeeModel MercenaryModel;

    private AIMessage_Box message;
    void Start()
    {
    }
    public int NowHp
    {
        // The setter does no clamping. Healing callers clamp to MaxHp, and damage can push the
        // value below zero.
        set { nowHp = value; }
        get { return nowHp;}
    }
    public int MaxHp
    {
        get { return maxHp; }
    }
    public PlayerEmployeeModel mercenaryModel
    {
        get { return MercenaryModel; }
    }
    public AIMessage_Box Message
    {
        get { return message; }
    }
    /// <summary>
    /// 雇佣兵模型的血量计算方式
    /// </summary>
    public void Init(PlayerEmployeeModel item)
    {
        MercenaryModel = item;
        // The cast truncates, so a level value of 150.7 gives 150 HP.
        maxHp = (int)item.EmployeeLevelPropValDic["hp"];
        nowHp = maxHp;
        GameObject box = Instantiate(Resources.Load("Prefabs/Mercenary/MercenaryMessageBox")) as GameObject;  //实例化一个预制体
        box.transform.SetParent(transform);//父物体设置为模型
        box.transform.localPosition = new Vector3(0, 2.2f, 0);//Pos 设置为(0,2.2f,0)
        message= box.GetComponent<AIMessage_Box>();

    }
}
