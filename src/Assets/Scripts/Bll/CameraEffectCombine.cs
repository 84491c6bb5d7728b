/*
 * Finds the first child camera's transform at Start and exposes left and right rotation vectors
 * set in the Inspector.
 */
using UnityEngine;

public class CameraEffectCombine : MonoBehaviour
{
    private Transform TargetParent;

    public Vector3 targetLeftRotation = new Vector3(0, 0, 0);
    public Vector3 targetRightRotation = new Vector3(0, 0, 0);
    private Vector3 targetRotation;

    void Start()
    {
        TargetParent = GetComponentInChildren<Camera>().transform;
    }
    
    public void UpdateTargetParent(Transform target, bool iscombine, int direction)
    {


    }
}
