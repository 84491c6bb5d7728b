/*
 * Teleports the local player to a set path point once they have stayed inside this trigger for
 * PortalTimer seconds. Entering starts the timer, and leaving resets it and forgets the player.
 */
using UnityEngine;

public class BunkerSpecialPortal : MonoBehaviour {

    private float potarlWaitTimer;
    private float potarlPastTimer;
    private int targetPathNumber;
    private int targetPointNumber;
    private bool isActive;


    private RoleStatusManager thisPlayer;

    public void InitData(BunkerData data)
    {
        this.gameObject.GetComponent<Collider>().enabled = true;
        this.potarlWaitTimer = data.PortalTimer;
        this.targetPathNumber = data.PortalPathNumber;
        this.targetPointNumber = data.PortalPointNumber;
        Resumedata();
    }

    private void Resumedata()
    {
        SetActive(false);
        potarlPastTimer = 0;
        thisPlayer = null;
    }

    private void SetActive(bool active)
    {
        isActive = active;
    }

    private void Update()
    {
        if (!isActive)
        {
            return;
        }
        potarlPastTimer += Time.deltaTime;

        // If SetPortal reports failure, nothing is reset, so the call is retried every frame until
        // it succeeds or the player leaves.
        if (potarlPastTimer >= potarlWaitTimer && thisPlayer != null)
        {
            bool issucess = thisPlayer.SetPortal(targetPathNumber, targetPointNumber);
            if (issucess)
            {
                Resumedata();
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.transform.root.CompareTag("Player"))
        {
            RoleStatusManager role = other.transform.root.GetComponent<RoleStatusManager>();
            // Only the local player is tracked, and other players entering are ignored.
            if (role.RoleData.IsLocal)
            {
                thisPlayer = role;
                SetActive(true);
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.transform.root.CompareTag("Player"))
        {
            if (other.transform.root.GetComponent<RoleStatusManager>().RoleData.IsLocal)
            {
                Resumedata();
            }
        }
    }
}
