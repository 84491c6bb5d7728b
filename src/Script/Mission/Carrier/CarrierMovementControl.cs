/*
 * Moves the carrier along the shared path. It stands at a point for that point's wait time, then
 * slides in a straight line to the next point at MoveSpeed, snaps to that point's position and
 * angles, and stands again; after the last point it becomes OVER. In BEACHING mode it only places
 * itself at the first point and stays STATIC. CarrierPointList, CarrierAngleList and
 * CarrierWaitTimerList are read with the same index, so they need matching lengths and at least
 * one point.
 */
using UnityEngine;

public class CarrierMovementControl : MonoBehaviour
{
    [SerializeField]
    private GameCarrierPathData carrierPathData = new GameCarrierPathData();

    private Transform tran;

    public float MoveSpeed = 5;

    public CarrierMovementStatus MovementStatus;

    private int currentPointIndex;

    private float standingPastTimer;

    private float movingPastTimer;

    private float movingTimer;

    private Vector3 beginPosition;
    private Vector3 endPosition;

    public void InitializeData()
    {
        tran = transform;
        // Replaces the serialized path with the one held in the shared game data.
        carrierPathData = MelvaLio.Commom.MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.CarrierPathData;
        currentPointIndex = 0;
        InitCurrentPoint(currentPointIndex);
        if(MelvaLio.Commom.MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.CurrentGameMode == MelvaLio.InGame.Data.MainGameMode.BEACHING)
        {
            MovementStatus = CarrierMovementStatus.STATIC;
        }
        else
        {
            SetBeginToStanding();
        }
    }

    private void InitCurrentPoint(int index)
    {
        // Only index 0 places the carrier; other indexes do nothing here.
        if (index >= carrierPathData.CarrierPointList.Count)
        {
            return;
        }

        if (index == 0)
        {
            tran.position = carrierPathData.CarrierPointList[index];
            tran.eulerAngles = carrierPathData.CarrierAngleList[index];
        }
    }

    private void Update()
    {
        if (MelvaLio.Commom.MonoSingleton<InGameDataSingleton>.Instance.IsGamePause)
        {
            return;
        }

        // STATIC and OVER do nothing each frame.
        switch (MovementStatus)
        {
            case CarrierMovementStatus.STANDING:
                {
                    UpdateStanding();
                }
                break;
            case CarrierMovementStatus.MOVING:
                {
                    UpdateMoveing();
                }
                break;
        }
    }

    private void UpdateMoveing()
    {
        movingPastTimer += Time.deltaTime;
        if (movingPastTimer >= movingTimer)
        {
            SetBeginToStanding();
        }
        else
        {
            // Only position is interpolated, and rotation jumps on arrival. For example, 10 units
            // at MoveSpeed 5 takes 2 s, so after 1 s the carrier is halfway.
            tran.position = Vector3.Lerp(beginPosition, endPosition, movingPastTimer / movingTimer);
        }
    }

    private void SetBeginToMove()
    {
        // The index advances before the bounds check, so after the last point it sits one past the
        // end.
        currentPointIndex++;
        if (currentPointIndex >= carrierPathData.CarrierPointList.Count)
        {
            MovementStatus = CarrierMovementStatus.OVER;
        }
        else
        {
            beginPosition = tran.position;
            endPosition = carrierPathData.CarrierPointList[currentPointIndex];
            // A zero distance gives a time of 0, which ends the move on the next frame. A
            // MoveSpeed of 0 gives infinity, and the carrier never leaves.
            movingTimer = Vector3.Distance(beginPosition, endPosition) / MoveSpeed;
            movingPastTimer = 0;
            MovementStatus = CarrierMovementStatus.MOVING;
        }
    }

    private void UpdateStanding()
    {
        standingPastTimer += Time.deltaTime;
        // The wait is looked up for the point the carrier stands at, so the last point's wait runs
        // out before OVER.
        if (standingPastTimer >= carrierPathData.CarrierWaitTimerList[currentPointIndex])
        {
            standingPastTimer = 0;
            SetBeginToMove();
        }
    }

    private void SetBeginToStanding()
    {
        tran.position = carrierPathData.CarrierPointList[currentPointIndex];
        tran.eulerAngles = carrierPathData.CarrierAngleList[currentPointIndex];
        // Each stop also resets the follow camera's rotation to the carrier's angles.
        CameraFollowControl.Instance.InitializeCameraRotation(tran.eulerAngles);

        standingPastTimer = 0;
        MovementStatus = CarrierMovementStatus.STANDING;
    }

    public enum CarrierMovementStatus
    {
        //不动
        STATIC,
        //移动中
        MOVING,
        //站定
        STANDING,
        //结束
        OVER
    }
}
