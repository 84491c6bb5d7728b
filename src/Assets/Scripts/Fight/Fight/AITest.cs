/*
 * Moves a test AI object along the points of an AIWaveData path and tracks its health. InitAIData
 * places it at the first point, clones the scene object named Sample_AIInfo as its label and tints
 * it a random colour. After that, Update feeds position, health and action name to the label each
 * frame and advances any movement. Each hop between points lasts three seconds and ends by calling
 * CheckAction; ChangeStatus sets the action label and starts the next hop, either at once or after
 * three seconds. SetAIHurt destroys the object and raises AIDead with the wave ID when health
 * reaches zero.
 */
using UnityEngine;

public class AITest : MonoBehaviour
{
    public delegate void AIDeadHander(int aiid);

    /// <summary>
    /// AIDead is invoked without a null check in SetAIDead, so a handler must be subscribed before
    /// any AI dies.
    /// </summary>
    public static event AIDeadHander AIDead;

    AIWaveData thisData;

    float blood;
    float maxBlood;
    UIAIInfo uiAIInfo;

    int pathIndex;
    bool isMoving;
    Vector3 beginPosition;
    Vector3 endPosition;
    float movementTimer;

    string currentActionName;

    #region

    public void InitAIData(AIWaveData aidata)
    {
        this.thisData = aidata;
        // Health starts at a fixed 100, whatever the wave's Property.Health says.
        maxBlood = 100f;
        blood = maxBlood;
        InitStatus();

        // The clone is placed beside the template under the template's parent, so the template
        // must still exist and be findable by name every time an AI is set up.
        GameObject tempUI = Instantiate(GameObject.Find("Sample_AIInfo")) as GameObject;
        tempUI.transform.SetParent(GameObject.Find("Sample_AIInfo").transform.parent);
        uiAIInfo = tempUI.GetComponent<UIAIInfo>();
        if (uiAIInfo)
        {
            uiAIInfo.InitData(aidata.ID.ToString());
        }

        if (GetComponent<Renderer>())
        {
            GetComponent<Renderer>().material.color = new Color(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f));
        }
    }

    void Update()
    {
        if (uiAIInfo != null)
        {
            uiAIInfo.UpdateData(transform, blood, maxBlood, currentActionName);
        }

        UpdateMovement();
    }

    #endregion

    #region

    void InitStatus()
    {
        // PathPositionList must not be empty; index 0 is the spawn point.
        transform.position = thisData.PathPositionList[0];
        pathIndex = 0;
        CheckAction();
    }

    void UpdateMovement()
    {
        if (!isMoving)
        {
            return;
        }
        movementTimer += Time.deltaTime;
        // The fraction is elapsed time over 3 s, so 1.5 s in gives the midpoint. Lerp clamps, so a
        // frame that overshoots 3 s still lands on endPosition.
        Vector3 tNowPosition = Vector3.Lerp(beginPosition, endPosition, movementTimer / 3f);
        // On the frame the three seconds run out, the position snaps to endPosition and movement
        // stops before CheckAction decides what comes next.
        if (movementTimer >= 3f)
        {
            tNowPosition = endPosition;
            isMoving = false;
            CheckAction();
        }
        transform.position = tNowPosition;
    }

    void InitMovement()
    {
        // At the last point the AI steps back one point instead. With 8 points, index 7 goes to 6,
        // then 6 goes to 7, so it shuttles between the final two points. With a single point, Max
        // keeps the index at 0 and the hop stays in place.
        if (pathIndex >= thisData.PathPositionList.Count - 1)
        {
            beginPosition = thisData.PathPositionList[pathIndex];
            pathIndex--;
            pathIndex = Mathf.Max(0, pathIndex);
            endPosition = thisData.PathPositionList[pathIndex];

        }
        else
        {
            beginPosition = thisData.PathPositionList[pathIndex];
            pathIndex++;
            endPosition = thisData.PathPositionList[pathIndex];
        }
        // Resetting the timer restarts the three-second Lerp for the new segment.
        movementTimer = 0f;
    }

    #endregion

    #region

    public void CheckAction()
    {
    }

    void ChangeStatus(AIActionType type)
    {
        // Every action except MOVE holds for three seconds before the next hop. Invoke finds
        // LaterToMovement by its string name, so renaming that method silently stops these delayed
        // hops.
        switch (type)
        {
            case AIActionType.IDLE_CROUCH:
                currentActionName = "蹲下待机";
                Invoke("LaterToMovement", 3f);
                break;
            case AIActionType.IDLE_STAND:
                currentActionName = "站立待机";
                Invoke("LaterToMovement", 3f);
                break;
            case AIActionType.MOVE:
                currentActionName = "移动";
                LaterToMovement();
                break;
            case AIActionType.PROP_AIMAT:
                currentActionName = "集火";
                Invoke("LaterToMovement", 3f);
                break;
            case AIActionType.PROP_GRENADE:
                currentActionName = "手雷";
                Invoke("LaterToMovement", 3f);
                break;
            case AIActionType.PROP_MEDIKIT:
                currentActionName = "医疗";
                Invoke("LaterToMovement", 3f);
                break;
            case AIActionType.PROP_ROCKET:
                currentActionName = "火箭筒";
                Invoke("LaterToMovement", 3f);
                break;
            case AIActionType.RELOAD:
                currentActionName = "上弹";
                Invoke("LaterToMovement", 3f);
                break;
            case AIActionType.SHOOT:
                currentActionName = "开火";
                Invoke("LaterToMovement", 3f);
                break;
        }
    }

    void LaterToMovement()
    {
        // The segment must be chosen before isMoving is set, because UpdateMovement starts
        // interpolating between beginPosition and endPosition on the next frame.
        InitMovement();
        isMoving = true;
    }

    #endregion

    #region

    public void SetAIHurt(float value)
    {
        // Ignoring hits once health is gone keeps SetAIDead from running twice. From 100 health,
        // twenty hits of 5 kill the AI, and a twenty-first does nothing.
        if (blood <= 0) return;
        blood -= value;
        if (blood <= 0)
        {
            SetAIDead();
        }
    }

    void SetAIDead()
    {
        AITest.AIDead(thisData.ID);
        if (uiAIInfo)
        {
            // The label is not a child of this object, so it has to be destroyed separately.
            Destroy(uiAIInfo.gameObject);
        }
        Destroy(gameObject);
    }

    #endregion
}
