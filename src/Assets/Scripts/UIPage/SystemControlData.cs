/*
 * Holds the inspector reference; SystemControl adds this component in Awake when none is assigned.
 */
using UnityEngine;

//系统开放控制用到的锁定按钮对象
public class SystemControlData : MonoBehaviour
{
    public GameObject Button_MercenaryUpgrade;
}
