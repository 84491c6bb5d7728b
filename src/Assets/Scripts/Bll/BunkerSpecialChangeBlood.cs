/*
 * Applies a fixed blood change to the local player at intervals while they stand in this object's
 * trigger. The timer restarts each time it reaches changeBloodTimer, and the change is applied
 * only if a local player is inside at that moment.
 */
using UnityEngine;

public class BunkerSpecialChangeBlood : MonoBehaviour {

    private float pastTimer;
    private float changeBloodTimer;
    private float changeBloodValue;

    private RoleStatusManager thisPlayer;

    public void InitData(BunkerData data)
    {
        this.gameObject.GetComponent<Collider>().enabled = true;
        this.changeBloodTimer = data.ChangeBloodTimer;
        this.changeBloodValue = data.ChangeBloodValue;
        Resumedata();
    }

    private void Resumedata()
    {
        pastTimer = 0;
    }

    private void Update()
    {
        // The timer runs even when nobody is inside, so a player who enters may receive the first
        // change almost at once.
        pastTimer += Time.deltaTime;
        if (pastTimer >= changeBloodTimer)
        {
            EffectActiveOnce();
        }
    }

    private void EffectActiveOnce()
    {
        Resumedata();
 
        if (thisPlayer == null)
        {
            return;
        }

        thisPlayer.SetBloodchange(changeBloodValue);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.transform.root.CompareTag("Player"))
        {
            RoleStatusManager enteredPlayer = other.transform.root.GetComponent<RoleStatusManager>();
            if (enteredPlayer.RoleData.IsLocal)
            {
                thisPlayer = enteredPlayer;
            }  
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.transform.root.CompareTag("Player"))
        {
            if (other.transform.root.GetComponent<RoleStatusManager>().RoleData.IsLocal)
            {
                thisPlayer = null;
            }
        }
    }
}
