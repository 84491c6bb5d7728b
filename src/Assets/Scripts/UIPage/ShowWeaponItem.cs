using UnityEngine;

//主界面上的武器展示项
public class ShowWeaponItem : MonoBehaviour
{
}
