/*
 * Serializable settings for one camera follow mode: side offsets, field of view, sensitivity and
 * clamping options.
 */
using UnityEngine;

[System.Serializable]
public class CameraFollowProperty
{
    public CameraType Type;
    public float ClampTimer;
    public Vector3 OffsetInLeft = new Vector3();
    public Vector3 OffsetInRight = new Vector3();
    public float CameraFOV = 30;
    public float Sensitivity = 1;
    public bool IsUseClamp = true;
}
