/*
 * Relays a Fire message received on this object to the MercenaryFire on this object or a parent;
 * the component is found once in Start.
 */
using UnityEngine;

public class MercenaryChangeData : MonoBehaviour
{
    MercenaryFire aiFire;
    void Start()
    {
        aiFire = GetComponentInParent<MercenaryFire>();
    }
    void Fire()
    {
        aiFire.Fire();

    }
}
