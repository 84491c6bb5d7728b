// Destroys its game object deadTime seconds after Destroy() is called (effects of skills and bombs).
using UnityEngine;

public class DeadTime : MonoBehaviour
{
    public float deadTime;

    public void Destroy()
    {
        Destroy(gameObject, deadTime);
    }
}
