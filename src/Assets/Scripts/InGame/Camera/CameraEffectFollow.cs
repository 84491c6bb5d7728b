/*
 * Holds a list of presets, one per CameraType, each with offsets and a FOV, and applies the one
 * picked by OnCameraTypeChange to the PivotY/PivotX pivot and its child camera. A preset either
 * snaps at once or, when IsUseClamp is set, blends over ClampTimer seconds. The caller must poll
 * UpdateCameraFollowOffset each frame for the blend to run, and it returns true on the frame the
 * blend completes. Start scales every preset FOV to the screen aspect and caches the transforms
 * that the other methods use, so it must run before them.
 */
using UnityEngine;
using System.Collections.Generic;
using MelvaLio.Commom;
using System;

public class CameraEffectFollow : MonoBehaviour {

    /// <summary>
    /// Presets are searched by Type. Start rescales each CameraFOV in place, so every later read
    /// sees the aspect-adjusted value.
    /// </summary>
    [SerializeField]
    public List<CameraFollowProperty> CameraFollowPropertys = new List<CameraFollowProperty>();

    private Transform pivotX;
    private Transform tranCam;

    [SerializeField]
    private CameraFollowProperty currentProperty;
    public CameraType CurrentCameraType;

    private bool isActive = false;
    private float clampPastTimer;
    /// <summary>
    /// Blend endpoints pack the pivot's local x and y with the camera's local z, which is already
    /// negated (the distance behind the pivot).
    /// </summary>
    private Vector3 beginPivot;
    private Vector3 endPivot;
    private float beginFOV;
    private float endFOV;
    public bool IsEditor;

    void Start()
    {
        pivotX = transform.FindChild("PivotY/PivotX");
        tranCam = GetComponentInChildren<Camera>().transform;

        // Gives the aspect relative to 0.5625, which is 1080/1920. On a 1920x1080 screen the ratio
        // is 1 and FOV is unchanged. On 2400x1080 it is 0.45/0.5625 = 0.8, so a FOV of 60 becomes
        // 48. The ratio is clamped to 0.5..2 and the product is truncated to int.
        float ratio = (Screen.height * 1.0f / Screen.width) / 0.5625f;
        ratio = Mathf.Clamp(ratio, 0.5f, 2);

        for (int i = 0; i < CameraFollowPropertys.Count; i++)
        {
            CameraFollowPropertys[i].CameraFOV = (int)(ratio * CameraFollowPropertys[i].CameraFOV);
        }
    }

    public void OnCameraTypeChange(CameraType type, int dirction)
    {

        // Find returns the first preset of this type, or null when none matches, in which case the
        // camera is left untouched.
        currentProperty = CameraFollowPropertys.Find((CameraFollowProperty p) =>
            {
                return p.Type == type;
            });

        if (currentProperty == null) return;

        CurrentCameraType = type;

        if (!currentProperty.IsUseClamp)
        {
            // A direction of 0 selects the left offsets and any other value selects the right
            // ones. Offset x and y go on the pivot, while z is negated to become the camera's
            // local z.
            if (dirction == 0)
            {
                pivotX.localPosition = new Vector3(currentProperty.OffsetInLeft.x, currentProperty.OffsetInLeft.y, 0);
                tranCam.localPosition = new Vector3(0, 0, -currentProperty.OffsetInLeft.z);
            }
            else
            {
                pivotX.localPosition = new Vector3(currentProperty.OffsetInRight.x, currentProperty.OffsetInRight.y, 0);
                tranCam.localPosition = new Vector3(0, 0, -currentProperty.OffsetInRight.z);
            }

            tranCam.camera.fieldOfView = currentProperty.CameraFOV;
            isActive = false;
        }
        else
        {
            // The blend starts from wherever the rig is now, so switching mid-blend continues from
            // the current pose.
            beginPivot = new Vector3(pivotX.localPosition.x, pivotX.localPosition.y, tranCam.localPosition.z);
            beginFOV = tranCam.camera.fieldOfView;

            if (dirction == 0)
                endPivot = new Vector3(currentProperty.OffsetInLeft.x, currentProperty.OffsetInLeft.y, -currentProperty.OffsetInLeft.z);
            else
                endPivot = new Vector3(currentProperty.OffsetInRight.x, currentProperty.OffsetInRight.y, -currentProperty.OffsetInRight.z);

            endFOV = currentProperty.CameraFOV;

            clampPastTimer = 0;
            isActive = true;
        }
    }

    public bool UpdateCameraFollowOffset()
    {
        // Returns false and does nothing unless a clamped blend is running.
        if (currentProperty == null || !currentProperty.IsUseClamp || !isActive) return false;

        // Completion is checked before advancing, so true comes one call after t reaches 1. With a
        // ClampTimer of 0, the first call snaps to the end and returns true.
        if (clampPastTimer >= currentProperty.ClampTimer)
        {
            SetCameraFollowOver();
            return true;
        }

        clampPastTimer += Time.deltaTime;

        // Example: with ClampTimer 0.5 and 0.1 s elapsed, t is 0.2, so the pose is 20% of the way
        // from begin to end. Lerp clamps t above 1.
        Vector3 curPivot = Vector3.Lerp(beginPivot, endPivot, clampPastTimer / currentProperty.ClampTimer);
        float curFOV = Mathf.Lerp(beginFOV, endFOV, clampPastTimer / currentProperty.ClampTimer);

        pivotX.localPosition = new Vector3(curPivot.x, curPivot.y, 0);
        tranCam.localPosition = new Vector3(0, 0, curPivot.z);

        tranCam.camera.fieldOfView = curFOV;

        return false;
    }

    public float GetCurrentSensitivityRate()
    {
        return currentProperty.Sensitivity;
    }

    private void SetCameraFollowOver()
    {
        if (currentProperty == null) return;

        pivotX.localPosition = new Vector3(endPivot.x, endPivot.y, 0);
        tranCam.localPosition = new Vector3(0, 0, endPivot.z);
        tranCam.camera.fieldOfView = endFOV;
        isActive = false;
    }

    private void UpdateCameraFollowOffsetInEditor()
    {
        if (!IsEditor || currentProperty == null)
            return;

        // When IsEditor is set, every Update forces the current preset's left offsets and FOV,
        // overriding any running blend.
        pivotX.localPosition = new Vector3(currentProperty.OffsetInLeft.x, currentProperty.OffsetInLeft.y, 0);
        tranCam.localPosition = new Vector3(0, 0, -currentProperty.OffsetInLeft.z);
        tranCam.camera.fieldOfView = currentProperty.CameraFOV;
    }

    void Update()
    {
        UpdateCameraFollowOffsetInEditor();
    }
}
