/*
 * Scrolls an item column upward in 260-unit steps, making one more step than the swipe count, with
 * a half-second pause between steps. PlayAnimation disables the ScrollRect and starts the first
 * step. Update runs the tween, waits, chains the further steps through NextPosData, and after the
 * last step re-enables the ScrollRect and calls ReSetClickState.
 */
using UnityEngine;
using UnityEngine.UI;

public class SwipOutAnimation : MonoBehaviour
{
    public TweenAnimation SwipOutObj;
    public ScrollRect SwipOutRect;
    public SwipOutPageControl SwipOutControl;

    float ItemHight = 260f;
    float ItemMoveTime = 0.5f;
    bool CanPlay = false;
    int times = 0;
    float PauseTimer = 0.0f;
    
    public void NextPosData()
    {
        // Each later step starts where the previous one ended and moves 260 units up over
        // ItemMoveTime.
        SwipOutObj.FromPos = new Vector3(SwipOutObj.ToPos.x, SwipOutObj.ToPos.y, SwipOutObj.ToPos.z);
        SwipOutObj.ToPos = new Vector3(SwipOutObj.FromPos.x, SwipOutObj.FromPos.y + ItemHight, SwipOutObj.FromPos.z);
        SwipOutObj.PlayTime = ItemMoveTime;
        SwipOutObj.ResetTween();
        SwipOutObj.IsPlay = true;
    }

    public void PlayAnimation(int SwipTimes)
    {
        CanPlay = true;
        SwipOutRect.enabled = false;
        SwipOutObj.IsPlay = true;
        SwipOutObj.FromPos = new Vector3(0f, -130, 0);
        // The first move uses whatever PlayTime SwipOutObj already has; later moves use
        // ItemMoveTime.
        SwipOutObj.ToPos = new Vector3(SwipOutObj.FromPos.x, SwipOutObj.FromPos.y + ItemHight, SwipOutObj.FromPos.z);
        SwipOutObj.Timer = 0.0f;
        // Example: SwipTimes 2 gives times 3, so three moves run, ending at y 130, 390 and 650,
        // and the finish comes after the third.
        times = SwipTimes + 1;
    }

    void Update()
    {
        if (!CanPlay) return;

        if(PauseTimer > 0.5f)
        {
            PauseTimer = 0.0f;
            NextPosData(); 
            times--; 
        }
        if (!SwipOutObj.PlayTween())
        {
            if (times == 1)
            {
                SwipOutRect.enabled = true;
                CanPlay = false;
                SwipOutControl.ReSetClickState();
            }
            else
            {
                // The pause builds up only while the tween is idle, so the wait starts once a move
                // has ended.
                PauseTimer += Time.deltaTime;
            }
        }
        
    }
}
