/*
 * Acts as the central lookup for one enemy's components. InitData fetches the sibling AI
 * components, the AIAnimationEven in its children and the buff component, and spawns a message box
 * prefab as a child. Other scripts reach every part of the AI through the read-only properties
 * here. InitData must therefore run before any property is read; until then each property returns
 * null.
 */
using UnityEngine;

public class AIGetFunction : MonoBehaviour {
    private AIFunction_Aninator animator;
    private AIFunction_Move move;
    private AIFunction_Attack attack;
    private AIFunction_Data data;
    private AIMessage_Box message;//怪物信息面板
    private AIFunction_SpecialMessage specialMessage;
    private AIControl control;
    private AIAnimationEven animationEven;
    private AIFunction_Buff buff;

    public AIFunction_Aninator AI_Animator {
        get {
            return animator;
        }
    }
    public AIFunction_Move AI_Move {
        get {
            return move;
        }
    }
    public AIFunction_Attack AI_Attack {
        get {
            return attack;
        }
    }
    public AIFunction_Data AI_Data {
        get {
            return data;
        }
    }
    public AIMessage_Box AI_Message {
        get {
            return message;
        }
    }
    public AIFunction_SpecialMessage AI_SpecialMessage {
        get {
            return specialMessage;
        }
    }
    public AIControl AIControl {
        get {
            return control;
        }
    }
    public AIAnimationEven AI_AnimationEven {
        get { return animationEven; }
    }
    public AIFunction_Buff AI_Buff
    {
        get { return buff; }
    }

    //初始化
    public void InitData() {
        animator = this.GetComponent<AIFunction_Aninator>();
        move = this.GetComponent<AIFunction_Move>();
        attack = this.GetComponent<AIFunction_Attack>();
        data = this.GetComponent<AIFunction_Data>();
        control = this.GetComponent<AIControl>();
        specialMessage = this.GetComponent<AIFunction_SpecialMessage>();
        // Loads Prefabs/Enemy/AIMessageBox from Resources and places it 2.2 units above the AI's
        // origin. Each InitData call creates a new box.
        GameObject message_box = Instantiate(Resources.Load("Prefabs/Enemy/AIMessageBox")) as GameObject;
        message_box.transform.parent = this.transform;
        message_box.transform.localPosition = new Vector3(0,2.2f,0);
        message = message_box.GetComponent<AIMessage_Box>();
        animationEven = GetComponentInChildren<AIAnimationEven>();
        buff = GetComponent<AIFunction_Buff>();
    }


}
