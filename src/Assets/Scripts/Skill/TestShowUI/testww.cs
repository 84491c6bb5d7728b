/*
 * Test MonoBehaviour holding an inspector-set array of MercenaryControl; in Update it loops over
 * that array whenever the Space or A key is released.
 */
using UnityEngine;

public class testww : MonoBehaviour
{
    [SerializeField]
    public MercenaryControl[] mercenaryControl;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Space))
        {
            for (int i = 0; i < mercenaryControl.Length; i++)
            {
            }
        }


        if (Input.GetKeyUp(KeyCode.A))
        {
            for (int i = 0; i < mercenaryControl.Length; i++)
            {
            }
        }

    }

}
