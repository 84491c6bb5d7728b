// The Norlaro activity page's holder of its activity panels.
using UnityEngine;

public class NorlaroActivityManager : MonoBehaviour
{
    public static NorlaroActivityManager Instance;

    public GameObject CollectActivity;

    void Awake()
    {
        Instance = this;
    }
}
