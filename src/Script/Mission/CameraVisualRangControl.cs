/*
 * Every tenth frame while IsActive, casts a ray straight ahead from the child camera, up to
 * MaxNearClipPlane against CameraMask. It moves the near clip plane 0.5 units past the hit,
 * clamped between MinNearClip and MaxNearClip, so geometry close in front is clipped away; with no
 * hit the plane returns to MinNearClip. Start must run before SetVisualRangChangeActive, which
 * uses the camera.
 */
using UnityEngine;

public class CameraVisualRangControl : MonoBehaviour
{
    private Camera thisCamera;
    public LayerMask CameraMask;
    private Ray thisRay = new Ray();
    private RaycastHit thisRaycastHit;
    public float MaxNearClipPlane = 2f;

    public float MinNearClip = 0.3f;
    public float MaxNearClip = 2f;

    private Vector3 orginPos;
    public bool IsActive = false;

    // Use this for initialization
    void Start()
    {
        thisCamera = transform.GetComponentInChildren<Camera>();
        orginPos = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f);
    }

    // Update is called once per frame
    void Update()
    {
        if (!IsActive) return;
        if (Time.frameCount % 10 == 0)
        {
            UpdateVisualRang();
        }
    }

    void UpdateVisualRang()
    {
        // This is an exact float compare, so the branch runs only while the plane sits at
        // MinNearClip. A hit at 0.8 gives 1.3, and a hit at 1.8 gives 2.3, which is clamped to 2.
        if (thisCamera.nearClipPlane == MinNearClip)
        {
            thisRay = new Ray(thisCamera.transform.position, thisCamera.transform.forward);
            if (Physics.Raycast(thisRay, out thisRaycastHit, MaxNearClipPlane, CameraMask))
            {
                if (thisRaycastHit.transform != null)
                {
                    if (thisCamera.nearClipPlane < thisRaycastHit.distance)
                    {
                        float temp = Mathf.Clamp(thisRaycastHit.distance + 0.5f, MinNearClip, MaxNearClip);
                        thisCamera.nearClipPlane = temp;
                    }
                }
            }
        }
        else
        {
            thisRay = new Ray(thisCamera.transform.position, thisCamera.transform.forward);
            if (Physics.Raycast(thisRay, out thisRaycastHit, MaxNearClipPlane, CameraMask))
            {
                if (thisRaycastHit.transform != null)
                {
                    // A hit closer than MinNearClip leaves the current raised plane unchanged.
                    if (MinNearClip < thisRaycastHit.distance)
                    {
                        float temp = Mathf.Clamp(thisRaycastHit.distance + 0.5f, MinNearClip, MaxNearClip);
                        thisCamera.nearClipPlane = temp;
                    }
                }
                else
                {
                    thisCamera.nearClipPlane = MinNearClip;
                }
            }
            else
            {
                // With no hit in range, the plane returns to its minimum.
                thisCamera.nearClipPlane = MinNearClip;
            }
        }
    }

    public void SetVisualRangChangeActive(bool isactive)
    {
        IsActive = isactive;
        // Turning the feature off resets the plane to the fixed 0.3, not to MinNearClip.
        if (!IsActive)
            thisCamera.nearClipPlane = 0.3f;
    }
}
