/*
 * Creates the Mecha once in Start; Update does nothing.
 */
using UnityEngine;

public class MechaControl : MonoBehaviour 
{
    private Mecha mecha;

    void Start ()
    {
        mecha = new Mecha();
    }

    void Update() 
    {
    }

}
