/*
 * Turns a left mouse click into a test hit. It casts a ray from the main camera through the
 * cursor, and if the first collider struck carries AIFunction_Data, it deals 5 points of COMMON
 * damage to it.
 */
using UnityEngine;

public class AIShootTest : MonoBehaviour
{
    Ray shootRay;
    RaycastHit shoothit;

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            shootRay = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(shootRay, out shoothit))
            {
                if(shoothit.transform!=null)
                {
                    // Only the struck object itself is searched, so a hit on a child collider with
                    // no AIFunction_Data of its own does nothing.
                    AIFunction_Data aiData = shoothit.transform.GetComponent<AIFunction_Data>();
                    if (aiData != null)
                    {
                        DamageData hurtdata = new DamageData();
                        hurtdata.Damage = 5;
                        hurtdata.Type = DamageType.COMMON;
                        aiData.AIDecreaseHealth(hurtdata);
                    }
                }
            }
        }
    }

}
