// Warns of enemies that will blow up or hijack after a time: keeps each one's time left and where it is, by its wave IC.
using System.Collections.Generic;
using UnityEngine;

public class EnemyTimeWarmmingControl : MonoBehaviour
{
    public static EnemyTimeWarmmingControl Instance;

    public Dictionary<int, float> HappenTimes = new Dictionary<int, float>();
    public Dictionary<int, Transform> HappenPositions = new Dictionary<int, Transform>();

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        foreach (int ic in new List<int>(HappenTimes.Keys))
        {
            HappenTimes[ic] = Mathf.Max(0, HappenTimes[ic] - Time.deltaTime);
        }
    }

    public void HappenTimeAndPosition(int time, Transform position, int ic)
    {
        HappenTimes[ic] = time;
        HappenPositions[ic] = position;
    }

    public void DesHappenTimeAtIC(int ic)
    {
        HappenTimes.Remove(ic);
        HappenPositions.Remove(ic);
    }
}
