/*
 * Acts as the root component of a mercenary. InitMercenary loads its data, picks the Mercenary
 * subclass from the serialized type, and then initializes the sibling components in a fixed order.
 * Update advances the behavior cycle and then the current state. It skips all of this while the
 * game is paused, the mercenary is dead, initialization has not finished, or the mercenary has
 * been set idle.
 */
using MelvaLio.Bll;
using UnityEngine;
using MelvaLio.Commom;
using MelvaLio.Model;

public class MercenaryControl : MonoBehaviour {
    public enum MercenaryType
    {
        lilis ,
        Irene,
        Shanmao,
        Langya
    }
    [SerializeField]
    private MercenaryType typeMercenary;
    private Mercenary mercenary;
    private MercenaryData mercenaryData;
    private MercenaryFunction mercenaryFunction;
    
    /// <summary>
    /// Keeps Update from running before InitMercenary has wired all the components.
    /// </summary>
    private bool isInitOver;

    
    private bool isDead;
    /// <summary>
    /// Only SetMercenaryIdle sets this, and nothing in this class clears it, so once set the
    /// mercenary stops acting.
    /// </summary>
    private bool IsIdle;
    private MercenaryBehavior mercenaryBehavior;
    private MercenaryFire mercenaryFire;

    
    public Mercenary GetMercenary { get{ return mercenary; } }
    public MercenaryData GetMercenaryData { get { return mercenaryData; } }
    public MercenaryFunction GetMercenaryFunction { get{ return mercenaryFunction; } }
    public bool Isdead { get{ return isDead; } set { isDead = value; } }
    public MercenaryBehavior GetMercenaryBehavior { get { return mercenaryBehavior; } }
    public MercenaryFire GetMercenaryFire { get { return mercenaryFire; } }
	
    void Update()
    {
        // When no game-data singleton exists, the pause check is skipped and updates continue.
        if (MonoSingleton<InGameDataSingleton>.Instance != null && MonoSingleton<InGameDataSingleton>.Instance.IsGamePause)
        {
            return;
        }

        if (isDead)
        {
            return;
        }

       if(!isInitOver)
       {
            return;
       }
        if (IsIdle)
        {
            return;
        }
        // The behavior runs first, so a state it starts this frame already enters its InitBehavior
        // step in the same frame.
        mercenaryBehavior.UpdateMercenaryBehavior();
        mercenary.UpdateState();
    }
    /// <summary>
    /// 初始化雇佣兵。
    /// </summary>
    public void InitMercenary(PlayerEmployeeModel item) {
	    mercenaryData = GetComponent<MercenaryData>();
        // Init creates the message box, so it has to run before Message is used on the next line.
        mercenaryData.Init(item);
        mercenaryData.Message.InitData(item);
	    // There is no default case, so a type outside these four leaves the mercenary null.
	    switch (typeMercenary ) {
	        case MercenaryType.lilis:
		        mercenary = new MercenaryLilis(this);
		        break;
	        case MercenaryType.Irene:
		        mercenary = new MercenaryIrene(this);
		        break;
	        case MercenaryType.Shanmao:
		        mercenary = new MercenaryShanmao(this);
		        break;
	        case MercenaryType.Langya:
		        mercenary = new MercenaryHungryWolf(this);
		        break;
	    }
	    mercenaryFunction = GetComponent<MercenaryFunction >();
	    mercenaryBehavior = GetComponent<MercenaryBehavior>();
	    mercenaryFire = GetComponent<MercenaryFire>();
        // The Mercenary must already exist here, because MercenaryBehavior.Init immediately sets
        // its idle state.
        mercenaryFunction.Init();
	    mercenaryBehavior.Init ();
	    mercenaryFire.Init(item);
        isInitOver = true;
    }

    public void SetMercenaryIdle()  
    {
        IsIdle = true;
        // Only a living mercenary plays Idle and drops its skill.
        if(!isDead&& IsIdle)
        {
            mercenaryFunction.PlayAnimation("Idle");
            GetMercenary.MercenarySkill.LoseSkill();
        }
    }
}
