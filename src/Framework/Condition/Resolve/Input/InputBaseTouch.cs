/*
 * Base for touch inputs: holds the active flag, the screen zone that accepts touches and per-axis
 * sensitivity, and UpdateData replaces all three.
 */
using UnityEngine;

/// <summary>
/// Input base touch.
/// </summary>
public class InputBaseTouch : MonoBehaviour
{
    public bool IsActive = false;

    public Rect TouchZone;

    public float SensitivityX = 1.0f;

   public float SensitivityY = 1.0f;


   public virtual void UpdateData(Rect rect, float senx, float seny)
   {
       TouchZone = rect;
       SensitivityX = senx;
       SensitivityY = seny;
   }

}
