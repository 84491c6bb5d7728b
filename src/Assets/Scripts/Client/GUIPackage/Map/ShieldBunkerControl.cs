/*
 * Loops a shield on and off: it is shown for defTime seconds, then hidden for holdTime, with both
 * lengths picked once at start. dtime restarts at zero on each phase change, and the zero check
 * shows or hides the shield only on a phase's first frame.
 */
using UnityEngine;

public class ShieldBunkerControl : MonoBehaviour {

    [SerializeField]
    private GameObject shield;

    private float defTime;

    private float holdTime;

    private enum ShieldState
    {
        Def,
        Hold
    }

    /// <summary>
    /// Starts at Def, the first enum value, so the shield is shown first.
    /// </summary>
    private ShieldState state;

    void Start()
    {
        // The integer overload of Random.Range excludes its upper bound, so defTime is 2 to 6 and
        // holdTime 1 to 4 whole seconds.
        defTime = Random.Range(2,7);
        holdTime = Random.Range(1,5);
    }

    void Update()
    {
        if (shield == null)
        {
            return;
        }
        UpdateDef();
    }

    private float dtime;
    private void UpdateDef()
    {
        switch (state)
        {
            case ShieldState.Def:
                if (dtime == 0)
                {
                    ShieldShow(true);
                }
                dtime += Time.deltaTime;
                if (dtime > defTime)
                {
                    dtime = 0;
                    state = ShieldState.Hold;
                }
                break;
            case ShieldState.Hold:
                if (dtime == 0)
                {
                    ShieldShow(false);
                }
                dtime += Time.deltaTime;
                if (dtime > holdTime)
                {
                    dtime = 0;
                    state = ShieldState.Def;
                }
                break;
            default:
                break;
        }
    }

    private void ShieldShow(bool isshow)
    {
        shield.SetActive(isshow);
    }
}
