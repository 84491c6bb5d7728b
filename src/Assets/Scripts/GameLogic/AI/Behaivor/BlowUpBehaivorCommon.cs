/// <summary>
/// Drives a blow-up action as a four-step state machine advanced by repeated BlowUp calls, and
/// nothing happens until StateStart moves it to InitBehavior. That init step runs once: it switches
/// to UpdateBehavior first, then hooks CloseWringMusic as the AI's death callback so the looping
/// clip it starts is stopped if the AI dies mid-action. It also calls BlowUping(21), reports 21 and
/// the AI's transform to EnemyTimeWarmmingControl, and shows SecondWeapon when one exists. It then
/// waits for AI_Attack.isBlowOver and, once that is set, marks IsBehaviorOver on every later call.
/// </summary>
public class BlowUpBehaivorCommon : BlowUpBehaivor
{
    private BlowUpState state;
    private AIGetFunction getFunction;
    private UnityEngine.AudioSource soure;
    public BlowUpBehaivorCommon(AIGetFunction function, AI ai)
    {
        getFunction = function;
        state = BlowUpState.WaitBehavior;
    }

    public void BlowUp()
    {
        switch (state)
        {
            case BlowUpState.WaitBehavior:

                break;
            case BlowUpState.InitBehavior:
                state = BlowUpState.UpdateBehavior;
                getFunction.AIControl.deadCallBack = CloseWringMusic;
                getFunction.AI_Attack.BlowUping(21);
                EnemyTimeWarmmingControl.Instance.HappenTimeAndPosition(21, getFunction.transform, getFunction.AI_Data.waveData.IC);
                soure = MusicManager.Instance.PlayAudioOrStop("28_1", true);
                UnityEngine.GameObject obj = getFunction.GetComponentInChildren<AIAnimationEven>().SecondWeapon;
                if (obj)
                {
                    obj.SetActive(true);
                }
                break;
            case BlowUpState.UpdateBehavior:
                if (getFunction.AI_Attack.isBlowOver)
                {
                    state = BlowUpState.OverBehavior;
                }

                break;
            case BlowUpState.OverBehavior:
                getFunction.AI_Data.IsBehaviorOver = true;
                break;
        }
    }

    void CloseWringMusic()
    {
        if (soure != null)
        {
            MusicManager.Instance.PlayAudioOrStop("28_1",false,soure);
        }
    }

    public enum BlowUpState
    {
        WaitBehavior,
        InitBehavior,
        UpdateBehavior,
        OverBehavior
    }

    public void StateStart()
    {
        state = BlowUpState.InitBehavior;
    }
}
