/*
 * Keeps its object across scene loads and optionally caps the frame rate at start. When isShowFps
 * is set, it averages frames per second over each updateInterval and draws that value, with
 * milliseconds per frame, in the top-left corner. Awake also limits automatic rotation to
 * landscape.
 */
using UnityEngine;

public class ShowFPSControl : MonoBehaviour
{

    public float updateInterval = 1.0f;
    private int frame = 0;
    private float lastInterval;
    private float timeNow;
    private float fps;
    private float ms;
    public int TargetFrameRate = 30;
    
    public bool IsFrameStatic;
    public bool isShowFps;
    void Awake()
    {
        Screen.orientation = ScreenOrientation.AutoRotation;
        Screen.autorotateToLandscapeLeft = true;
        Screen.autorotateToLandscapeRight = true;
        Screen.autorotateToPortrait = false;
        Screen.autorotateToPortraitUpsideDown = false;
    }
    void Start()
    {
        DontDestroyOnLoad(gameObject);
        if (IsFrameStatic)
        {
            Application.targetFrameRate = TargetFrameRate;
        }
        frame = 0;
    }

    void Update()
    {
        if (!isShowFps)
        {
            return;
        }
        frame++;
        timeNow = Time.realtimeSinceStartup;
        if (timeNow > updateInterval + lastInterval)
        {
            // Average over the elapsed window. For example, 62 frames in 2.05 s gives about 30.2
            // fps and 33.1 ms. Max keeps ms finite when fps is 0. Because lastInterval starts at
            // 0, the first window is measured from startup.
            fps = frame / (timeNow - lastInterval);
            ms = 1000.0f / Mathf.Max(fps, 0.00001F);
            lastInterval = timeNow;
            frame = 0;
        }
    }
    void OnGUI()
    {
        if (!isShowFps)
        {
            return;
        }
        GUI.Label(new Rect(0, 0, 200, 100), string.Format("{0:f1}ms  {1:f2}fps", ms, fps));
    }
}
