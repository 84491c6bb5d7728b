/*
 * Removes its game object dtime seconds after each enable, destroying it, or only deactivating it
 * when IsDestory is false.
 */
using UnityEngine;

public class DestorySelf : MonoBehaviour {
    public float dtime = 2f;
    public bool IsDestory = true;

    void Start() {
        Invoke("Des", dtime);
    }
    void OnEnable() {
        // Cancelling first makes each re-enable restart a full dtime countdown.
        CancelInvoke("Des");
        Invoke("Des", dtime);
    }
    void Update() {
    }
    void Des() {
        if ( IsDestory )
            GameObject.Destroy(gameObject);
        else
            gameObject.SetActive(false);
    }
}
