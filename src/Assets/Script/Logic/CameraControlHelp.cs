/*
 * Keeps a camera aimed at a point picked from the screen centre while active. When inactive, it
 * can ease the camera's local rotation back to zero. SetIsActive(true) raycasts once to choose the
 * point, and Update then aims at it every frame. SetResume records start and end angles, which
 * UpdateResume interpolates only while the helper is inactive.
 */
using UnityEngine;

public class CameraControlHelp : MonoBehaviour {

    public Camera ThisCamera;
    private Vector3 lookAtPosition;
    private bool isActive;
    public LayerMask LookAtLayer;

    //resume
    private float resumeDataPastTimer;
    private float resumeDataTotalTimer;
    private bool isResumeData;
    private Vector3 cameraBeginAngles;
    private Vector3 cameraEndAngles;

    void Update()
    {
        if (!isActive)
        {
            UpdateResume();
        }
        else
        {
            ThisCamera.transform.LookAt(lookAtPosition);
        }
    }

    public void SetLookAtPosition(Vector3 pos)
    {
        lookAtPosition = pos;
    }

    public void SetIsActive(bool isactive)
    {
        isActive = isactive;
        if (isActive)
        {
            // The ray comes from Camera.main, not ThisCamera. Its origin is moved 2 units forward,
            // so colliders within the first 2 units are never hit.
            Vector3 screenCenterPos = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
            Ray centerRay = Camera.main.ScreenPointToRay(screenCenterPos);
            centerRay = new Ray(centerRay.GetPoint(2), centerRay.direction);
            RaycastHit hitInt = new RaycastHit();
            // A hit within 200 units on LookAtLayer becomes the aim point. Otherwise the point is
            // 20 units along the shifted ray, which is 22 units from the original origin.
            if (Physics.Raycast(centerRay, out hitInt, 200, LookAtLayer))
            {
                SetLookAtPosition(hitInt.point);
            }
            else
            {
                SetLookAtPosition(centerRay.GetPoint(20));
            }
        }
    }

    public void SetResume(float clamptimer)
    {
        resumeDataPastTimer = 0;
        resumeDataTotalTimer = clamptimer;
        cameraBeginAngles = ThisCamera.transform.localEulerAngles;
        cameraEndAngles = Vector3.zero;
        // Each angle above 180 targets 360 instead of 0, so the lerp takes the short way: x = 350
        // lerps to 360, a 10 degree turn instead of 350 degrees down to 0.
        if (cameraBeginAngles.x > 180f)
        {
            cameraEndAngles += new Vector3(360, 0, 0);
        }
        if (cameraBeginAngles.y > 180f)
        {
            cameraEndAngles += new Vector3(0, 360, 0);
        }
        if (cameraBeginAngles.z > 180f)
        {
            cameraEndAngles += new Vector3(0, 0, 360);
        }
        isResumeData = true;
    }

    void UpdateResume()
    {
        if (isResumeData)
        {
            resumeDataPastTimer += Time.deltaTime;
            // With clamptimer at zero or less, the first frame ends the resume and snaps straight
            // to the end angles.
            if (resumeDataPastTimer >= resumeDataTotalTimer)
            {
                isResumeData = false;
                ThisCamera.transform.localEulerAngles = cameraEndAngles;
            }
            else
            {
                ThisCamera.transform.localEulerAngles = Vector3.Lerp(cameraBeginAngles, cameraEndAngles, resumeDataPastTimer / resumeDataTotalTimer);
            }
        }
    }

}
