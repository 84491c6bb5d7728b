/*
 * Manages the carrier's rocket skill: four uses, a cooldown after each use, and a spawn of
 * SkillObject at SkillTarget sent toward the point under the screen centre. Use and refill counts
 * are reported through OnSkillUseCountChangeAction. InitializeData sets the counts and caches the
 * game mode.
 */
using UnityEngine;

public class CarrierSkillControl : MonoBehaviour
{
    public Transform SkillTarget;
    public GameObject SkillObject;
    public LayerMask SkillLayer;

    private int currentSkillUseCount;
    private int maxSkillUseCount;

    public System.Action<int, int> OnSkillUseCountChangeAction;

    private bool isInCD;
    private float CDTimer;

    private MelvaLio.InGame.Data.MainGameMode currentMainGameMode;

    public bool IsNeedLoading
    {
        get
        {
            return currentSkillUseCount <= 0;
        }
    }

    public void InitializeData()
    {
        currentSkillUseCount = 4;
        maxSkillUseCount = 4;

        if (OnSkillUseCountChangeAction != null)
        {
            OnSkillUseCountChangeAction(currentSkillUseCount, maxSkillUseCount);
        }

        currentMainGameMode = MelvaLio.Commom.MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.CurrentGameMode;
    }

    public bool SetSkillOnce()
    {
        // Returns false without side effects when no uses remain or the cooldown is running.
        if (currentSkillUseCount <= 0 || isInCD)
        {
            return false;
        }

        UseSkill_Rocket();

        currentSkillUseCount--;

        if (OnSkillUseCountChangeAction != null)
        {
            OnSkillUseCountChangeAction(currentSkillUseCount, maxSkillUseCount);
        }

        isInCD = true;
        // Invoke calls the method by name, so renaming UpdateCDOver stops the cooldown from
        // ending. CDTimer keeps its default 0 in this class, so the cooldown lasts only until
        // Unity runs the invoked call.
        Invoke("UpdateCDOver", CDTimer);
        return true;
    }

    public void UpdateCDOver()
    {
        isInCD = false;
    }

    public void Prop_AddSkillNumber(float number)
    {
        currentSkillUseCount += (int)number;
        // Refills are capped: 3 plus 4 gives 4.
        currentSkillUseCount = Mathf.Min(currentSkillUseCount, maxSkillUseCount);
        if (OnSkillUseCountChangeAction != null)
        {
            OnSkillUseCountChangeAction(currentSkillUseCount, maxSkillUseCount);
        }
        // In CARRIER mode, a count at or below zero resets to 4 after the callback has run, so
        // listeners see the old value. For example, 2 plus -5 reports -3, then the count becomes 4
        // with no callback.
        if (currentSkillUseCount <= 0 && currentMainGameMode == MelvaLio.InGame.Data.MainGameMode.CARRIER)
        {
            currentSkillUseCount = 4;
        }
    }

    private void UseSkill_Rocket()
    {
        if (SkillObject)
        {
            Vector3 endPos = Update_SkillRay_Pos();
            GameObject skillObj = Instantiate(SkillObject, SkillTarget.position, SkillTarget.rotation) as GameObject;
            // Throw uses SendMessage's default option, which expects a receiver on the spawned
            // object; CreateTarget may be absent.
            skillObj.SendMessage("Throw", endPos);
            skillObj.SendMessage("CreateTarget", endPos, SendMessageOptions.DontRequireReceiver);
        }
    }

    private Vector3 Update_SkillRay_Pos()
    {
        Vector3 tempPos = Vector3.zero;
        RaycastHit hit = new RaycastHit();
        Vector3 centreOfScreen2 = new Vector3(Screen.width / 2.0f, Screen.height / 2.0f, 0);
        Ray ray = Camera.main.ScreenPointToRay(centreOfScreen2);
        // Looks up to 200 units on SkillLayer; on a miss, the target is the point 50 units along
        // the centre ray.
        Physics.Raycast(ray, out hit, 200, SkillLayer);
        if (hit.transform != null)
        {
            tempPos = hit.point;
        }
        else
        {
            tempPos = Camera.main.ScreenPointToRay(centreOfScreen2).GetPoint(50);
        }

        return tempPos;
    }
}
