// The mecha's pool of missiles (Daodan children): each gets its place, and going back to the pool hides it.
using System.Collections.Generic;
using UnityEngine;

public class ObjectPoolManager : MonoBehaviour
{
    private Dictionary<int, GameObject> pool = new Dictionary<int, GameObject>();

    public void InitObjectPoolManager()
    {
        pool.Clear();
        Daodan[] all = GetComponentsInChildren<Daodan>(true);
        for (int i = 0; i < all.Length; i++)
        {
            all[i].ID = i;
            all[i].SetPoolManager(this);
            pool[i] = all[i].gameObject;
        }
    }

    public void RecyleObj(int id)
    {
        if (pool.ContainsKey(id))
        {
            pool[id].SetActive(false);
        }
    }
}
