/*
 * While active, each Update writes the frame's mouse X and Y movement, scaled by Sensitivity, into
 * two input items and overwrites their previous values.
 */
using UnityEngine;

/// <summary>
/// Input mouse look in PC.
/// </summary>
public class InputMouseLookInPC : MonoBehaviour
{

    public bool IsActive = false;

    public InputItemProperty InputX;

    public InputItemProperty InputY;

    public float Sensitivity = 1.0f;

    void Update()
    {
        if(!IsActive)
            return;

        InputX.axis = Input.GetAxis("Mouse X") * Sensitivity;

        InputY.axis = Input.GetAxis("Mouse Y") * Sensitivity;
    }
}
