/*
 * Button handler that slides every transform in Weapon_List back to local x 0, keeping its local
 * y; local z becomes 0 as well.
 */
using UnityEngine;
using MelvaLio.Base.Utils;
using UnityEngine.UI;
using MelvaLio.Model;
using MelvaLio.Bll;

public class ReSetStorageList : MonoBehaviour
{
    public UnityEngine.Transform[] Weapon_List;

    public void OnClick_ReSetListPosition()
    {
        for (int i = 0; i < Weapon_List.Length; i++)
        {
            Weapon_List[i].localPosition = new Vector3(0, Weapon_List[i].localPosition.y);
        }
    }
}
